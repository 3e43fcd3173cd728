/*
 * Holds a format version string; the getter returns the backing field, which is initialised to
 * 1.06.
 */
namespace Sage.PL.SODImport.DTO
{
    public class EFaktura
    {
        private string _wersja = "1.06";
        public string Wersja
        {
            get { return _wersja; }
            set { value = _wersja; }
        }
    }
}
