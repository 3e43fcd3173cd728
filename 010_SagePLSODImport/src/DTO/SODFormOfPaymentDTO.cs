/*
 * Data holder for form_of_payment on SODVatNoteDetailDTO, which also carries its own string
 * form__; nothing here keeps the two consistent.
 */
namespace Sage.PL.SODImport.DTO
{
    public class SODFormOfPaymentDTO
    {
        public int? fop_id { get; set; }
        public string form__ { get; set; }
        public string type__ { get; set; }
        public string dscrpt { get; set; }
        public int? dayint { get; set; }
        public int? ent_id { get; set; }
        public bool? is_del { get; set; }
        public int? prior_ { get; set; }
        public string fpguid { get; set; }
    }
}
