using System.Collections;
using System.Linq;
using Microsoft.Win32;
using Sage.PL.Common.Controls;
using Sage.PL.Common.Controls.Views;
using Sage.PL.Common.Interfaces.CardIndex;
using Unity;
using Sage.PL.Forte.Handel.Products.Interfaces.DTO;
using Sage.PL.Handel.Core.Interfaces.Repositories.Products;

namespace Sage.PL.Products.ViewLayer.Views
{
    /// <summary>
    /// The products card index ("Towary").
    /// </summary>
    public class ProductsCardIndexView : SourceCardIndexView<ProductCardIndexDTO>
    {
        private readonly IUnityContainer container;

        public ProductsCardIndexView(ICardIndexQueryableSource<ProductCardIndexDTO> source, IUnityContainer container) : base(source, container)
        {
            this.container = container;
        }

        /// <summary>
        /// The special export: the products of the grid's rows as a spreadsheet with the columns the
        /// product import reads (Kod, Nazwa, Stawka VAT, Typ), so that the file can be filled in and imported.
        /// </summary>
        public void ExportGridDataToExcelPrice(CardIndexGridControl grid)
        {
            var dialog = new SaveFileDialog { Filter = "Dokument programu Excel 97-2003|*.xls", FileName = "Towary.xls" };
            if (dialog.ShowDialog() != true)
                return;
            ProductsImportSheet.Write(dialog.FileName, (grid.ItemsSource as IEnumerable ?? new object[0]).OfType<ProductCardIndexDTO>(),
                container.Resolve<IProductRepository>(), container.Resolve<IVatRatesRepository>());
        }
    }
}
