/*
 * Element type of the vat_register list on SODVatNoteDetailDTO; prddat is a string, and the
 * amounts form two triples, netto_, brutto, amtvat and plnntt, plnbrt, plnvat, all decimal? and
 * not checked against each other here.
 */
namespace Sage.PL.SODImport.DTO
{
    public class SODVatRegisterDTO
    {
        public int? entrid { get; set; }
        public string regsmb { get; set; }
        public string regnam { get; set; }
        public string prddat { get; set; }
        public string vatnam { get; set; }
        public decimal? netto_ { get; set; }
        public decimal? brutto { get; set; }
        public decimal? amtvat { get; set; }
        public decimal? plnntt { get; set; }
        public decimal? plnbrt { get; set; }
        public decimal? plnvat { get; set; }
        public string cursmb { get; set; }
        public int? vat_id { get; set; }
        public decimal? vatval { get; set; }
        public string vatsmb { get; set; }
    }
}
