/*
 * Summary of a VAT note as a flat set of nullable scalars plus nested objects for process state,
 * seller, accountant document type, corrected document, exchange rate and organisation unit. The
 * amounts netto_, vat___, amount and payed_ are double?, unlike the decimal? amounts in
 * SODDocumentDTO, so moving values between the two needs an explicit cast. Dates are DateTime?,
 * except adddat, which is kept as a string.
 */
using System;

namespace Sage.PL.SODImport.DTO
{
    public class SODVatNoteShortDTO
    {
        public int? doc_id { get; set; }
        public string adddat { get; set; }
        public string number { get; set; }
        public string dscrpt { get; set; }
        public string fixinf { get; set; }
        public int? rel_to { get; set; }
        public bool? is_exp { get; set; }
        public string ex_sym { get; set; }
        public int? tpstid { get; set; }
        public string c_nmtx { get; set; }
        public SODTypeOfProcessStateDTO type_of_process_state { get; set; }
        public DateTime? crtdat { get; set; }
        public DateTime? seldat { get; set; }
        public DateTime? in_dat { get; set; }
        public double? netto_ { get; set; }
        public double? vat___ { get; set; }
        public double? amount { get; set; }
        public string cursmb { get; set; }
        public DateTime? paytrm { get; set; }
        public DateTime? paydat { get; set; }
        public double? payed_ { get; set; }
        public string bkacnr { get; set; }
        /// <summary>
        /// iscorc and corrected_document are independent members; either may be null regardless of
        /// the other.
        /// </summary>
        public bool? iscorc { get; set; }
        public bool? splpay { get; set; }
        public bool? whilst { get; set; }
        public DateTime? posdat { get; set; }
        public bool? copyca { get; set; }
        public bool? ownres { get; set; }
        public string relnmb { get; set; }
        public SODContactDTO seller { get; set; }
        public SODTypeOfAccountantDocumentDTO type_of_accountant_document { get; set; }
        public string form__ { get; set; }
        public string code__ { get; set; }
        public string rk_sym { get; set; }
        public string evdnum { get; set; }
        public SODCorrectedDocumentDTO corrected_document { get; set; }
        public SODExchangeRateDTO exchange_rate { get; set; }
        public SODOrganizationUnitDTO organization_unit { get; set; }
    }
}
