// Stand-in for the grid library's grid: where the row for new items stands.
namespace DevExpress.Xpf.Grid
{
    public enum NewItemRowPosition
    {
        None,
        Top,
        Bottom
    }
}
