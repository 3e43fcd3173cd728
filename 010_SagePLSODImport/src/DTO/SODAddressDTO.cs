/*
 * Plain data holder nested as address in SODContactDTO; every property name has exactly six
 * characters, padded with underscores, and numbers and flags are nullable, so an absent value
 * stays null rather than 0 or false.
 */
namespace Sage.PL.SODImport.DTO
{
    public class SODAddressDTO
    {
        public int? addrid { get; set; }
        public string city__ { get; set; }
        public string code__ { get; set; }
        public string street { get; set; }
        public string bldnum { get; set; }
        public string fltnum { get; set; }
        public string woj___ { get; set; }
        public string powiat { get; set; }
        public string post__ { get; set; }
        public string countr { get; set; }
        public string gmina_ { get; set; }
        public bool? is_del { get; set; }
        public string adddsc { get; set; }
        public int? ctryid { get; set; }
        public string ctrnam { get; set; }
        public string ctrfnm { get; set; }
        public string isoa2c { get; set; }
        public string isoa3c { get; set; }
        public string cursmb { get; set; }
    }
}
