/*
 * Type record with a non-nullable dctpid, so an absent value reads as 0, alongside nullable flags.
 */
namespace Sage.PL.SODImport.DTO
{
    public class SODTypeDTO
    {
        public int dctpid { get; set; }
        public string dctptp { get; set; }
        public string tdguid { get; set; }
        public bool? fk_tab { get; set; }
        public bool? is_del { get; set; }
        public bool? is_off { get; set; }
    }
}
