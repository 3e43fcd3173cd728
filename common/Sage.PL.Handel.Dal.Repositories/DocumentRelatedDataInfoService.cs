/*
 * Builds the product data that a document line needs from two queries. One reads the product row,
 * and the other reads its extra units with conversion factors. The private ProductInfo derives the
 * shown type, the default unit, the unit list and conversion factors from those fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sage.PL.Handel.BusinessLayer.Enums;
using Sage.PL.Handel.Interfaces.DTO.Products;
using Sage.PL.Handel.Interfaces.Services.Documents;
using Sage.PL.HandelBusinessLayer.Enums;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>Product data a document line shows and computes with (dbo.Products, dbo.ProductUnitsOfMeasure).</summary>
    public class DocumentRelatedDataInfoService : IDocumentRelatedDataInfoService
    {
        public IDocumentProductInfoDTO GetDocumentProductInfoDTO(int productId)
        {
            var product = InventorySql.Read("SELECT Id, Shortcut, Name, Type, UnitOfMeasure, DefaultUnitOfMeasure, SaleMethod, LastPurchasePrice FROM dbo.Products WHERE Id = @id",
                r => new ProductInfo
                {
                    Id = r.Get<int>("Id"),
                    Shortcut = r.Get<string>("Shortcut"),
                    Name = r.Get<string>("Name"),
                    ProductTypeExt = (ProductType)r.Get<int>("Type"),
                    RecordUnitOfMeasurement = r.Get<string>("UnitOfMeasure"),
                    DefaultUnitIndex = r.Get<int>("DefaultUnitOfMeasure"),
                    SettlementMethod = (ProductSaleMethod)r.Get<short>("SaleMethod"),
                    LastPurchasePrice = r.Get<decimal>("LastPurchasePrice")
                }, "@id", productId).FirstOrDefault();
            // An unknown product id returns null and skips the units query.
            if (product == null)
            {
                return null;
            }
            // Extra units are keyed by OrderNumber, and a duplicate OrderNumber makes ToDictionary
            // throw. The factor is stored as double and converted to decimal.
            product.Units = InventorySql.Read("SELECT OrderNumber, Symbol, ConversionFactor FROM dbo.ProductUnitsOfMeasure WHERE ProductId = @id ORDER BY OrderNumber",
                r => new { Number = r.Get<int>("OrderNumber"), Symbol = r.Get<string>("Symbol"), Factor = Convert.ToDecimal(r.Get<double>("ConversionFactor")) }, "@id", productId)
                .ToDictionary(u => u.Number, u => new KeyValuePair<string, decimal>(u.Symbol, u.Factor));
            return product;
        }

        /// <summary>A product's data; units other than the record unit convert by their factor.</summary>
        private class ProductInfo : IDocumentProductInfoDTO
        {
            /// <summary>
            /// Maps OrderNumber to (unit symbol, factor). The record unit is not in this map.
            /// </summary>
            public Dictionary<int, KeyValuePair<string, decimal>> Units = new Dictionary<int, KeyValuePair<string, decimal>>();
            public int DefaultUnitIndex;

            public int Id { get; set; }
            public string Shortcut { get; set; }
            public string Name { get; set; }
            public ProductType ProductTypeExt { get; set; }
            /// <summary>
            /// A margin service is shown as an article; the stored type stays in ProductTypeExt.
            /// </summary>
            public ProductType ProductType => ProductTypeExt == ProductType.MarginService ? ProductType.Article : ProductTypeExt;
            public string RecordUnitOfMeasurement { get; set; }
            /// <summary>
            /// Index 0, or an index missing from Units, falls back to the record unit. For example,
            /// index 2 with Units {2: ("box", 12)} gives "box".
            /// </summary>
            public string DefaultUnitOfMeasurement => DefaultUnitIndex != 0 && Units.ContainsKey(DefaultUnitIndex) ? Units[DefaultUnitIndex].Key : RecordUnitOfMeasurement;
            /// <summary>
            /// The record unit comes first, followed by the extra units' symbols.
            /// </summary>
            public List<string> UnitsOfMeasurement => new[] { RecordUnitOfMeasurement }.Concat(Units.Values.Select(u => u.Key)).ToList();
            public ProductSaleMethod SettlementMethod { get; set; }
            public decimal LastPurchasePrice { get; set; }

            public decimal GetUoMConversionFactor(string unitOfMeasurement)
            {
                var unit = Units.Values.FirstOrDefault(u => u.Key == unitOfMeasurement);
                // A unit not found, including the record unit, leaves the default pair with a null
                // Key and so gives 1. For example, "box" with factor 12 gives 12. If the record
                // unit's symbol also appears in Units, that entry's factor is used.
                return unit.Key == null ? 1 : unit.Value;
            }
        }
    }
}
