// Stand-in for the grid library's grid: handler of a cell value change.
namespace DevExpress.Xpf.Grid
{
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);
}
