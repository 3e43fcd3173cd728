/*
 * Works out the price and summed discount for a sale from weighted pricing factors, and answers
 * whether a product has a quantity discount. Both public methods load factors through
 * GetCalculationFactors, sorted heaviest first, and find the quantity discount with
 * GetAmountDiscountFactor. GetPrice takes the heaviest price factor and lets its join option
 * decide whether discounts may follow. It then adds discounts in weight order while the join rules
 * allow. Neighbouring factors of equal weight stop the calculation with a price or discount
 * conflict flag instead of a choice. PriceLoanPromotion factors are left out of both the price and
 * the discount choice.
 */
using System.Collections.Generic;
using System.Linq;
using Sage.PL.Handel.BusinessLayer.Entities;
using Sage.PL.Handel.Interfaces.DTO.Pricings;
using Sage.PL.Handel.Interfaces.Metadata.Repositories;
using Sage.PL.Handel.Interfaces.Repositories.Pricing;
using Sage.PL.Handel.Interfaces.Repositories.WorkParameters;
using Sage.PL.Handel.Interfaces.Services.Pricing;

namespace Sage.PL.Forte.Handel.Pricing.Module.Services
{
    public class PriceService : IPriceService, IDiscountService
    {
		/// <summary>
		/// IPriceRepository
		/// </summary>
        private readonly IPriceRepository priceRepository;

		/// <summary>
		/// IWorkParametersRepository
		/// </summary>
		private readonly IWorkParametersRepository parametersRepository;

        /// <summary>
        /// Used only by HasProductQuantityDiscount, to look up the product's kind.
        /// </summary>
        private readonly IProductRepository productRepository;

        public PriceService(IPriceRepository priceRepository, IWorkParametersRepository parametersRepository,
            IProductRepository productRepository)
        {
            this.priceRepository = priceRepository;
            this.parametersRepository = parametersRepository;
            this.productRepository = productRepository;
        }

        /// <summary>
        /// The result is filled in stages: quantity discount, then price, then summed discounts.
        /// Every early return hands back what was set so far, and three of the four early returns
        /// set a flag saying why they stopped.
        /// </summary>
        public PriceCalculationResult GetPrice(PriceCalculationParameters parameters)
        {
            PriceCalculationResult result = new PriceCalculationResult();
            List<PriceCalculationFactor> calculationFactors = GetCalculationFactors(parameters);
            // The PriceFactorPriority work parameter may be missing; the null-conditional access
            // then makes the comparison false, and no factor is removed.
            WorkParameter workParameter = parametersRepository.GetParameterById((int)WorkParameterId.PriceFactorPriority);
            if (workParameter?.NumericValue == 2)
            {
                // When the value is 2, two conditions are checked: some factor has PriceListId
                // above 0, and another is a ProductRelation factor. If both hold, every
                // ProductListRelation factor is dropped before anything is weighed.
                if (calculationFactors.Any(p => p.PriceListId > 0) && calculationFactors.Any(p => p.Type == (int)PriceFactorType.ProductRelation))
                {
                    calculationFactors.RemoveAll(p => p.Type == (int)PriceFactorType.ProductListRelation);
                }
            }

            // The quantity discount is the heaviest AmountDiscount factor, and it is read before
            // the price loop because that loop may return early; the summing loop leaves it out.
            PriceCalculationFactor amountDiscountFactor = GetAmountDiscountFactor(calculationFactors);
            if (amountDiscountFactor != null)
            {
                // For a price-type quantity discount, the factor's Price and Currency go to their
                // own result fields. Otherwise its Price is a discount value that seeds
                // result.Discount, which the discount loop below adds to.
                if (amountDiscountFactor.IsPrice)
	            {
                    result.AmountDiscountPrice = amountDiscountFactor.Price;
                    result.AmountDiscountCurrency = amountDiscountFactor.Currency;
	            }
                else
	            {
                    result.Discount = amountDiscountFactor.Price;
	            }
            }
            PriceCalculationFactor maxPriceFactor = null;
            PriceCalculationFactor priceFactor = null;
            PriceCalculationFactor joinFactor = null;
            // Factors are sorted heaviest first, so this loop sees price factors only until the
            // first discount factor ends it. A price factor weighted below any discount is never
            // considered here.
            foreach (PriceCalculationFactor calculationFactor in calculationFactors)
            {
                if (!calculationFactor.IsPrice)
                {
                    break;
                }
                
                if (calculationFactor.Type != (int)PriceFactorType.PriceLoanPromotion)
                {
                    if (maxPriceFactor != null)
                    {
                        // The list is sorted descending, so this is true only when the second
                        // price factor weighs the same as the first. The result then carries
                        // PriceConflict and any quantity discount already set. Example: weights 10
                        // and 10 conflict, while weights 10 and 7 pick the 10.
                        if (maxPriceFactor.GetWeight() <= calculationFactor.GetWeight())
                        {
                            result.PriceConflict = true;
                            return result;
                        }

                        priceFactor = maxPriceFactor;
                        break;
                    }

                    maxPriceFactor = calculationFactor;
                }
            }
            // A single non-promotion price factor leaves the loop without reaching the break, so
            // it is taken here.
            if (maxPriceFactor != null && priceFactor == null)
            {
                priceFactor = maxPriceFactor;
            }

            if (priceFactor != null)
            {
                result.Price = priceFactor.Price;
                result.Currency = priceFactor.Currency;

                // A price that joins with nothing sets RemoveUsersDiscount and skips the discount
                // loop; a quantity discount set above stays in the result.
                if (priceFactor.JoinOption == (int)FactorJoinType.None)
                {
                    result.RemoveUsersDiscount = true;
                    return result;
                }

                // Otherwise the price factor becomes the first join factor, whose JoinOption
                // limits which of the discounts below may be added.
                joinFactor = priceFactor;
            }

            //iterujemy od najwyższego priorytetu, sumujemy rabat
            maxPriceFactor = null;
            // maxPriceFactor now holds the pending discount. Each pending discount is added only
            // once the next factor shows it is not tied, so every decision lags one factor behind,
            // and the last pending factor is handled after the loop. The quantity discount factor
            // is excluded because it was already applied.
            foreach (PriceCalculationFactor calculationFactor in calculationFactors.Where(f => !f.IsPrice && f != amountDiscountFactor).OrderByDescending(f => f.GetWeight()))
            {
                if (calculationFactor.Type != (int)PriceFactorType.PriceLoanPromotion)
                {
                    if (maxPriceFactor != null)
                    {
                        // A tie between the pending and the current discount sets DiscountConflict
                        // and returns, keeping any discount summed before it.
                        if (maxPriceFactor.GetWeight() <= calculationFactor.GetWeight())
                        {
                            result.DiscountConflict = true;
                            return result;
                        }
                        else
                        {
                            #region warunki sumowania
                            // A pending factor with a PriceListId is skipped in two cases: the
                            // join factor forbids joining with discounts, or the join factor joins
                            // by priority and the pending Priority exceeds its MinJoinPriority.
                            // Example: with MinJoinPriority 3, a price-list discount of Priority 5
                            // is skipped, while one of Priority 2 is added.
                            if (joinFactor != null)
                            {
                                if (joinFactor.JoinOption == (int)FactorJoinType.NotJoinWithDiscounts)
                                {
                                    if (maxPriceFactor.PriceListId != null)
                                    {
                                        maxPriceFactor = calculationFactor; continue; //nie dodaj poniżej i zacznij od nowa w foreach
                                    }
                                }
                                if (joinFactor.JoinOption == (int)FactorJoinType.JoinWithDiscountByPriority)
                                {
                                    if (maxPriceFactor.PriceListId != null && maxPriceFactor.Priority > joinFactor.MinJoinPriority)
                                    {
                                        maxPriceFactor = calculationFactor; continue; //nie dodaj poniżej i zacznij od nowa w foreach
                                    }
                                }
                            }
                            #endregion
                            result.Discount += maxPriceFactor.Price;
                            // A pending discount whose own JoinOption is None is still added, but
                            // it ends the calculation, so the current factor and every lighter one
                            // are left out.
                            if (maxPriceFactor.JoinOption == (int)FactorJoinType.None)
                            {
                                return result;
                            }
                            else
                            {
                                // The added discount replaces the join factor in two cases: its
                                // JoinOption has the smaller numeric value, or both join by
                                // priority and its MinJoinPriority is lower. With no join factor
                                // yet, the added discount simply becomes it.
                                if (joinFactor != null)
                                {
                                    if (maxPriceFactor.JoinOption < joinFactor.JoinOption)
                                    {
                                        joinFactor = maxPriceFactor;
                                    }
                                    else if (maxPriceFactor.JoinOption == (int)FactorJoinType.JoinWithDiscountByPriority
                                        && joinFactor.JoinOption == (int)FactorJoinType.JoinWithDiscountByPriority
                                        && maxPriceFactor.MinJoinPriority < joinFactor.MinJoinPriority)
                                    {
                                        joinFactor = maxPriceFactor;
                                    }
                                }
                                else
                                {
                                    joinFactor = maxPriceFactor;
                                }
                            }
                        }
                    }

                    // The current factor becomes pending and is judged on the next pass or after
                    // the loop.
                    maxPriceFactor = calculationFactor;
                }
            }
            // The last pending discount gets the same PriceListId tests against the join factor as
            // inside the loop. Its own JoinOption no longer matters, since nothing follows it.
            if (maxPriceFactor != null)
            {
                bool applyFactor = true;
                if (joinFactor != null)
                {
                    if (joinFactor.JoinOption == (int)FactorJoinType.NotJoinWithDiscounts)
                    {
                        if (maxPriceFactor.PriceListId != null)
                        {
                            applyFactor = false;
                        }
                    }
                    if (joinFactor.JoinOption == (int)FactorJoinType.JoinWithDiscountByPriority)
                    {
                        if (maxPriceFactor.PriceListId != null && maxPriceFactor.Priority > joinFactor.MinJoinPriority)
                        {
                            applyFactor = false;
                        }
                    }
                }
            if(applyFactor)
                result.Discount += maxPriceFactor.Price;
            }

            return result;
        }

        /// <summary>
        /// Returns false for an unknown product. Otherwise it fetches the factors for that product,
        /// its kind and the given date, and reports whether an AmountDiscount factor is among them.
        /// </summary>
        public bool HasProductQuantityDiscount(int productId, System.DateTime operationDate)
        {
            Sage.PL.Handel.BusinessLayer.Metadata.Entities.Products.Product product = productRepository.GetProduct(productId);
            if (product == null)
            {
                return false;
            }
            // Only ProductId, ProductKindId, Amount and Date are set, and Amount is
            // decimal.MaxValue rather than a real quantity.
            PriceCalculationParameters calcParams = new PriceCalculationParameters()
            {
                ProductId = productId,
                ProductKindId = product.KindId,
                Amount = decimal.MaxValue,
                Date = operationDate,
            };

            List<PriceCalculationFactor> calculationFactors = GetCalculationFactors(calcParams);

           
            return GetAmountDiscountFactor(calculationFactors) != null;
        }

        /// <summary>
        /// GetAmountDiscountFactor relies on this descending GetWeight order to take the heaviest
        /// match, and GetPrice's price loop relies on it to stop at the first discount.
        /// OrderByDescending is stable, so equal weights keep the repository's order.
        /// </summary>
        private List<PriceCalculationFactor> GetCalculationFactors(PriceCalculationParameters parameters)
        {
            return priceRepository.GetPriceCalculationFactors(parameters)
                .OrderByDescending(f => f.GetWeight()).ToList();
        }

        /// <summary>
        /// Returns null when no AmountDiscount factor exists. When several exist, it returns the
        /// first in the list, which after sorting is the heaviest.
        /// </summary>
        private PriceCalculationFactor GetAmountDiscountFactor(List<PriceCalculationFactor> allFactors)
        {
            return allFactors.Where(f => f.Type == (int)PriceFactorType.AmountDiscount).FirstOrDefault();
        }
    }
}
