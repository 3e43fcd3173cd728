/*
 * Document data with nullable dates and decimal amounts, so absent values stay null rather than
 * becoming a default date or zero. Contact and Address hold nested objects.
 */
using System;

namespace Sage.PL.SODImport.DTO
{
    public class SODDocumentDTO
    {
        public int doc_id { get; set; }
        public string number { get; set; }
        public string dscrpt { get; set; }
        public DateTime? seldat { get; set; }
        public DateTime? crtdat { get; set; }
        public DateTime? in_dat { get; set; }
        public DateTime? paytrm { get; set; }
        public decimal? netto_ { get; set; }
        public decimal? vat___ { get; set; }
        public decimal? amount { get; set; }
        public SODContactDTO Contact { get; set; }
        public SODAddressDTO Address { get; set; }
    }
}
