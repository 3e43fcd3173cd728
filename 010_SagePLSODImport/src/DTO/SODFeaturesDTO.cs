/*
 * Element type of the features lists on SODContactDTO, SODEmployeeDTO and SODVatNoteDetailDTO;
 * value_ is a string.
 */
namespace Sage.PL.SODImport.DTO
{
    public class SODFeaturesDTO
    {
        public int? featid { get; set; }
        public string ft_nam { get; set; }
        public string ftsmbo { get; set; }
        public string value_ { get; set; }
    }
}
