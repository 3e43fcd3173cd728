namespace Sage.PL.Common.Metadata.API.DTO
{
    /// <summary>
    /// Result data of CanExecuteOperation that carries the reason shown when the operation is
    /// refused.
    /// </summary>
    public class CanExecuteOperationResultData
    {
        public CanExecuteOperationResultData(bool canExecute, string reason)
        {
            CanExecute = canExecute;
            Reason = reason;
        }

        public bool CanExecute { get; private set; }

        public string Reason { get; private set; }
    }
}
