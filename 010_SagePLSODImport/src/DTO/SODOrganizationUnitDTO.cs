/*
 * Data holder used both for organization_unit on SODVatNoteDetailDTO and as the item type
 * ISODApiService.GetAccountingUnits returns; contid, name_1, name_2, symbol and nip___ repeat
 * names found on SODContactDTO.
 */
namespace Sage.PL.SODImport.DTO
{
    public class SODOrganizationUnitDTO
    {
        public int? orunid { get; set; }
        public string orunsm { get; set; }
        public string ndenam { get; set; }
        public string ndedsc { get; set; }
        public int? ent_id { get; set; }
        public int? prior_ { get; set; }
        public int? contid { get; set; }
        public string name_1 { get; set; }
        public string name_2 { get; set; }
        public string symbol { get; set; }
        public string nip___ { get; set; }
    }
}
