namespace Sage.PL.Handel.BusinessLayer.Entities.Products
{
    /// <summary>
    /// Whether the price of a product may be changed on a document.
    /// </summary>
    public interface IProductPriceEditPermissionsInfo
    {
        /// <summary>Non-zero when the price may be negotiated.</summary>
        short IsPriceNegotiable { get; }
    }
}
