// Stand-in for the grid library's grid: where a column is pinned.
namespace DevExpress.Xpf.Grid
{
    public enum FixedStyle
    {
        None,
        Left,
        Right
    }
}
