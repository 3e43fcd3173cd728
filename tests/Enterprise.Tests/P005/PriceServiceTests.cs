/*
 * Checks how the price service picks one price and adds up discounts from the factors the price
 * repository returns. The heaviest priority wins, equal weights are conflicts, join options decide
 * which discounts add up, and quantity discounts are reported beside the price. The fakes return
 * fixed factors, record the query, answer every work parameter with one value and know only
 * product 7. Price and Discount build factors in PLN and in percent that join with everything
 * unless a test says otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sage.PL.Forte.Handel.Pricing.Module.Services;
using Sage.PL.Handel.BusinessLayer.Entities;
using Sage.PL.Handel.Interfaces.DTO.Pricings;
using Sage.PL.Handel.Interfaces.Repositories.Pricing;
using Sage.PL.Handel.Interfaces.Repositories.WorkParameters;
using Xunit;
using MetadataProduct = Sage.PL.Handel.BusinessLayer.Metadata.Entities.Products.Product;

namespace Enterprise.Tests.P005
{
    public class PriceServiceTests
    {
        private class Prices : IPriceRepository
        {
            public List<PriceCalculationFactor> Factors = new List<PriceCalculationFactor>();
            /// <summary>
            /// Keeps the last parameters passed in so a test can see what the service asked for;
            /// the same Factors come back for any query.
            /// </summary>
            public PriceCalculationParameters Asked;

            public IEnumerable<PriceCalculationFactor> GetPriceCalculationFactors(PriceCalculationParameters parameters)
            {
                Asked = parameters;
                return Factors;
            }
        }

        private class Parameters : IWorkParametersRepository
        {
            /// <summary>
            /// Returned for every parameter id the service reads; it stays 1 unless a test changes
            /// it.
            /// </summary>
            public double PriceFactorPriority = 1;

            public WorkParameter GetParameterById(int id) => new WorkParameter { Id = id, NumericValue = PriceFactorPriority };
            public bool AutoSaveDocumentToBuffer() => false;
            public bool CanGetDefaultAddress() => false;
        }

        private class Products : Sage.PL.Handel.Interfaces.Metadata.Repositories.IProductRepository
        {
            /// <summary>
            /// Only product 7 exists, of kind 3; any other id gives null.
            /// </summary>
            public MetadataProduct GetProduct(int id) => id == 7 ? new MetadataProduct { Id = 7, KindId = 3 } : null;
        }

        private readonly Prices prices = new Prices();
        private readonly Parameters parameters = new Parameters();

        private PriceService Service() => new PriceService(prices, parameters, new Products());

        private static PriceCalculationFactor Price(decimal price, int priority, int? priceListId = null,
            FactorJoinType join = FactorJoinType.JoinWithAll, PriceFactorType type = PriceFactorType.ProductListRelation)
            => new PriceCalculationFactor { IsPrice = true, Price = price, Currency = "PLN", Priority = priority, PriceListId = priceListId, JoinOption = (int)join, Type = (int)type };

        private static PriceCalculationFactor Discount(decimal percent, int priority, int? priceListId = null,
            FactorJoinType join = FactorJoinType.JoinWithAll, int minJoinPriority = 0)
            => new PriceCalculationFactor { IsPrice = false, Price = percent, Currency = "%", Priority = priority, PriceListId = priceListId, JoinOption = (int)join, MinJoinPriority = minJoinPriority, Type = (int)PriceFactorType.ProductListRelation };

        [Fact]
        public void GetPrice_TakesTheHeaviestPriceAndAddsTheDiscounts()
        {
            // There are two prices, 10 at priority 3 and 12 at priority 5, and the heavier 12
            // wins. Both discounts join with everything, so they add up to 2 + 3 = 5 whatever
            // their priorities.
            prices.Factors.AddRange(new[] { Discount(2, 1), Price(10, 3, 1), Discount(3, 7), Price(12, 5, 2) });

            var result = Service().GetPrice(new PriceCalculationParameters());

            Assert.Equal(12, result.Price);
            Assert.Equal("PLN", result.Currency);
            Assert.Equal(5, result.Discount);
            Assert.False(result.PriceConflict || result.DiscountConflict);
        }

        [Theory]
        [InlineData(2, 20)]
        [InlineData(1, 10)]
        public void GetPrice_WorkParameterGivesProductRelationPriorityOverPriceList(double priority, decimal expectedPrice)
        {
            // With the parameter at 2, the product-relation price of 20 wins even though its
            // priority 3 is below the price-list price's 5; at 1, priority decides and 10 wins.
            parameters.PriceFactorPriority = priority;
            prices.Factors.Add(Price(10, 5, 1, type: PriceFactorType.ProductListRelation));
            prices.Factors.Add(Price(20, 3, type: PriceFactorType.ProductRelation));

            Assert.Equal(expectedPrice, Service().GetPrice(new PriceCalculationParameters()).Price);
        }

        [Fact]
        public void GetPrice_TwoPricesOfOneWeightAreAConflictWithNoPrice()
        {
            // Both prices have priority 4, so no single price is chosen; the result carries the
            // conflict flag and a price of 0.
            prices.Factors.AddRange(new[] { Price(10, 4, 1), Price(11, 4, 2) });

            var result = Service().GetPrice(new PriceCalculationParameters());

            Assert.True(result.PriceConflict);
            Assert.Equal(0, result.Price);
        }

        [Fact]
        public void GetPrice_TwoDiscountsOfOneWeightAreAConflict()
        {
            prices.Factors.AddRange(new[] { Discount(5, 2), Discount(4, 2) });

            Assert.True(Service().GetPrice(new PriceCalculationParameters()).DiscountConflict);
        }

        [Fact]
        public void GetPrice_PriceJoiningNothingDropsTheDiscounts()
        {
            // The price joins nothing, so the 3% discount is dropped and the result also asks for
            // the user's discount to be removed.
            prices.Factors.AddRange(new[] { Price(10, 5, 1, FactorJoinType.None), Discount(3, 2) });

            var result = Service().GetPrice(new PriceCalculationParameters());

            Assert.Equal(10, result.Price);
            Assert.Equal(0, result.Discount);
            Assert.True(result.RemoveUsersDiscount);
        }

        [Theory]
        // A price joining no price-list discount skips the heavier price-list discount but keeps the other one.
        [InlineData(FactorJoinType.NotJoinWithDiscounts, 0, 2)]
        // Joining by priority keeps price-list discounts up to the minimum join priority.
        [InlineData(FactorJoinType.JoinWithDiscountByPriority, 4, 5)]
        [InlineData(FactorJoinType.JoinWithDiscountByPriority, 3, 2)]
        public void GetPrice_JoinRuleOfThePriceDecidesWhichDiscountsAddUp(FactorJoinType join, int minJoinPriority, decimal expectedDiscount)
        {
            var price = Price(10, 9, 1, join);
            price.MinJoinPriority = minJoinPriority;
            // The price-list discount is 3% at priority 4 and the plain one is 2% at priority 1.
            // Joining by priority with a minimum of 4 keeps both, giving 5; with 3 the priority-4
            // discount is left out, leaving 2.
            prices.Factors.AddRange(new[] { price, Discount(3, 4, priceListId: 2), Discount(2, 1) });

            Assert.Equal(expectedDiscount, Service().GetPrice(new PriceCalculationParameters()).Discount);
        }

        [Fact]
        public void GetPrice_DiscountJoiningNothingStopsTheSum()
        {
            // The heavier 3% discount joins nothing, so the lighter 2% is not added and 3 remains.
            prices.Factors.AddRange(new[] { Discount(3, 5, join: FactorJoinType.None), Discount(2, 1) });

            Assert.Equal(3, Service().GetPrice(new PriceCalculationParameters()).Discount);
        }

        [Fact]
        public void GetPrice_QuantityDiscountAsPriceIsReportedWithItsCurrencyBesideTheProductsPrice()
        {
            // A quantity discount given as a price in EUR, at the same priority 0 as the product's
            // price of 10. It causes no price conflict and is returned in its own fields with its
            // own currency.
            var amount = Price(1.5m, 0, type: PriceFactorType.AmountDiscount);
            amount.Currency = "EUR";
            prices.Factors.AddRange(new[] { amount, Price(10, 0, type: PriceFactorType.ProductRelation) });

            var result = Service().GetPrice(new PriceCalculationParameters());

            Assert.Equal(1.5m, result.AmountDiscountPrice);
            Assert.Equal("EUR", result.AmountDiscountCurrency);
            Assert.False(result.PriceConflict);
            Assert.Equal(10, result.Price);
        }

        [Fact]
        public void GetPrice_PercentageQuantityDiscountIsSummedOnceBesideAPriceListDiscount()
        {
            // A percentage factor typed as a quantity discount; it is added once to the 5%
            // price-list discount, 5 + 3 = 8, which matches the price of 8 only by coincidence.
            var quantity = Discount(3, 0);
            quantity.Type = (int)PriceFactorType.AmountDiscount;
            prices.Factors.AddRange(new[] { Price(8, 0, type: PriceFactorType.ProductRelation), Discount(5, 2, priceListId: 1), quantity });

            var result = Service().GetPrice(new PriceCalculationParameters());

            Assert.Equal(8, result.Price);
            Assert.Equal(8, result.Discount);
        }

        [Theory]
        [InlineData(7, true, true)]
        [InlineData(7, false, false)]
        [InlineData(8, true, false)]
        public void HasProductQuantityDiscount_AsksForAnyAmountOfTheProductAndItsKind(int productId, bool hasAmountDiscount, bool expected)
        {
            // The plain 2% discount never counts here; only a factor typed as a quantity discount
            // makes the answer true, and product 8, unknown to the fake, gives false even then.
            prices.Factors.Add(Discount(2, 1));
            if (hasAmountDiscount)
            {
                prices.Factors.Add(new PriceCalculationFactor { Type = (int)PriceFactorType.AmountDiscount, Price = 5, Priority = 1 });
            }

            Assert.Equal(expected, Service().HasProductQuantityDiscount(productId, new DateTime(2024, 5, 1)));
            if (productId == 7)
            {
                // The query uses the product's kind, 3, and the largest decimal amount, so any
                // amount threshold on a quantity discount is met.
                Assert.Equal(3, prices.Asked.ProductKindId);
                Assert.Equal(decimal.MaxValue, prices.Asked.Amount);
            }
        }
    }
}
