using Sage.PL.Navigation.Interfaces;

namespace Lorvomex.HMF.ManagedExtensions.Implementations
{
    /// <summary>
    /// Creates navigation items that run native commands.
    /// </summary>
    public class NativeCommandNavigationItemsCreator : INativeCommandNavigationItemsCreator
    {
    }
}
