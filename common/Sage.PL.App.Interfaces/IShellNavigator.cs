using System.Windows.Controls;

namespace Sage.PL.App.Interfaces
{
    /// <summary>
    /// The application shell: its main menu, views and dialogs.
    /// </summary>
    public interface IShellNavigator
    {
        /// <summary>
        /// Adds an item to the main menu bar (when <paramref name="parentName"/> is
        /// <see cref="RegionNames.MenuRegion"/>) or to the submenu registered under that name.
        /// </summary>
        void AddMenuItem(string parentName, MenuItem menuItem);

        /// <summary>
        /// As <see cref="AddMenuItem(string, MenuItem)"/>, and registers the item under
        /// <paramref name="menuItemName"/> so that items can be added to it.
        /// </summary>
        void AddMenuItem(string parentName, MenuItem menuItem, string menuItemName);

        /// <summary>
        /// Shows the view the factory makes in the shell's view area; a view of the same view type
        /// already shown is brought forward instead.
        /// </summary>
        void ShowView<T>(System.Func<T> createView, bool isClosable = false, object parameter = null) where T : System.Windows.FrameworkElement;

        /// <summary>Shows the view in a modal dialog window; returns the window's dialog result.</summary>
        bool? ShowDialog(object view, string title, Enums.WindowLayoutType layoutType);

        /// <summary>
        /// Adds a link to the navigation panel: element name, category (group), link text, the
        /// command it runs, whether it is enabled, and its order within the category.
        /// </summary>
        void AddNavigationItem(string name, string category, string linkText, System.Windows.Input.ICommand command,
            System.Func<bool> canExecute, int order);

        /// <summary>Handles a routed command in the whole shell.</summary>
        void RegisterCommand(System.Windows.Input.ICommand command, System.Windows.Input.ExecutedRoutedEventHandler executed,
            System.Windows.Input.CanExecuteRoutedEventHandler canExecute);
    }
}
