// Stand-in for the grid library's grid: the view of a grid, which edits and prints its rows.
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Grid
{
    /// <summary>
    /// Editing commands and print options of a grid; it works on the WPF DataGrid its grid shows.
    /// </summary>
    public class DataViewBase : Control
    {
        /// <summary>The grid this view belongs to; set when the view is assigned to it.</summary>
        internal DataControlBase Grid { get; set; }

        /// <summary>True prints or exports only the selected rows.</summary>
        public bool PrintSelectedRowsOnly { get; set; }

        /// <summary>True when a cell of the grid holds an invalid value.</summary>
        public bool HasValidationError => Grid?.DataGrid != null && Validation.GetHasError(Grid.DataGrid);

        /// <summary>Writes the open editor's value to the row.</summary>
        public void PostEditor()
        {
            Grid?.DataGrid?.CommitEdit(DataGridEditingUnit.Cell, true);
        }

        /// <summary>Ends the edit of the current row and keeps its values.</summary>
        public void CommitEditing()
        {
            Grid?.DataGrid?.CommitEdit(DataGridEditingUnit.Row, true);
        }

        /// <summary>Ends the edit of the current row and drops its changes.</summary>
        public void CancelRowEdit()
        {
            Grid?.DataGrid?.CancelEdit(DataGridEditingUnit.Row);
        }

        /// <summary>Opens the editor of the current cell.</summary>
        public void ShowEditor(bool selectAll)
        {
            Grid?.DataGrid?.BeginEdit();
        }
    }
}
