using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sage.PL.Navigation.Interfaces;

namespace Sage.PL.Navigation.Services.StatusItems
{
    /// <summary>
    /// The status bar's items. The bar's own progress item is its first item, hidden until an
    /// operation reports progress; the modules add theirs after it.
    /// </summary>
    public class StatusItemsRegistry : IStatusItemsRegistry
    {
        private readonly ObservableCollection<object> statusItems = new ObservableCollection<object>();

        public StatusItemsRegistry()
        {
            statusItems.Add(new StatusProgressItem());
        }

        /// <summary>The items; an observable collection, so a status bar bound to it follows additions.</summary>
        public IEnumerable<object> StatusItems
        {
            get { return statusItems; }
        }

        public void AddStatusItem(object statusItem)
        {
            statusItems.Add(statusItem);
        }
    }
}
