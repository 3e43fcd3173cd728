// Stand-in for the grid library's printing: the link between a printable control and its document.
// The print engine is not rebuilt: the document is the control's own visual. The spreadsheet
// exports write the grid's visible columns and rows through NPOI.
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Printing.Native;
using DevExpress.XtraPrinting;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace DevExpress.Xpf.Printing
{
    public class PrintableControlLink
    {
        public PrintableControlLink(IPrintableControl printableControl)
        {
            PrintableControl = printableControl;
        }

        public IPrintableControl PrintableControl { get; }

        public VerticalContentSplitting VerticalContentSplitting { get; set; }

        public PaperKind PaperKind { get; set; }

        public bool Landscape { get; set; }

        /// <summary>The printed content, set by <see cref="CreateDocument"/>.</summary>
        public object Document { get; private set; }

        /// <summary>Makes the document: the printable control's grid as it is shown.</summary>
        public void CreateDocument(bool buildPagesInBackground)
        {
            Document = (PrintableControl as Grid.DataViewBase)?.Grid?.DataGrid ?? (object)PrintableControl;
        }

        /// <summary>Writes the grid to an Excel 97-2003 workbook (see <see cref="Export"/>).</summary>
        public void ExportToXls(string filePath)
        {
            Export(new HSSFWorkbook(), filePath);
        }

        /// <summary>Writes the grid to an Excel workbook (see <see cref="Export"/>).</summary>
        public void ExportToXlsx(string filePath)
        {
            Export(new XSSFWorkbook(), filePath);
        }

        /// <summary>
        /// One sheet: a header row of the visible columns' captions (a band's caption before its
        /// column's), then the rows in the order shown, only the selected ones when the view prints
        /// only those; numbers as numbers, other values as their text.
        /// </summary>
        private void Export(IWorkbook book, string filePath)
        {
            var view = PrintableControl as DataViewBase;
            var grid = view?.Grid;
            if (grid == null)
                return;
            var columns = grid.DataGrid.Columns.Select(c => (ColumnBase)c.GetValue(FrameworkElement.TagProperty)).ToList();
            var rows = grid.DataGrid.Items.Cast<object>()
                .Where(r => r != CollectionView.NewItemPlaceholder && (!view.PrintSelectedRowsOnly || grid.SelectedItems.Contains(r)));
            var sheet = book.CreateSheet();
            var header = sheet.CreateRow(0);
            for (int i = 0; i < columns.Count; i++)
                header.CreateCell(i).SetCellValue(string.Join(" ", new[] { columns[i].ParentBand?.Header, columns[i].Header }.Where(h => h != null)));
            var cellValue = new FrameworkElement();
            int number = 1;
            foreach (var row in rows)
            {
                var sheetRow = sheet.CreateRow(number++);
                for (int i = 0; i < columns.Count; i++)
                {
                    var path = columns[i].Binding is Binding binding ? binding.Path.Path.Replace("RowData.Row.", string.Empty) : columns[i].FieldName;
                    if (string.IsNullOrEmpty(path))
                        continue;
                    BindingOperations.SetBinding(cellValue, FrameworkElement.TagProperty, new Binding(path) { Source = row, Mode = BindingMode.OneWay });
                    var value = cellValue.Tag;
                    if (value is sbyte or byte or short or ushort or int or uint or long or ulong or float or double or decimal)
                        sheetRow.CreateCell(i).SetCellValue(System.Convert.ToDouble(value));
                    else
                        sheetRow.CreateCell(i).SetCellValue(System.Convert.ToString(value));
                }
            }
            using (var file = File.Create(filePath))
                book.Write(file);
        }
    }
}
