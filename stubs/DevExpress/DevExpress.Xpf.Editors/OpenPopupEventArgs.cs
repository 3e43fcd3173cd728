// Stand-in for the grid library's editors: lets a handler cancel a drop-down.
using System.Windows;

namespace DevExpress.Xpf.Editors
{
    public class OpenPopupEventArgs : RoutedEventArgs
    {
        public bool Cancel { get; set; }
    }
}
