using System.Collections.Generic;
using Sage.PL.Handel.Interfaces.DTO.Pricings;

namespace Sage.PL.Handel.Interfaces.Repositories.Pricing
{
    /// <summary>
    /// The prices and discounts stored for products, contractors and price lists.
    /// </summary>
    public interface IPriceRepository
    {
        /// <summary>The factors that apply to the parameters, in any order.</summary>
        IEnumerable<PriceCalculationFactor> GetPriceCalculationFactors(PriceCalculationParameters parameters);
    }
}
