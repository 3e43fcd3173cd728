using System.Collections.Generic;
using System.IO;
using System.Linq;
using NPOI.HSSF.UserModel;
using Sage.PL.Forte.Handel.Products.Interfaces.DTO;
using Sage.PL.Handel.Core.Interfaces.Repositories.Products;
using Sage.PL.HandelBusinessLayer.Entities.Products;
using Sage.PL.HandelBusinessLayer.Enums;

namespace Sage.PL.Products.ViewLayer.Views
{
    /// <summary>
    /// The file of the special export: an Excel 97-2003 workbook of one sheet with the columns the
    /// product import reads (Kod, Nazwa, Stawka VAT, Typ), a row per product.
    /// </summary>
    public static class ProductsImportSheet
    {
        /// <summary>The import's names of the product types; a type it has no name for stays empty.</summary>
        private static readonly Dictionary<ProductType, string> TypeNames = new Dictionary<ProductType, string>
        {
            { ProductType.Goods, "artykuł" }, { ProductType.Service, "usługa" }, { ProductType.Kit, "zestaw" },
            { ProductType.Set, "komplet" }, { ProductType.MarginService, "usługa marża" }
        };

        /// <summary>Writes the rows' products with their VAT rate's name and their type read from the products' data.</summary>
        public static void Write(string path, IEnumerable<ProductCardIndexDTO> rows, IProductRepository products, IVatRatesRepository vatRates)
        {
            var rateNames = vatRates.GetAll().ToDictionary(r => r.Id, r => r.Name);
            var book = new HSSFWorkbook();
            var sheet = book.CreateSheet("Towary");
            var lines = new[] { new[] { "Kod", "Nazwa", "Stawka VAT", "Typ" } }.Concat(rows.Select(row =>
            {
                var vatRateId = (products.GetProduct(row.Id) as IProductVat)?.VatRateId;
                var type = products.GetDocumentProductInfo(row.Id)?.ProductTypeExtId;
                return new[]
                {
                    row.Shortcut, row.Name,
                    vatRateId.HasValue && rateNames.TryGetValue(vatRateId.Value, out var rate) ? rate : null,
                    type.HasValue && TypeNames.TryGetValue(type.Value, out var name) ? name : null
                };
            }));
            int number = 0;
            foreach (var line in lines)
            {
                var sheetRow = sheet.CreateRow(number++);
                for (int i = 0; i < line.Length; i++)
                    sheetRow.CreateCell(i).SetCellValue(line[i]);
            }
            using (var file = File.Create(path))
                book.Write(file);
        }
    }
}
