/*
 * Connection settings. UrlDomain has a default value, while the tenant, API credentials and the
 * two flags start as null or false.
 */
namespace Sage.PL.SODImport.Model
{
    public class Settings
    {
        public string UrlDomain { get; set; } = "docflow.example";
        public string TenantID { get; set; }
        public string ApiUsername { get; set; }
        public string ApiPassword { get; set; }
        public bool AutoPrepare { get; set; }
        public bool DecreeDisabled { get; set; }
    }
}
