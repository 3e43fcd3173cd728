/*
 * Element type of both basic_accounting and parallel_accounting in SODVatNoteDetailDTO; amounts
 * are decimal?, keeping exact values and allowing null.
 */
namespace Sage.PL.SODImport.DTO
{
    public class SODDecreeDTO
    {
        public string side__ { get; set; }
        public string acount { get; set; }
        public decimal? value_ { get; set; }
        public decimal? cvalue { get; set; }
        public string number { get; set; }
        public string dscrpt { get; set; }
        public int? posit_ { get; set; }
        public int? prior_ { get; set; }
        public bool? parall { get; set; }
    }
}
