// Stand-in for the Prism library: a command with a typed parameter.
using System;

namespace Prism.Commands
{
    public class DelegateCommand<T> : DelegateCommandBase
    {
        private readonly Action<T> executeMethod;
        private readonly Func<T, bool> canExecuteMethod;

        public DelegateCommand(Action<T> executeMethod)
            : this(executeMethod, _ => true)
        {
        }

        /// <summary>
        /// This stub takes any T; Prism's constructor throws InvalidCastException when T is a value
        /// type that is not nullable.
        /// </summary>
        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
        {
            this.executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            this.canExecuteMethod = canExecuteMethod ?? throw new ArgumentNullException(nameof(canExecuteMethod));
        }

        public bool CanExecute(T parameter) => canExecuteMethod(parameter);

        public void Execute(T parameter) => executeMethod(parameter);

        /// <summary>A parameter of another type counts as the default of T.</summary>
        private static T Convert(object parameter) => parameter is T typed ? typed : default(T);

        protected override bool CanExecuteCore(object parameter) => CanExecute(Convert(parameter));

        protected override void ExecuteCore(object parameter) => Execute(Convert(parameter));
    }
}
