namespace Sage.PL.Handel.BusinessLayer.Enums
{
    /// <summary>Order in which a product's deliveries are used up.</summary>
    public enum ProductSaleMethod
    {
        FIFO = 0,
        LIFO = 1
    }
}
