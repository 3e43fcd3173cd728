/*
 * Declares the routed commands that the own orders list and its positions list bind to, each a
 * static RoutedUICommand owned by this class whose text equals its name. This set adds EditOrder
 * and NewOwnOrderCommandWithMenu to what the foreign orders class declares. Because commands are
 * matched by instance, a handler for one class's command never runs for the same-named command of
 * the other.
 */
using System.Windows.Input;

namespace Sage.PL.Handel.Core.Interfaces.Commands.Orders
{
    /// <summary>
    /// Commands of the own orders card index and its positions list.
    /// </summary>
    public static class OwnOrderUICommands
    {
        /// <summary>
        /// This shares the name "ViewOrder" with the foreign orders command, but the owner type
        /// differs and so does the instance.
        /// </summary>
        public static readonly RoutedUICommand ViewOrder = new RoutedUICommand("ViewOrder", "ViewOrder", typeof(OwnOrderUICommands));

        public static readonly RoutedUICommand EditOrder = new RoutedUICommand("EditOrder", "EditOrder", typeof(OwnOrderUICommands));

        public static readonly RoutedUICommand Separator = new RoutedUICommand("Separator", "Separator", typeof(OwnOrderUICommands));

        public static readonly RoutedUICommand SelectAll = new RoutedUICommand("SelectAll", "SelectAll", typeof(OwnOrderUICommands));

        public static readonly RoutedUICommand ReverseSelection = new RoutedUICommand("ReverseSelection", "ReverseSelection", typeof(OwnOrderUICommands));

        public static readonly RoutedUICommand NewOrder = new RoutedUICommand("NewOrder", "NewOrder", typeof(OwnOrderUICommands));

        public static readonly RoutedUICommand CopyToClipboard = new RoutedUICommand("CopyToClipboard", "CopyToClipboard", typeof(OwnOrderUICommands));

        /// <summary>
        /// This is a separate command from NewOrder, so a binding that handles NewOrder does not
        /// catch this one.
        /// </summary>
        public static readonly RoutedUICommand NewOwnOrderCommandWithMenu = new RoutedUICommand("NewOwnOrderCommandWithMenu", "NewOwnOrderCommandWithMenu", typeof(OwnOrderUICommands));

        public static readonly RoutedUICommand PrintOrder = new RoutedUICommand("PrintOrder", "PrintOrder", typeof(OwnOrderUICommands));

        public static readonly RoutedUICommand ShowOwnOrderPositionsCardIndex = new RoutedUICommand("ShowOwnOrderPositionsCardIndex", "ShowOwnOrderPositionsCardIndex", typeof(OwnOrderUICommands));

        /// <summary>
        /// This instance is kept apart from ViewOrder so that a view started from the positions
        /// list can be bound on its own.
        /// </summary>
        public static readonly RoutedUICommand ViewOwnOrderFromPositionCardIndex = new RoutedUICommand("ViewOwnOrderFromPositionCardIndex", "ViewOwnOrderFromPositionCardIndex", typeof(OwnOrderUICommands));
    }
}
