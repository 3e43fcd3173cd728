/*
 * Drives the document calculator through hand-written fakes of all seven of its dependencies and
 * checks the numbers it produces. The cases cover recalculating a line from the price list, from
 * the caller's price or from a gross value, converting currency, pricing sets, rounding, totalling
 * VAT and setting payment deadlines. Each fake keeps its answers in public fields that a test
 * fills before it calls the calculator. Line builds a net-type request priced from the price list,
 * and each test changes only what its case needs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sage.PL.Common.Application;
using Sage.PL.Forte.Handel.Pricing.Module.Services;
using Sage.PL.Handel.BusinessLayer.Entities;
using Sage.PL.Handel.BusinessLayer.Entities.Pricing;
using Sage.PL.Handel.Core.Interfaces.DTO.Contractors;
using Sage.PL.Handel.Core.Interfaces.DTO.Products;
using Sage.PL.Handel.Core.Interfaces.Repositories.Contractors;
using Sage.PL.Handel.Core.Interfaces.Repositories.Products;
using Sage.PL.Handel.Interfaces.DTO.Currency;
using Sage.PL.Handel.Interfaces.DTO.Pricings;
using Sage.PL.Handel.Interfaces.DTO.VAT;
using Sage.PL.Handel.Interfaces.HmfInterop;
using Sage.PL.Handel.Interfaces.Repositories.Pricing;
using Sage.PL.Handel.Interfaces.Repositories.WorkParameters;
using Sage.PL.Handel.Interfaces.Services.Pricing;
using Sage.PL.HandelBusinessLayer.Entities;
using Sage.PL.HandelBusinessLayer.Entities.Products;
using Sage.PL.HandelBusinessLayer.Enums;
using Xunit;

namespace Enterprise.Tests.P005
{
    public class HmfDocumentCalculator2Tests
    {
        /// <summary>
        /// Answers every rate lookup from Rates, whatever date or rate kind is asked for, with 0
        /// for a currency that is not in the table.
        /// </summary>
        private class Currencies : IHmfCurrencyManager
        {
            public Dictionary<string, double> Rates = new Dictionary<string, double>();

            public double GetCurrencyRateWithoutFactorForDate(string currency, bool sellingRate, DateTime date, bool searchBackward, bool withTableRate)
                => Rates.TryGetValue(currency, out var rate) ? rate : 0;

            public double GetCurrencyRateWithoutFactor(string currency, bool sellingRate) => GetCurrencyRateWithoutFactorForDate(currency, sellingRate, DateTime.Today, true, true);
        }

        /// <summary>
        /// VAT rate 1 is 23% and rate 3 is zero; GetNP returns rate 3, and GetDefault returns rate
        /// 1 for any date.
        /// </summary>
        private class VatRates : IVatRatesRepository
        {
            private readonly List<VatRate> rates = new List<VatRate>
            {
                new VatRate { Id = 1, Value = 0.23 }, new VatRate { Id = 3, Value = 0 }
            };

            public VatRate GetById(int id) => rates.FirstOrDefault(r => r.Id == id);
            public VatRate GetNP() => GetById(3);
            public VatRate GetDefault(DateTime date) => GetById(1);
            public IEnumerable<VatRate> GetAll() => rates;
        }

        private class PriceTypes : ISellingPriceTypesRepository
        {
            /// <summary>
            /// Only price type 2 is gross, so lines built with price group 1 take net prices.
            /// </summary>
            public SellingPriceType GetById(int id) => new SellingPriceType { Id = id, IsGross = id == 2 };
            public List<SellingPriceType> GetActiveSelingPriceTypes() => new List<SellingPriceType> { GetById(1), GetById(2) };
        }

        private class Prices : IPriceService
        {
            public Dictionary<int, PriceCalculationResult> ByProduct = new Dictionary<int, PriceCalculationResult>();
            public Exception Failure;

            /// <summary>
            /// Once Failure is set, every lookup throws it; otherwise a product with no entry gets
            /// an empty result rather than an error.
            /// </summary>
            public PriceCalculationResult GetPrice(PriceCalculationParameters parameters)
                => Failure != null ? throw Failure : ByProduct.TryGetValue(parameters.ProductId, out var result) ? result : new PriceCalculationResult();
        }

        private class Products : IProductRepository
        {
            public Dictionary<int, Product> All = new Dictionary<int, Product>();

            /// <summary>
            /// Uses the dictionary indexer, so asking for a product that was never added throws
            /// KeyNotFoundException.
            /// </summary>
            public Product GetProduct(int id) => All[id];
            public IQueryable<ProductsShort> GetProductsShortIQueryable() => Enumerable.Empty<ProductsShort>().AsQueryable();
            public Product GetProduct(string shortcut) => null;
            public DocumentProductInfo GetDocumentProductInfo(int id) => null;
        }

        private class Contractors : IContractorRepository
        {
            public Contractor GetContractor(int id) => new Contractor { Id = id };
            public IQueryable<ContractorsShort> GetContractorsShortIQueryable(WorkingContext workingContext) => Enumerable.Empty<ContractorsShort>().AsQueryable();
        }

        private class Parameters : IWorkParametersRepository
        {
            public Dictionary<int, double> Values = new Dictionary<int, double>();

            /// <summary>
            /// Any parameter not set in Values reads as 0.
            /// </summary>
            public WorkParameter GetParameterById(int id) => new WorkParameter { Id = id, NumericValue = Values.TryGetValue(id, out var value) ? value : 0 };
            public bool AutoSaveDocumentToBuffer() => false;
            public bool CanGetDefaultAddress() => false;
        }

        private readonly Currencies currencies = new Currencies();
        private readonly Prices prices = new Prices();
        private readonly Products products = new Products();
        private readonly Parameters parameters = new Parameters();
        private readonly HmfDocumentCalculator2 calculator;

        /// <summary>
        /// xUnit builds a new instance for each test, so the fakes' tables start empty every time
        /// except for articles 10 (base price 5) and 11 (base price 2).
        /// </summary>
        public HmfDocumentCalculator2Tests()
        {
            calculator = new HmfDocumentCalculator2(currencies, new VatRates(), new PriceTypes(), prices, products, new Contractors(), parameters);
            products.All[10] = Article(10, 5);
            products.All[11] = Article(11, 2);
        }

        /// <summary>
        /// Builds a plain article at VAT rate 1; leaving rounding null exercises the calculator's
        /// default rounding.
        /// </summary>
        private static Article Article(int id, decimal basePrice, short? rounding = null)
            => new Article { Id = id, KindId = 1, Name = "Towar", VatRateId = 1, UnitOfMeassure = "szt", Rounding = rounding, BasePrice = new Price { Value = basePrice, Currency = "" } };

        private void PriceList(int productId, decimal price, decimal discount = 0, string currency = "")
            => prices.ByProduct[productId] = new PriceCalculationResult { Price = price, Currency = currency, Discount = discount };

        private static PositionRecalculationRequest Line(int? productId, decimal quantity, bool gross = false, RecalculateVariant calculation = RecalculateVariant.PriceList)
            => new PositionRecalculationRequest { ProductId = productId, PriceGroup = 1, Quantity = quantity, UnitOfMeasure = "szt", Gross = gross, Currency = "", Calculation = calculation, OperationDate = new DateTime(2024, 5, 1) };

        [Theory]
        [InlineData(false, 10, 9, 27, 33.21, 5)]
        [InlineData(true, 12.30, 11.07, 27, 33.21, 6.15)]
        public void RecalculatePosition_FromPriceListOnNetOrGrossDocument(bool gross, decimal price, decimal priceWithDiscount, decimal valueNet, decimal valueGross, decimal basePrice)
        {
            // The list price 10 is net. On a gross document it becomes 10 × 1.23 = 12.30, or 9 ×
            // 1.23 = 11.07 after the 10% discount, and the base price 5 becomes 6.15. The values
            // are 3 × 9 = 27 net and 27 × 1.23 = 33.21 gross in both rows.
            PriceList(10, 10, discount: 10);

            var result = calculator.RecalculatePosition(Line(10, 3, gross));

            Assert.Equal(1, result.VatRateId);
            Assert.Equal(price, result.Price);
            Assert.Equal(priceWithDiscount, result.PriceWithDiscount);
            Assert.Equal(10, result.Discount);
            Assert.Equal(valueNet, result.ValueNet);
            Assert.Equal(valueGross, result.ValueGross);
            Assert.Equal(basePrice, result.BasePrice);
        }

        [Fact]
        public void RecalculatePosition_GrossPriceTypeOnNetDocumentTakesTheVatOut()
        {
            // Price group 2 is the gross type, so 12.30 on a net document is divided by 1.23,
            // giving 10.
            PriceList(10, 12.30m);
            var line = Line(10, 1);
            line.PriceGroup = 2;

            Assert.Equal(10, calculator.RecalculatePosition(line).Price);
        }

        [Fact]
        public void RecalculatePosition_CallersPriceIsUsedWhenThePriceListHasNone()
        {
            // Product 10 has no price-list entry here, so the fake returns an empty result and the
            // caller's 20 is used: 20 less 5% is 19, and 19 × 2 units is 38.
            var line = Line(10, 2, calculation: RecalculateVariant.Price);
            line.Price = 20;
            line.Discount = 5;

            var result = calculator.RecalculatePosition(line);

            Assert.Equal(20, result.Price);
            Assert.Equal(19, result.PriceWithDiscount);
            Assert.Equal(38, result.ValueNet);
        }

        [Fact]
        public void RecalculatePosition_VolumeTakesTheGrossPriceAsGivenAndWorksOutTheNet()
        {
            // The given 100 is taken as the gross line value, so the net price is 100 / 1.23 =
            // 81.30.
            var line = Line(10, 1, calculation: RecalculateVariant.Volume);
            line.Price = 100;

            var result = calculator.RecalculatePosition(line);

            Assert.Equal(81.30m, result.Price);
            Assert.Equal(81.30m, result.PriceWithDiscount);
            Assert.Equal(100, result.ValueGross);
        }

        [Theory]
        [InlineData("EUR", "", 43, 43)]
        [InlineData("", "EUR", 10, 43)]
        public void RecalculatePosition_ConvertsPriceListCurrencyToDocumentCurrency(string priceCurrency, string documentCurrency, decimal price, decimal valueNetPL)
        {
            PriceList(10, priceCurrency == "" ? 43 : 10, currency: priceCurrency);
            var line = Line(10, 1);
            line.Currency = documentCurrency;
            line.CurrencyRates = new List<CurrencyRate> { new CurrencyRate { Currency = "EUR", Rate = 4.30m } };
            // The request carries a rate of 4.30 and the currency manager answers 9.99; the
            // expected values fit only 4.30, so the request's own rates are the ones used. EUR 10
            // × 4.30 gives 43, and 43 / 4.30 gives EUR 10, with ValueNetPL 43 in both rows.
            currencies.Rates["EUR"] = 9.99;

            var result = calculator.RecalculatePosition(line);

            Assert.Equal(price, result.Price);
            Assert.Equal(valueNetPL, result.ValueNetPL);
        }

        [Fact]
        public void RecalculatePosition_UnknownDocumentCurrencyRateFails()
        {
            var line = Line(10, 1);
            // USD has no rate on the request and the Currencies fake answers 0 for it.
            // Assert.Throws needs exactly the type Exception, so a derived exception would fail
            // this test.
            line.Currency = "USD";

            Assert.Throws<Exception>(() => calculator.RecalculatePosition(line));
        }

        [Fact]
        public void RecalculatePosition_PriceServiceFailureIsNotPricedAsZero()
        {
            // The service's error must reach the caller as InvalidOperationException instead of
            // leaving the line at a price of 0.
            prices.Failure = new InvalidOperationException("Brak połączenia");

            Assert.Throws<InvalidOperationException>(() => calculator.RecalculatePosition(Line(10, 1)));
        }

        private PositionRecalculationRequest SetWithoutPrice()
        {
            PriceList(10, 10);
            PriceList(11, 5);
            // The set has no price of its own, so its price is built from its elements: 2 units of
            // article 10 at 10 plus 1 unit of article 11 at 5 gives 25.
            products.All[20] = new ProductSetWithoutPrice
            {
                Id = 20, KindId = 1,
                Elements = { new ProductElement { ElementId = 10, Count = 2 }, new ProductElement { ElementId = 11, Count = 1 } }
            };
            return Line(20, 1);
        }

        [Fact]
        public void RecalculatePosition_SetWithoutPriceSumsItsElements()
        {
            var line = SetWithoutPrice();
            line.VatRateId = 1;

            var result = calculator.RecalculatePosition(line);

            Assert.Equal(new decimal[] { 10, 5 }, result.ElementsCalculationResult.Select(e => e.Price));
            Assert.Equal(25, result.Price);
            Assert.Equal(25, result.ValueNet);
            // 25 × 1.23 = 30.75 at VAT rate 1, which the test sets on the request.
            Assert.Equal(30.75m, result.ValueGross);
        }

        [Fact]
        public void RecalculatePosition_SetWithoutPriceOnAForeignCurrencyDocumentIsConvertedOnce()
        {
            var line = SetWithoutPrice();
            line.VatRateId = 1;
            line.Currency = "EUR";
            line.CurrencyRates = new List<CurrencyRate> { new CurrencyRate { Currency = "EUR", Rate = 4.30m } };

            var result = calculator.RecalculatePosition(line);

            // Each element is converted and rounded first, 10 / 4.30 = 2.33 and 5 / 4.30 = 1.16.
            // Converting the total 25 instead would give 5.81, so the 5.82 expected at 275 shows
            // the set price is summed from elements already in EUR.
            Assert.Equal(new[] { 2.33m, 1.16m }, result.ElementsCalculationResult.Select(e => e.Price));
            Assert.Equal(5.82m, result.Price);       // 2 × 2.33 + 1 × 1.16, already in EUR
        }

        [Theory]
        [InlineData(null, 10.44)]
        [InlineData((short)2, 10)]
        [InlineData((short)51, 10.444)]
        public void RecalculatePosition_RoundsThePriceAsTheProductSays(short? rounding, decimal price)
        {
            // A list price of 10.4444 is expected back as 10.44 with no rounding set, and as 10
            // and 10.444 for the two rounding values given.
            products.All[12] = Article(12, 1, rounding);
            PriceList(12, 10.4444m);

            Assert.Equal(price, calculator.RecalculatePosition(Line(12, 1)).Price);
        }

        [Theory]
        [InlineData(123.45, 1, 123.5)]
        [InlineData(123.4, -1, 120)]
        [InlineData(1250, -2, 1300)]
        public void RoundPrice_RoundsToDecimalPlacesOrTens(decimal value, int decimals, decimal expected)
        {
            // Negative decimals round to the left of the point: 123.4 to the nearest ten is 120,
            // and 1250 to the nearest hundred is a midpoint that AwayFromZero takes up to 1300.
            Assert.Equal(expected, calculator.roundPrice(value, decimals, MidpointRounding.AwayFromZero));
        }

        [Theory]
        [InlineData(false, 0, 4.61)]
        [InlineData(true, 0, 4.60)]
        [InlineData(null, 1, 4.61)]
        [InlineData(null, 0, 4.60)]
        public void CalculateVate_AggregateOrPositionSumMethod(bool? sumOfPositions, double parameter1050, decimal vat)
        {
            // On the total, 20.04 × 0.23 = 4.6092 rounds to 4.61; per position, 10.02 × 0.23 =
            // 2.3046 rounds to 2.30 twice, giving 4.60. A set method on the request decides, with
            // false giving 4.61 and true giving 4.60; when it is null, parameter 1050 at 1 gives
            // 4.61 and at 0 gives 4.60.
            parameters.Values[1050] = parameter1050;
            var request = new VatCalculationRequest
            {
                CurrencyRate = 1,
                SumOfPositionsCalculationMethod = sumOfPositions,
                Positions = new List<VatCalculationRequestPosition>
                {
                    new VatCalculationRequestPosition { VatRateId = 1, Value = 10.02m },
                    new VatCalculationRequestPosition { VatRateId = 1, Value = 10.02m }
                }
            };

            var result = calculator.CalculateVate(request);

            Assert.Equal(vat, result.VatValue);
            Assert.Equal(20.04m, result.ValueNet);
            Assert.Equal(20.04m + vat, result.ValueGross);
        }

        [Fact]
        public void CalculateVate_GrossTakesTheVatOutOfTheValue()
        {
            var request = new VatCalculationRequest
            {
                IsGross = true,
                CurrencyRate = 1,
                SumOfPositionsCalculationMethod = false,
                Positions = new List<VatCalculationRequestPosition> { new VatCalculationRequestPosition { VatRateId = 1, Value = 123 } }
            };

            // On a gross request the value 123 includes VAT, so the 23% is taken out: 123 / 1.23 =
            // 100 net and 23 VAT.
            var result = calculator.CalculateVate(request);

            Assert.Equal(23, result.VatValue);
            Assert.Equal(100, result.ValueNet);
        }

        [Theory]
        [InlineData(2, 10, 24)]
        [InlineData(1, 10, 15)]
        [InlineData(2, null, 15)]
        public void CalculateSaleDocumentPaymentDeadline_CountsFromSaleOrIssueDate(double parameter1130, int? saleDay, int expectedDay)
        {
            // With parameter 1130 at 2, the 14 days count from the sale day, 10 + 14 = 24. At 1,
            // or when there is no sale date, they count from issue day 1, giving 15.
            parameters.Values[1130] = parameter1130;
            DateTime? saleDate = saleDay.HasValue ? new DateTime(2024, 5, saleDay.Value) : (DateTime?)null;

            var deadline = calculator.CalculateSaleDocumentPaymentDeadline(saleDate, new DateTime(2024, 5, 1), 14);

            Assert.Equal(new DateTime(2024, 5, expectedDay), deadline);
        }
    }
}
