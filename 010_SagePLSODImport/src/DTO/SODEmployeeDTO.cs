/*
 * Data holder for employee on SODVatNoteDetailDTO, reusing SODFeaturesDTO for its features list as
 * contacts do.
 */
using System.Collections.Generic;

namespace Sage.PL.SODImport.DTO
{
    public class SODEmployeeDTO
    {
        public int? usr_id { get; set; }
        public string firnam { get; set; }
        public string lasnam { get; set; }
        public string usrsym { get; set; }
        public List<SODFeaturesDTO> features { get; set; }
    }
}
