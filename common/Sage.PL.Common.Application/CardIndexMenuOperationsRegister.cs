using System;
using System.Collections.Generic;
using Sage.PL.Common.Interfaces.CardIndex;

namespace Sage.PL.Common.Application
{
    /// <summary>
    /// Asks the modules that subscribed for the menu operations of a card index.
    /// </summary>
    public class CardIndexMenuOperationsRegister : ICardIndexMenuOperationsRegister
    {
        public event EventHandler<MenuOperationsNeededEventArgs> MenuOperationsNeeded;

        public IList<CardIndexMenuOperation> GetMenuOperations(string cardIndexName)
        {
            var args = new MenuOperationsNeededEventArgs(cardIndexName);
            MenuOperationsNeeded?.Invoke(this, args);
            return args.MenuOperations;
        }
    }
}
