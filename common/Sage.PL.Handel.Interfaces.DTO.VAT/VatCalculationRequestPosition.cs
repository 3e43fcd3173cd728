namespace Sage.PL.Handel.Interfaces.DTO.VAT
{
    /// <summary>
    /// One line value (net or gross, as the request says) under a VAT rate.
    /// </summary>
    public class VatCalculationRequestPosition
    {
        public int VatRateId { get; set; }
        public decimal Value { get; set; }
    }
}
