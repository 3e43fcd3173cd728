/*
 * Returns, in one query, the raw price factors for a product, unsorted; choosing among them or
 * combining them is not done here. Enum values go in as parameters, so the SQL compares against
 * the same numbers as the C# enums. Each row reports its factor type, whether it is a price or a
 * discount, its value and currency, its list and priority, and how it may join with other factors.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Lorvomex.Common.DAL;
using Sage.PL.Handel.BusinessLayer.Entities.Pricing.PriceLists;
using Sage.PL.Handel.Interfaces.DTO.Pricings;
using Sage.PL.Handel.Interfaces.Repositories.Pricing;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>
    /// The price calculation factors of the company database: the product's own selling price of the
    /// price type (dbo.ProductSellingPrices), and the prices or discounts of the price lists in force
    /// for the date, department and contractor, for the product or, where a list has no row for it,
    /// for its kind; the product's quantity discount for the line's amount (dbo.ProductQuantityDiscounts:
    /// the row of the highest threshold reached, a price in its currency or a percentage) and the
    /// contractor's individual discount (dbo.ContractorDiscounts).
    /// </summary>
    public class PriceRepository : IPriceRepository
    {
        private const string Factors = @"
SELECT CAST(@productRelation AS INT) AS Type, CAST(1 AS BIT) AS IsPrice, s.Value AS Price, s.Currency, CAST(NULL AS INT) AS PriceListId,
       0 AS Priority, @joinWithAll AS JoinOption, 0 AS MinJoinPriority
FROM dbo.ProductSellingPrices s
WHERE @includeProductPrice = 1 AND s.ProductId = @product AND s.TypeId = @priceType
UNION ALL
SELECT @productListRelation, CASE WHEN l.Type = @discountList THEN 0 ELSE 1 END, r.Value, r.Currency, l.Id,
       l.Priority, CASE l.ConnectionType WHEN @independent THEN @joinNone WHEN @withDiscounts THEN @notJoinWithDiscounts
                                         WHEN @withDiscountsAndLists THEN @joinByPriority ELSE @joinWithAll END,
       l.MinPriorityForCombinedPriceLists
FROM dbo.PriceLists l
CROSS APPLY (
    SELECT p.Value, p.Currency FROM dbo.PriceListProductPrices p WHERE p.PriceListId = l.Id AND p.ProductId = @product AND p.TypeId = @priceType
    UNION ALL
    SELECT k.Value, k.Currency FROM dbo.PriceListProductKindPrices k WHERE k.PriceListId = l.Id AND k.ProductKindId = @productKind AND k.TypeId = @priceType
        AND NOT EXISTS (SELECT 1 FROM dbo.PriceListProductPrices p WHERE p.PriceListId = l.Id AND p.ProductId = @product)) r
WHERE l.IsActive = 1
  AND (l.DateFrom IS NULL OR l.DateFrom <= @date) AND (l.DateTo IS NULL OR l.DateTo >= @date)
  AND (l.DepartmentId IS NULL OR l.DepartmentId = @department)
  AND (l.IsValidInSpecificWeekDays = 0 OR CASE @weekDay WHEN 1 THEN l.IsValidOnMonday WHEN 2 THEN l.IsValidOnTuesday WHEN 3 THEN l.IsValidOnWednesday
       WHEN 4 THEN l.IsValidOnThursday WHEN 5 THEN l.IsValidOnFriday WHEN 6 THEN l.IsValidOnSaturday ELSE l.IsValidOnSunday END = 1)
  AND (l.IsForAllContractors = 1
       OR EXISTS (SELECT 1 FROM dbo.PriceListContractors c WHERE c.PriceListId = l.Id AND c.ContractorId = @contractor)
       OR EXISTS (SELECT 1 FROM dbo.PriceListContractorKinds ck WHERE ck.PriceListId = l.Id AND ck.ContractorKindId = @contractorKind))
UNION ALL
SELECT @amountDiscount, q.IsPrice, q.Value, q.Currency, NULL, 0, @joinWithAll, 0
FROM (SELECT TOP 1 d.IsPrice, d.Value, d.Currency FROM dbo.ProductQuantityDiscounts d
      WHERE d.ProductId = @product AND d.FromAmount <= @amount ORDER BY d.FromAmount DESC) q
UNION ALL
SELECT @productRelation, 0, CAST(c.Discount AS DECIMAL(19, 4)), '%', NULL, 0, @joinWithAll, 0
FROM dbo.ContractorDiscounts c
WHERE c.ContractorId = @contractor AND c.Discount <> 0";

        public IEnumerable<PriceCalculationFactor> GetPriceCalculationFactors(PriceCalculationParameters parameters)
        {
            // IsPrice mixes a bit with integer values across the union branches, so the column may
            // arrive as a number; Convert.ToBoolean and Convert.ToInt32 accept whatever numeric
            // type the union yields for it and for the priorities.
            return SqlAccess.Query(Factors,
                r => new PriceCalculationFactor
                {
                    Type = r.Get<int>("Type"),
                    IsPrice = Convert.ToBoolean(r["IsPrice"]),
                    Price = r.Get<decimal>("Price"),
                    Currency = r.Get<string>("Currency"),
                    PriceListId = r.Get<int?>("PriceListId"),
                    Priority = Convert.ToInt32(r["Priority"]),
                    JoinOption = r.Get<int>("JoinOption"),
                    MinJoinPriority = Convert.ToInt32(r["MinJoinPriority"])
                },
                new SqlParameter("@productRelation", (int)PriceFactorType.ProductRelation),
                new SqlParameter("@productListRelation", (int)PriceFactorType.ProductListRelation),
                new SqlParameter("@amountDiscount", (int)PriceFactorType.AmountDiscount),
                new SqlParameter("@amount", parameters.Amount),
                new SqlParameter("@discountList", (int)PriceListType.Discount),
                new SqlParameter("@independent", (int)PriceListsConnectionType.Independent),
                new SqlParameter("@withDiscounts", (int)PriceListsConnectionType.ConnectedWithCustomerAndContractorDiscounts),
                new SqlParameter("@withDiscountsAndLists", (int)PriceListsConnectionType.ConnectedWithCustomerAndContractorDiscountsAndOtherPriceLists),
                new SqlParameter("@joinNone", (int)FactorJoinType.None),
                new SqlParameter("@notJoinWithDiscounts", (int)FactorJoinType.NotJoinWithDiscounts),
                new SqlParameter("@joinByPriority", (int)FactorJoinType.JoinWithDiscountByPriority),
                new SqlParameter("@joinWithAll", (int)FactorJoinType.JoinWithAll),
                new SqlParameter("@includeProductPrice", parameters.IncludeProductPrice),
                new SqlParameter("@product", parameters.ProductId),
                new SqlParameter("@productKind", parameters.ProductKindId),
                new SqlParameter("@priceType", (int)parameters.PriceTypeId),
                new SqlParameter("@contractor", parameters.ContractorId),
                new SqlParameter("@contractorKind", parameters.ContractorKindId),
                new SqlParameter("@department", parameters.DepartmentId),
                new SqlParameter("@date", parameters.Date == default(DateTime) ? DateTime.Today : parameters.Date.Date),
                new SqlParameter("@weekDay", ((int)parameters.Date.DayOfWeek + 6) % 7 + 1));
        }
    }
}
