/*
 * Scans the registry's status items on each call and returns the first StatusProgressItem, or null
 * when none is registered.
 */
using Sage.PL.Navigation.Interfaces;
using Sage.PL.Navigation.Services.StatusItems;
using Lorvomex.HMF.ManagedExtensions.Interfaces;

namespace Lorvomex.HMF.ManagedExtensions.Implementations
{
    public class ProgressItemProvider : IProgressItemProvider
    {
        #region Private Fields

        private readonly IStatusItemsRegistry _statusItemsRegistry;

        #endregion

        #region IProgressItemProvider Members

        public StatusProgressItem GetProgressItem()
        {
            foreach (var statusItem in _statusItemsRegistry.StatusItems)
            {
                // Returning on the first match means any later progress items in the registry are
                // never returned here.
                if (statusItem is StatusProgressItem iStatusProgressItem)
                    return iStatusProgressItem;
            }

            return null;
        }

        #endregion

        #region Constructors

        public ProgressItemProvider(IStatusItemsRegistry statusItemsRegistry)
        {
            _statusItemsRegistry = statusItemsRegistry;
        }

        #endregion
    }
}
