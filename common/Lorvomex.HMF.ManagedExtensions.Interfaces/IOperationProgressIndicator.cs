namespace Lorvomex.HMF.ManagedExtensions.Interfaces
{
    /// <summary>
    /// Shows the operation in progress in the status bar.
    /// </summary>
    public interface IOperationProgressIndicator
    {
        /// <summary>Text of the operation in progress.</summary>
        string Text { get; set; }

        /// <summary>Whether an operation is in progress (the progress item is shown).</summary>
        bool IsOperationInProgress { get; set; }
    }
}
