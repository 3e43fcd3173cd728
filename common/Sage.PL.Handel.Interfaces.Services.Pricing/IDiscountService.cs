using System;

namespace Sage.PL.Handel.Interfaces.Services.Pricing
{
    /// <summary>
    /// Answers questions about the discounts of products.
    /// </summary>
    public interface IDiscountService
    {
        /// <summary>Whether the product has a quantity discount on the date.</summary>
        bool HasProductQuantityDiscount(int productId, DateTime operationDate);
    }
}
