/*
 * Data holder for corrected_document on SODVatNoteDetailDTO; seldat stays a string here.
 */
namespace Sage.PL.SODImport.DTO
{
    public class SODCorrectedDocumentDTO
    {
        public int? doc_id { get; set; }
        public string number { get; set; }
        public string seldat { get; set; }
    }
}
