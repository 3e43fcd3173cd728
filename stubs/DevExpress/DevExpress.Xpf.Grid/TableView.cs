// Stand-in for the grid library's grid: the table view of GridControl and its row events.
using DevExpress.Xpf.Printing.Native;

namespace DevExpress.Xpf.Grid
{
    public class TableView : GridViewBase, IPrintableControl
    {
        public bool AutoWidth { get; set; }

        public NewItemRowPosition NewItemRowPosition { get; set; }

        /// <summary>Raised when the new-item row starts a row.</summary>
        public event InitNewRowEventHandler InitNewRow;

        /// <summary>Raised before an edited cell value is kept; Handled drops it.</summary>
        public event CellValueChangedEventHandler CellValueChanging;

        /// <summary>Raised after an edited row was kept.</summary>
        public event RowEventHandler RowUpdated;

        internal void RaiseInitNewRow(int rowHandle) => InitNewRow?.Invoke(this, new InitNewRowEventArgs(rowHandle));

        internal bool RaiseCellValueChanging(CellValueChangedEventArgs args)
        {
            CellValueChanging?.Invoke(this, args);
            return !args.Handled;
        }

        internal void RaiseRowUpdated(object row, int rowHandle) => RowUpdated?.Invoke(this, new RowEventArgs(row, rowHandle));
    }
}
