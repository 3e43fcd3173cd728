// Stand-in for the grid library's editors: the base of an editor's look settings.
using System.Windows;

namespace DevExpress.Xpf.Editors
{
    public class BaseEditStyleSettings : DependencyObject
    {
    }
}
