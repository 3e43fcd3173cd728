namespace Sage.PL.HandelBusinessLayer.Enums
{
    /// <summary>Kind of a VAT rate; only <see cref="Normal"/> carries a percentage.</summary>
    public enum VatRateType : short
    {
        Normal = 0,
        Zero = 1,
        ZeroPromotion = 2,
        Exempt = 3,
        Free = 4,
        NP = 5
    }
}
