// Stand-in for the grid library's grid: a data grid with bands of columns.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace DevExpress.Xpf.Grid
{
    public class GridControl : DataControlBase
    {
        public GridControl()
        {
            Bands.CollectionChanged += (s, e) =>
            {
                foreach (var band in Bands)
                {
                    band.Owner = this;
                    band.Columns.CollectionChanged -= Band_ColumnsChanged;
                    band.Columns.CollectionChanged += Band_ColumnsChanged;
                    foreach (var column in band.Columns)
                    {
                        column.Owner = this;
                        column.ParentBand = band;
                    }
                }
                InvalidateColumns();
            };
            Columns.CollectionChanged += (s, e) =>
            {
                foreach (var column in Columns)
                {
                    column.Owner = this;
                }
            };
        }

        public ObservableCollection<GridControlBand> Bands { get; } = new ObservableCollection<GridControlBand>();

        protected override IEnumerable<BaseColumn> AllColumns()
        {
            // Bands here only add their columns and filter them by band visibility. The WPF grid
            // shows them as one flat header row with no band header above, unlike the library's
            // banded view.
            return Columns.Cast<BaseColumn>().Concat(Bands.SelectMany(b => new BaseColumn[] { b }.Concat(b.Columns)));
        }

        private void Band_ColumnsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            foreach (var band in Bands)
            {
                foreach (var column in band.Columns)
                {
                    column.Owner = this;
                    column.ParentBand = band;
                }
            }
            InvalidateColumns();
        }
    }
}
