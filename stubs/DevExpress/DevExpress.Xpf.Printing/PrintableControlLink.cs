// Stand-in for the grid library's printing: the link between a printable control and its document.
// The print and export engine is not rebuilt: the document is the control's own visual, and the
// spreadsheet exports write no file.
using System.Drawing.Printing;
using DevExpress.Xpf.Printing.Native;
using DevExpress.XtraPrinting;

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

        /// <summary>Spreadsheet export belongs to the engine that is not rebuilt: no file is written.</summary>
        public void ExportToXls(string filePath)
        {
        }

        /// <summary>Spreadsheet export belongs to the engine that is not rebuilt: no file is written.</summary>
        public void ExportToXlsx(string filePath)
        {
        }
    }
}
