using System.Collections;
using Microsoft.Win32;
using Sage.PL.Common.Controls;
using Sage.PL.Common.Controls.Views;
using Sage.PL.Common.Interfaces.CardIndex;
using Unity;
using Sage.PL.Common.Tools.Export;
using Sage.PL.Forte.Handel.Products.Interfaces.DTO;

namespace Sage.PL.Products.ViewLayer.Views
{
    /// <summary>
    /// The products card index ("Towary").
    /// </summary>
    public class ProductsCardIndexView : SourceCardIndexView<ProductCardIndexDTO>
    {
        public ProductsCardIndexView(ICardIndexQueryableSource<ProductCardIndexDTO> source, IUnityContainer container) : base(source, container)
        {
        }

        /// <summary>
        /// The special export: the rows of the grid with the columns the product import reads
        /// (Kod, Nazwa, Stawka VAT, Typ), so that the file can be filled in and imported.
        /// </summary>
        public void ExportGridDataToExcelPrice(CardIndexGridControl grid)
        {
            var dialog = new SaveFileDialog { Filter = "Dokument programu Excel|*.xls", FileName = "Towary.xls" };
            if (dialog.ShowDialog() != true)
                return;
            GridDataExporter.Export(grid.ItemsSource as IEnumerable ?? new object[0],
                new[] { "Shortcut", "Name", "VatRate", "Type" },
                new[] { "Kod", "Nazwa", "Stawka VAT", "Typ" },
                dialog.FileName);
        }
    }
}
