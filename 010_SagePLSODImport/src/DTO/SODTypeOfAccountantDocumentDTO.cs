/*
 * Data holder for type_of_accountant_document on SODVatNoteDetailDTO, made only of nullable ids,
 * flags and strings, with no behavior.
 */
namespace Sage.PL.SODImport.DTO
{
    public class SODTypeOfAccountantDocumentDTO
    {
        public int? accdid { get; set; }
        public string code__ { get; set; }
        public string dscrpt { get; set; }
        public string dscrp2 { get; set; }
        public string dscrp3 { get; set; }
        public string dscrp4 { get; set; }
        public int? acorid { get; set; }
        public int? ent_id { get; set; }
        public int? adduid { get; set; }
        /// <summary>
        /// Flags such as is_del, hidden, defacd and isprfm are bool?, so a missing flag reads as
        /// null and any default must be chosen by the code that reads it.
        /// </summary>
        public bool? is_del { get; set; }
        public int? prior_ { get; set; }
        public bool? isneto { get; set; }
        public string pdtfld { get; set; }
        public string vdtfld { get; set; }
        public bool? isvtrg { get; set; }
        public int? dctpid { get; set; }
        public bool? defacd { get; set; }
        public bool? hidden { get; set; }
        public string colour { get; set; }
        public int? vtrgid { get; set; }
        public int? vtrgin { get; set; }
        public bool? isprfm { get; set; }
    }
}
