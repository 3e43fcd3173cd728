// Stand-in for the Prism library (older namespace): the same command as Prism.Commands.DelegateCommand<T>.
using System;

namespace Microsoft.Practices.Prism.Commands
{
    public class DelegateCommand<T> : global::Prism.Commands.DelegateCommand<T>
    {
        public DelegateCommand(Action<T> executeMethod)
            : base(executeMethod)
        {
        }

        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
            : base(executeMethod, canExecuteMethod)
        {
        }
    }
}
