// Stand-in for the grid library's editors: check box settings of a grid column.
namespace DevExpress.Xpf.Editors.Settings
{
    public class CheckEditSettings : BaseEditSettings
    {
    }
}
