using System.Collections.Generic;
using System.Linq;
using Sage.PL.Common.Interfaces.CardIndex;

namespace Sage.PL.Common.Controls.Views
{
    /// <summary>
    /// The operations of a card index's menu (e.g. its context menu), as the modules give them.
    /// </summary>
    public class CardIndexContextMenu
    {
        private readonly IList<CardIndexMenuOperation> operations;

        public CardIndexContextMenu(ICardIndexMenuOperationsRegister menuOperationsRegister, string cardIndexName, string menuName)
        {
            CardIndexName = cardIndexName;
            MenuName = menuName;
            operations = menuOperationsRegister.GetMenuOperations(cardIndexName);
        }

        public string CardIndexName { get; }

        public string MenuName { get; }

        public IEnumerable<CardIndexMenuOperation> Operations => operations;

        /// <summary>
        /// The operation of the card index at the path (e.g. "Toolbar~/!Print"), by its name or by
        /// the path it is handed on with; null when there is none.
        /// </summary>
        public CardIndexMenuOperation GetSpecificMenuItem(string cardIndexName, string path)
        {
            if (cardIndexName != CardIndexName)
                return null;
            return operations.FirstOrDefault(o => o.Name == path || (o.Tag as string) == path);
        }
    }
}
