/*
 * Loads a price list with its four row sets, lists headers, saves a list with all its rows, and
 * reads or writes its notice, all through SqlAccess. Headers are read with one shared column list
 * and mapped by MapHeader. GetById then adds the product and kind prices, grouped per product or
 * kind, and the contractor and contractor-kind links. Save writes the header, then deletes and
 * reinserts every row inside one TransactionScope, so after a commit the stored rows are exactly
 * those of the object.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Transactions;
using Lorvomex.Common.DAL;
using Sage.PL.Common.Application;
using Sage.PL.Handel.BusinessLayer.Entities.Pricing.PriceLists;
using Sage.PL.Handel.Interfaces.Repositories.Pricing;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>
    /// Price lists in the company database: dbo.PriceLists with their product, product-kind,
    /// contractor and contractor-kind rows; dbo.PriceListUsages names the documents that used a list.
    /// </summary>
    public class PriceListRepository : IPriceListRepository
    {
        /// <summary>
        /// Both header reads use this list, so MapHeader finds the same columns in each; a column
        /// added here must also be mapped there.
        /// </summary>
        private const string HeaderColumns = "Id, Name, Description, IsActive, Type, Priority, IsForAllContractors, DateFrom, DateTo, DepartmentId, " +
            "ConnectionType, MinPriorityForCombinedPriceLists, IsValidInSpecificWeekDays, IsValidOnMonday, IsValidOnTuesday, IsValidOnWednesday, " +
            "IsValidOnThursday, IsValidOnFriday, IsValidOnSaturday, IsValidOnSunday";

        public PriceList GetById(int id)
        {
            // The header is read first, and a missing id returns null before any row query runs.
            var priceList = SqlAccess.Query("SELECT " + HeaderColumns + " FROM dbo.PriceLists WHERE Id = @id", MapHeader, new SqlParameter("@id", id)).FirstOrDefault();
            if (priceList == null)
            {
                return null;
            }

            // The list id on each price is set from the argument, not read from the row.
            var productPrices = SqlAccess.Query("SELECT ProductId, TypeId, Value, Currency FROM dbo.PriceListProductPrices WHERE PriceListId = @id",
                r => new PriceListProductPrice { PriceListId = id, ProductId = r.Get<int>("ProductId"), TypeId = r.Get<int>("TypeId"), Value = r.Get<decimal>("Value"), Currency = r.Get<string>("Currency") },
                new SqlParameter("@id", id));
            // A product with prices for two price types becomes one PriceListProductInfo holding
            // both; a product with no price rows does not appear.
            priceList.Products = productPrices.GroupBy(p => p.ProductId)
                .Select(g => new PriceListProductInfo { PriceListId = id, ProductId = g.Key, Prices = g.ToList() }).ToList();

            // Same read and grouping for product kinds, keyed by ProductKindId.
            var kindPrices = SqlAccess.Query("SELECT ProductKindId, TypeId, Value, Currency FROM dbo.PriceListProductKindPrices WHERE PriceListId = @id",
                r => new PriceListProductKindPrice { PriceListId = id, ProductKindId = r.Get<int>("ProductKindId"), TypeId = r.Get<int>("TypeId"), Value = r.Get<decimal>("Value"), Currency = r.Get<string>("Currency") },
                new SqlParameter("@id", id));
            priceList.ProductKinds = kindPrices.GroupBy(p => p.ProductKindId)
                .Select(g => new PriceListProductKindInfo { PriceListId = id, ProductKindId = g.Key, Prices = g.ToList() }).ToList();

            // Contractor and contractor-kind links are plain id lists and are not grouped.
            priceList.Contractors = SqlAccess.Query("SELECT ContractorId FROM dbo.PriceListContractors WHERE PriceListId = @id",
                r => new PriceListContractorInfo { PriceListId = id, ContractorId = r.Get<int>("ContractorId") }, new SqlParameter("@id", id));
            priceList.ContractorKinds = SqlAccess.Query("SELECT ContractorKindId FROM dbo.PriceListContractorKinds WHERE PriceListId = @id",
                r => new PriceListContractorKindInfo { PriceListId = id, ContractorKindId = r.Get<int>("ContractorKindId") }, new SqlParameter("@id", id));
            return priceList;
        }

        /// <summary>The price list headers (without their rows).</summary>
        public IQueryable<PriceList> GetIQueryable(WorkingContext workingContext)
        {
            // The whole header table is read into memory and wrapped as IQueryable, so later
            // filters run in memory and the row collections are not loaded.
            return SqlAccess.Query("SELECT " + HeaderColumns + " FROM dbo.PriceLists", MapHeader).AsQueryable();
        }

        /// <summary>Inserts (id 0) or updates the header and replaces all rows, in one transaction.</summary>
        public int Save(PriceList priceList)
        {
            // Every statement below runs inside this scope; an exception before Complete leaves it
            // uncommitted, so header and rows are rolled back together when it is disposed.
            using (var scope = new TransactionScope())
            {
                // @id carries the list's current Id, which is 0 for a new list and picks the
                // branch of the batch below.
                var header = new[]
                {
                    new SqlParameter("@id", priceList.Id), new SqlParameter("@name", priceList.Name), new SqlParameter("@description", priceList.Description),
                    new SqlParameter("@isActive", priceList.IsActive), new SqlParameter("@type", (int)priceList.Type), new SqlParameter("@priority", priceList.Priority),
                    new SqlParameter("@forAll", priceList.IsForAllContractors), new SqlParameter("@dateFrom", SqlDbType.DateTime) { Value = (object)priceList.DateFrom },
                    new SqlParameter("@dateTo", SqlDbType.DateTime) { Value = (object)priceList.DateTo }, new SqlParameter("@department", SqlDbType.Int) { Value = (object)priceList.DepartmentId },
                    new SqlParameter("@connection", (int)priceList.PriceListsConnectionType), new SqlParameter("@minPriority", priceList.MinPriorityForCombinedPriceLists),
                    new SqlParameter("@weekDays", priceList.IsValidInSpecificWeekDays), new SqlParameter("@mon", priceList.IsValidOnMonday),
                    new SqlParameter("@tue", priceList.IsValidOnTuesday), new SqlParameter("@wed", priceList.IsValidOnWednesday),
                    new SqlParameter("@thu", priceList.IsValidOnThursday), new SqlParameter("@fri", priceList.IsValidOnFriday),
                    new SqlParameter("@sat", priceList.IsValidOnSaturday), new SqlParameter("@sun", priceList.IsValidOnSunday)
                };
                // The batch inserts when @id is 0 and returns the new identity as INT; for any
                // other id it updates that row and returns @id unchanged. For example, a new list
                // given identity 17 has all its rows below written under 17, but priceList.Id
                // itself is not changed, so the new id is available only from the return value.
                int id = Convert.ToInt32(SqlAccess.Scalar(
                    "IF @id = 0 BEGIN " +
                    "INSERT INTO dbo.PriceLists (Name, Description, IsActive, Type, Priority, IsForAllContractors, DateFrom, DateTo, DepartmentId, ConnectionType, " +
                    "MinPriorityForCombinedPriceLists, IsValidInSpecificWeekDays, IsValidOnMonday, IsValidOnTuesday, IsValidOnWednesday, IsValidOnThursday, " +
                    "IsValidOnFriday, IsValidOnSaturday, IsValidOnSunday) VALUES (@name, @description, @isActive, @type, @priority, @forAll, @dateFrom, @dateTo, " +
                    "@department, @connection, @minPriority, @weekDays, @mon, @tue, @wed, @thu, @fri, @sat, @sun); SELECT CAST(SCOPE_IDENTITY() AS INT) END " +
                    "ELSE BEGIN UPDATE dbo.PriceLists SET Name = @name, Description = @description, IsActive = @isActive, Type = @type, Priority = @priority, " +
                    "IsForAllContractors = @forAll, DateFrom = @dateFrom, DateTo = @dateTo, DepartmentId = @department, ConnectionType = @connection, " +
                    "MinPriorityForCombinedPriceLists = @minPriority, IsValidInSpecificWeekDays = @weekDays, IsValidOnMonday = @mon, IsValidOnTuesday = @tue, " +
                    "IsValidOnWednesday = @wed, IsValidOnThursday = @thu, IsValidOnFriday = @fri, IsValidOnSaturday = @sat, IsValidOnSunday = @sun WHERE Id = @id; " +
                    "SELECT @id END", header));

                // All four row tables are cleared for the list before the inserts, so rows missing
                // from the object disappear and reinserted rows never meet their old copies.
                SqlAccess.Scalar("DELETE FROM dbo.PriceListProductPrices WHERE PriceListId = @id; DELETE FROM dbo.PriceListProductKindPrices WHERE PriceListId = @id; " +
                    "DELETE FROM dbo.PriceListContractors WHERE PriceListId = @id; DELETE FROM dbo.PriceListContractorKinds WHERE PriceListId = @id",
                    new SqlParameter("@id", id));
                // Prices are flattened out of their product groups and each is written with its
                // own ProductId, not the group's key. One statement runs per price, so 3 products
                // with 2 price types each make 6 inserts.
                foreach (var price in priceList.Products.SelectMany(p => p.Prices))
                {
                    SqlAccess.Scalar("INSERT INTO dbo.PriceListProductPrices (PriceListId, ProductId, TypeId, Value, Currency) VALUES (@id, @product, @type, @value, @currency)",
                        new SqlParameter("@id", id), new SqlParameter("@product", price.ProductId), new SqlParameter("@type", price.TypeId),
                        new SqlParameter("@value", price.Value), new SqlParameter("@currency", price.Currency));
                }
                // Same for kind prices, each written with its own ProductKindId.
                foreach (var price in priceList.ProductKinds.SelectMany(p => p.Prices))
                {
                    SqlAccess.Scalar("INSERT INTO dbo.PriceListProductKindPrices (PriceListId, ProductKindId, TypeId, Value, Currency) VALUES (@id, @kind, @type, @value, @currency)",
                        new SqlParameter("@id", id), new SqlParameter("@kind", price.ProductKindId), new SqlParameter("@type", price.TypeId),
                        new SqlParameter("@value", price.Value), new SqlParameter("@currency", price.Currency));
                }
                // One insert runs for each linked contractor.
                foreach (var contractor in priceList.Contractors)
                {
                    SqlAccess.Scalar("INSERT INTO dbo.PriceListContractors (PriceListId, ContractorId) VALUES (@id, @contractor)",
                        new SqlParameter("@id", id), new SqlParameter("@contractor", contractor.ContractorId));
                }
                foreach (var kind in priceList.ContractorKinds)
                {
                    SqlAccess.Scalar("INSERT INTO dbo.PriceListContractorKinds (PriceListId, ContractorKindId) VALUES (@id, @kind)",
                        new SqlParameter("@id", id), new SqlParameter("@kind", kind.ContractorKindId));
                }
                // Complete marks the transaction for commit on dispose; any exit before this line
                // rolls everything back.
                scope.Complete();
                return id;
            }
        }

        public bool IsPriceListUsed(int id)
        {
            // True when at least one usage row names this list.
            return Convert.ToInt32(SqlAccess.Scalar("SELECT COUNT(*) FROM dbo.PriceListUsages WHERE PriceListId = @id", new SqlParameter("@id", id))) > 0;
        }

        public string GetNotice(int id)
        {
            // Anything that is not a string, such as a null or DBNull result, comes back as null.
            return SqlAccess.Scalar("SELECT Notice FROM dbo.PriceLists WHERE Id = @id", new SqlParameter("@id", id)) as string;
        }

        public void SaveNotice(int id, string notice)
        {
            // Size -1 sends the notice as NVARCHAR(MAX), so long text is not cut to a fixed
            // parameter length; an id with no row updates nothing.
            SqlAccess.Scalar("UPDATE dbo.PriceLists SET Notice = @notice WHERE Id = @id", new SqlParameter("@notice", SqlDbType.NVarChar, -1) { Value = (object)notice }, new SqlParameter("@id", id));
        }

        /// <summary>
        /// Type and ConnectionType are stored as int and cast to their enums; a number with no
        /// matching enum member is kept as it is, not rejected.
        /// </summary>
        private static PriceList MapHeader(IDataRecord r) => new PriceList
        {
            Id = r.Get<int>("Id"),
            Name = r.Get<string>("Name"),
            Description = r.Get<string>("Description"),
            IsActive = r.Get<bool>("IsActive"),
            Type = (PriceListType)r.Get<int>("Type"),
            Priority = r.Get<short>("Priority"),
            IsForAllContractors = r.Get<bool>("IsForAllContractors"),
            DateFrom = r.Get<DateTime?>("DateFrom"),
            DateTo = r.Get<DateTime?>("DateTo"),
            DepartmentId = r.Get<int?>("DepartmentId"),
            PriceListsConnectionType = (PriceListsConnectionType)r.Get<int>("ConnectionType"),
            MinPriorityForCombinedPriceLists = r.Get<short>("MinPriorityForCombinedPriceLists"),
            IsValidInSpecificWeekDays = r.Get<bool>("IsValidInSpecificWeekDays"),
            IsValidOnMonday = r.Get<bool>("IsValidOnMonday"),
            IsValidOnTuesday = r.Get<bool>("IsValidOnTuesday"),
            IsValidOnWednesday = r.Get<bool>("IsValidOnWednesday"),
            IsValidOnThursday = r.Get<bool>("IsValidOnThursday"),
            IsValidOnFriday = r.Get<bool>("IsValidOnFriday"),
            IsValidOnSaturday = r.Get<bool>("IsValidOnSaturday"),
            IsValidOnSunday = r.Get<bool>("IsValidOnSunday")
        };
    }
}
