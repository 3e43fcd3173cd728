// Stand-in for the grid library's editors: horizontal alignment of a cell's content.
namespace DevExpress.Xpf.Editors.Settings
{
    public enum EditSettingsHorizontalAlignment
    {
        Default,
        Left,
        Center,
        Right,
        Stretch,
        Near,
        Far
    }
}
