// Stand-in for the grid library's grid: a row that was changed.
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    public class RowEventArgs : RoutedEventArgs
    {
        public RowEventArgs(object row, int rowHandle)
        {
            Row = row;
            RowHandle = rowHandle;
        }

        public object Row { get; }

        public int RowHandle { get; }
    }
}
