// Stand-in for the grid library's grid: handler of TableView.InitNewRow.
namespace DevExpress.Xpf.Grid
{
    public delegate void InitNewRowEventHandler(object sender, InitNewRowEventArgs e);
}
