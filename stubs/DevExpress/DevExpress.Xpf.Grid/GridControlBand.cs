// Stand-in for the grid library's grid: a band, a header over a group of columns.
using System.Windows;
using System.Windows.Markup;

namespace DevExpress.Xpf.Grid
{
    [ContentProperty(nameof(Columns))]
    public class GridControlBand : BaseColumn
    {
        public GridColumnCollection Columns { get; } = new GridColumnCollection();

        /// <summary>The style of the band header in a printout.</summary>
        public Style PrintBandHeaderStyle { get; set; }
    }
}
