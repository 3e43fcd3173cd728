using System.Windows.Controls;
using Lorvomex.HMF.ManagedExtensions.Interfaces.MenuItems;

namespace Lorvomex.HMF.ManagedExtensions.Interfaces
{
    /// <summary>
    /// Creates main-menu items: plain items and separators ("-"), and items that send a command id to
    /// the native application, each shown under a visibility condition.
    /// </summary>
    public interface IMenuItemsCreator
    {
        /// <summary>Creates a plain item, or a separator when the header is "-".</summary>
        MenuItem CreateMenuItem(string header, MenuItemVisibilityCondition visibilityCondition);

        /// <summary>Creates an item that sends the command id to the native application.</summary>
        MenuItem CreateNativeCommandMenuItem(string header, int commandId, MenuItemVisibilityCondition visibilityCondition);

        /// <summary>As above, with a tooltip.</summary>
        MenuItem CreateNativeCommandMenuItem(string header, string toolTip, int commandId, MenuItemVisibilityCondition visibilityCondition);

        /// <summary>As above, with a tooltip and a keyboard shortcut such as "Ctrl+Shift+1".</summary>
        MenuItem CreateNativeCommandMenuItem(string header, string toolTip, string inputGesture, int commandId, MenuItemVisibilityCondition visibilityCondition);

        /// <summary>
        /// Creates an item for an old-style card index, with a tooltip and a keyboard shortcut.
        /// </summary>
        MenuItem CreateNativeCommandMenuItemExtended(string header, string toolTip, string inputGesture, int commandId, MenuItemVisibilityCondition visibilityCondition);
    }
}
