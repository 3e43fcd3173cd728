// Stand-in for the grid library's editors: a text editor shown as a WPF TextBox.
using System.Windows.Controls;

namespace DevExpress.Xpf.Editors
{
    public class TextEdit : BaseEdit
    {
        static TextEdit()
        {
            TemplateProperty.OverrideMetadata(typeof(TextEdit), new System.Windows.FrameworkPropertyMetadata(CreateTemplate<TextBox>(TextBox.TextProperty)));
        }
    }
}
