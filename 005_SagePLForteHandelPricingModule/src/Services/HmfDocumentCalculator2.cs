/*
 * Computes sales-document position prices, discounts and values, and VAT totals for whole
 * documents. RecalculatePosition is the central path. It resolves the VAT rate from the request,
 * the reverse-charge rate from GetNP, the product or the dated default. It then resolves the unit
 * of measure and rounding, and asks IPriceService for a list price through GetPrice. It converts
 * between product, price-list and document currencies, applies gross/net conversion and discounts,
 * and finishes in RecalculateValues. Product sets recurse into RecalculatePosition once per
 * element. CalculateVate totals a document either per VAT rate or per position, both through
 * CalculateVatPosition. Work parameters are reread on every call, and one contractor is cached
 * between calls.
 */
using Sage.PL.Handel.BusinessLayer.Entities.Pricing;
using Sage.PL.Handel.BusinessLayer.Enums;
using Sage.PL.Handel.Core.Interfaces.Repositories.Products;
using Sage.PL.Handel.Interfaces.DTO.Currency;
using Sage.PL.Handel.Interfaces.DTO.Pricings;
using Sage.PL.Handel.Interfaces.DTO.Products;
using Sage.PL.Handel.Interfaces.DTO.VAT;
using Sage.PL.Handel.Interfaces.HmfInterop;
using Sage.PL.Handel.Interfaces.Repositories.Pricing;
using Sage.PL.Handel.Interfaces.Repositories.WorkParameters;
using Sage.PL.Handel.Interfaces.Services.Pricing;
using Sage.PL.HandelBusinessLayer.Entities;
using Sage.PL.HandelBusinessLayer.Entities.Products;
using Sage.PL.HandelBusinessLayer.Enums;
using Sage.PL.HandelBusinessLayer.Interfaces.Navigators;
using Sage.PL.Handel.Core.Interfaces.Repositories.Contractors;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sage.PL.Forte.Handel.Pricing.Module.Services
{
    /// <summary>
    /// Instances keep state across calls: the contractor field is a one-entry cache filled by
    /// GetContractor. All other fields are set only in the constructor.
    /// </summary>
    public class HmfDocumentCalculator2 : IHmfDocumentCalculator
    {
        private Sage.PL.Handel.Interfaces.HmfInterop.IHmfCurrencyManager currencyManager;
        private Sage.PL.Handel.Core.Interfaces.Repositories.Products.IVatRatesRepository vatRateRepository;
        private Sage.PL.Handel.Interfaces.Repositories.Pricing.ISellingPriceTypesRepository sellingPriceTypesRepository;
        private Sage.PL.Handel.Interfaces.Services.Pricing.IPriceService priceService;
        private Sage.PL.Handel.Core.Interfaces.Repositories.Products.IProductRepository productRepository;
        private Sage.PL.Handel.Core.Interfaces.Repositories.Contractors.IContractorRepository contractorRepository;
        private Sage.PL.Handel.Interfaces.Repositories.WorkParameters.IWorkParametersRepository parametersRepository;
        /// <summary>
        /// Last contractor loaded by GetContractor; replaced whenever a different id is requested.
        /// </summary>
        private Contractor contractor;
        /// <summary>
        /// Maps a product's Rounding value to the decimals argument of roundPrice.
        /// </summary>
        private delegate int computeGetRound(short? i);
        /// <summary>
        /// Traced values: null gives 2, because the lifted comparison null &lt; 51 is false, x - 48
        /// is null and the ?? supplies 2. Rounding 0 gives 2, 1 gives 1, 3 gives -1 (rounding to
        /// tens in roundPrice), and 52 gives 4.
        /// </summary>
        private computeGetRound resultGetRound = x =>
  { var compute = x < 51 ? 2 - x : x - 48; return compute ?? 2; };

        public HmfDocumentCalculator2(Sage.PL.Handel.Interfaces.HmfInterop.IHmfCurrencyManager currencyManager, Sage.PL.Handel.Core.Interfaces.Repositories.Products.IVatRatesRepository vatRateRepository, ISellingPriceTypesRepository sellingPriceTypesRepository, IPriceService priceService, IProductRepository productRepository, IContractorRepository contractorRepository, IWorkParametersRepository parametersRepository)
        {
            this.currencyManager = currencyManager;
            this.vatRateRepository = vatRateRepository;
            this.sellingPriceTypesRepository = sellingPriceTypesRepository;
            this.priceService = priceService;
            this.productRepository = productRepository;
            this.contractorRepository = contractorRepository;
            this.parametersRepository = parametersRepository;
        }

        /// <summary>
        /// Rounds to a number of decimals, where a negative count rounds to tens, hundreds and so
        /// on. With decimals 2, 1.005 becomes 1.01 (AwayFromZero). With decimals -2, 1234.5 is
        /// divided by 100 to 12.345, rounded to 0 places as 12, then multiplied back to 1200.
        /// </summary>
        public decimal roundPrice(decimal d, int decimals, MidpointRounding mode)
        {
            // For decimals >= 0, 10^-decimals is at most 1, so the divider is 1 and only
            // Math.Round acts. For negative decimals the divider is 10^|decimals|.
            decimal divider = Math.Max(1, (decimal)Math.Pow(10, -decimals));

            return (Math.Round(d / divider, Math.Max(0, decimals), mode) * divider);
        }

        #region ProductInformation
        /// <summary>
        /// Określenie typu produktu
        /// </summary>
        /// <param name="product">produkt</param>
        /// <returns>typ produktu; dla pustego produktu usługa</returns>
        private ProductType GetProductType(Product product)
        {
            // Any unmatched subtype falls to the default, not only null, and is reported as
            // Service.
            switch (product)
            {
                case Article article:
                    return ProductType.Article;
                case Service service:
                    return ProductType.Service;
                case ProductSetWithoutPrice _:
                    return ProductType.ProductSetWithoutPrice;
                case ProductsSetWithPrice _:
                    return ProductType.ProductsSetWithPrice;
                case MarginService _:
                    return ProductType.MarginService;
                case null:
                default:
                    return ProductType.Service;
            }
        }

        /// <summary>
        /// The product must be non-null, because Id is read unconditionally. For every type except
        /// ProductSetWithoutPrice, the product is cast to IProductVat and to the price-edit
        /// interface. A product lacking either cast throws InvalidCastException, and a null
        /// VatRateId throws InvalidOperationException on .Value.
        /// </summary>
        private DocumentProductInfoDTO GetProductInfo(Product product)
        {
            DocumentProductInfoDTO info = new DocumentProductInfoDTO
            {
                Id = product.Id,
                Name = product.Name,
                Shortcut = product.Shortcut,
                ProductTypeExt = this.GetProductType(product),
                IsActive = product.IsActive
            };

            // ProductTypeExt keeps the exact kind, while ProductType reports a margin service as
            // an Article so callers that only know the basic kinds treat it like one.
            info.ProductType = info.ProductTypeExt == ProductType.MarginService
                ? ProductType.Article
                : info.ProductTypeExt;

            // Sets without a price carry no unit, VAT or price-edit data, so those fields stay at
            // their defaults for them.
            if (info.ProductType != ProductType.ProductSetWithoutPrice)
            {
                info.DefaultUnitOfMeasurement = GetDefaultUnitOfMeasure((IProductVat)product).Name;
                // Built by GetUnitsOfMeasurement and GetConversionFactors with the same filters,
                // so each unit name and the factor at the same index belong together.
                info.UnitsOfMeasurement = GetUnitsOfMeasurement((IProductVat)product);
                info.ConversionFactors = GetConversionFactors((IProductVat)product);
                info.VatRateId = ((IProductVat)product).VatRateId.Value;
                info.IsReverseCharge = ((IProductVat)product).ReverseCharge != 0;
                info.IsPriceNegotiable = ((Sage.PL.Handel.BusinessLayer.Entities.Products.IProductPriceEditPermissionsInfo)product).IsPriceNegotiable != 0;
                info.RecordUnitOfMeasurement = ((IProductVat)product).UnitOfMeassure;
            }

            return info;
        }
        #endregion

        #region UnitOfMeasure & ConversionFactor & Currency

        /// <summary>
        /// Pobranie kursu waluty transakcji względem PLN
        /// </summary>
        /// <param name="currency">Kod waluty transakcji</param>
        /// <param name="currencyRates">Lista wierszy tabeli awkurs</param>
        /// <param name="date">Data operacji</param>
        /// <returns>Kurs waluty dla daty; 1 gdy waluta nie jest podana</returns>
        private decimal GetCurrencyRate(string currency, List<CurrencyRate> currencyRates, DateTime date)
        {
            // A missing currency code means the base currency, so the rate is 1 and nothing is
            // looked up.
            if (string.IsNullOrWhiteSpace(currency))
                return 1;

            if (currencyRates != null)
            {
                // Rates supplied with the request win over the currency manager. The first entry
                // with an exactly equal code is used.
                CurrencyRate currencyRate = currencyRates.Where(c => c.Currency == currency).FirstOrDefault();
                if (currencyRate != null)
                    return currencyRate.Rate;
            }

            // The currency manager is asked first with the second argument false. A zero answer is
            // retried with true. The result can still be 0, so callers that divide must check it.
            decimal result = Convert.ToDecimal(this.currencyManager.GetCurrencyRateWithoutFactorForDate(currency, false, date, true, true));

            if (result == 0)
                result = Convert.ToDecimal(this.currencyManager.GetCurrencyRateWithoutFactorForDate(currency, true, date, true, true));

            return result;
        }
        #endregion

        #region UnitOfMeasure 2
        /// <summary>
        /// Pobranie jednostki miary dla produktu
        /// </summary>
        /// <param name="product">Produkt</param>
        /// <param name="unitOfMeasure">Nazwa wybranej jednostki miary</param>
        /// <returns>Produkt jednostki miary</returns>
        private ProductUnitOfMeasure GetProductUnitOfMeasure(Product product, string unitOfMeasure)
        {
            // The product must implement IProductVat, otherwise productVat is null and the first
            // comparison throws. Type 1 marks the record unit with converter 1, and Type 2 marks a
            // matched additional unit. A name that is neither falls back to the product's default
            // unit.
            ProductUnitOfMeasure unitOfMeasureData = new ProductUnitOfMeasure();
            IProductVat productVat = product as IProductVat;

            // jednostka miary na pozycji (rekordzie)
            if (productVat.UnitOfMeassure == unitOfMeasure)
            {
                unitOfMeasureData.Name = productVat.UnitOfMeassure;
                unitOfMeasureData.Type = 1;
                unitOfMeasureData.UnitConverter = 1;
            }
            // jeżeli pozycja nie jest równa jednostce miary rekordu, musi być jednostką dodatkową
            else if (productVat.AdditionalUoMs.Exists(u => u.Symbol == unitOfMeasure))
            {
                // The loop does not stop at the first match, so with duplicate symbols the last
                // matching entry's factor wins.
                foreach (AdditionalUoM unit in productVat.AdditionalUoMs)
                {
                    if (unit.Symbol == unitOfMeasure)
                    {
                        unitOfMeasureData.Name = unit.Symbol;
                        unitOfMeasureData.Type = 2;
                        unitOfMeasureData.UnitConverter = Convert.ToDecimal(unit.ConversionFactor);
                    }
                }
            }
            else
            {
                return this.GetDefaultUnitOfMeasure(productVat);
            }

            // A non-positive stored factor is replaced by 1 so that quantity and price conversions
            // never become zero or change sign.
            if (unitOfMeasureData.UnitConverter <= 0)
            {
                unitOfMeasureData.UnitConverter = 1;
            }

            return unitOfMeasureData;
        }

        /// <summary>
        /// Pobranie jednostki miary produktu
        /// </summary>
        /// <param name="product">Produkt</param>
        /// <returns>Produkt jednostki miary</returns>
        private ProductUnitOfMeasure GetDefaultUnitOfMeasure(IProductVat product)
        {
            // Chooses the product's configured default unit: the record unit (Type 1), the first
            // additional unit (Type 2) or the second (Type 3).
            ProductUnitOfMeasure productUnitOfMeasure = new ProductUnitOfMeasure();

            string recordUnit = product.UnitOfMeassure;

            // The two enums are compared by member name through ToString, so the branches match
            // only while both enums use the same names. Undefined and UnitOfMeassure both select
            // the record unit with converter 1.
            if ((product.DefaultUnitOfMeassure.ToString() == (Sage.PL.HandelBusinessLayer.Enums.ProductUnitOfMeasure.Undefined.ToString())) ||
               (product.DefaultUnitOfMeassure.ToString() == (Sage.PL.HandelBusinessLayer.Enums.ProductUnitOfMeasure.UnitOfMeassure.ToString())))
            {
                productUnitOfMeasure.Name = recordUnit;
                productUnitOfMeasure.Type = 1;
                productUnitOfMeasure.UnitConverter = 1;
            }
            else if (product.DefaultUnitOfMeassure.ToString() == (Sage.PL.HandelBusinessLayer.Enums.ProductUnitOfMeasure.AdditionalUoM1.ToString()))
            {
                // AdditionalUoMs[0] must exist, otherwise the list indexer throws
                // ArgumentOutOfRangeException.
                productUnitOfMeasure.Name = product.AdditionalUoMs[0].Symbol;
                productUnitOfMeasure.Type = 2;
                productUnitOfMeasure.UnitConverter = Convert.ToDecimal(product.AdditionalUoMs[0].ConversionFactor);
            }
            else
            {
                // Every other value selects index 1, so the product needs at least two additional
                // units here.
                productUnitOfMeasure.Name = product.AdditionalUoMs[1].Symbol;
                productUnitOfMeasure.Type = 3;
                productUnitOfMeasure.UnitConverter = Convert.ToDecimal(product.AdditionalUoMs[1].ConversionFactor);
            }
            // Same guard as in GetProductUnitOfMeasure: zero or negative factors become 1.
            if (productUnitOfMeasure.UnitConverter <= 0)
            {
                productUnitOfMeasure.UnitConverter = 1;
            }
            return productUnitOfMeasure;
        }

        /// <summary>
        /// Lista jednostek miar dla produktu (dodatkowych i podstawowej)
        /// </summary>
        /// <param name="productVat">Produkt/usługa</param>
        /// <returns>lista jednostek miar produktu</returns>
        private List<string> GetUnitsOfMeasurement(IProductVat productVat)
        {
            // Order is the record unit first, then additional units in stored order.
            // GetConversionFactors uses the same tests, so the two lists stay index-aligned.
            // AdditionalUoMs must be non-null.
            List<string> units = new List<string>();

            // jednostka miary na pozycji (rekordzie)
            string unit = productVat.UnitOfMeassure;
            if (!string.IsNullOrWhiteSpace(unit))
            {
                units.Add(unit);
            }

            // dodatkowe jednostki miar
            if (productVat.AdditionalUoMs.Count > 0)
            {
                // Additional units with an empty symbol are skipped here and in
                // GetConversionFactors alike.
                units.AddRange(productVat.AdditionalUoMs.Where(u => !String.IsNullOrEmpty(u.Symbol)).Select(u => u.Symbol));
            }

            return units;
        }

        /// <summary>
        /// List konwerterów dla jednostek miar produktu
        /// </summary>
        /// <param name="productVat">produkt/usługa</param>
        /// <returns>lista konwerterów dla jednostek miar produktu</returns>
        private List<decimal> GetConversionFactors(IProductVat productVat)
        {
            // The record unit always has factor 1. Additional factors are passed as stored, with
            // no substitution of non-positive values, unlike the unit lookups above.
            List<decimal> factors = new List<decimal>();

            if (!string.IsNullOrWhiteSpace(productVat.UnitOfMeassure))
            {
                factors.Add(1);
            }

            if (productVat.AdditionalUoMs.Count > 0)
            {
                factors.AddRange(productVat.AdditionalUoMs.Where(u => !String.IsNullOrEmpty(u.Symbol)).Select(u => (decimal)u.ConversionFactor));
            }

            return factors;
        }
        #endregion
        #region DefaultVATRate
        /// <summary>
        /// One-entry cache keyed by id. A null cache, or a cached contractor with another id,
        /// causes a repository call. Alternating ids reload every time, and a null result is
        /// reloaded on the next call.
        /// </summary>
        private Contractor GetContractor(int id)
        {
            if (this.contractor?.Id != id)
                this.contractor = this.contractorRepository.GetContractor(id);

            return this.contractor;
        }
        #endregion
        #region price
        /// <summary>
        /// Pobranie ceny i kursu pozycji na podstawie miejsca wprowadzenia i cennika
        /// </summary>
        /// <param name="priceType">Typ cenniak pozycji</param>
        /// <param name="product">Produkt/usługa</param>
        /// <param name="quantity">ilość produktu/usługi</param>
        /// <param name="contractor">Kontrahent</param>
        /// <param name="departmentId">Oddział</param>
        /// <param name="date">Data dokumentu</param>
        /// <param name="unitConverter">konwerter jednostek miar</param>
        /// <param name="usePeriodPricing">Wybór z uwzględnieniem okresowego cennika</param>
        /// <param name="documentBaseType">Typ dokumentu bazowego</param>
        /// <param name="positionId">Id pozycja</param>  
        /// <param name="productRegularPriceOnly">Parametr określający iż kalkulatę z "Zawieszenia"</param>
        /// <param name="result">Wynik kalkulacji pozycji</param>
        /// <param name="quantityDiscount">Rabat ilościowy</param>
        private bool GetPrice(int priceType, Product product, decimal quantity, Contractor contractor, int departmentId, DateTime date,
            decimal unitConverter, bool usePeriodPricing, DocumentBaseTypeEnum documentBaseType, int positionId, bool productRegularPriceOnly,
            ref PositionRecalculationResult result, out QuantityDiscount quantityDiscount)
        {
            // Wraps IPriceService.GetPrice. A null product or contractor is sent as id 0 and kind
            // 0. The quantity arrives already converted to record units by the callers. Price,
            // Currency and Discount in result are overwritten, so a caller that wants a request
            // discount must apply it afterwards.
            bool labourCalculation = true;

            try
            {
                PriceCalculationParameters caclParams = new PriceCalculationParameters
                {
                    PriceTypeId = (short)priceType,
                    ProductId = product == null ? 0 : product.Id,
                    ProductKindId = product == null ? 0 : (int)product.KindId,
                    ContractorId = contractor == null ? 0 : contractor.Id,
                    ContractorKindId = contractor == null ? 0 : contractor.ContractorKindId,
                    DepartmentId = departmentId,
                    Date = date,
                    IncludeProductPrice = true,
                    Amount = quantity,
                    UsePeriodPricing = usePeriodPricing,
                    DocumentBaseType = documentBaseType,
                    PositionId = positionId,
                    ProductRegularPriceOnly = productRegularPriceOnly
                };

                PriceCalculationResult priceResult = this.priceService.GetPrice(caclParams);

                result.Price = priceResult.Price;
                result.Currency = priceResult.Currency;
                result.Discount = priceResult.Discount;

                // Quantity discount is returned only when the service reports a discount currency.
                // RecalculatePosition treats "%" as a percentage and any other value as a currency
                // code of a per-unit amount.
                if (priceResult.AmountDiscountCurrency != null)
                {
                    quantityDiscount = new QuantityDiscount();
                    quantityDiscount.Currency = priceResult.AmountDiscountCurrency;
                    quantityDiscount.Value = priceResult.AmountDiscountPrice;
                    return labourCalculation;

                }
                else
                {
                    quantityDiscount = null;
                    return labourCalculation;
                }
            }
            catch (Exception m)
            {
                quantityDiscount = null;
                throw;
            }
        }
        #endregion
        #region RecalculateValue

        /// <summary>
        /// Reads work parameter 1189 on each call. Only a value equal to 1 turns on rounding of the
        /// discounted price, and a null NumericValue gives false.
        /// </summary>
        private bool CalculateDiscountToPrice()
        {
            var result = parametersRepository.GetParameterById(1189);
            return result.NumericValue == 1;
        }

        /// <summary>
        /// Wyliczenie wartości dla pozycji
        /// </summary>
        /// <param name="quantity">Ilość</param>
        /// <param name="vatRateValue">Wartość stawki VAT</param>
        /// <param name="currencyRate">Kurs waluty PLN</param>
        /// <param name="round">Miejsca po przecinku</param>
        /// <param name="isGross">Cenna brutto</param>
        /// <param name="result">Obecne wyliczone wartości</param>
        private void RecalculateValues( decimal quantity, decimal vatRateValue, decimal currencyRate, int round, bool isGross, ref PositionRecalculationResult result)
        {

            // Document values are computed from the discounted price and quantity. The PL values
            // are the same amounts multiplied by currencyRate, which RecalculatePosition passes as
            // the document currency rate.
            result.PricePL = result.Price * currencyRate;
            result.PriceWithDiscountPL = result.PriceWithDiscount * currencyRate;

            if (isGross)
            {
                // Gross entry: gross is computed first and net derived from it. Price 12.30,
                // quantity 3, VAT 0.23 and round 2 give ValueGross 36.90 and ValueNet 36.90 / 1.23
                // = 30.00. At rate 1, ValueVatPL is 36.90 * 0.23 / 1.23 = 6.90.
                result.ValueGross = Math.Round(result.PriceWithDiscount * quantity, round, MidpointRounding.AwayFromZero);
                result.ValueNet = Math.Round(result.ValueGross / (1 + vatRateValue), round, MidpointRounding.AwayFromZero);

                result.ValueVatPL = Math.Round(((result.PriceWithDiscountPL * quantity) * vatRateValue) / (1 + vatRateValue), round, MidpointRounding.AwayFromZero);
                // This line rounds to a fixed 2 places rather than to round; RecalculatePosition
                // passes 2 in either case.
                result.ValueNetPL = Math.Round(result.ValueNet * currencyRate, 2, MidpointRounding.AwayFromZero);
            }
            else
            {
                // Net entry: net first, then gross. Price 10.00 and quantity 3 give ValueNet
                // 30.00, ValueGross 36.90, ValueVatPL 6.90 and ValueNetPL 30.00 at rate 1.
                result.ValueNet = Math.Round(result.PriceWithDiscount * quantity, round, MidpointRounding.AwayFromZero);
                result.ValueGross = Math.Round(result.ValueNet * (1 + vatRateValue), round, MidpointRounding.AwayFromZero);

                result.ValueVatPL = Math.Round(result.PriceWithDiscountPL * quantity * vatRateValue, round, MidpointRounding.AwayFromZero);
                result.ValueNetPL = Math.Round(result.PriceWithDiscountPL * quantity, round, MidpointRounding.AwayFromZero);
            }
        }
        /// <summary>
        /// The product must implement IProductVat; RecalculatePosition calls this only inside its
        /// IProductVat branch.
        /// </summary>
        private int GetRound(Product product)
        {
            IProductVat productVat = (product as IProductVat);
            return resultGetRound(productVat.Rounding);
        }
        #endregion


        #region kalkulacja pozycji
        /// <summary>
        /// Kalkulacja pozycji na podstawie zestawu ze stałą ceną
        /// </summary>
        /// <param name="productsSet">produkty zestawu</param>
        /// <param name="request">kalkulacja pozycji</param>
        /// <param name="result">wynik kalkulacji</param>
        private void RecalculateSetWithPricePositions(ProductsSetWithPrice productsSet, PositionRecalculationRequest request, ref PositionRecalculationResult result)
        {
            // Prices a set by recalculating every element as its own position. Each element
            // request is a copy whose quantity is scaled by the element count: set quantity 2 with
            // count 3 gives 6. Price, discount and discounted price are cleared so each element
            // gets its own list price. Nested sets recurse through the same path.
            result.ElementsCalculationResult = new List<PositionRecalculationResult>();
            decimal price = 0;
            decimal priceWithDiscount = 0;
            foreach (ProductElement element in productsSet.Elements)
            {
                PositionRecalculationRequest requestElement = request.Copy();
                requestElement.ProductId = element.ElementId;
                decimal count = Convert.ToDecimal(element.Count);
                requestElement.Quantity = (count * request.Quantity);
                requestElement.Price = null;
                requestElement.Discount = null;
                requestElement.PriceWithDiscount = null;
                PositionRecalculationResult elementResult = this.RecalculatePosition(requestElement);
                result.ElementsCalculationResult.Add(elementResult);
                // Element prices are summed per set unit. Elements at 50.00 x 2 and 100.00 x 1
                // give price 200. If the discounted sum is 180, the discount is (200 - 180) * 100
                // / 200 = 10 percent.
                price += elementResult.Price * count;
                priceWithDiscount += elementResult.PriceWithDiscount * count;
            }
            result.Price = price;
            // A zero total leaves Discount as it was, avoiding division by zero.
            if (price != 0)
            {
                result.Discount = (price - priceWithDiscount) * 100 / price;
            }
            result.PriceWithDiscount = priceWithDiscount;
        }


        /// <summary>
        /// Kalkulacja pozycji na podstawie zestawu bez ceny
        /// </summary>
        /// <param name="productSet">produkty zestawu</param>
        /// <param name="request">kalkulacja pozycji</param>
        /// <param name="result">wynik kalkulacji</param>
        public void RecalculateSetWithoutPricePositions(ProductSetWithoutPrice productSet, PositionRecalculationRequest request, ref PositionRecalculationResult result)
        {
            // Same element expansion and summing as for sets with a price. The two differ only
            // afterwards in RecalculatePosition: a set without a price never queries a list price,
            // while a set with a price does so unless IsPriceCalculatedFromElements is set.
            result.ElementsCalculationResult = new List<PositionRecalculationResult>();
            decimal price = 0;
            decimal priceWithDiscount = 0;
            foreach (ProductElement element in productSet.Elements)
            {
                PositionRecalculationRequest requestElement = request.Copy();
                requestElement.ProductId = element.ElementId;
                decimal count = Convert.ToDecimal(element.Count);
                requestElement.Quantity = (count * request.Quantity);
                requestElement.Price = null;
                requestElement.Discount = null;
                requestElement.PriceWithDiscount = null;
                PositionRecalculationResult elementResult = this.RecalculatePosition(requestElement);
                result.ElementsCalculationResult.Add(elementResult);
                price += elementResult.Price * count;
                priceWithDiscount += elementResult.PriceWithDiscount * count;
            }
            result.Price = price;
            if (price != 0)
            {
                result.Discount = (price - priceWithDiscount) * 100 / price;
            }
            result.PriceWithDiscount = priceWithDiscount;
        }

        /// <summary>
        /// Pobranie informacji o produkcie
        /// </summary>
        /// <param name="productId">id produktu</param>
        /// <returns>info o produkcie</returns>
        public DocumentProductInfoDTO GetPositionProductInfo(int productId)
        {
            // The repository result is passed straight to GetProductInfo, which requires a
            // non-null product.
            return this.GetProductInfo(this.productRepository.GetProduct(productId));
        }

        #endregion

        #region VAT
        #region Calculate overall
        /// <summary>
        /// Wyliczenie wartości VAT dla dokumentu
        /// </summary>
        /// <param name="request">Request z danymi wyliczenia</param>
        /// <returns>Result z wyliczonymi wartościami</returns>
        public VatCalculationResult CalculateVate(VatCalculationRequest request)
        {
            // A request without positions yields an empty result without reading any parameter.
            if (request.Positions == null)
                return new VatCalculationResult();

            bool labourCalc = true;

            // An explicit SumOfPositionsCalculationMethod overrides work parameter 1050. True
            // selects per-position summing, false selects aggregation. Without it, parameter 1050
            // equal to 1 selects aggregation.
            if (request.SumOfPositionsCalculationMethod.HasValue)
                labourCalc = !request.SumOfPositionsCalculationMethod.Value;
            else
                labourCalc = this.parametersRepository.GetParameterById(1050).NumericValue == 1; // pobierz parametr 1050

            if (labourCalc)
            {
                return this.CalculateVateByAggregateMethod(request);
            }

            return this.CalculateVateByPositionSumMethod(request);
        }

        /// <summary>
        /// Wyliczenie VAT metod agregacyjną
        /// </summary>
        /// <param name="request">Request dla wyliczenia</param>
        /// <returns>Reuslt z wyliczonymi wartościami</returns>
        private VatCalculationResult CalculateVateByAggregateMethod(VatCalculationRequest request)
        {
            // Sums values per VAT rate before rounding, so VAT is computed once per rate. Two net
            // positions of 0.10 at 23% give 0.20 * 0.23 = 0.046, which rounds to 0.05 here. The
            // per-position method rounds each 0.023 to 0.02, for a total of 0.04.
            VatCalculationResult result = new VatCalculationResult();

            // pogrupuj pozycje dokumentu po stawce VAT
            if (request.IsGross)
            {
                // The request value is read as gross or net according to IsGross. The other value
                // is filled in by CalculateVatPosition.
                result.Positions = request.Positions.GroupBy(p => p.VatRateId)
                    .Select(g => new VatCalculationResultPosition { VatRateId = g.Key, ValueGross = g.Sum(p => p.Value) })
                    .ToList();
            }
            else
            {
                result.Positions = request.Positions.GroupBy(p => p.VatRateId)
                    .Select(g => new VatCalculationResultPosition { VatRateId = g.Key, ValueNet = g.Sum(p => p.Value) })
                    .ToList();
            }

            // przelicz pozycje pogrupowane po VAT
            foreach (VatCalculationResultPosition position in result.Positions)
            {
                // CalculateVatPosition fills the remaining values of each group in place.
                this.CalculateVatPosition(position, request.IsGross, request.CurrencyRate);
            }

            // wylicz zbiorcze wartości dla całego dokumentu
            result.VatValue = result.Positions.Sum(p => p.ValueVat);
            result.ValueGross = result.Positions.Sum(p => p.ValueGross);
            result.ValueNet = result.Positions.Sum(p => p.ValueNet);

            return result;
        }

        /// <summary>
        /// Wyliczenie VAT metodą sumy pozycji
        /// </summary>
        /// <param name="request">Request dla wyliczenia</param>
        /// <returns>Result z wyliczonymi wartościami</returns>
        private VatCalculationResult CalculateVateByPositionSumMethod(VatCalculationRequest request)
        {
            // Keeps one result row per request position, in request order, with no merging even
            // when rates repeat.
            VatCalculationResult result = new VatCalculationResult();

            // przenieś obiekt pozycji kalkulacji vat do wyniku kalkulacji
            if (request.IsGross)
            {
                result.Positions = request.Positions.Select(p => new VatCalculationResultPosition { VatRateId = p.VatRateId, ValueGross = p.Value }).ToList();
            }
            else
            {
                result.Positions = request.Positions.Select(p => new VatCalculationResultPosition { VatRateId = p.VatRateId, ValueNet = p.Value }).ToList();
            }

            // przelicz pozycje
            foreach (VatCalculationResultPosition position in result.Positions)
            {
                // Each row is rounded on its own, which is where totals can differ from the
                // aggregate method.
                this.CalculateVatPosition(position, request.IsGross, request.CurrencyRate);
            }

            // wylicz zbiorcze wartości dla całego dokumentu
            result.VatValue = result.Positions.Sum(p => p.ValueVat);
            result.ValueGross = result.Positions.Sum(p => p.ValueGross);
            result.ValueNet = result.Positions.Sum(p => p.ValueNet);

            return result;
        }

        /// <summary>
        /// Wyliczenie wartości VAT dla pozycji docoumentu VAT
        /// </summary>
        /// <param name="position">Dane pozycji</param>
        /// <param name="gross">Cena brutto</param>
        /// <param name="currencyRate">Kurs waluty PLN</param>
        private void CalculateVatPosition(VatCalculationResultPosition position, bool gross, decimal currencyRate)
        {
            // A zero rate is rejected because foreign amounts are later derived by dividing by it.
            // A VatRateId of 0 or less means no VAT and skips the repository. An unknown positive
            // id throws.
            if (currencyRate == 0)
                throw new Exception("Zły kurs");

            decimal vatValue = 0;

            if (position.VatRateId > 0)
            {
                VatRate vatRate = this.vatRateRepository.GetById(position.VatRateId);

                if (vatRate == null)
                    throw new Exception("Niepoprawna stawka VAT");

                vatValue = Convert.ToDecimal(vatRate.Value);
            }

            if (gross)
            {
                // VAT is computed on the PLN amount and the foreign net is derived back. Gross
                // 123.00 at rate 4 gives GrossPL 492.00, VAT 492 * 0.23 / 1.23 = 92.00, NetPL
                // 400.00 and Net 400 / 4 = 100.00.
                position.ValueGross = Math.Round(position.ValueGross, 2, MidpointRounding.AwayFromZero);
                position.ValueGrossPL = Math.Round(position.ValueGross * currencyRate, 2, MidpointRounding.AwayFromZero );
                position.ValueVat = Math.Round(position.ValueGrossPL * vatValue / (1 + vatValue), 2, MidpointRounding.AwayFromZero);
                position.ValueNetPL = position.ValueGrossPL - position.ValueVat;

                // With no VAT, net equals gross directly, so the value does not pass through a
                // multiply-and-divide round trip.
                if (position.ValueVat == 0)
                {
                    position.ValueNet = position.ValueGross;
                }
                else
                {
                    position.ValueNet = Math.Round(position.ValueNetPL / currencyRate, 2, MidpointRounding.AwayFromZero);
                }
            }
            else
            {
                // Net entry traced at rate 4 and VAT 0.23: Net 100.00 gives NetPL 400.00, VAT
                // 92.00, GrossPL 492.00 and Gross 123.00.
                position.ValueNet = Math.Round(position.ValueNet, 2, MidpointRounding.AwayFromZero);
                position.ValueNetPL = Math.Round(position.ValueNet * currencyRate, 2, MidpointRounding.AwayFromZero);
                position.ValueVat = Math.Round(position.ValueNetPL * vatValue, 2, MidpointRounding.AwayFromZero);
                position.ValueGrossPL = position.ValueNetPL + position.ValueVat;

                // With no VAT, gross copies net instead of being divided back from PLN.
                if (position.ValueVat == 0)
                {
                    position.ValueGross = position.ValueNet;
                }
                else
                {
                    position.ValueGross = Math.Round(position.ValueGrossPL / currencyRate, 2, MidpointRounding.AwayFromZero);
                }
            }
        }
        #endregion
        #endregion





        /// <summary>
        /// Resolved unit for a position. Type 1 is the record unit, 2 an additional unit, 3 the
        /// second additional unit chosen as default, and 0 the placeholder used when there is no
        /// product. UnitConverter multiplies a quantity into record units and a record-unit price
        /// into a price per this unit.
        /// </summary>
        internal class ProductUnitOfMeasure
        {
            public string Name { get; set; }
            public int Type { get; set; }
            public decimal UnitConverter { get; set; }
        }

        /// <summary>
        /// Quantity discount returned by the price service. Currency "%" means Value is a
        /// percentage; any other value is the currency code of an amount subtracted per unit.
        /// </summary>
        internal class QuantityDiscount
        {
            public string Currency { get; set; }
            public decimal Value { get; set; }
        }

        /// <summary>
        /// Conversion applied to the position price in RecalculatePosition: divide by 1 + VAT,
        /// multiply by it, or leave the price unchanged.
        /// </summary>
        enum Compute
        {
            brutto2netto,
            netto2brutto,
            justComputed
        };

        /// <summary>
        /// Work parameter 1130 picks the start date. Value 2 prefers the sale date, then the issue
        /// date, then the current local time. Value 1, any other value and null use the issue date,
        /// then the current time. PaymentDelay days are added, so a negative delay moves the
        /// deadline earlier.
        /// </summary>
        public DateTime CalculateSaleDocumentPaymentDeadline(DateTime? saleDate, DateTime? issueDate, int PaymentDelay)
        {
            DateTime startDate;
            double? sellingDateOption = this.parametersRepository.GetParameterById(1130).NumericValue;
            switch (sellingDateOption)
            {
                case 1:
                    startDate = issueDate != null ? (DateTime)issueDate : DateTime.Now;
                    break;
                case 2:
                    startDate = saleDate != null ? (DateTime)saleDate : issueDate != null? (DateTime)issueDate : DateTime.Now;
                    break;
                default:
                    startDate = issueDate != null ? (DateTime)issueDate : DateTime.Now;
                    break;
            }
            return startDate.AddDays(PaymentDelay);
        }
        public PositionRecalculationResult RecalculatePosition(PositionRecalculationRequest request)
        {
            // Defaults apply when there is no product: unit "szt" with converter 1, 2 decimals of
            // rounding, no product currency (rate 1) and product price 0.
            var result = new PositionRecalculationResult();

            decimal vatRateValue = 0;
            decimal productPrice = 0;
            string productCurrency = "";
            int productRoundDecimal = 2;
            ProductUnitOfMeasure productUnitOfMeasure = new ProductUnitOfMeasure(
            )
            {
                Name = "szt",
                Type = 0,
                UnitConverter = 1
            };

            QuantityDiscount quantityDiscount = null;


            // sprawdź czy zaokrąglać cenę po rabacie
            bool discountToPrice = this.CalculateDiscountToPrice();
            bool overrideDefaultVatRate = false;
            bool onlyPrice = false;
            
            // Price type for the requested price group. Its IsGross flag drives the gross/net
            // conversion choice, and several branches below set that flag on this object before
            // the choice is made.
            var priceType = this.sellingPriceTypesRepository.GetById(request.PriceGroup);

            bool productTypeIsSet = false;
            bool productTypeIsSetWithPrice = false;
            bool productIsSetWithPriceFlagIsPriceCalculatedFromElements = false;

            // Replaced by the resolved unit name when the product carries VAT data.
            result.UnitOfMeasurement = request.UnitOfMeasure;

            // ustaw wartość VAT z bazy dla requestu jeżeli nie ma jej od przodu
            VatRate userVatRate = null;
            // VAT resolution when the request carries a rate. With reverse charge true and a
            // reverse-charge rate available, the request is forced to that rate. With reverse
            // charge false and the rate equal to the reverse-charge rate, or no such rate defined,
            // the request rate is cleared. The override flag then lets the product or default rate
            // apply, but blocks the product's own reverse-charge path. A null IsReverseCharge
            // leaves the rate as given.
            if (request.VatRateId != null)
            {
                if ((request.IsReverseCharge == true) && (this.vatRateRepository.GetNP() != null) && (request.VatRateId != this.vatRateRepository.GetNP().Id))
                {
                    request.VatRateId = this.vatRateRepository.GetNP().Id;
                }

                if (request.IsReverseCharge == false)
                {
                    if (this.vatRateRepository.GetNP() == null || request.VatRateId == this.vatRateRepository.GetNP().Id)
                    {
                        request.VatRateId = null;
                        overrideDefaultVatRate = true;
                    }
                }
                if (!overrideDefaultVatRate)
                {
                    // A rate kept from the request is final: the product branch below only fills
                    // VAT when the request rate is null.
                    result.VatRateId = (int)request.VatRateId;

                    userVatRate = this.vatRateRepository.GetById((int)request.VatRateId);
                    vatRateValue = Convert.ToDecimal(userVatRate.Value);
                    result.IsReverseCharge = request.IsReverseCharge;
                }
            }


            // kalkulacja pozycji z produktem
            if (request.ProductId != null && request.ProductId != 0)
            {
                // Product path: the product must exist, because GetProductInfo dereferences it.
                var product = this.productRepository.GetProduct((int)request.ProductId);

                result.ProductInfo = GetProductInfo(product);
                var requestCalculationType = request.Calculation;
                // Calculation is forced to Coeffictiens while set elements are recalculated, so
                // every element copy inherits it, and is restored right after. Under Coeffictiens
                // a gross list price is converted to net, and the price is scaled by the element's
                // unit converter.
                request.Calculation = RecalculateVariant.Coeffictiens;
                if (product is ProductSetWithoutPrice productSetWithoutPrice)
                {
                    this.RecalculateSetWithoutPricePositions(productSetWithoutPrice, request, ref result);
                    productTypeIsSet = true;
                }
                else if (product is ProductsSetWithPrice productSetWithPrice)
                {
                    this.RecalculateSetWithPricePositions(productSetWithPrice, request, ref result);
                    productTypeIsSet = true;
                }
                request.Calculation = requestCalculationType;
                // Goes through the one-entry contractor cache. The contractor drives both reverse
                // charge and price lookup.
                var contractorForProductInfo = request.ContractorId != null ? this.GetContractor((int)request.ContractorId) : null;
                if (product is IProductVat productVat)
                {
                    // ustaw vat z produktu jeżeli nie ma go w requeście
                    if (request.VatRateId == null)
                    {
                        // obsługa odwrotnego obciążenia
                        if (!overrideDefaultVatRate && contractorForProductInfo != null && contractorForProductInfo.VATPayerActive && ((IProductVat)productVat).ReverseCharge == 1)
                        {
                            userVatRate = this.vatRateRepository.GetNP();
                            result.IsReverseCharge = true;
                        }
                        else
                        {
                            userVatRate = this.vatRateRepository.GetById((int)productVat.VatRateId);
                            result.IsReverseCharge = false;
                        }

                        // A missing rate leaves vatRateValue at 0 and the result's VAT id unset.
                        if (userVatRate != null)
                        {
                            result.VatRateId = userVatRate.Id;
                            vatRateValue = Convert.ToDecimal(userVatRate.Value);
                        }
                    }

                    // Base price and its currency, later used only to compute BasePrice.
                    productPrice = Convert.ToDecimal(((Price)productVat.BasePrice).Value);
                    productCurrency = (product is IProductVat) ? ((Price)productVat.BasePrice).Currency : "";

                    // An unknown requested unit falls back to the product default, and the result
                    // reports the unit actually used.
                    productUnitOfMeasure = GetProductUnitOfMeasure(product, request.UnitOfMeasure);
                    result.UnitOfMeasurement = productUnitOfMeasure.Name;

                    productRoundDecimal = GetRound(product);
                }
                productTypeIsSetWithPrice = product is ProductsSetWithPrice;
                if (productTypeIsSetWithPrice)
                {
                    productIsSetWithPriceFlagIsPriceCalculatedFromElements = ((ProductsSetWithPrice)product).IsPriceCalculatedFromElements;
                }

                // pobranie ceny dla pozycji - poza zestawami, których cena wynika z elementów
                if ((!(product is ProductSetWithoutPrice) && !(product is ProductsSetWithPrice) || (((product as ProductsSetWithPrice) != null) && ((ProductsSetWithPrice)product).IsPriceCalculatedFromElements == false)))
                {
                    // Quantity is sent in record units. The position id is passed only for the
                    // Price variant, and regular-price-only mode only for PriceList. The request
                    // discount is applied after this call because GetPrice overwrites Discount.
                    this.GetPrice( request.PriceGroup, product, request.Quantity * productUnitOfMeasure.UnitConverter, contractorForProductInfo, request.DepartmentId, request.OperationDate, productUnitOfMeasure.UnitConverter, true, request.DocumentBaseType, (request.Calculation == RecalculateVariant.Price ? request.PositionId : 0), request.Calculation.Equals(RecalculateVariant.PriceList), ref result, out quantityDiscount);

                    result.PriceListPrice = result.Price; // cena oryginalna
                }
                if (request.Discount != null)
                {
                    result.Discount = (decimal)request.Discount;
                }

                // For sets, PriceListPrice is never set and stays 0, so a request price replaces
                // the summed element price. For Volume the price type's gross flag is set to the
                // inverse of the request's, forcing a conversion below; otherwise onlyPrice skips
                // conversion entirely.
                if (result.PriceListPrice == 0)
                {
                    if (request.Price != null)
                    {
                        result.Price = (decimal)request.Price;
                        result.Currency = request.Currency;

                        // je[eli przyszla stala cena to nie trzeba wyliczac objetosci i netto
                        if (request.Calculation.Equals(RecalculateVariant.Volume))
                        {
                            priceType.IsGross = !request.Gross;
                        }
                        else
                            onlyPrice = true;
                    }
                }

                if (request.PriceGroup == 5) // zawieszenie cen
                {
                    priceType.IsGross = false;
                }
            }
            else
            {
                // Without a product and without a request rate, the default rate valid on the
                // operation date is used.
                if (request.VatRateId == null)
                {
                    VatRate defualtVatRate = this.vatRateRepository.GetDefault(request.OperationDate);
                    if (defualtVatRate != null)
                    {
                        userVatRate = defualtVatRate;
                        result.VatRateId = userVatRate.Id;
                        vatRateValue = Convert.ToDecimal(userVatRate.Value);
                    }
                }
                if (request.Price != null)
                {
                    result.Price = (decimal)request.Price;
                    result.Currency = request.Currency;

                    // jeżeli przyszła stała cena to nie trzeba wyliczac objetosci i netto
                    if (request.Calculation.Equals(RecalculateVariant.Volume))
                    {
                        priceType.IsGross = !request.Gross;
                    }
                    else
                        onlyPrice = true;
                }
                if (request.Discount != null)
                {
                    result.Discount = (decimal)request.Discount;
                }
            }
            // Obsługa usługi marży
            if (request.ProductId == null || request.ProductId == 0)
            {
                // Only the Price variant queries the price service here, with product id 0. The
                // request discount is reapplied because GetPrice overwrote it, and the request
                // price is used only when the list price is 0.
                if (request.Calculation.Equals(RecalculateVariant.Price))
                {
                    Contractor marginContractor = request.ContractorId != null ? this.GetContractor((int)request.ContractorId) : null;
                    this.GetPrice(request.PriceGroup, null, request.Quantity * productUnitOfMeasure.UnitConverter, marginContractor, request.DepartmentId, request.OperationDate, productUnitOfMeasure.UnitConverter, true, request.DocumentBaseType, (request.Calculation == RecalculateVariant.Price ? request.PositionId : 0), false, ref result, out quantityDiscount);
                    result.PriceListPrice = result.Price;
                    if (request.Discount != null)
                    {
                        result.Discount = (decimal)request.Discount;
                    }
                    if (result.PriceListPrice == 0)
                    {
                        if (request.Price != null)
                        {
                            result.Price = (decimal)request.Price;
                            result.Currency = request.Currency;
                            onlyPrice = true;
                        }
                    }
                }
            }
            // Three rates: product currency for BasePrice, the price currency returned or
            // requested for Price, and the document currency. Only the document rate is checked
            // for zero, because it is the divisor below.
            decimal currencyRate = this.GetCurrencyRate(productCurrency, request.CurrencyRates, request.OperationDate);
            decimal resultCurrencyRate = this.GetCurrencyRate(result.Currency, request.CurrencyRates, request.OperationDate);
            decimal requestCurrencyRate = this.GetCurrencyRate(request.Currency, request.CurrencyRates, request.OperationDate);
            if (requestCurrencyRate == 0)
            {
                throw new Exception("Zły kurs");
            }

            if ((request.Price != null) && request.Calculation.Equals(RecalculateVariant.Volume))
            {
                // Volume with a given price: BasePrice is that price, rounded, then converted by
                // VAT. Price 100 at VAT 0.23 gives 123.00 for gross and 100 / 1.23 = 81.30 for
                // net.
                result.Price = result.BasePrice = ((decimal)request.Price);
                result.BasePrice = this.roundPrice(result.BasePrice, productRoundDecimal, MidpointRounding.AwayFromZero);
                if (request.Gross)
                {
                    result.BasePrice = result.BasePrice * (1 + vatRateValue);
                }
                else
                {
                    result.BasePrice = result.BasePrice / (1 + vatRateValue);
                }
                result.BasePrice = this.roundPrice(result.BasePrice, productRoundDecimal, MidpointRounding.AwayFromZero);
            }
            else
            {
                if (request.Gross)
                {
                    // BasePrice from the product price: converted to PLN, rounded, grossed up when
                    // needed, then divided into the document currency. 10 EUR at 4.5 with VAT 0.23
                    // in a PLN document gives 45.00, then 55.35.
                    result.BasePrice = productPrice * currencyRate;
                    result.BasePrice = this.roundPrice(result.BasePrice, productRoundDecimal, MidpointRounding.AwayFromZero);
                    result.BasePrice = result.BasePrice * (1 + vatRateValue);
                    result.BasePrice = result.BasePrice / requestCurrencyRate;
                    result.BasePrice = this.roundPrice(result.BasePrice, productRoundDecimal, MidpointRounding.AwayFromZero);
                }
                else
                {
                    result.BasePrice = productPrice * currencyRate;
                    result.BasePrice = result.BasePrice / requestCurrencyRate;
                    result.BasePrice = this.roundPrice(result.BasePrice, productRoundDecimal, MidpointRounding.AwayFromZero);
                }
            }

            // A fixed request price with onlyPrice set skips currency, VAT and unit conversion
            // entirely.
            if (!onlyPrice)
            {
                // Volume forces conversion in whichever direction the request needs, regardless of
                // the price type.
                bool isGross = request.Calculation.Equals(RecalculateVariant.Volume);
                Compute compute;
                // Element recalculation (Coeffictiens) only nets down gross list prices. A set's
                // summed price comes from such elements, so it only needs grossing up for a gross
                // request. Otherwise: no price type or the Price variant means no conversion, a
                // net list and gross request multiplies, and a gross list and net request divides.
                // Gross list with gross request needs nothing.
                if (request.Calculation.Equals(RecalculateVariant.Coeffictiens))
                {
                    compute = priceType.IsGross ? Compute.brutto2netto : Compute.justComputed;
                }
                else if (productTypeIsSet)
                {
                    compute = request.Gross ? Compute.netto2brutto : Compute.justComputed;
                }
                else
                {
                    if (priceType == null || request.Calculation.Equals(RecalculateVariant.Price))
                        compute = Compute.justComputed;
                    else if ((!priceType.IsGross || isGross) && request.Gross)
                        compute = Compute.netto2brutto;
                    else if ((priceType.IsGross || isGross) && !request.Gross)
                        compute = Compute.brutto2netto;
                    else
                        compute = Compute.justComputed;
                }

                // The price is converted into PLN by its own currency rate, except for a Volume
                // request price, which is already in the document currency.
                if (!(request.Price != null) || !request.Calculation.Equals(RecalculateVariant.Volume))
                {
                    result.Price = result.Price * resultCurrencyRate;
                }

                // Rounded to product precision before the VAT conversion, and again after the
                // currency division.
                result.Price = this.roundPrice(result.Price, productRoundDecimal, MidpointRounding.AwayFromZero);

                if (compute == Compute.brutto2netto)
                    result.Price = result.Price / (1 + vatRateValue);
                else if (compute == Compute.netto2brutto)
                    result.Price = result.Price * (1 + vatRateValue);

                if (!(request.Price != null) || !request.Calculation.Equals(RecalculateVariant.Volume))
                {
                    // Sets without a price, and sets with a price calculated from elements, are not
                    // divided by the document rate here; their price comes from element results
                    // that are already in the document currency.
                    if (!productTypeIsSet || (productTypeIsSetWithPrice && !productIsSetWithPriceFlagIsPriceCalculatedFromElements))
                    {
                        result.Price = result.Price / requestCurrencyRate;
                    }
                }

                result.Price = this.roundPrice(result.Price, productRoundDecimal, MidpointRounding.AwayFromZero);

                // From here the price is expressed in the document currency.
                result.Currency = request.Currency;

                // For variants other than Price and Volume, a record-unit price is scaled to the
                // selected unit: 2.00 with converter 12 gives 24.00.
                if (!request.Calculation.Equals(RecalculateVariant.Price))
                {
                    if (!(request.Calculation.Equals(RecalculateVariant.Volume)))
                    {
                        result.Price = result.Price * productUnitOfMeasure.UnitConverter;
                    }
                }
            }

            // A percentage quantity discount adds to the position discount: 5 plus 3 gives 8
            // percent.
            if (quantityDiscount != null)
            {
                if (quantityDiscount.Currency == "%")
                {
                    result.Discount += quantityDiscount.Value;
                }
            }

            //obliczenie ceny po rabacie
            if (!request.Calculation.Equals(RecalculateVariant.Volume))
            {
                result.PriceWithDiscount = result.Price * (1 - result.Discount / 100);
            }
            else
            {
                result.PriceWithDiscount = result.Price;
            }

            if (discountToPrice)
                result.PriceWithDiscount = this.roundPrice(result.PriceWithDiscount, productRoundDecimal, MidpointRounding.AwayFromZero);

            // An amount discount is converted from its currency to the document currency and
            // subtracted per unit. 1 EUR at 4.5 in a PLN document subtracts 4.50.
            if (quantityDiscount != null)
            {
                if (quantityDiscount.Currency != "%")
                {
                    decimal quantityDiscountRate = this.GetCurrencyRate(quantityDiscount.Currency, request.CurrencyRates, request.OperationDate);
                    decimal quantityDiscountValue = quantityDiscount.Value * quantityDiscountRate / requestCurrencyRate;
                    result.PriceWithDiscount = result.PriceWithDiscount - quantityDiscountValue;
                    if (this.CalculateDiscountToPrice())
                        result.PriceWithDiscount = this.roundPrice(result.PriceWithDiscount, productRoundDecimal, MidpointRounding.AwayFromZero);
                }
            }

            // stwierdzenie, czy wyliczona cena jest wieksze od zera
            if (result.PriceWithDiscount < 0)
                result.PriceWithDiscount = 0;

            //obliczenie wielkości rabatu na podstawie ceny po rabacie i ceny bez rabatu
            if (result.Price != 0)
            {
                if (!request.Calculation.Equals(RecalculateVariant.Volume))
                {
                    result.Discount = Math.Round((result.Price - result.PriceWithDiscount) * 100 / result.Price, 2, MidpointRounding.AwayFromZero);
                }
            }
            // The final rounding happens regardless of parameter 1189, so the stored discounted
            // price always has product precision.
            result.PriceWithDiscount = this.roundPrice(result.PriceWithDiscount, productRoundDecimal, MidpointRounding.AwayFromZero);
            // Values use the quantity in the selected unit, matching a price per that unit, with 2
            // decimals and the document currency rate.
            this.RecalculateValues(request.Quantity, vatRateValue, requestCurrencyRate, 2, request.Gross, ref result);
            
            return result;
        }

    }
}
