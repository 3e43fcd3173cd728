// Stand-in for the grid library's editors: a check box editor.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace DevExpress.Xpf.Editors
{
    public class CheckEdit : BaseEdit
    {
        static CheckEdit()
        {
            TemplateProperty.OverrideMetadata(typeof(CheckEdit), new FrameworkPropertyMetadata(CreateTemplate<CheckBox>(ToggleButton.IsCheckedProperty)));
        }
    }
}
