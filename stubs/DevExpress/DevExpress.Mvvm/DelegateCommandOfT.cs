// Stand-in for the grid library's MVVM command with a parameter.
using System;
using System.Windows.Input;

namespace DevExpress.Mvvm
{
    /// <summary>A command whose parameter is handed to the action as T.</summary>
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;

        public DelegateCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => _canExecute == null || _canExecute(parameter is T t ? t : default(T));

        public void Execute(object parameter)
        {
            if (CanExecute(parameter))
                _execute(parameter is T t ? t : default(T));
        }

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }
}
