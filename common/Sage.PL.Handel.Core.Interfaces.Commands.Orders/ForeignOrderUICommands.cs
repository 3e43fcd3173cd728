/*
 * Declares the routed commands that the foreign orders list and its positions list bind to. Each
 * one is a static RoutedUICommand whose display text and name are the same string, and whose owner
 * is this class. WPF matches a command by its instance, not by its name, so handlers and bindings
 * must refer to these fields. A command with the same name in another class is a different
 * command.
 */
using System.Windows.Input;

namespace Sage.PL.Handel.Core.Interfaces.Commands.Orders
{
    /// <summary>
    /// Commands of the foreign orders card index and its positions list.
    /// </summary>
    public static class ForeignOrderUICommands
    {
        /// <summary>
        /// The text is the raw name, so a menu item that takes its header from the command shows
        /// "ViewOrder" unless the binding gives its own label.
        /// </summary>
        public static readonly RoutedUICommand ViewOrder = new RoutedUICommand("ViewOrder", "ViewOrder", typeof(ForeignOrderUICommands));

        public static readonly RoutedUICommand Separator = new RoutedUICommand("Separator", "Separator", typeof(ForeignOrderUICommands));

        public static readonly RoutedUICommand SelectAll = new RoutedUICommand("SelectAll", "SelectAll", typeof(ForeignOrderUICommands));

        public static readonly RoutedUICommand ReverseSelection = new RoutedUICommand("ReverseSelection", "ReverseSelection", typeof(ForeignOrderUICommands));

        public static readonly RoutedUICommand NewOrder = new RoutedUICommand("NewOrder", "NewOrder", typeof(ForeignOrderUICommands));

        public static readonly RoutedUICommand CopyToClipboard = new RoutedUICommand("CopyToClipboard", "CopyToClipboard", typeof(ForeignOrderUICommands));

        public static readonly RoutedUICommand PrintOrder = new RoutedUICommand("PrintOrder", "PrintOrder", typeof(ForeignOrderUICommands));

        public static readonly RoutedUICommand ShowForeignOrderPositionsCardIndex = new RoutedUICommand("ShowForeignOrderPositionsCardIndex", "ShowForeignOrderPositionsCardIndex", typeof(ForeignOrderUICommands));

        public static readonly RoutedUICommand ShowPreviewCommand = new RoutedUICommand("ShowPreviewCommand", "ShowPreviewCommand", typeof(ForeignOrderUICommands));

        /// <summary>
        /// This is a separate instance from ViewOrder, so opening an order from the positions list
        /// needs its own CommandBinding.
        /// </summary>
        public static readonly RoutedUICommand ViewOrderFromPositionCardIndex = new RoutedUICommand("ViewOrderFromPositionCardIndex", "ViewOrderFromPositionCardIndex", typeof(ForeignOrderUICommands));
    }
}
