// Stand-in for the grid library's grid: a view of GridControl.
namespace DevExpress.Xpf.Grid
{
    public class GridViewBase : DataViewBase
    {
        public bool ShowGroupPanel { get; set; } = true;
    }
}
