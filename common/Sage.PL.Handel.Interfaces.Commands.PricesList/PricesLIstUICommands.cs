/*
 * Defines two WPF routed commands for the price lists card index, new and view, to be handled
 * through command bindings.
 */
using System.Windows.Input;

namespace Sage.PL.Handel.Interfaces.Commands.PricesList
{
    /// <summary>
    /// Commands of the price lists card index.
    /// </summary>
    public static class PricesLIstUICommands
    {
        /// <summary>
        /// The text and the name are the same string, and the owner type is this class.
        /// </summary>
        public static readonly RoutedUICommand NewPricesList = new RoutedUICommand("NewPricesList", "NewPricesList", typeof(PricesLIstUICommands));

        public static readonly RoutedUICommand ViewPricesList = new RoutedUICommand("ViewPricesList", "ViewPricesList", typeof(PricesLIstUICommands));
    }
}
