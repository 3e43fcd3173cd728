/*
 * Drives the status bar's progress item. Showing or hiding it through IsOperationInProgress resets
 * the step count. Each SetProgress adds a step and reports the percentage together with the
 * current text. CloseOnIdle sets the final text and queues the hiding. When the provider returns
 * no item, every call just updates the fields.
 */
using System.Windows.Threading;
using Lorvomex.HMF.ManagedExtensions.Interfaces;
using Sage.PL.App.Interfaces;

namespace Sage.PL.App.ApplicationLayer.Services
{
    /// <summary>
    /// Shows the progress of a long operation in the status bar's progress item, as a percentage
    /// of Maximum - Minimum steps.
    /// </summary>
    public class OperationProgressService : IOperationProgressService
    {
        private readonly IProgressItemProvider progressItemProvider;
        private int steps;
        private string text;

        public OperationProgressService(IProgressItemProvider progressItemProvider)
        {
            this.progressItemProvider = progressItemProvider;
        }

        public bool IsOperationInProgress
        {
            get { return progressItemProvider.GetProgressItem()?.IsVisible == true; }
            set
            {
                // The step count restarts both when the progress is shown and when it is hidden,
                // so a new operation counts from zero.
                steps = 0;
                var item = progressItemProvider.GetProgressItem();
                if (item != null)
                    item.IsVisible = value;
            }
        }

        public string Text
        {
            get { return text; }
            set
            {
                text = value;
                // Setting the text also re-sends the current percentage, since the item takes both
                // values together.
                progressItemProvider.GetProgressItem()?.SetProgress(Percent(), value);
            }
        }

        public int Minimum { get; set; }

        public int Maximum { get; set; }

        public void SetProgress()
        {
            steps++;
            progressItemProvider.GetProgressItem()?.SetProgress(Percent(), text);
        }

        public void CloseOnIdle(string closingText)
        {
            Text = closingText;
            // Hiding is queued on the current thread's dispatcher at ApplicationIdle priority. The
            // closing text stays visible until pending higher-priority work has run.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle,
                new System.Action(() => IsOperationInProgress = false));
        }

        private int Percent()
        {
            int range = Maximum - Minimum;
            // Steps count from zero, not from Minimum. Example: with Minimum 0 and Maximum 200,
            // the 50th step gives 50 * 100 / 200 = 25. A range of zero or less always shows 0.
            return range > 0 ? steps * 100 / range : 0;
        }
    }
}
