// Stand-in for the Prism library (older namespace): the same command as Prism.Commands.DelegateCommand.
using System;

namespace Microsoft.Practices.Prism.Commands
{
    public class DelegateCommand : global::Prism.Commands.DelegateCommand
    {
        public DelegateCommand(Action executeMethod)
            : base(executeMethod)
        {
        }

        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod)
            : base(executeMethod, canExecuteMethod)
        {
        }
    }
}
