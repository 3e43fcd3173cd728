// Stand-in for the grid library's editors: an item of ListBoxEdit.
using System.Windows.Controls;

namespace DevExpress.Xpf.Editors
{
    public class ListBoxEditItem : ListBoxItem
    {
    }
}
