/*
 * Reads and writes product prices, and guards product edits with rows in dbo.AppLocks.
 * GetProductPricingInfos runs three queries: the active selling price types, the stored selling
 * prices of the requested products, and the products with their VAT rate. It then joins them in
 * memory so that each product gets one selling price per active type, either stored or filled with
 * zeros. The save methods update dbo.Products or upsert one dbo.ProductSellingPrices row per call.
 * GetProductLock and ReleaseProductLocks share the static Session GUID, so this process recognises
 * and deletes only the lock rows it inserted itself.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Lorvomex.Common.DAL;
using Sage.PL.Common.Application;
using Sage.PL.Handel.BusinessLayer.Entities.Pricing;
using Sage.PL.Handel.Interfaces.DTO.DbLocks;
using Sage.PL.Handel.Interfaces.Enums.DbLocks;
using Sage.PL.Handel.Interfaces.Repositories.Pricing;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>
    /// Base prices (dbo.Products), selling prices (dbo.ProductSellingPrices, one row per product and
    /// selling price type) and edit locks (dbo.AppLocks) of products, in the company database.
    /// </summary>
    public class ProductPricingRepository : IProductPricingRepository
    {
        /// <summary>The lock owner of this program instance.</summary>
        private static readonly Guid Session = Guid.NewGuid();

        /// <summary>The resource type of product locks (the products table).</summary>
        private const int ProductResource = 1;

        public List<ProductPricingInfo> GetProductPricingInfos(List<int> productIds)
        {
            // Duplicate ids are dropped so each id gets one placeholder. An empty list returns
            // early because an empty IN () clause is not valid SQL.
            var ids = productIds.Distinct().ToList();
            if (ids.Count == 0)
            {
                return new List<ProductPricingInfo>();
            }
            // Placeholders are built by position, e.g. ids [7, 12] give "@p0, @p1"; the id values
            // themselves go in only as parameters.
            string inList = string.Join(", ", ids.Select((id, i) => "@p" + i));
            // A factory rather than one array, so each of the two IN queries gets fresh
            // SqlParameter objects, since an ADO.NET parameter cannot belong to two commands'
            // collections.
            Func<SqlParameter[]> idParameters = () => ids.Select((id, i) => new SqlParameter("@p" + i, id)).ToArray();

            // Only active types are read, ordered by Id, and that order becomes the order of each
            // product's SellingPrices. Stored prices of inactive types are ignored.
            var types = SqlAccess.Query("SELECT Id, Name, IsGross, IsActive FROM dbo.SellingPriceTypes WHERE IsActive = 1 ORDER BY Id",
                r => new SellingPriceType { Id = r.Get<int>("Id"), Name = r.Get<string>("Name"), IsGross = r.Get<bool>("IsGross"), IsActive = r.Get<bool>("IsActive") });
            // Holds the stored prices of every requested product for all types; they are matched
            // to the active types below.
            var sellingPrices = SqlAccess.Query(
                "SELECT ProductId, TypeId, Value, Currency, IsConnectedWithBasePrice, MarkUp, Margin FROM dbo.ProductSellingPrices WHERE ProductId IN (" + inList + ")",
                r => new
                {
                    ProductId = r.Get<int>("ProductId"),
                    TypeId = r.Get<int>("TypeId"),
                    Value = r.Get<decimal>("Value"),
                    Currency = r.Get<string>("Currency"),
                    IsConnected = r.Get<bool>("IsConnectedWithBasePrice"),
                    MarkUp = r.Get<decimal>("MarkUp"),
                    Margin = r.Get<decimal>("Margin")
                }, idParameters());

            // Products are ordered by name, which sets the result order, and ids without a product
            // row are simply missing. The LEFT JOIN keeps products without a VAT rate: their
            // VatValue is NULL and becomes 0. A stored 0.23 becomes 23. A null KindId goes through
            // Convert.ToString(object) and gives an empty string.
            var infos = SqlAccess.Query(
                "SELECT p.Id, p.Name, p.Shortcut, p.KindId, p.Rounding, p.BasePrice, p.BasePriceCurrency, v.Name AS VatName, v.Value AS VatValue " +
                "FROM dbo.Products p LEFT JOIN dbo.VatRates v ON v.Id = p.VatRateId WHERE p.Id IN (" + inList + ") ORDER BY p.Name",
                r => new
                {
                    Info = new ProductPricingInfo
                    {
                        ProductId = r.Get<int>("Id"),
                        ProductName = r.Get<string>("Name"),
                        ProductShortcut = r.Get<string>("Shortcut"),
                        ProductKind = Convert.ToString(r.Get<int?>("KindId")),
                        ProductVatRate = r.Get<string>("VatName"),
                        Rounding = r.Get<short?>("Rounding"),
                        BasePrice = new BasePrice { ProductId = r.Get<int>("Id"), value = r.Get<decimal>("BasePrice"), Currency = r.Get<string>("BasePriceCurrency") }
                    },
                    VatRate = (decimal)(r.Get<double?>("VatValue") ?? 0) * 100
                }, idParameters());

            // Every product is crossed with every active type: 3 products and 4 types build 12
            // SellingPrice objects, each found by a linear search in sellingPrices.
            foreach (var row in infos)
            {
                foreach (var type in types)
                {
                    // When no row is stored for the product and type, the price is 0 in the base
                    // price's currency and is not connected to the base price.
                    var stored = sellingPrices.FirstOrDefault(s => s.ProductId == row.Info.ProductId && s.TypeId == type.Id);
                    var price = new SellingPrice
                    {
                        ProductId = row.Info.ProductId,
                        Type = type,
                        BasePrice = row.Info.BasePrice,
                        VatRate = row.VatRate,
                        Value = stored?.Value ?? 0,
                        Currency = stored?.Currency ?? row.Info.BasePrice.Currency,
                        IsConnectedWithBasePrice = stored?.IsConnected ?? false
                    };
                    // Margin and MarkUp are set only from a stored row; otherwise they keep the
                    // values SellingPrice starts with.
                    if (stored != null)
                    {
                        price.Margin = stored.Margin;
                        price.MarkUp = stored.MarkUp;
                    }
                    row.Info.SellingPrices.Add(price);
                }
            }
            // The anonymous wrapper existed only to carry VatRate into the loop; only the infos
            // are returned.
            return infos.Select(i => i.Info).ToList();
        }

        public void SaveBasePrice(BasePrice basePrice)
        {
            // Updates an existing product row only; an unknown ProductId changes nothing and
            // raises no error.
            SqlAccess.Scalar("UPDATE dbo.Products SET BasePrice = @value, BasePriceCurrency = @currency WHERE Id = @id",
                new SqlParameter("@value", basePrice.Value), new SqlParameter("@currency", basePrice.Currency), new SqlParameter("@id", basePrice.ProductId));
        }

        public void SaveSellingPrice(SellingPrice sellingPrice)
        {
            // Upsert: the UPDATE runs first, and when it touched no row (@@ROWCOUNT = 0) the same
            // parameters insert a new row. The key is ProductId with Type.Id, so Type must be set.
            SqlAccess.Scalar(
                "UPDATE dbo.ProductSellingPrices SET Value = @value, Currency = @currency, IsConnectedWithBasePrice = @connected, MarkUp = @markUp, Margin = @margin " +
                "WHERE ProductId = @product AND TypeId = @type; " +
                "IF @@ROWCOUNT = 0 INSERT INTO dbo.ProductSellingPrices (ProductId, TypeId, Value, Currency, IsConnectedWithBasePrice, MarkUp, Margin) " +
                "VALUES (@product, @type, @value, @currency, @connected, @markUp, @margin)",
                new SqlParameter("@value", sellingPrice.Value), new SqlParameter("@currency", sellingPrice.Currency),
                new SqlParameter("@connected", sellingPrice.IsConnectedWithBasePrice), new SqlParameter("@markUp", sellingPrice.MarkUp),
                new SqlParameter("@margin", sellingPrice.Margin), new SqlParameter("@product", sellingPrice.ProductId),
                new SqlParameter("@type", sellingPrice.Type.Id));
        }

        public void SetProductVatRate(int productId, int vatRateId)
        {
            // Stores the VAT rate reference of the product as given; no row is changed for an
            // unknown product id.
            SqlAccess.Scalar("UPDATE dbo.Products SET VatRateId = @vat WHERE Id = @id", new SqlParameter("@vat", vatRateId), new SqlParameter("@id", productId));
        }

        /// <summary>
        /// Takes the lock row of the product for this program instance; null when another instance holds it.
        /// </summary>
        public IAppLock GetProductLock(WorkingContext workingContext, int productId, LockModes lockMode)
        {
            // One batch inserts a lock row only if none exists for this product, then reads back
            // the row's owner. The owner is Session both when the insert just happened and when
            // this process already held the lock. lockMode is stored but never compared.
            object owner = SqlAccess.Scalar(
                "IF NOT EXISTS (SELECT 1 FROM dbo.AppLocks WHERE ResourceType = @type AND ResourceId = @id) " +
                "INSERT INTO dbo.AppLocks (ResourceType, ResourceId, Owner, LockMode) VALUES (@type, @id, @owner, @mode); " +
                "SELECT Owner FROM dbo.AppLocks WHERE ResourceType = @type AND ResourceId = @id",
                new SqlParameter("@type", ProductResource), new SqlParameter("@id", productId),
                new SqlParameter("@owner", Session), new SqlParameter("@mode", (int)lockMode));
            // The lock counts as taken only when the owner read back equals Session; any other
            // GUID, or no value, gives null.
            return owner is Guid holder && holder == Session ? new ProductLock(productId) : null;
        }

        public void ReleaseProductLocks(WorkingContext workingContext, List<IAppLock> locks)
        {
            foreach (IAppLock appLock in locks)
            {
                // The Owner filter leaves rows held by other instances untouched, so passing a
                // foreign lock deletes nothing.
                SqlAccess.Scalar("DELETE FROM dbo.AppLocks WHERE ResourceType = @type AND ResourceId = @id AND Owner = @owner",
                    new SqlParameter("@type", ProductResource), new SqlParameter("@id", appLock.ResourceId), new SqlParameter("@owner", Session));
            }
        }

        /// <summary>
        /// The handle carries only the product id; its ResourceType is always ProductResource, 1.
        /// </summary>
        private sealed class ProductLock : IAppLock
        {
            public ProductLock(int resourceId)
            {
                ResourceId = resourceId;
            }

            public int ResourceId { get; }

            public int ResourceType => ProductResource;
        }
    }
}
