// Stand-in for the grid library's grid: handler of a row event.
namespace DevExpress.Xpf.Grid
{
    public delegate void RowEventHandler(object sender, RowEventArgs e);
}
