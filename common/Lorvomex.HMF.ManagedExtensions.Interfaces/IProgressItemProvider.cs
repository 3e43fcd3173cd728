using Sage.PL.Navigation.Services.StatusItems;

namespace Lorvomex.HMF.ManagedExtensions.Interfaces
{
    /// <summary>
    /// Finds the status bar's progress item.
    /// </summary>
    public interface IProgressItemProvider
    {
        /// <summary>The progress item, or null when the status bar holds none.</summary>
        StatusProgressItem GetProgressItem();
    }
}
