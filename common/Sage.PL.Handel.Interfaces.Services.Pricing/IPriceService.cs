using Sage.PL.Handel.Interfaces.DTO.Pricings;

namespace Sage.PL.Handel.Interfaces.Services.Pricing
{
    /// <summary>
    /// Finds the price of a product for a document line.
    /// </summary>
    public interface IPriceService
    {
        PriceCalculationResult GetPrice(PriceCalculationParameters parameters);
    }
}
