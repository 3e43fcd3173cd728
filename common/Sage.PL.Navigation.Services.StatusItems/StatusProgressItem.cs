using Sage.PL.Common.Wpf.ViewModel;

namespace Sage.PL.Navigation.Services.StatusItems
{
    /// <summary>
    /// Status-bar item showing the text and percentage of the operation in progress.
    /// </summary>
    public class StatusProgressItem : ViewModelBase
    {
        private int? value;
        private string text;
        private bool isVisible;

        /// <summary>Percentage done, or null when the operation reports none.</summary>
        public int? Value
        {
            get { return value; }
        }

        /// <summary>Text of the operation.</summary>
        public string Text
        {
            get { return text; }
        }

        /// <summary>Whether the item is shown.</summary>
        public bool IsVisible
        {
            get { return isVisible; }
            set
            {
                if (isVisible != value)
                {
                    isVisible = value;
                    OnPropertyChanged("IsVisible");
                }
            }
        }

        /// <summary>Sets the percentage and the text together.</summary>
        public void SetProgress(int? progressValue, string progressText)
        {
            value = progressValue;
            text = progressText;
            OnPropertyChanged("Value");
            OnPropertyChanged("Text");
        }
    }
}
