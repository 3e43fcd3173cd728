/*
 * Element type of the attachments list in SODVatNoteDetailDTO; it has no behavior, and its ids and
 * flags are all nullable.
 */
namespace Sage.PL.SODImport.DTO
{
    public class SODAttachmentDTO
    {
        public int? fileid { get; set; }
        public string filenm { get; set; }
        public string mimetp { get; set; }
        public int? size__ { get; set; }
        /// <summary>
        /// adddat is a plain string here, whereas SODVatNoteDetailDTO declares its own adddat as
        /// DateTime?.
        /// </summary>
        public string adddat { get; set; }
        public int? adorid { get; set; }
        public int? adduid { get; set; }
        public bool? rdonly { get; set; }
        public bool? is_enc { get; set; }
        public bool? issign { get; set; }
        public bool? is_del { get; set; }
        public string lmdate { get; set; }
        public int? lm_uid { get; set; }
        public string idxdat { get; set; }
        public bool? ishidd { get; set; }
        public bool? issyst { get; set; }
        public bool? is_ver { get; set; }
        public bool? iscont { get; set; }
    }
}
