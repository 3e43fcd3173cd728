/*
 * Drives DocumentCalculator over fake repositories to pin down how a document line is priced and
 * how document VAT and payment deadlines are computed. Calculator builds the calculator with a
 * caller-supplied price lookup and optional work parameters. Line builds a sales line request for
 * one product with EUR and USD rates. Each test traces one rule through amounts chosen so that
 * rounding to two places shows: net and gross price conversion, currency conversion through PLN,
 * quantity discounts, reverse charge, product sets, the two VAT methods and deadline counting.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Lorvomex.HMF.ManagedExtensions.HmfInterop;
using Sage.PL.Handel.BusinessLayer.Entities;
using Sage.PL.Handel.BusinessLayer.Entities.Pricing;
using Sage.PL.Handel.Core.Interfaces.Repositories.Contractors;
using Sage.PL.Handel.Core.Interfaces.Repositories.Products;
using Sage.PL.Handel.Interfaces.DTO.Currency;
using Sage.PL.Handel.Interfaces.DTO.Pricings;
using Sage.PL.Handel.Interfaces.DTO.VAT;
using Sage.PL.Handel.Interfaces.Repositories.Pricing;
using Sage.PL.Handel.Interfaces.Repositories.WorkParameters;
using Sage.PL.Handel.Interfaces.Services.Pricing;
using Sage.PL.HandelBusinessLayer.Entities;
using Sage.PL.HandelBusinessLayer.Entities.Products;
using Sage.PL.HandelBusinessLayer.Enums;
using Xunit;

namespace Enterprise.Tests.P003
{
    public class DocumentCalculatorTests
    {
        // VAT rate 1 is 23 %; price type 1 is net, 2 gross; products: 1 and 2 articles, 100 a set of 2 × 1 and 1 × 2.
        private static DocumentCalculator Calculator(Func<PriceCalculationParameters, PriceCalculationResult> price, Dictionary<int, double> parameters = null)
        {
            // Product 100 is a set with no price of its own, made of two of product 1 and one of
            // product 2. Asking for any other id throws from the dictionary indexer.
            var products = new Dictionary<int, Product>
            {
                [1] = Article(1),
                [2] = Article(2),
                [100] = new ProductSetWithoutPrice { Id = 100, Elements = { new ProductElement { ElementId = 1, Count = 2 }, new ProductElement { ElementId = 2, Count = 1 } } }
            };
            // Each fake answers the named member with its lambda. Every VAT id gets 23 %, and the
            // NP rate is id 3 at 0 %. Only price type 2 is gross. A work parameter reads its value
            // from the dictionary, or 0 when it is absent. The VAT and deadline tests pass null as
            // the price lookup.
            return new DocumentCalculator(
                new HmfCurrencyManager(),
                new Fake<IVatRatesRepository>().On("GetById", a => new VatRate { Id = (int)a[0], Value = 0.23 }).On("GetNP", a => new VatRate { Id = 3, Value = 0 }).Object,
                new Fake<ISellingPriceTypesRepository>().On("GetById", a => new SellingPriceType { Id = (int)a[0], IsGross = (int)a[0] == 2 }).Object,
                new Fake<IPriceService>().On("GetPrice", a => price((PriceCalculationParameters)a[0])).Object,
                new Fake<IProductRepository>().On("GetProduct", a => products[(int)a[0]]).Object,
                new Fake<IContractorRepository>().Object,
                new Fake<IWorkParametersRepository>().On("GetParameterById", a => new WorkParameter { Id = (int)a[0], NumericValue = parameters != null && parameters.TryGetValue((int)a[0], out var v) ? v : 0 }).Object,
                new HmfNavigator(null),
                null);
        }

        private static Article Article(int id) => new Article { Id = id, KindId = 1, VatRateId = 1, Rounding = 0, UnitOfMeassure = "szt", BasePrice = new Price { Value = 8m, Currency = "" } };

        /// <summary>
        /// Requests a product-change recalculation on a sales document, with all three dates on the
        /// same day. Only EUR at 4.50 and USD at 4.00 have rates, so any other document currency
        /// has none.
        /// </summary>
        private static PositionRecalculationRequest Line(int productId, decimal quantity, bool gross = false, int priceGroup = 1, string currency = "") => new PositionRecalculationRequest
        {
            Calculation = RecalculateVariant.ProductChange, ProductId = productId, Quantity = quantity, UnitOfMeasure = "szt", Gross = gross,
            PriceGroup = priceGroup, Currency = currency, DocumentBaseType = DocumentBaseTypeEnum.Sales,
            OperationDate = new DateTime(2024, 1, 10), IssueDate = new DateTime(2024, 1, 10), SaleDate = new DateTime(2024, 1, 10),
            CurrencyRates = new List<CurrencyRate> { new CurrencyRate { Currency = "EUR", Rate = 4.5m }, new CurrencyRate { Currency = "USD", Rate = 4.0m } }
        };

        /// <summary>
        /// The price service always returns 10.00. Net line: 10 less 10 % is 9.00, times 3 gives
        /// 27.00 net, and 27 × 1.23 is 33.21 gross. Gross document with net price group 1: the
        /// price becomes 10 × 1.23 = 12.30, so two units give 24.60 gross and 20.00 net. Net
        /// document with gross price group 2: 10 / 1.23 rounds to 8.13, and one unit gives 10.00
        /// gross.
        /// </summary>
        [Theory]
        [InlineData(false, 1, 10.0, 3.0, 10.00, 9.00, 27.00, 33.21)]   // net price on a net document, user discount 10 %
        [InlineData(true, 1, null, 2.0, 12.30, 12.30, 20.00, 24.60)]   // net price on a gross document
        [InlineData(false, 2, null, 1.0, 8.13, 8.13, 8.13, 10.00)]     // gross price on a net document
        public void RecalculatePosition_ConvertsPriceToDocumentModeAndComputesValues(bool gross, int priceGroup, double? discount, double quantity, double price, double priceWithDiscount, double net, double grossValue)
        {
            var line = Line(1, (decimal)quantity, gross, priceGroup);
            line.Discount = (decimal?)discount;
            var result = Calculator(p => new PriceCalculationResult { Price = 10m, Currency = "" }).RecalculatePosition(line);

            Assert.Equal(1, result.VatRateId);
            Assert.Equal((decimal)price, result.Price);
            Assert.Equal((decimal)priceWithDiscount, result.PriceWithDiscount);
            Assert.Equal((decimal)net, result.ValueNet);
            Assert.Equal((decimal)grossValue, result.ValueGross);
        }

        [Fact]
        public void RecalculatePosition_ConvertsPriceListCurrencyThroughPlnIntoDocumentCurrency()
        {
            // 10 EUR at 4.50 is 45.00 PLN, the PL price. Two units give 22.50 USD net, 90.00 PLN
            // net and 90 × 0.23 = 20.70 PLN VAT.
            var result = Calculator(p => new PriceCalculationResult { Price = 10m, Currency = "EUR" }).RecalculatePosition(Line(1, 2, currency: "USD"));

            Assert.Equal(11.25m, result.Price);       // 10 EUR × 4.50 / 4.00
            Assert.Equal(22.50m, result.ValueNet);
            Assert.Equal(45.00m, result.PricePL);
            Assert.Equal(90.00m, result.ValueNetPL);
            Assert.Equal(20.70m, result.ValueVatPL);
        }

        [Fact]
        public void RecalculatePosition_WithoutRateOfDocumentCurrency_Throws()
        {
            var calculator = Calculator(p => new PriceCalculationResult { Price = 10m, Currency = "" });

            // CHF has no rate in the line's list, so recalculation throws a plain Exception with
            // this message instead of pricing the line.
            Assert.Equal("Zły kurs", Assert.Throws<Exception>(() => calculator.RecalculatePosition(Line(1, 1, currency: "CHF"))).Message);
        }

        /// <summary>
        /// The price is 30.00 with a 2.5 % price-list discount. A percentage quantity discount of 5
        /// adds up to 7.5 %, giving 27.75. An amount of 2 EUR is 9.00 PLN taken off 29.25, giving
        /// 20.25, reported as a discount of 1 − 20.25 / 30 = 32.5 %.
        /// </summary>
        [Theory]
        [InlineData("%", 5.0, 27.75, 7.50)]     // percentage quantity discount adds to the price-list discount
        [InlineData("EUR", 2.0, 20.25, 32.50)]  // amount discount of 2 EUR (9.00 PLN) is taken off the discounted price
        public void RecalculatePosition_AppliesQuantityDiscount(string discountCurrency, double amount, double priceWithDiscount, double discount)
        {
            var result = Calculator(p => new PriceCalculationResult { Price = 30m, Currency = "", Discount = 2.5m, AmountDiscountCurrency = discountCurrency, AmountDiscountPrice = (decimal)amount })
                .RecalculatePosition(Line(1, 1));

            Assert.Equal((decimal)priceWithDiscount, result.PriceWithDiscount);
            Assert.Equal((decimal)discount, result.Discount);
        }

        [Fact]
        public void RecalculatePosition_ReverseChargeBeforeNovember2019TakesTheNpRateUnderPolishDates()
        {
            // The thread culture is switched to pl-PL for this test and restored in finally, so
            // even a failing assertion cannot leave later tests on the same thread running under
            // it.
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("pl-PL");
            try
            {
                // A reverse-charge line on rate 1, with issue and sale dates before the cutoff in
                // the test name, comes back on rate 3, the id the NP lookup returns, and is still
                // marked reverse charge.
                var line = Line(1, 1);
                line.IssueDate = line.SaleDate = new DateTime(2019, 6, 3);
                line.VatRateId = 1;
                line.IsReverseCharge = true;

                var result = Calculator(p => new PriceCalculationResult { Price = 10m, Currency = "" }).RecalculatePosition(line);

                Assert.Equal(3, result.VatRateId);
                Assert.True(result.IsReverseCharge);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void RecalculatePosition_PricesSetWithoutPriceFromItsElements()
        {
            // Each element is priced on its own, product 1 at 10.00 and product 2 at 5.00, so the
            // set gets one result per element.
            var result = Calculator(p => new PriceCalculationResult { Price = p.ProductId == 1 ? 10m : 5m, Currency = "" }).RecalculatePosition(Line(100, 1));

            Assert.Equal(2, result.ElementsCalculationResult.Count);
            Assert.Equal(25.00m, result.Price);       // 2 × 10.00 + 1 × 5.00
            Assert.Equal(25.00m, result.ValueNet);
        }

        /// <summary>
        /// Three lines of 0.10 at 23 %. Summing per line gives 0.023 each, rounded to 0.02, so 0.06
        /// in total. Computing once per rate gives 0.30 × 0.23 = 0.069, rounded to 0.07. When the
        /// request names no method, work parameter 1050 decides: 1 picks the per-rate method and 0
        /// the per-line sum.
        /// </summary>
        [Theory]
        [InlineData(true, 0.0, 0.06, 0.36)]    // VAT summed from the lines: 3 × 0.02
        [InlineData(false, 0.0, 0.07, 0.37)]   // VAT once per rate: 0.30 × 23 %
        [InlineData(null, 1.0, 0.07, 0.37)]    // work parameter 1050 = 1 chooses the per-rate method
        [InlineData(null, 0.0, 0.06, 0.36)]
        public void CalculateVate_UsesChosenMethod(bool? sumOfPositions, double parameter1050, double vat, double gross)
        {
            var request = new VatCalculationRequest
            {
                CurrencyRate = 1m, SumOfPositionsCalculationMethod = sumOfPositions,
                Positions = new List<VatCalculationRequestPosition> { new VatCalculationRequestPosition { VatRateId = 1, Value = 0.10m }, new VatCalculationRequestPosition { VatRateId = 1, Value = 0.10m }, new VatCalculationRequestPosition { VatRateId = 1, Value = 0.10m } }
            };
            var result = Calculator(null, new Dictionary<int, double> { [1050] = parameter1050 }).CalculateVate(request);

            Assert.Equal((decimal)vat, result.VatValue);
            Assert.Equal(0.30m, result.ValueNet);
            Assert.Equal((decimal)gross, result.ValueGross);
        }

        [Fact]
        public void CalculateVate_GrossInCurrency_TakesVatInPlnAndNetBack()
        {
            // Gross 123.00 at rate 4.50 is 553.50 PLN. The VAT inside it is 553.50 × 23 / 123 =
            // 103.50, which leaves 450.00 PLN net, or 100.00 in the document currency.
            var request = new VatCalculationRequest
            {
                IsGross = true, CurrencyRate = 4.5m, SumOfPositionsCalculationMethod = false,
                Positions = new List<VatCalculationRequestPosition> { new VatCalculationRequestPosition { VatRateId = 1, Value = 123.00m } }
            };
            var result = Calculator(null).CalculateVate(request);

            Assert.Equal(103.50m, result.VatValue);   // of 553.50 PLN
            Assert.Equal(100.00m, result.ValueNet);
            Assert.Equal(450.00m, result.Positions[0].ValueNetPL);
        }

        /// <summary>
        /// Fourteen days are added to the chosen date. With parameter 1130 = 2, a sale date on day
        /// 1 of the month gives day 15; with no sale date, it falls back to the issue date on day
        /// 5, giving day 19. With 1130 = 1, the issue date is used even when a sale date exists.
        /// </summary>
        [Theory]
        [InlineData(2.0, true, 2024, 3, 15)]    // from the sale date
        [InlineData(2.0, false, 2024, 3, 19)]   // no sale date: from the issue date
        [InlineData(1.0, true, 2024, 3, 19)]    // from the issue date
        public void CalculateSaleDocumentPaymentDeadline_CountsFromDateChosenByParameter(double parameter1130, bool withSaleDate, int year, int month, int day)
        {
            var deadline = Calculator(null, new Dictionary<int, double> { [1130] = parameter1130 })
                .CalculateSaleDocumentPaymentDeadline(withSaleDate ? new DateTime(2024, 3, 1) : (DateTime?)null, new DateTime(2024, 3, 5), 14);

            Assert.Equal(new DateTime(year, month, day), deadline);
        }
    }
}
