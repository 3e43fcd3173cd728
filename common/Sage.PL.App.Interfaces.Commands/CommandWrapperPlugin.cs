using System;
using System.Collections;
using System.Windows.Input;

namespace Sage.PL.App.Interfaces.Commands
{
    /// <summary>
    /// A grid command plug-in that wraps a command with its caption and icon.
    /// </summary>
    public class CommandWrapperPlugin<T> : ICommandPlugin<T>
    {
        public CommandWrapperPlugin(ICommand command)
        {
            WrappedCommand = command ?? throw new ArgumentNullException(nameof(command));
        }

        public ICommand WrappedCommand { get; }

        public string HeaderInfo { get; set; }

        public string ImageSourceName { get; set; }

        /// <summary>Tooltip of the command's toolbar button.</summary>
        public string ToolbarTipContent { get; set; }

        /// <summary>Whether the command is offered on the toolbar.</summary>
        public virtual bool IsVisibleInToolbar => true;

        /// <summary>Whether the command is offered in the context menu.</summary>
        public virtual bool IsVisibleInContextMenu => true;

        /// <summary>The key and mouse bindings that run the command; none here.</summary>
        public virtual IEnumerable InputBindings => Array.Empty<object>();

        /// <summary>The plugin runs as the command it wraps.</summary>
        public event EventHandler CanExecuteChanged
        {
            add { WrappedCommand.CanExecuteChanged += value; }
            remove { WrappedCommand.CanExecuteChanged -= value; }
        }

        public bool CanExecute(object parameter) => WrappedCommand.CanExecute(parameter);

        public void Execute(object parameter) => WrappedCommand.Execute(parameter);
    }
}
