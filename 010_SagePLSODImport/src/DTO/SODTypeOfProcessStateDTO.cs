/*
 * Data holder for type_of_process_state on SODVatNoteDetailDTO; its tpstid is int?, while the
 * same-named field on SODVatNoteDetailDTO is a string.
 */
namespace Sage.PL.SODImport.DTO
{    
    public class SODTypeOfProcessStateDTO
    {
        public int? tpstid { get; set; }
        public string dscrpt { get; set; }
        public string state_ { get; set; }
        public string status { get; set; }
        public string clsnam { get; set; }
        public string colour { get; set; }
        /// <summary>
        /// prior_ is a string here, unlike the int? prior_ on SODFormOfPaymentDTO,
        /// SODOrganizationUnitDTO, SODTypeOfAccountantDocumentDTO and SODDecreeDTO.
        /// </summary>
        public string prior_ { get; set; }
        public bool? is_hid { get; set; }
        public string tpguid { get; set; }
    }
}
