// Stand-in for the grid library's grid: a cell value being changed.
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    public class CellValueChangedEventArgs : RoutedEventArgs
    {
        public CellValueChangedEventArgs(object row, int rowHandle, GridColumn column, object value)
        {
            Row = row;
            RowHandle = rowHandle;
            Column = column;
            Value = value;
        }

        public object Row { get; }

        public int RowHandle { get; }

        public GridColumn Column { get; }

        public object Value { get; }
    }
}
