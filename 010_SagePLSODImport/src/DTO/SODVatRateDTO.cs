/*
 * VAT rate record with a non-nullable vat_id, a decimal vatval and a calc__ string.
 */
namespace Sage.PL.SODImport.DTO
{
    public class SODVatRateDTO
    {
        public int vat_id { get; set; }
        public decimal vatval { get; set; }
        public string calc__ { get; set; }
    }
}
