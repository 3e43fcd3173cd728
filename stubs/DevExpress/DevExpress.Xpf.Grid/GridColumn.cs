// Stand-in for the grid library's grid: a column of GridControl.
namespace DevExpress.Xpf.Grid
{
    public class GridColumn : ColumnBase
    {
    }
}
