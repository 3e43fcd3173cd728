/*
 * Element type of the vatnote_costs list on SODVatNoteDetailDTO, holding only auto-properties.
 * Referenced items arrive flattened as an id next to their text fields, for example rk__id with
 * rk_sym and rk_dsc, mpk_id with mpksym, mpkdsc and mpkds2, and vtrgid with vtrgsm, vtrgnm and
 * vtrgds; every id is int? and may be null.
 */
namespace Sage.PL.SODImport.DTO
{
    public class SODVatNoteCostDTO
    {
        public int? vtcoid { get; set; }
        public decimal? amount { get; set; }
        public string remark { get; set; }
        /// <summary>
        /// adddat and taxdat are strings here, unlike the DateTime? properties on
        /// SODVatNoteDetailDTO.
        /// </summary>
        public string adddat { get; set; }
        public string taxdat { get; set; }
        public bool? isneto { get; set; }
        public string accnum { get; set; }
        public int? projid { get; set; }
        public string projsm { get; set; }
        public string projnm { get; set; }
        public string projds { get; set; }
        public string vatnam { get; set; }
        /// <summary>
        /// vatval is a string here but decimal? on SODVatRegisterDTO and
        /// SODFkVatDecompositionListDTO, so it must be parsed before being compared with those.
        /// </summary>
        public string vatval { get; set; }
        public int? rk__id { get; set; }
        public string rk_sym { get; set; }
        public string rk_dsc { get; set; }
        public int? mpk_id { get; set; }
        public string mpksym { get; set; }
        public string mpkdsc { get; set; }
        public string mpkds2 { get; set; }
        /// <summary>
        /// Five groups share one four-field pattern, anlid_, anlsym, anldsc and anlnm_, then the
        /// same with suffixes 1 to 4; being fixed properties and not a list, code reading them must
        /// visit each group by name.
        /// </summary>
        public int? anlid_ { get; set; }
        public string anlsym { get; set; }
        public string anldsc { get; set; }
        public string anlnm_ { get; set; }
        public int? anlid1 { get; set; }
        public string anlsy1 { get; set; }
        public string anlds1 { get; set; }
        public string anlnm1 { get; set; }
        public int? anlid2 { get; set; }
        public string anlsy2 { get; set; }
        public string anlds2 { get; set; }
        public string anlnm2 { get; set; }
        public int? anlid3 { get; set; }
        public string anlsy3 { get; set; }
        public string anlds3 { get; set; }
        public string anlnm3 { get; set; }
        public int? anlid4 { get; set; }
        public string anlsy4 { get; set; }
        public string anlds4 { get; set; }
        public string anlnm4 { get; set; }
        public int? vtrgid { get; set; }
        public int? coi_id { get; set; }
        public int? vatdid { get; set; }
        public string vtrgsm { get; set; }
        public string vtrgnm { get; set; }
        public string vtrgds { get; set; }
        public string type__ { get; set; }
        public string coidsc { get; set; }
        public string coismb { get; set; }
        public string vtddsc { get; set; }
        public string vtdsmb { get; set; }
        public string vtdval { get; set; }
        public int? posnum { get; set; }
    }
}
