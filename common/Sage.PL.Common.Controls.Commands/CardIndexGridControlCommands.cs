using System.Windows.Input;

namespace Sage.PL.Common.Controls.Commands
{
    /// <summary>
    /// Commands of every card-index grid.
    /// </summary>
    public static class CardIndexGridControlCommands
    {
        public static readonly RoutedUICommand Refresh = new RoutedUICommand("Refresh", "Refresh", typeof(CardIndexGridControlCommands));
    }
}
