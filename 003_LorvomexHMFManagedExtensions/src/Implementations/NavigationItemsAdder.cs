using Sage.PL.Navigation.Interfaces;

namespace Lorvomex.HMF.ManagedExtensions.Implementations
{
    /// <summary>
    /// Adds the items of the navigation panel.
    /// </summary>
    public class NavigationItemsAdder : INavigationItemsAdder
    {
    }
}
