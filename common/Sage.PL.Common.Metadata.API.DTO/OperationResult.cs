using System.Collections.Generic;
using System.Linq;

namespace Sage.PL.Common.Metadata.API.DTO
{
    /// <summary>
    /// Outcome of a data operation: success flag, result data (a value, changed parts keyed by
    /// XPath, or a <see cref="CanExecuteOperationResultData"/>) and messages.
    /// </summary>
    public class OperationResult
    {
        public OperationResult(ExecuteOperationArgs operationArgs)
        {
            OperationArgs = operationArgs;
            Success = true;
            Messages = new List<DataFieldMessage>();
        }

        public OperationResult(ExecuteOperationArgs operationArgs, bool success) : this(operationArgs)
        {
            Success = success;
        }

        public OperationResult(ExecuteOperationArgs operationArgs, object resultData) : this(operationArgs)
        {
            ResultData = resultData;
        }

        /// <summary>Result holding the changed parts of the data, keyed by their XPath.</summary>
        public OperationResult(ExecuteOperationArgs operationArgs, Dictionary<string, object> changedData) : this(operationArgs)
        {
            ResultData = changedData;
        }

        /// <summary>Result holding one message for the operation's data path; an error makes it unsuccessful.</summary>
        public OperationResult(ExecuteOperationArgs operationArgs, string message, MessageSeverity severity) : this(operationArgs)
        {
            Messages.Add(new DataFieldMessage(message, operationArgs?.DataXPath, severity));
            Success = severity != MessageSeverity.Error;
        }

        public ExecuteOperationArgs OperationArgs { get; private set; }

        public bool Success { get; set; }

        public object ResultData { get; set; }

        public List<DataFieldMessage> Messages { get; private set; }

        public bool IsError
        {
            get { return Messages.Any(m => m.Severity == MessageSeverity.Error); }
        }

        /// <summary>
        /// What CanExecuteOperation answered: the flag in the result data when it holds one, else
        /// success without errors.
        /// </summary>
        public bool CanExecute
        {
            get
            {
                if (ResultData is CanExecuteOperationResultData data)
                {
                    return data.CanExecute;
                }
                if (ResultData is bool flag)
                {
                    return flag;
                }
                return Success && !IsError;
            }
        }
    }
}
