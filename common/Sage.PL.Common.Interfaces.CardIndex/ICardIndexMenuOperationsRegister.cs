using System;
using System.Collections.Generic;

namespace Sage.PL.Common.Interfaces.CardIndex
{
    /// <summary>
    /// Collects from the modules the menu operations of a card index.
    /// </summary>
    public interface ICardIndexMenuOperationsRegister
    {
        event EventHandler<MenuOperationsNeededEventArgs> MenuOperationsNeeded;

        /// <summary>The operations the modules give for the card index.</summary>
        IList<CardIndexMenuOperation> GetMenuOperations(string cardIndexName);
    }
}
