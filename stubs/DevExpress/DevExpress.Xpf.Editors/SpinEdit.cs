// Stand-in for the grid library's editors: a numeric editor with limits.
namespace DevExpress.Xpf.Editors
{
    public class SpinEdit : TextEdit
    {
        public decimal? MinValue { get; set; }

        public decimal? MaxValue { get; set; }
    }
}
