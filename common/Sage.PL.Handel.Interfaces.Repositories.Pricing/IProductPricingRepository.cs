using System.Collections.Generic;
using Sage.PL.Common.Application;
using Sage.PL.Handel.BusinessLayer.Entities.Pricing;
using Sage.PL.Handel.Interfaces.DTO.DbLocks;
using Sage.PL.Handel.Interfaces.Enums.DbLocks;

namespace Sage.PL.Handel.Interfaces.Repositories.Pricing
{
    /// <summary>
    /// The base and selling prices of products, their VAT rate, and the edit locks on them.
    /// </summary>
    public interface IProductPricingRepository
    {
        /// <summary>The prices of the products, each with one selling price per active selling price type.</summary>
        List<ProductPricingInfo> GetProductPricingInfos(List<int> productIds);

        void SaveBasePrice(BasePrice basePrice);

        void SaveSellingPrice(SellingPrice sellingPrice);

        void SetProductVatRate(int productId, int vatRateId);

        /// <summary>Locks the product for editing; null when another user holds it.</summary>
        IAppLock GetProductLock(WorkingContext workingContext, int productId, LockModes lockMode);

        void ReleaseProductLocks(WorkingContext workingContext, List<IAppLock> locks);
    }
}
