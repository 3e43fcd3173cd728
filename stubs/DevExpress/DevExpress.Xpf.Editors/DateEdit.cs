// Stand-in for the grid library's editors: a date editor shown as a WPF DatePicker.
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Editors
{
    public class DateEdit : PopupBaseEdit
    {
        static DateEdit()
        {
            TemplateProperty.OverrideMetadata(typeof(DateEdit), new FrameworkPropertyMetadata(CreateTemplate<DatePicker>(DatePicker.SelectedDateProperty)));
        }

        protected override void OnPreviewMouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            if (!RaisePopupOpening())
            {
                e.Handled = true;
            }
            base.OnPreviewMouseLeftButtonDown(e);
        }
    }
}
