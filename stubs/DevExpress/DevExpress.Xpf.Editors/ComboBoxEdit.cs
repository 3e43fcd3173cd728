// Stand-in for the grid library's editors: a combo box editor.
namespace DevExpress.Xpf.Editors
{
    public class ComboBoxEdit : LookUpEditBase
    {
    }
}
