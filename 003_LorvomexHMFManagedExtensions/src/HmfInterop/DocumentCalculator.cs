/*
 * Prices single document positions and works out VAT totals for whole documents.
 * RecalculatePosition picks a VAT rate and loads the product. It asks the price service for a list
 * price and a quantity discount, then converts between currencies, between net and gross, and
 * between units of measure, applies discounts and rounding, and fills the position values through
 * RecalculateValues. For product sets it calls itself once per element and sums the element
 * prices. CalculateVate rounds VAT either per position or per VAT-rate group. Several choices
 * depend on numbered work parameters, and the last contractor loaded is cached in a field that
 * persists between calls.
 */
using System; //Console
using System.Collections.Generic; //Lists
using System.Linq;
using Sage.PL.Handel.BusinessLayer.Entities.Pricing;
using Sage.PL.Handel.BusinessLayer.Enums;
using Sage.PL.Handel.Interfaces.HmfInterop;
using Sage.PL.Handel.Interfaces.Repositories.Pricing;
using Sage.PL.Handel.Interfaces.Repositories.WorkParameters;
using Sage.PL.Handel.Interfaces.Services.Pricing;
using Sage.PL.HandelBusinessLayer.Entities;
using Sage.PL.HandelBusinessLayer.Entities.Products;
using Sage.PL.HandelBusinessLayer.Enums;

using Sage.PL.Handel.Core.Interfaces.Repositories.Products;
using Sage.PL.Handel.Core.Interfaces.Repositories.Contractors;
using Sage.PL.HandelBusinessLayer.Interfaces.Navigators;
using Sage.PL.Handel.Interfaces.DTO.Pricings;
using Sage.PL.Handel.Interfaces.DTO.Products;
using Sage.PL.Handel.Interfaces.DTO.Currency;
using Sage.PL.Handel.Interfaces.DTO.VAT;

# pragma warning disable 649
namespace Lorvomex.HMF.ManagedExtensions.HmfInterop
{
    /// <summary>
    /// The only state kept between calls is the cached contractor. RecalculatePosition also changes
    /// the request object it is given (VatRateId, and Calculation for a while) and may set IsGross
    /// on the SellingPriceType the repository returns, so callers should not rely on either being
    /// unchanged afterwards.
    /// </summary>
    public class DocumentCalculator : IHmfDocumentCalculator
    {
        /// <summary>
        /// Used by GetCurrencyRate when the request brings no rate for a currency.
        /// </summary>
        private IHmfCurrencyManager currencyManager;
        /// <summary>
        /// Source of VAT rates by id, of the default rate for a date and of the rate returned by
        /// GetNP.
        /// </summary>
        private IVatRatesRepository vatRateRepository;
        private ISellingPriceTypesRepository sellingPriceTypesRepository;
        /// <summary>
        /// Returns list price, currency, discount and quantity-discount data for a
        /// PriceCalculationParameters set built in GetPrice.
        /// </summary>
        private IPriceService priceService;
        private IProductRepository productRepository;
        private IContractorRepository contractorRepository;
        private IHmfNavigator hmfNavigator;
        /// <summary>
        /// Read for numbered switches: rounding of discounted prices, choice of VAT summing method,
        /// payment-deadline base date and periodic-price date.
        /// </summary>
        private IWorkParametersRepository parametersRepository;
        /// <summary>
        /// Single-entry cache filled by GetContractor; it keeps the last contractor loaded until a
        /// different id is asked for.
        /// </summary>
        private Contractor contractor;

        /// <summary>
        /// All collaborators are stored for use by the methods below; none of them is called here.
        /// </summary>
        public DocumentCalculator(IHmfCurrencyManager currencyManager, IVatRatesRepository vatRateRepository, ISellingPriceTypesRepository sellingPriceTypesRepository, IPriceService priceService, IProductRepository productRepository, IContractorRepository contractorRepository, IWorkParametersRepository parametersRepository, IHmfNavigator hmfNavigator, Sage.PL.Handel.Interfaces.Metadata.Repositories.IProductRepository productRepository1)
        {
            this.currencyManager = currencyManager;
            this.vatRateRepository = vatRateRepository;
            this.sellingPriceTypesRepository = sellingPriceTypesRepository;
            this.priceService = priceService;
            this.productRepository = productRepository;
            this.contractorRepository = contractorRepository;
            this.parametersRepository = parametersRepository;
            this.hmfNavigator = hmfNavigator;
        }

        /// <summary>
        /// With decimals of 0 or more the unit is 1, so this is Math.Round(d, decimals). With
        /// negative decimals it rounds to tens, hundreds and so on. For example, decimals -2 gives
        /// unit 100, so 1234.5 becomes Round(12.345, 0) * 100 = 1200.
        /// </summary>
        public decimal RoundPrice(decimal d, int decimals, MidpointRounding mode)
        {
            // Math.Max(1, ...) keeps the unit at 1 for non-negative decimals, where 10^-decimals
            // would be a fraction.
            var unit = Math.Max(1, (decimal)Math.Pow(10, -decimals));
            return Math.Round(d / unit, Math.Max(0, decimals), mode) * unit;
        }

        /// <summary>
        /// Lists the recalculation variants in which a price-service request to drop the user's
        /// discount is honoured. For other variants the discount typed on the position is kept.
        /// </summary>
        private bool CanRemoveDiscount(RecalculateVariant recalculate)
        {
            return recalculate == RecalculateVariant.SumOfFinalValuesFromElements ||
                   recalculate == RecalculateVariant.ProductSetPartChange ||
                   recalculate == RecalculateVariant.DiscountChange ||
                   recalculate == RecalculateVariant.ProductChange;
        }

        /// <summary>
        /// Works out one position in the order VAT rate, product data, list price, discounts,
        /// currency and net/gross conversion, rounding, and finally the line values. Product sets
        /// are priced by calling this method again for each element.
        /// </summary>
        public PositionRecalculationResult RecalculatePosition(PositionRecalculationRequest request)
        {
            // Starts from the requested unit so positions without a product still report a unit.
            PositionRecalculationResult result = new PositionRecalculationResult() { UnitOfMeasurement = request.UnitOfMeasure };

            // Defaults used when nothing below overrides them: VAT 0, two decimal places, and a
            // unit converter of 1 for positions with no product or with a product that is not
            // IProductVat.
            var vatRateValue = 0.00m;
            var round = 2;
            var puom = new ProductUnitOfMeasure() { Name = "szt", Type = 0, UnitConverter = 1.00m };

            QuantityDiscount quantityDiscount = null;

            var priceSet = false;

            // May come back null. The compute-method choice below checks for null before reading
            // IsGross.
            SellingPriceType priceType = sellingPriceTypesRepository.GetById(request.PriceGroup);

            bool isProductSetWithoutPrice = false;
            var isProductSetWithUserPrice = false;
            var isVatRateReset = false;
            bool isPriceCalculatedFromElements = false;

            // A requested rate of 0 counts as no rate. In that case the rate is taken later from
            // the product or from the default rate for the operation date.
            if (request.VatRateId.HasValue && request.VatRateId != 0)
            {
                VatRate vatRate;

                // Binding and order documents keep the requested rate. The only exception is a
                // zero-rate request when the navigator does not allow VAT editing; then the fixed
                // rate id 10004 is used instead.
                if (request.DocumentBaseType == DocumentBaseTypeEnum.Binding ||
                    request.DocumentBaseType == DocumentBaseTypeEnum.Order)
                {
                    if (request.ZeroVatRate && !hmfNavigator.CanEditVatRate())
                    {
                        vatRate = vatRateRepository.GetById(10004);
                        result.VatRateId = vatRate.Id;
                        vatRateValue = Convert.ToDecimal(vatRate.Value);
                        result.IsReverseCharge = request.IsReverseCharge;
                    }
                    else
                    {
                        result.VatRateId = request.VatRateId.Value;
                        vatRate = vatRateRepository.GetById(request.VatRateId.Value);
                        vatRateValue = Convert.ToDecimal(vatRate.Value);
                        result.IsReverseCharge = request.IsReverseCharge;
                    }
                    
                }
                else
                {
                    // On other document types the requested rate survives only when the issue or
                    // sale date is before a fixed cutoff date. When both dates are on or after it,
                    // the rate is always cleared and derived again from the product.
                    var hasNpRate = vatRateRepository.GetNP() != null;

                    // Before the cutoff, a reverse-charge position with a rate other than GetNP's
                    // is switched to that rate. The check below then keeps it.
                    if (hasNpRate && request.IsReverseCharge &&
                        request.VatRateId.Value != vatRateRepository.GetNP().Id &&
                        (request.IssueDate < new DateTime(2019, 11, 1) || request.SaleDate < new DateTime(2019, 11, 1)))
                    {
                        request.VatRateId = vatRateRepository.GetNP().Id;
                    }

                    if ((request.IsReverseCharge || (hasNpRate && request.VatRateId.Value != vatRateRepository.GetNP().Id)) &&
                        (request.IssueDate < new DateTime(2019, 11, 1) || request.SaleDate < new DateTime(2019, 11, 1)))
                    {
                        result.VatRateId = request.VatRateId.Value;
                        vatRate = vatRateRepository.GetById(request.VatRateId.Value);
                        vatRateValue = Convert.ToDecimal(vatRate.Value);
                        result.IsReverseCharge = request.IsReverseCharge;
                    }
                    else
                    {
                        // Clearing the rate sends control into the product VAT branch further
                        // down. isVatRateReset stops that branch from choosing GetNP again for
                        // reverse charge.
                        request.VatRateId = null;
                        isVatRateReset = true;
                    }
                }
                
                
            }

            // DocumentRecalculate skips the product lookup and list pricing. The position is then
            // recalculated from the price and discount already on the request.
            if (request.ProductId != null && request.ProductId != 0 && request.Calculation != RecalculateVariant.DocumentRecalculate)
            {
                var product = productRepository.GetProduct(request.ProductId.Value);
                result.ProductInfo = GetProductInfo(product);

                // Calculation is forced to QuantityChange while sets are expanded. The element
                // requests copied inside the set methods therefore take that variant, and the
                // original is restored straight afterwards.
                var oldCalculation = request.Calculation;

                request.Calculation = RecalculateVariant.QuantityChange;
                // Both kinds of set set isProductSetWithoutPrice. That flag later sends the set
                // head to GetComputeForHeadOfProductSet for its net/gross conversion.
                if (product is ProductSetWithoutPrice prod)
                {
                    RecalculateSetWithoutPricePositions(prod, request, ref result);
                    isProductSetWithoutPrice = true;
                }
                else if (product is ProductsSetWithPrice withPrice)
                {
                    RecalculateSetWithPricePositions(withPrice, request, ref result);
                    isProductSetWithoutPrice = true;
                }

                request.Calculation = oldCalculation;

                Contractor contractor = request.ContractorId.HasValue
                    ? GetContractor(request.ContractorId.Value)
                    : null;

                // Products without IProductVat keep the default VAT, rounding and unit set at the
                // top of this method.
                if (product is IProductVat productVat)
                {

                    // Reached when no rate was requested or the rate was cleared above. The choice
                    // is: the fixed zero-rate id, then GetNP for an active VAT payer buying a
                    // reverse-charge product before the cutoff date, and otherwise the product's
                    // own rate.
                    if (!request.VatRateId.HasValue)
                    {
                        VatRate productVatRate;
                        if (request.ZeroVatRate)
                        {
                            productVatRate = vatRateRepository.GetById(10004);
                            result.IsReverseCharge = false;
                        }
                        else if (!isVatRateReset && contractor != null && contractor.VATPayerActive &&
                            productVat.ReverseCharge == 1 &&
                            (request.IssueDate < new DateTime(2019, 11, 1) || request.SaleDate < new DateTime(2019, 11, 1)))
                        {
                            productVatRate = vatRateRepository.GetNP();
                            result.IsReverseCharge = true;
                        }
                        else
                        {
                            productVatRate = vatRateRepository.GetById(productVat.VatRateId.Value);
                            result.IsReverseCharge = false;
                        }

                        // The result rate is left unset if the chosen rate is not found.
                        if (productVatRate != null)
                        {
                            result.VatRateId = productVatRate.Id;
                            vatRateValue = Convert.ToDecimal(productVatRate.Value);
                        }
                    }
                    

                    // Precision comes from the product's Rounding code through resultGetRound and
                    // is used in every RoundPrice call for this position except the final line
                    // values.
                    round = GetRound(product);
                    result.OriginalBasePriceCurrency = ((Price)productVat.BasePrice).Currency;
                    result.OriginalBasePrice = Convert.ToDecimal(((Price)productVat.BasePrice).Value);
                    // The base price is multiplied by the rate of its own currency and rounded to
                    // the product precision. For example, 10.00 at rate 4.30 gives 43.00.
                    var rate = GetCurrencyRate(result.OriginalBasePriceCurrency, request.CurrencyRates, request.OperationDate);
                    result.BasePricePLN = RoundPrice(result.OriginalBasePrice * rate, round, MidpointRounding.AwayFromZero);
                    // Chooses the unit whose converter scales the quantity sent to the price
                    // service and the final unit price.
                    puom = GetProductUnitOfMeasure(product, request.UnitOfMeasure);
                    result.UnitOfMeasurement = puom.Name;
                }

                isProductSetWithUserPrice = product is ProductsSetWithPrice;
                if (isProductSetWithUserPrice)
                {
                    isPriceCalculatedFromElements = (product as ProductsSetWithPrice).IsPriceCalculatedFromElements;
                }

                // Price-less sets and priced sets computed from elements take their price from the
                // element sums. Every other product is looked up in the price list.
                if (!(product is ProductSetWithoutPrice) &&
                    !(product is ProductsSetWithPrice && (product as ProductsSetWithPrice).IsPriceCalculatedFromElements))
                {
                    var dateOfPeriodicPricingPublication = GetDateOfPeriodicPrice(request.SaleDate, request.IssueDate);
                    // The quantity is sent in base units: for example 3 boxes with a converter of
                    // 12 become 36. The position id is passed only for PriceGroupChange, and the
                    // regular price only for ProductRegularPriceChange.
                    GetPrice(request.PriceGroup, product, (request.Quantity * puom.UnitConverter), contractor, request.DepartmentId, dateOfPeriodicPricingPublication, request.DocumentBaseType, request.Calculation == RecalculateVariant.PriceGroupChange ? request.PositionId : 0, request.Calculation.Equals(RecalculateVariant.ProductRegularPriceChange), ref result, out quantityDiscount);
                    // Keeps the raw list price before any conversion. It is overwritten later by
                    // the converted price.
                    result.PriceListPrice = result.BasePrice = result.Price;
                }

                // A price-service request to drop the user's discount applies only to the variants
                // in CanRemoveDiscount. Otherwise a discount on the request replaces the
                // price-list discount, and with neither the price-service discount stays.
                if (result.RemoveUsersDiscount && CanRemoveDiscount(request.Calculation))
                {
                    result.Discount = 0;
                }
                else if (request.Discount.HasValue)
                {
                    result.Discount = request.Discount.Value;
                }

                // A user price is used only when the price list gave zero. Outside PriceChange it
                // is taken as final and skips all conversion below.
                if (result.PriceListPrice == 0.00m && request.Price.HasValue)
                {
                    result.Price = request.Price.Value;
                    result.Currency = request.Currency;
                    if (request.Calculation.Equals(RecalculateVariant.PriceChange))
                    {
                            // Sets the price type basis opposite to the request. For a set head,
                            // GetComputeForHeadOfProductSet then sees differing bases and returns
                            // a net/gross conversion.
                            priceType.IsGross = !request.Gross;
                    }
                    else
                    {
                        priceSet = true;
                    }
                }

                // Price group 5 is handled as a net price type. This comes after the branches
                // above, so it overrides the flip made for PriceChange.
                if (request.PriceGroup == 5)
                {
                    priceType.IsGross = false;
                }
            }
            else
            {
                // Positions without a product, and document recalculations, use the default VAT
                // rate for the operation date when no rate was requested.
                if (!request.VatRateId.HasValue)
                {
                    var vrate = vatRateRepository.GetDefault(request.OperationDate);
                    if (vrate != null)
                    {
                        result.VatRateId = vrate.Id;
                        vatRateValue = Convert.ToDecimal(vrate.Value);
                    }
                }

                if (request.Price.HasValue)
                {
                    result.Price = request.Price.Value;
                    result.Currency = request.Currency;
                    if (request.Calculation.Equals(RecalculateVariant.PriceChange))
                    {
                            priceType.IsGross = !request.Gross;
                    }
                    else
                    {
                        priceSet = true;
                    }
                }

                if (request.Discount.HasValue)
                {
                    result.Discount = request.Discount.Value;
                }
            }

            // For a position without a product, a price-group change still asks the price service,
            // with product id and kind 0, dated at the operation date.
            if ((request.ProductId == null || request.ProductId == 0) && request.Calculation.Equals(RecalculateVariant.PriceGroupChange))
            {
                GetPrice(request.PriceGroup, null, (request.Quantity * puom.UnitConverter), request.ContractorId.HasValue ? GetContractor(request.ContractorId.Value) : null, request.DepartmentId, request.OperationDate, request.DocumentBaseType, request.Calculation == RecalculateVariant.PriceGroupChange ? request.PositionId : 0, false, ref result, out quantityDiscount);
                result.PriceListPrice = result.Price;

                if (result.RemoveUsersDiscount && CanRemoveDiscount(request.Calculation))
                {
                    result.Discount = 0;
                }
                else if (request.Discount.HasValue)
                {
                    result.Discount = request.Discount.Value;
                }

                if (result.PriceListPrice == 0.00m && request.Price.HasValue)
                {
                    result.Price = request.Price.Value;
                    result.Currency = request.Currency;
                        priceSet = true;
                }
            }

            // currencyRate converts the price from the currency the price came in, and
            // productCurrencyRate from the request currency. GetCurrencyRate returns 1 for a blank
            // currency.
            var currencyRate = GetCurrencyRate(result.Currency, request.CurrencyRates, request.OperationDate);
            var productCurrencyRate = GetCurrencyRate(request.Currency, request.CurrencyRates, request.OperationDate);

            // A zero request-currency rate would make the divisions below fail, so it is refused
            // with an exception.
            if (productCurrencyRate == 0.00M)
            {
                throw new Exception("Zły kurs");
            }

            // Pipeline for prices not set by the user: multiply into the base currency, round,
            // convert between net and gross, divide into the request currency, round again, then
            // scale to the chosen unit. Example with rate 4.30, VAT 0.23, request rate 1,
            // converter 12: 10.00 → 43.00 → 34.959… → 34.96 → 419.52.
            if (!priceSet)
            {
                var uwzglednicRabat = request.Calculation.Equals(RecalculateVariant.PriceChange);
                Compute computeMethod;
                // On a quantity change the list price keeps its basis, except that a gross price
                // type is always turned into net.
                if (request.Calculation.Equals(RecalculateVariant.QuantityChange) && priceType != null)
                {
                    computeMethod = priceType.IsGross ? Compute.brutto2netto : Compute.justComputed;
                }
                else if (isProductSetWithoutPrice)
                {
                    computeMethod = GetComputeForHeadOfProductSet(request.Gross, isPriceCalculatedFromElements, priceType);
                }
                else if (priceType != null && !request.Calculation.Equals(RecalculateVariant.PriceGroupChange))
                {
                    // Under PriceChange, uwzglednicRabat makes the price type's basis irrelevant:
                    // a gross request converts net to gross and a net request converts gross to
                    // net.
                    if ((!priceType.IsGross || uwzglednicRabat) && request.Gross)
                    {
                        computeMethod = Compute.netto2brutto;
                    }
                    else if ((priceType.IsGross || uwzglednicRabat) && !request.Gross)
                    {
                        computeMethod = Compute.brutto2netto;
                    }
                    else
                    {
                        computeMethod = Compute.justComputed;
                    }
                }
                else
                {
                    computeMethod = Compute.justComputed;
                }

                // A price the user typed under PriceChange is neither multiplied here nor divided
                // below, so it stays in the request currency.
                if (!request.Price.HasValue || !request.Calculation.Equals(RecalculateVariant.PriceChange))
                {
                    result.Price *= currencyRate;
                    result.PriceListPrice *= currencyRate;
                }

                result.Price = RoundPrice(result.Price, round, MidpointRounding.AwayFromZero);

                switch (computeMethod)
                {
                    case Compute.brutto2netto:
                        result.Price = result.Price / (1 + vatRateValue);
                        break;
                    case Compute.netto2brutto:
                        result.Price = result.Price * (1 + vatRateValue);
                        break;
                }

                if (!request.Price.HasValue || !request.Calculation.Equals(RecalculateVariant.PriceChange))
                {
                    // Priced sets computed from elements are not divided, because their price is
                    // the sum of element prices that already went through this step in their own
                    // recursive calls.
                    if (!isProductSetWithUserPrice || !isPriceCalculatedFromElements)
                    {
                        // Dzielimy wg kursu produktu, bo jest to waluta inna niż zdefiniowana na dokumencie czyli w ww. walucie wyświetlamy w tabeli pozycji cenę
                        result.Price /= productCurrencyRate;
                    }
                }

                result.Price = RoundPrice(result.Price, round, MidpointRounding.AwayFromZero);
                // PriceListPrice is taken before the unit scaling below, so it stays per base
                // unit.
                result.PriceListPrice = result.Price;

                // Scaling to the chosen unit is skipped for PriceGroupChange and PriceChange. For
                // example, 2.50 per piece with a converter of 12 gives 30.00.
                if (!request.Calculation.Equals(RecalculateVariant.PriceGroupChange) &&
                    !request.Calculation.Equals(RecalculateVariant.PriceChange))
                {
                    result.Price *= puom.UnitConverter;
                }
            }


            // A percentage quantity discount is added to the current discount, but only when the
            // request brought no discount of its own.
            if (!request.Discount.HasValue && quantityDiscount != null && quantityDiscount.Currency == "%")
            {
                result.Discount += quantityDiscount.Value;
            }

            // Under PriceChange the price is taken as already discounted. Otherwise 100.00 with a
            // 10 % discount gives 90.00.
            if (!request.Calculation.Equals(RecalculateVariant.PriceChange))
            {
                result.PriceWithDiscount = result.Price * (1 - (result.Discount / 100));
            }
            else
            {
                result.PriceWithDiscount = result.Price;
            }

            result.PriceWithDiscountWithoutRounding = result.PriceWithDiscount;
            // Rounding the discounted price at this point depends on work parameter 1189 being 1.
            // The unrounded value is kept alongside.
            if (CalculateDiscountToPrice())
            {
                result.PriceWithDiscount = RoundPrice(result.PriceWithDiscount, round, MidpointRounding.AwayFromZero);
            }

            // A quantity discount given as an amount is changed into the request currency and
            // subtracted. For example, 5.00 at rate 4.30 with a request rate of 1 takes 21.50 off.
            if (!request.Discount.HasValue &&
                quantityDiscount != null && quantityDiscount.Currency != "%")
            {
                var rabatCurrencyRate = GetCurrencyRate(quantityDiscount.Currency, request.CurrencyRates, request.OperationDate);
                var discountPrice = quantityDiscount.Value * rabatCurrencyRate / productCurrencyRate;
                result.PriceWithDiscount -= discountPrice;
                result.PriceWithDiscountWithoutRounding = result.PriceWithDiscount;
                if (CalculateDiscountToPrice())
                {
                    result.PriceWithDiscount = RoundPrice(result.PriceWithDiscount, round, MidpointRounding.AwayFromZero);
                }
            }

            // An amount discount larger than the price cannot make the price negative.
            if (result.PriceWithDiscount < 0.00m)
            {
                result.PriceWithDiscount = 0.00m;
                result.PriceWithDiscountWithoutRounding = result.PriceWithDiscount;
            }

            //Przeliczamy rabat dla zmienionej ceny brutto lub cena netto

            if (result.Price != 0 && !request.Calculation.Equals(RecalculateVariant.PriceChange))
            {
                // The discount percentage is worked back from the two prices, so amount discounts
                // also appear as a percentage. For example, 100.00 and 78.50 give 21.50 %.
                result.Discount = Math.Round((result.Price - result.PriceWithDiscount) * 100 / result.Price, 2, MidpointRounding.AwayFromZero);
            }

            // Always rounded here, whatever work parameter 1189 says.
            result.PriceWithDiscount = RoundPrice(result.PriceWithDiscount, round, MidpointRounding.AwayFromZero);

            // Line values use two decimal places rather than the product precision, and are
            // changed back with the request-currency rate.
            RecalculateValues(request.Quantity, vatRateValue, productCurrencyRate, 2, request.Gross, ref result);

            return result;
        }

        /// <summary>
        /// Net/gross conversion applied to the unit price in RecalculatePosition. justComputed
        /// leaves the price as it is.
        /// </summary>
        private enum Compute
        {
            brutto2netto = 0,
            netto2brutto,
            justComputed
        }

        /// <summary>
        /// Decision for a set head. If the price type's basis equals the request's and the price is
        /// not calculated from elements, nothing changes. If the bases differ, it converts towards
        /// the request's basis. In every other case, including a null price type, a gross request
        /// converts net to gross and a net request is left alone.
        /// </summary>
        private Compute GetComputeForHeadOfProductSet(bool isGross, bool isPriceCalculatedFromElements, SellingPriceType priceType = null)
        {
            //Jeśli produkt ma cenę taką samą jak typ ceny to cena nie zmienia się
            //dzięki temu negocjowana cena jest taka sama jak przygotowana w elementach.
            if (priceType != null && priceType.IsGross == isGross && !isPriceCalculatedFromElements)
            {
                return Compute.justComputed;
            }
            if ((priceType?.IsGross ?? isGross) != isGross)
            {
                if (!priceType.IsGross && isGross)
                {
                    return Compute.netto2brutto;
                }
                if (priceType.IsGross && !isGross)
                {
                    return Compute.brutto2netto;
                }
            }
            return isGross ? Compute.netto2brutto : Compute.justComputed;
        }

        /// <summary>
        /// Loads the contractor only when the id differs from the cached one, so repeated element
        /// calls for one document hit the repository once.
        /// </summary>
        private Contractor GetContractor(int id)
        {
            if (contractor?.Id != id)
            {
                contractor = contractorRepository.GetContractor(id);
            }

            return contractor;
        }

        /// <summary>
        /// Builds the product details for the position. Products other than price-less sets are
        /// read through IProductVat and IProductPriceEditPermissionsInfo, so they are expected to
        /// implement both.
        /// </summary>
        private DocumentProductInfoDTO GetProductInfo(Sage.PL.HandelBusinessLayer.Entities.Product product)
        {
            var productInfo = new DocumentProductInfoDTO()
            {
                Id = product.Id,
                Name = product.Name,
                Shortcut = product.Shortcut,
                ProductTypeExt = GetProductType(product),
                IsActive = product.IsActive,
                Mpp = product.Mpp,
                JPK_V7 = product.JPK_V7
            };
            // ProductTypeExt keeps MarginService, while ProductType reports it as Article.
            productInfo.ProductType = productInfo.ProductTypeExt == ProductType.MarginService ? ProductType.Article : productInfo.ProductTypeExt;

            if (productInfo.ProductType != ProductType.ProductSetWithoutPrice)
            {
                // The unit lists and conversion factors are built in matching order; see
                // GetUnitsOfMeasurement.
                productInfo.DefaultUnitOfMeasurement = GetDefaultUnitOfMeasure(product as IProductVat).Name;
                productInfo.UnitsOfMeasurement = GetUnitsOfMeasurement(product as IProductVat);
                productInfo.ConversionFactors = GetConversionFactors(product as IProductVat);
                productInfo.VatRateId = (product as IProductVat).VatRateId.Value;
                productInfo.IsReverseCharge = (product as IProductVat).ReverseCharge != 0;
                productInfo.IsPriceNegotiable = (product as Sage.PL.Handel.BusinessLayer.Entities.Products.IProductPriceEditPermissionsInfo).IsPriceNegotiable != 0;
                productInfo.RecordUnitOfMeasurement = (product as IProductVat).UnitOfMeassure;
            }

            return productInfo;
        }

        /// <summary>
        /// The type checks run in this order. Anything not matched is reported as Service.
        /// </summary>
        private ProductType GetProductType(Sage.PL.HandelBusinessLayer.Entities.Product product)
        {
            if (product is Article)
            {
                return ProductType.Article;
            }
            else if (product is Service)
            {
                return ProductType.Service;
            }
            else if (product is ProductSetWithoutPrice)
            {
                return ProductType.ProductSetWithoutPrice;
            }
            else if (product is ProductsSetWithPrice)
            {
                return ProductType.ProductsSetWithPrice;
            }
            else if (product is MarginService)
            {
                return ProductType.MarginService;
            }

            return ProductType.Service;
        }

        /// <summary>
        /// Lookup order: a blank currency gives 1, then the first match in the request's rate list,
        /// then the currency manager. The manager is tried a second time with its second argument
        /// set to true if the first call returns 0. If both return 0 the result is 0, which
        /// RecalculatePosition rejects for the request currency.
        /// </summary>
        private decimal GetCurrencyRate(string currency, List<CurrencyRate> currencyRates, DateTime date)
        {
            if (string.IsNullOrWhiteSpace(currency))
            {
                return 1.00000m;
            }

            if (currencyRates != null)
            {
                var rate = currencyRates.Where(c => c.Currency == currency).FirstOrDefault();

                if (rate != null)
                {
                    return rate.Rate;
                }
            }

            var importerRate = Convert.ToDecimal(currencyManager.GetCurrencyRateWithoutFactorForDate(currency, false, date, true, true));
            if (importerRate == 0.00m)
            {
                importerRate = Convert.ToDecimal(currencyManager.GetCurrencyRateWithoutFactorForDate(currency, true, date, true, true));
            }

            return importerRate;
        }

        /// <summary>
        /// A symbol equal to the base unit gives Type 1 with converter 1. A symbol found among the
        /// additional units gives Type 2 with that unit's factor; if symbols repeat, the last match
        /// wins. An unknown symbol falls back to the product's default unit.
        /// </summary>
        private ProductUnitOfMeasure GetProductUnitOfMeasure(Sage.PL.HandelBusinessLayer.Entities.Product product, string unitOfMeasure)
        {
            var puom = new ProductUnitOfMeasure();
            var productVat = product as IProductVat;

            if (productVat.UnitOfMeassure == unitOfMeasure)
            {
                puom.Name = productVat.UnitOfMeassure;
                puom.Type = 1;
                puom.UnitConverter = 1.00m;
            }
            else if (productVat.AdditionalUoMs.Exists(u => u.Symbol == unitOfMeasure))
            {
                foreach (var additionalUoM in productVat.AdditionalUoMs)
                {
                    if (additionalUoM.Symbol == unitOfMeasure)
                    {
                        puom.Name = additionalUoM.Symbol;
                        puom.Type = 2;
                        puom.UnitConverter = Convert.ToDecimal(additionalUoM.ConversionFactor);
                    }
                }
            }
            else
            {
                return GetDefaultUnitOfMeasure(productVat);
            }

            // Factors of zero or below are replaced by 1, so prices and quantities are never
            // scaled by them.
            if (puom.UnitConverter <= 0.00m)
            {
                puom.UnitConverter = 1.00m;
            }

            return puom;
        }

        /// <summary>
        /// The product's default-unit setting is compared by enum name. Base and LimitedBase give
        /// the base unit, Alter0 gives the first additional unit (Type 2), and any other value
        /// gives the second (Type 3). The product needs as many additional units as the branch
        /// reads.
        /// </summary>
        private ProductUnitOfMeasure GetDefaultUnitOfMeasure(IProductVat product)
        {
            var puom = new ProductUnitOfMeasure();
            var unitOfMeasure = product.UnitOfMeassure;

            if (product.DefaultUnitOfMeassure.ToString() == Sage.PL.HandelBusinessLayer.Enums.ProductUnitOfMeasure.Base.ToString() ||
                product.DefaultUnitOfMeassure.ToString() == Sage.PL.HandelBusinessLayer.Enums.ProductUnitOfMeasure.LimitedBase.ToString())
            {
                puom.Name = unitOfMeasure;
                puom.Type = 1;
                puom.UnitConverter = 1.00m;
            }
            else if (product.DefaultUnitOfMeassure.ToString() == Sage.PL.HandelBusinessLayer.Enums.ProductUnitOfMeasure.Alter0.ToString())
            {
                puom.Name = product.AdditionalUoMs[0].Symbol;
                puom.Type = 2;
                puom.UnitConverter = Convert.ToDecimal(product.AdditionalUoMs[0].ConversionFactor);
            }
            else
            {
                puom.Name = product.AdditionalUoMs[1].Symbol;
                puom.Type = 3;
                puom.UnitConverter = Convert.ToDecimal(product.AdditionalUoMs[1].ConversionFactor);
            }

            if (puom.UnitConverter <= 0.00m)
            {
                puom.UnitConverter = 1.00m;
            }

            return puom;
        }

        /// <summary>
        /// Returns the base unit, if not blank, followed by every additional unit with a symbol.
        /// GetConversionFactors applies the same filters, so index i of the two lists describes the
        /// same unit.
        /// </summary>
        private List<string> GetUnitsOfMeasurement(IProductVat productVat)
        {
            List<string> unitsOfMeasurement = new List<string>();

            var unitOfMeassure = productVat.UnitOfMeassure;
            if (!string.IsNullOrWhiteSpace(unitOfMeassure))
            {
                unitsOfMeasurement.Add(unitOfMeassure);
            }

            if (productVat.AdditionalUoMs.Count > 0)
            {
                unitsOfMeasurement.AddRange(productVat.AdditionalUoMs.Where(u => !String.IsNullOrEmpty(u.Symbol)).Select(u => u.Symbol));
            }

            return unitsOfMeasurement;
        }

        private List<decimal> GetConversionFactors(IProductVat productVat)
        {
            List<decimal> conversionFactors = new List<decimal>();

            if (!String.IsNullOrWhiteSpace(productVat.UnitOfMeassure))
            {
                // 1 is the factor of the base unit, matching its place at index 0 in the unit
                // list.
                conversionFactors.Add(1.0M);
            }

            if (productVat.AdditionalUoMs.Count > 0)
            {
                conversionFactors.AddRange(productVat.AdditionalUoMs.Where(u => !String.IsNullOrEmpty(u.Symbol)).Select(u => (decimal)u.ConversionFactor));
            }

            return conversionFactors;
        }

        /// <summary>
        /// Fills the price fields of result from the price service. A null product or contractor is
        /// sent as id 0. A product must have KindId set. Period pricing and product prices are
        /// always included.
        /// </summary>
        private void GetPrice(int priceType, Sage.PL.HandelBusinessLayer.Entities.Product product, decimal quantity, Contractor contractor, int departmentId, DateTime date, DocumentBaseTypeEnum documentBaseType, int positionId, bool productRegularPriceOnly, ref PositionRecalculationResult result, out QuantityDiscount quantityDiscount)
        {
            var priceCalculationParameters = new PriceCalculationParameters
            {
                PriceTypeId = (short)priceType,
                ProductId = product?.Id ?? 0,
                ProductKindId = product == null ? 0 : product.KindId.Value,
                ContractorId = contractor == null ? 0 : contractor.Id,
                ContractorKindId = contractor == null ? 0 : contractor.ContractorKindId,
                DepartmentId = departmentId,
                Date = date,
                IncludeProductPrice = true,
                Amount = quantity,
                UsePeriodPricing = true,
                DocumentBaseType = documentBaseType,
                PositionId = positionId,
                ProductRegularPriceOnly = productRegularPriceOnly
            };

            var calculationResult = priceService.GetPrice(priceCalculationParameters);

            result.Price = calculationResult.Price;
            result.Currency = calculationResult.Currency;
            result.Discount = calculationResult.Discount;
            result.RemoveUsersDiscount = calculationResult.RemoveUsersDiscount;

            // A quantity discount is passed out only when the service names its currency. A "%"
            // currency is treated as a percentage in RecalculatePosition, and any other value as a
            // currency code.
            if (calculationResult.AmountDiscountCurrency != null)
            {
                quantityDiscount = new QuantityDiscount()
                {
                    Currency = calculationResult.AmountDiscountCurrency,
                    Value = calculationResult.AmountDiscountPrice
                };
            }
            else
            {
                quantityDiscount = null;
            }
        }

        /// <summary>
        /// True when work parameter 1189 equals 1. This is read on every call, not cached.
        /// </summary>
        private bool CalculateDiscountToPrice()
        {
            return parametersRepository.GetParameterById(1189).NumericValue == 1.00d;
        }

        /// <summary>
        /// On a gross basis the gross value is rounded first and net is derived by dividing; on a
        /// net basis it is the other way round. For example, a gross 12.30 times 3 at VAT 0.23
        /// gives ValueGross 36.90 and ValueNet 30.00. The PL values are multiplied by currencyRate.
        /// </summary>
        private void RecalculateValues(decimal quantity, decimal vatRateValue, decimal currencyRate, int round, bool isGross, ref PositionRecalculationResult result)
        {
            result.PricePL = result.Price * currencyRate;
            result.PriceWithDiscountPL = result.PriceWithDiscount * currencyRate;

            if (isGross)
            {
                result.ValueGross = RoundPrice(result.PriceWithDiscount * quantity, round, MidpointRounding.AwayFromZero);
                result.ValueNet = RoundPrice(result.ValueGross / (1 + vatRateValue), round, MidpointRounding.AwayFromZero);

                result.ValueVatPL = RoundPrice(result.PriceWithDiscountPL * quantity * vatRateValue / (1 + vatRateValue), round, MidpointRounding.AwayFromZero);
                // Derived from the already rounded net value, whereas the net-basis branch
                // multiplies the discounted price by the quantity.
                result.ValueNetPL = RoundPrice(result.ValueNet * currencyRate, 2, MidpointRounding.AwayFromZero);
            }
            else
            {
                result.ValueNet = RoundPrice(result.PriceWithDiscount * quantity, round, MidpointRounding.AwayFromZero);
                result.ValueGross = RoundPrice(result.ValueNet * (1 + vatRateValue), round, MidpointRounding.AwayFromZero);

                result.ValueVatPL = RoundPrice(result.PriceWithDiscountPL * quantity * vatRateValue, round, MidpointRounding.AwayFromZero);
                result.ValueNetPL = RoundPrice(result.PriceWithDiscountPL * quantity, round, MidpointRounding.AwayFromZero);
            }
        }

        /// <summary>
        /// Turns the product Rounding code into a number of decimal places for RoundPrice.
        /// </summary>
        private delegate int computeGetRound(short? i);

        private computeGetRound resultGetRound = i =>
        {
            // Codes below 51 count down from 2: 0→2, 1→1, 2→0, 3→-1 (tens). Codes from 51 up give
            // 3, 4 and so on. A null code fails the comparison, gives null from i - 48, and ends
            // as 2.
            var res = i < 51
                ? -i + 2 : i - 48;

            return res ?? 2;
        };

        /// <summary>
        /// The product must implement IProductVat.
        /// </summary>
        private int GetRound(Sage.PL.HandelBusinessLayer.Entities.Product product)
        {
            var productVat = product as IProductVat;

            return resultGetRound(productVat.Rounding);
        }

        /// <summary>
        /// Prices one unit of the set. Each element is recalculated on its own, with the request's
        /// price and discounts cleared and its quantity scaled by the set quantity. The element
        /// prices are then summed per set unit. For example, elements 2×10.00 and 1×5.00 give
        /// 25.00; with discounted prices of 9.00 and 5.00 the discounted total is 23.00 and the
        /// discount 8 %.
        /// </summary>
        private void RecalculateSetWithPricePositions(ProductsSetWithPrice productsSet, PositionRecalculationRequest request, ref PositionRecalculationResult result)
        {
            result.ElementsCalculationResult = new List<PositionRecalculationResult>();

            decimal price = 0.0m;
            decimal priceWithDiscount = 0.0m;

            foreach (var element in productsSet.Elements)
            {
                // Each copy carries the variant RecalculatePosition set before calling this
                // method, so elements are priced as quantity changes. A nested set recurses again.
                var elemUnit = request.Copy();
                elemUnit.ProductId = element.ElementId;
                var elementQuantity = Convert.ToDecimal(element.Count);
                elemUnit.Quantity = elementQuantity * request.Quantity;
                elemUnit.Price = null;
                elemUnit.Discount = null;
                elemUnit.PriceWithDiscount = null;

                var unitResult = RecalculatePosition(elemUnit);

                result.ElementsCalculationResult.Add(unitResult);
                price += unitResult.Price * elementQuantity;
                priceWithDiscount += unitResult.PriceWithDiscount * elementQuantity;
            }

            result.Price = price;

            // A zero total leaves the discount as it was, which avoids dividing by zero. The
            // percentage is not rounded here.
            if (price != 0)
            {
                result.Discount = (price - priceWithDiscount) * 100 / price;
            }

            result.PriceWithDiscount = priceWithDiscount;
        }

        /// <summary>
        /// Same element summing as RecalculateSetWithPricePositions, used for sets that carry no
        /// price of their own.
        /// </summary>
        public void RecalculateSetWithoutPricePositions(ProductSetWithoutPrice productSet, PositionRecalculationRequest request, ref PositionRecalculationResult result)
        {
            result.ElementsCalculationResult = new List<PositionRecalculationResult>();

            decimal price = 0.0m;
            decimal priceWithDiscount = 0.0m;

            foreach (var element in productSet.Elements)
            {
                var elemUnit = request.Copy();
                var elementQuantity = Convert.ToDecimal(element.Count);
                elemUnit.ProductId = element.ElementId;
                elemUnit.Quantity = elementQuantity * request.Quantity;
                elemUnit.Price = null;
                elemUnit.Discount = null;
                elemUnit.PriceWithDiscount = null;

                var unitResult = RecalculatePosition(elemUnit);

                result.ElementsCalculationResult.Add(unitResult);
                price += unitResult.Price * elementQuantity;
                priceWithDiscount += unitResult.PriceWithDiscount * elementQuantity;
            }

            result.Price = price;

            if (price != 0)
            {
                result.Discount = (price - priceWithDiscount) * 100 / price;
            }

            result.PriceWithDiscount = priceWithDiscount;
        }

        /// <summary>
        /// Loads the product and returns the same details RecalculatePosition puts into
        /// ProductInfo.
        /// </summary>
        public DocumentProductInfoDTO GetPositionProductInfo(int productId)
        {
            var product = productRepository.GetProduct(productId);

            return GetProductInfo(product);
        }

        /// <summary>
        /// A null position list gives an empty result. An explicit SumOfPositionsCalculationMethod
        /// of true selects per-position rounding, and false the grouped method. Without it, work
        /// parameter 1050 equal to 1 selects the grouped method.
        /// </summary>
        public VatCalculationResult CalculateVate(VatCalculationRequest request)
        {
            if(request.Positions == null)
            {
                return new VatCalculationResult();
            }

            var useNBPRate = request.SumOfPositionsCalculationMethod.HasValue
                ? !request.SumOfPositionsCalculationMethod.Value
                : parametersRepository.GetParameterById(1050).NumericValue == 1.00d;
            if (useNBPRate)
            {
                return CalculateVatByAggregateMethod(request);
            }
            else
            {
                return CalculateVatByPositionSumMethod(request);
            }
        }

        /// <summary>
        /// Sums position values per VAT rate and then computes VAT once per rate. Net 0.10 + 0.10
        /// at 0.23 and rate 1 gives 0.20 × 0.23 = 0.046 → 0.05, where the per-position method gives
        /// 0.02 + 0.02 = 0.04.
        /// </summary>
        private VatCalculationResult CalculateVatByAggregateMethod(VatCalculationRequest request)
        {
            var result = new VatCalculationResult();

            #region Grupowanie pozycji
            
            if (request.IsGross)
            {
                result.Positions = request.Positions.GroupBy(p => p.VatRateId).Select(g => new VatCalculationResultPosition()
                {
                    VatRateId = g.Key,
                    ValueGross = g.Sum(p => p.Value)
                }).ToList();
            }
            else
            {
                result.Positions = request.Positions.GroupBy(p => p.VatRateId).Select(g => new VatCalculationResultPosition()
                {
                    VatRateId = g.Key,
                    ValueNet = g.Sum(p => p.Value)
                }).ToList();
            }

            #endregion

            //Przeliczamy naliczenia VAT dla grupy pozycji
            foreach (var position in result.Positions)
            {
                CalculateVatPosition(position, request.IsGross, request.CurrencyRate);
            }

            #region Sumowanie wyników

            // The gross and net branches below add up the same sums, because CalculateVatPosition
            // fills both values in either case.
            result.VatValue = result.Positions.Sum(p => p.ValueVat);

            if (request.IsGross)
            {
                result.ValueGross = result.Positions.Sum(p => p.ValueGross);
                result.ValueNet = result.Positions.Sum(p => p.ValueNet);
            }
            else
            {
                result.ValueGross = result.Positions.Sum(p => p.ValueGross);
                result.ValueNet = result.Positions.Sum(p => p.ValueNet);
            }

            #endregion

            return result;
        }

        /// <summary>
        /// Keeps each position separate, so VAT is rounded per position before summing.
        /// </summary>
        private VatCalculationResult CalculateVatByPositionSumMethod(VatCalculationRequest request)
        {
            var result = new VatCalculationResult();

            if (request.IsGross)
            {
                result.Positions = request.Positions.Select(p => new VatCalculationResultPosition()
                {
                    VatRateId = p.VatRateId,
                    ValueGross = p.Value
                }).ToList();
            }
            else
            {
                result.Positions = request.Positions.Select(p => new VatCalculationResultPosition()
                {
                    VatRateId = p.VatRateId,
                    ValueNet = p.Value
                }).ToList();
            }

            //Przeliczamy naliczenia VAT dla grupy pozycji
            foreach (var position in result.Positions)
            {
                CalculateVatPosition(position, request.IsGross, request.CurrencyRate);
            }

            #region Sumowanie wyników

            result.VatValue = result.Positions.Sum(p => p.ValueVat);

            if (request.IsGross)
            {
                result.ValueGross = result.Positions.Sum(p => p.ValueGross);
                result.ValueNet = result.Positions.Sum(p => p.ValueNet);
            }
            else
            {
                result.ValueGross = result.Positions.Sum(p => p.ValueGross);
                result.ValueNet = result.Positions.Sum(p => p.ValueNet);
            }

            #endregion

            return result;
        }

        /// <summary>
        /// Rounds the given value to two places and changes it to the base currency. VAT is
        /// computed there, and the other value is derived back. A VAT rate id of 0 or below means a
        /// VAT value of 0, and an unknown id or a zero currency rate throws. For example, gross
        /// 123.00 at rate 1 and VAT 0.23 gives VAT 23.00 and net 100.00.
        /// </summary>
        private void CalculateVatPosition(VatCalculationResultPosition position, bool gross, decimal currencyRate)
        {
            if (currencyRate == 0)
            {
                throw new Exception("Zły kurs");
            }

            decimal vatRateValue = 0.0m;

            if (position.VatRateId > 0)
            {
                var vatRate = vatRateRepository.GetById(position.VatRateId);

                if (vatRate == null)
                {
                    throw new Exception("Niepoprawna stawka VAT");
                }

                vatRateValue = Convert.ToDecimal(vatRate.Value);
            }

            if (gross)
            {
                position.ValueGross = Math.Round(position.ValueGross, 2, MidpointRounding.AwayFromZero);
                position.ValueGrossPL = Math.Round(position.ValueGross * currencyRate, 2, MidpointRounding.AwayFromZero);
                position.ValueVat = Math.Round((position.ValueGrossPL * vatRateValue) / (1 + vatRateValue), 2, MidpointRounding.AwayFromZero);
                position.ValueNetPL = position.ValueGrossPL - position.ValueVat;

                // With no VAT, net and gross are equal, so no conversion back through the rate is
                // needed and no rounding difference appears.
                if (position.ValueVat == 0.00m)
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
                position.ValueNet = Math.Round(position.ValueNet, 2, MidpointRounding.AwayFromZero);
                position.ValueNetPL = Math.Round(position.ValueNet * currencyRate, 2, MidpointRounding.AwayFromZero);
                position.ValueVat = Math.Round(position.ValueNetPL * vatRateValue, 2, MidpointRounding.AwayFromZero);
                position.ValueGrossPL = position.ValueNetPL + position.ValueVat;

                if (position.ValueVat == 0.00m)
                {
                    position.ValueGross = position.ValueNet;
                }
                else
                {
                    position.ValueGross = Math.Round(position.ValueGrossPL / currencyRate, 2, MidpointRounding.AwayFromZero);
                }
            }
        }

        /// <summary>
        /// When work parameter 1130 is 2, the delay counts from the sale date, falling back to the
        /// issue date. Otherwise it counts from the issue date. In both cases the current time is
        /// the last fallback.
        /// </summary>
        public DateTime CalculateSaleDocumentPaymentDeadline(DateTime? saleDate, DateTime? issueDate, int PaymentDelay)
        {
            if (parametersRepository.GetParameterById(1130).NumericValue == 2)
            {
                return (saleDate ?? issueDate ?? DateTime.Now).AddDays(PaymentDelay);
            }
            return (issueDate ?? DateTime.Now).AddDays(PaymentDelay);
        }

        /// <summary>
        /// The price-list date is the sale date when work parameter 1233 is 2 and the issue date
        /// otherwise, falling back to the current time.
        /// </summary>
        private DateTime GetDateOfPeriodicPrice(DateTime? saleDate, DateTime? issueDate)
        {
            return parametersRepository.GetParameterById(1233).NumericValue == 2 ? (saleDate ?? DateTime.Now) : (issueDate ?? DateTime.Now);
        }

        /// <summary>
        /// Converts a price through the base currency. For example, 10.00 at a product rate of 4.30
        /// and a document rate of 1 gives 43.00. A zero document rate throws DivideByZeroException.
        /// </summary>
        public decimal CalculateCurrencyRate(decimal basePrice, decimal productCurrencyRate, decimal documentCurrencyRate)
        {
            return basePrice * productCurrencyRate / documentCurrencyRate;
        }

        /// <summary>
        /// Quantity discount from the price service. Currency "%" means Value is a percentage.
        /// </summary>
        internal class QuantityDiscount
        {
            public string Currency { get; set; }
            public decimal Value { get; set; }
        }

        /// <summary>
        /// Type is 0 for the default placeholder, 1 for the base unit, 2 for an additional unit and
        /// 3 for the second additional unit. UnitConverter scales base-unit quantities and prices.
        /// </summary>
        internal class ProductUnitOfMeasure
        {
            public string Name { get; set; }
            public int Type { get; set; }
            public decimal UnitConverter { get; set; }
        }
    }
}
