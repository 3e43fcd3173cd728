/*
 * Forwards the current operation's text and visibility to whichever progress item the provider
 * returns on each access, so nothing is cached except the last text. When no progress item is
 * found, setters do nothing and IsOperationInProgress reads false.
 */
using Lorvomex.HMF.ManagedExtensions.Interfaces;

namespace Lorvomex.HMF.ManagedExtensions.Implementations
{
    public class OperationProgressIndicator : IOperationProgressIndicator
    {
        #region Private Fields

        private IProgressItemProvider _progressItemProvider;

        /// <summary>
        /// Holds only text that reached a progress item; a set with no item keeps the old value, so
        /// the getter can differ from the last assignment.
        /// </summary>
        private string _text;

        #endregion

        #region IOperationProgressIndicator Members

        /// <summary>
        /// Text of current operation in progress
        /// </summary>
        public string Text
        {
            get => _text;
            set
            {
                var progressItem = _progressItemProvider.GetProgressItem();
                if (progressItem == null)
                    return;

                // Keeps the item's current numeric value and replaces only its text.
                progressItem.SetProgress(progressItem.Value, value);
                _text = value;
            }
        }

        /// <summary>
        /// Returns true if operation is in progress (needs Progress Item visible)
        /// Sets Progress Item visibility value
        /// </summary>
        public bool IsOperationInProgress
        {
            get
            {
                var progressItem = _progressItemProvider.GetProgressItem();
                return progressItem != null && progressItem.IsVisible;
            }
            set
            {
                var progressItem = _progressItemProvider.GetProgressItem();
                if (progressItem != null)
                    progressItem.IsVisible = value;
            }
        }

        #endregion

        #region Constructors

        public OperationProgressIndicator(IProgressItemProvider progressItemProvider)
        {
            _progressItemProvider = progressItemProvider;
        }

        #endregion
    }
}
