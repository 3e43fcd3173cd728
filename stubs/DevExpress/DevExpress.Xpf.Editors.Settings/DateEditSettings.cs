// Stand-in for the grid library's editors: date editor settings of a grid column.
namespace DevExpress.Xpf.Editors.Settings
{
    public class DateEditSettings : TextEditSettings
    {
    }
}
