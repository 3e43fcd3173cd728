namespace Sage.PL.Handel.Interfaces.DTO.VAT
{
    /// <summary>
    /// VAT of one rate group (or one line), in the document currency and in PLN.
    /// </summary>
    public class VatCalculationResultPosition
    {
        public int VatRateId { get; set; }
        public decimal ValueNet { get; set; }
        public decimal ValueGross { get; set; }
        public decimal ValueVat { get; set; }
        public decimal ValueNetPL { get; set; }
        public decimal ValueGrossPL { get; set; }
    }
}
