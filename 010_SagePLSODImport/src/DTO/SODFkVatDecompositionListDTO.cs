/*
 * Element type of fk_vat_decomposition_list on SODVatNoteDetailDTO, with every amount a decimal?,
 * so a missing amount is null and distinct from 0.
 */
namespace Sage.PL.SODImport.DTO
{
    public class SODFkVatDecompositionListDTO
    {
        public int? vrdlid { get; set; }
        public int? vat_id { get; set; }
        public string vatnam { get; set; }
        public decimal? vatval { get; set; }
        public string vatsmb { get; set; }
        public decimal? netto_ { get; set; }
        public decimal? vat___ { get; set; }
        public decimal? brutto { get; set; }
        /// <summary>
        /// Nothing in the class relates nettop, vat__p and bruttp to netto_, vat___ and brutto or
        /// checks any sum.
        /// </summary>
        public decimal? nettop { get; set; }
        public decimal? vat__p { get; set; }
        public decimal? bruttp { get; set; }
    }
}
