/*
 * Element type of the jpk_procedures list on SODVatNoteDetailDTO.
 */
namespace Sage.PL.SODImport.DTO
{
    public class SODJpkProceduresDTO
    {
        public int? jpkpid { get; set; }
        public string code__ { get; set; }
        public string dscrpt { get; set; }
    }
}
