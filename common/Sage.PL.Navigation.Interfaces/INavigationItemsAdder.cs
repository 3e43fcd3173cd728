namespace Sage.PL.Navigation.Interfaces
{
    /// <summary>
    /// Adds the items of the navigation panel.
    /// </summary>
    public interface INavigationItemsAdder
    {
    }
}
