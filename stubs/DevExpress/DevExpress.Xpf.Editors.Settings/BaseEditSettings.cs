// Stand-in for the grid library's editors: settings of the editor a grid column uses.
using System.Windows;

namespace DevExpress.Xpf.Editors.Settings
{
    public class BaseEditSettings : DependencyObject
    {
    }
}
