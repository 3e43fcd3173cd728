/*
 * Document state record in which every member is a string except the nullable tpstid, so values
 * such as colour or is_hid arrive as raw text with no conversion.
 */
namespace Sage.PL.SODImport.DTO
{
    public class SODDocumentStateDTO
    {
        public int? tpstid { get; set; }
        public string dscrpt { get; set; }
        public string state_ { get; set; }
        public string status { get; set; }
        public string clsnam { get; set; }
        public string colour { get; set; }
        public string prior_ { get; set; }
        public string is_hid { get; set; }
        public string tpguid { get; set; }
        public string dctpnm { get; set; }
        public string dctptp { get; set; }
    }
}
