// Stand-in for the grid library's editors: handler of BaseEdit.EditValueChanged.
namespace DevExpress.Xpf.Editors
{
    public delegate void EditValueChangedEventHandler(object sender, EditValueChangedEventArgs e);
}
