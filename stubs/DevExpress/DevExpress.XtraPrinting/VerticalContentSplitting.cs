// Stand-in for the grid library's printing: how content wider than a page is split.
namespace DevExpress.XtraPrinting
{
    public enum VerticalContentSplitting
    {
        Exact,
        Smart
    }
}
