/*
 * Data holder for exchange_rate on SODVatNoteDetailDTO; every property except cretid is a string,
 * so no value here is converted to a number or date.
 */
namespace Sage.PL.SODImport.DTO
{
    public class SODExchangeRateDTO
    {
        public int? cretid { get; set; }
        public string cursmb { get; set; }
        public string crbupr { get; set; }
        public string crslpr { get; set; }
        public string cr_avg { get; set; }
        public string crconv { get; set; }
        public string crdate { get; set; }
        public string tabnum { get; set; }
    }
}
