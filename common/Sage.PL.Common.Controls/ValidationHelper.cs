using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using Sage.PL.Common.Wpf.ViewModel;

namespace Sage.PL.Common.Controls
{
    /// <summary>
    /// Brings a view's validation errors up in its controls.
    /// </summary>
    public static class ValidationHelper
    {
        /// <summary>
        /// Validates the view model of the view and re-checks every binding of the view's controls, so
        /// that each control shows the errors of its bound property. With <paramref name="showErrors"/>
        /// false nothing is done.
        /// </summary>
        public static void ShowErrors(FrameworkElement view, bool showErrors)
        {
            if (!showErrors || view == null)
            {
                return;
            }
            (view.DataContext as ViewModelBase)?.ValidateAll();
            Revalidate(view);
        }

        private static void Revalidate(DependencyObject element)
        {
            var enumerator = element.GetLocalValueEnumerator();
            while (enumerator.MoveNext())
            {
                BindingOperations.GetBindingExpressionBase(element, enumerator.Current.Property)?.ValidateWithoutUpdate();
            }
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                Revalidate(VisualTreeHelper.GetChild(element, i));
            }
        }
    }
}
