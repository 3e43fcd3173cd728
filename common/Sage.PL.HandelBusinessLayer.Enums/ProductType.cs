namespace Sage.PL.HandelBusinessLayer.Enums
{
    /// <summary>Kind of a product (goods, service, set, ...).</summary>
    public enum ProductType
    {
        Goods = 0,
        Article = Goods,
        Service = 1,
        GS = Service,
        Kit = 2,
        Set = 3,
        ProductsSetWithPrice = 4,
        ProductSetWithoutPrice = 5,
        MarginService = 6,
        Assembly = 7
    }
}
