namespace Sage.PL.Navigation.Interfaces
{
    /// <summary>
    /// Creates navigation items that run native commands.
    /// </summary>
    public interface INativeCommandNavigationItemsCreator
    {
    }
}
