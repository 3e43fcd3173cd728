namespace Sage.PL.App.Interfaces
{
    /// <summary>
    /// The progress of a long operation, shown in the status bar.
    /// </summary>
    public interface IOperationProgressService
    {
        /// <summary>Shows (true) or hides (false) the progress.</summary>
        bool IsOperationInProgress { get; set; }

        /// <summary>Text shown beside the progress.</summary>
        string Text { get; set; }

        int Minimum { get; set; }

        int Maximum { get; set; }

        /// <summary>Advances the progress by one step.</summary>
        void SetProgress();

        /// <summary>Shows the closing text, and hides the progress once the application is idle.</summary>
        void CloseOnIdle(string closingText);
    }
}
