/*
 * Document type record. accdid is a plain int while the other value-type members are nullable, and
 * type_of_document nests a SODTypeDTO with its own dctpid.
 */
namespace Sage.PL.SODImport.DTO
{
    public class SODDocumentTypeDTO
    {
        public int accdid { get; set; }
        public string code__ { get; set; }
        public int? dctpid { get; set; }
        public bool? defacd { get; set; }
        public string dscrpt { get; set; }
        public bool? hidden { get; set; }
        public bool? is_del { get; set; }
        public bool? isneto { get; set; }
        public SODTypeDTO type_of_document { get; set; }
    }
}
