using System.Windows.Input;

namespace Sage.PL.App.Interfaces.Commands
{
    /// <summary>
    /// A command offered on the toolbar or context menu of a grid of <typeparamref name="T"/> rows.
    /// </summary>
    public interface ICommandPlugin<T> : ICommand
    {
        /// <summary>The command run.</summary>
        ICommand WrappedCommand { get; }

        /// <summary>The caption.</summary>
        string HeaderInfo { get; set; }

        /// <summary>The name of the icon resource.</summary>
        string ImageSourceName { get; set; }
    }
}
