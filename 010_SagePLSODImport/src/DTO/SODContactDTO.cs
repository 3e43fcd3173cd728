/*
 * Data holder used three times on SODVatNoteDetailDTO, for seller, buyer and recipient, nesting an
 * SODAddressDTO and a list of SODFeaturesDTO, either of which can be null.
 */
using System.Collections.Generic;

namespace Sage.PL.SODImport.DTO
{
    public class SODContactDTO
    {
        public int? contid { get; set; }
        public string name_1 { get; set; }
        public string name_2 { get; set; }
        public string symbol { get; set; }
        public string nip___ { get; set; }
        public bool? isclun { get; set; }
        public bool? client_id { get; set; }
        public bool? localization_id { get; set; }
        public SODAddressDTO address { get; set; }
        public List<SODFeaturesDTO> features { get; set; }
    }
}
