using System;
using System.Collections.Generic;

namespace Sage.PL.Common.Interfaces.CardIndex
{
    /// <summary>
    /// Asks the modules for the menu operations of one card index.
    /// </summary>
    public class MenuOperationsNeededEventArgs : EventArgs
    {
        public MenuOperationsNeededEventArgs(string cardIndexName)
        {
            CardIndexName = cardIndexName;
        }

        /// <summary>Name of the card index, e.g. "Towary".</summary>
        public string CardIndexName { get; }

        /// <summary>The operations the handlers add.</summary>
        public List<CardIndexMenuOperation> MenuOperations { get; } = new List<CardIndexMenuOperation>();
    }
}
