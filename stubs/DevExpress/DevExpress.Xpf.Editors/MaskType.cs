// Stand-in for the grid library's editors: the kinds of edit masks.
namespace DevExpress.Xpf.Editors
{
    public enum MaskType
    {
        None,
        Simple,
        Regular,
        RegEx,
        DateTime,
        Numeric
    }
}
