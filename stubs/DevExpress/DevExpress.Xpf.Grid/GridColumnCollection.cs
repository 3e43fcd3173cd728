// Stand-in for the grid library's grid: the columns of a grid or band.
using System.Collections.ObjectModel;

namespace DevExpress.Xpf.Grid
{
    public class GridColumnCollection : ObservableCollection<GridColumn>
    {
    }
}
