/*
 * Loads one product by id or by shortcut and builds the subclass that matches its stored Type
 * column. It then fills the product's child lists: additional units of measure for products
 * implementing IProductVat, and elements for the two set kinds. MapProduct reads the columns of
 * Columns by position, so the column list and its indexes must change together.
 * GetDocumentProductInfo reads only the type and the active flag. GetProductsShortIQueryable
 * returns a query over a newly created TradeDbContext.
 */
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Lorvomex.Common.DAL;
using Sage.PL.Handel.Core.Interfaces.DTO.Products;
using Sage.PL.Handel.Core.Interfaces.Repositories.Products;
using Sage.PL.HandelBusinessLayer.Entities;
using Sage.PL.HandelBusinessLayer.Entities.Products;
using Sage.PL.HandelBusinessLayer.Enums;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>
    /// Reads the products from dbo.Products as their kind (column Type, a <see cref="ProductType"/>),
    /// with their additional units (dbo.ProductUnitsOfMeasure) and set elements
    /// (dbo.ProductSetElements); the short list through <see cref="TradeDbContext"/>.
    /// </summary>
    public class ProductRepository : IProductRepository, Sage.PL.HandelBusinessLayer.Interfaces.Navigators.IProductsNavigator,
        Sage.PL.Common.Interfaces.CardIndex.IRepositoryWithCatalogs<Sage.PL.Forte.Handel.Products.Interfaces.DTO.ProductCardIndexDTO>
    {
        /// <summary>
        /// MapProduct reads positions 0 to 16 of this list by index; inserting a column shifts
        /// every index after it.
        /// </summary>
        private const string Columns = "SELECT Id, Type, Name, Shortcut, IsActive, KindId, Mpp, JPK_V7, VatRateId, ReverseCharge, Rounding, BasePrice, BasePriceCurrency, UnitOfMeasure, DefaultUnitOfMeasure, IsPriceNegotiable, IsPriceCalculatedFromElements FROM dbo.Products";

        public Product GetProduct(int id)
        {
            return Read(Columns + " WHERE Id = @key", id);
        }

        public Product GetProduct(string shortcut)
        {
            // A null shortcut becomes the empty string, so it can match a product whose Shortcut
            // is '' but never one whose Shortcut is NULL.
            return Read(Columns + " WHERE Shortcut = @key", shortcut ?? "");
        }

        /// <summary>
        /// Returns null when no row exists; Id comes from the argument, not from the row.
        /// </summary>
        public DocumentProductInfo GetDocumentProductInfo(int id)
        {
            return SqlAccess.Query("SELECT Type, IsActive FROM dbo.Products WHERE Id = @id",
                reader => new DocumentProductInfo { Id = id, ProductTypeExtId = (ProductType)reader.GetInt32(0), IsActive = reader.GetBoolean(1) },
                new SqlParameter("@id", id)).FirstOrDefault();
        }

        public IQueryable<ProductsShort> GetProductsShortIQueryable()
        {
            return new TradeDbContext().ProductsShort;
        }

        private static Product Read(string sql, object key)
        {
            // Only the first matching row is mapped; when there is no row, null is returned before
            // any child query runs.
            var product = SqlAccess.Query(sql, MapProduct, new SqlParameter("@key", key)).FirstOrDefault();
            if (product == null)
            {
                return null;
            }
            // Units are appended, in OrderNumber order, to the list the new product already holds.
            if (product is IProductVat productVat)
            {
                var additionalUoMs = SqlAccess.Query("SELECT Symbol, ConversionFactor FROM dbo.ProductUnitsOfMeasure WHERE ProductId = @id ORDER BY OrderNumber",
                    reader => new AdditionalUoM { Symbol = reader[0] as string, ConversionFactor = reader.GetDouble(1) },
                    new SqlParameter("@id", product.Id));
                foreach (var additionalUoM in additionalUoMs)
                {
                    productVat.AdditionalUoMs.Add(additionalUoM);
                }
            }
            // Only the two set kinds have Elements; for any other kind this is null and the
            // element query is skipped.
            var elements = (product as ProductSetWithoutPrice)?.Elements ?? (product as ProductsSetWithPrice)?.Elements;
            if (elements != null)
            {
                var productElements = SqlAccess.Query("SELECT ElementId, Count FROM dbo.ProductSetElements WHERE SetId = @id",
                    reader => new ProductElement { ElementId = reader.GetInt32(0), Count = reader.GetDouble(1) },
                    new SqlParameter("@id", product.Id));
                foreach (var element in productElements)
                {
                    elements.Add(element);
                }
            }
            return product;
        }

        private static Product MapProduct(IDataRecord reader)
        {
            Product product;
            // Column 1 picks the class; any Type value not listed here becomes an Article.
            switch ((ProductType)reader.GetInt32(1))
            {
                case ProductType.Service: product = new Service(); break;
                case ProductType.MarginService: product = new MarginService(); break;
                // Column 16 is read only for sets with their own price.
                case ProductType.ProductsSetWithPrice: product = new ProductsSetWithPrice { IsPriceCalculatedFromElements = reader.GetBoolean(16) }; break;
                case ProductType.ProductSetWithoutPrice: product = new ProductSetWithoutPrice(); break;
                default: product = new Article(); break;
            }
            product.Id = reader.GetInt32(0);
            product.Name = reader[2] as string;
            product.Shortcut = reader[3] as string;
            product.IsActive = reader.GetBoolean(4);
            product.KindId = reader[5] as int?;
            product.Mpp = reader.GetBoolean(6);
            product.JPK_V7 = reader[7] as string;
            if (product is IProductVat)
            {
                // The VAT products share these members but no base class, so they are set late bound.
                dynamic vatProduct = product;
                vatProduct.VatRateId = reader[8] as int?;
                // ReverseCharge and IsPriceNegotiable are read as 16-bit values; a NULL in any
                // column read through a GetXxx call here throws.
                vatProduct.ReverseCharge = reader.GetInt16(9);
                vatProduct.Rounding = reader[10] as short?;
                // A NULL currency becomes the empty string, while a NULL BasePrice would throw in
                // GetDecimal.
                vatProduct.BasePrice = new Price { Value = reader.GetDecimal(11), Currency = reader[12] as string ?? "" };
                vatProduct.UnitOfMeassure = reader[13] as string;
                // The stored integer is cast to the enum without a range check.
                vatProduct.DefaultUnitOfMeassure = (Sage.PL.HandelBusinessLayer.Enums.ProductUnitOfMeasure)reader.GetInt32(14);
                vatProduct.IsPriceNegotiable = reader.GetInt16(15);
            }
            return product;
        }
    }
}
