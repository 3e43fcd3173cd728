using System.Collections.Generic;

namespace Sage.PL.Navigation.Interfaces
{
    /// <summary>
    /// The items shown in the status bar, in the order they were added.
    /// </summary>
    public interface IStatusItemsRegistry
    {
        /// <summary>The registered items, in registration order.</summary>
        IEnumerable<object> StatusItems { get; }

        /// <summary>Adds an item at the end of the status bar.</summary>
        void AddStatusItem(object statusItem);
    }
}
