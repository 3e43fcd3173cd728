using System.Windows.Controls;

namespace Sage.PL.Common.Controls
{
    /// <summary>
    /// Toolbar button of a card index, bound to a command.
    /// </summary>
    public class CommandButton : Button
    {
    }
}
