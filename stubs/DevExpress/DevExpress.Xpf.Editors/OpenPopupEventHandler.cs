// Stand-in for the grid library's editors: handler of PopupBaseEdit.PopupOpening.
namespace DevExpress.Xpf.Editors
{
    public delegate void OpenPopupEventHandler(object sender, OpenPopupEventArgs e);
}
