// Stand-in for the grid library's editors: numeric editor settings of a grid column.
namespace DevExpress.Xpf.Editors.Settings
{
    public class SpinEditSettings : TextEditSettings
    {
        public decimal? MinValue { get; set; }

        public decimal? MaxValue { get; set; }
    }
}
