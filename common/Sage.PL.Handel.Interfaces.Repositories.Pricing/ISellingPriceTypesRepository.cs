using Sage.PL.Handel.BusinessLayer.Entities.Pricing;

namespace Sage.PL.Handel.Interfaces.Repositories.Pricing
{
    /// <summary>
    /// The company's selling price types.
    /// </summary>
    public interface ISellingPriceTypesRepository
    {
        SellingPriceType GetById(int id);

        /// <summary>The active selling price types, in their order.</summary>
        System.Collections.Generic.List<SellingPriceType> GetActiveSelingPriceTypes();
    }
}
