using System.Windows;
using DevExpress.Mvvm.UI.Interactivity;

namespace Sage.PL.Common.Styles.Generic.Behaviors
{
    /// <summary>
    /// Closes the dialog window that holds the associated view: setting <see cref="DialogResult"/>
    /// sets the window's dialog result.
    /// </summary>
    public class WindowDialogResult : Behavior<FrameworkElement>
    {
        private bool? dialogResult;

        public bool? DialogResult
        {
            get => dialogResult;
            set
            {
                dialogResult = value;
                var window = AssociatedObject != null ? Window.GetWindow(AssociatedObject) : null;
                if (window != null)
                {
                    window.DialogResult = value;
                }
            }
        }
    }
}
