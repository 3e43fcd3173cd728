// Stand-in for the line dimensioning module, which is not rebuilt: the table control, a grid of
// the view model's rows with its table view named "masterView".
using System.Windows.Controls;
using System.Windows.Data;
using DevExpress.Xpf.Grid;
using Sage.PL.Dimensioning.UI.ViewModels;

namespace Sage.PL.Dimensioning.UI.Views
{
    public class DimensioningTableControl : UserControl
    {
        public DimensioningTableControl(bool documentMode)
        {
            DocumentMode = documentMode;
            var grid = new GridControl { View = new TableView { Name = "masterView" } };
            grid.SetBinding(DataControlBase.ItemsSourceProperty, new Binding(nameof(DimensioningTableViewModel.Rows)));
            Content = grid;
        }

        public bool DocumentMode { get; }

        public IDimensioningViewModel ViewModel { get; set; }
    }
}
