namespace Lorvomex.HMF.ManagedExtensions.Interfaces
{
    /// <summary>
    /// Fills the application's main menu.
    /// </summary>
    public interface IMenuItemsAdder
    {
        /// <summary>Adds the menu items to the main menu.</summary>
        void InsertMenuItems();
    }
}
