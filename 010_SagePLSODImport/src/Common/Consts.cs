/*
 * Shared constants: the module's display name, the purchase import title, two error messages and
 * the integer SOD_SENDER_ID.
 */
namespace Sage.PL.SODImport.Common
{
    public static class Consts
    {
        public const string MODULE_NAME = "Import dokumentów z SOD";

        public const string IMPORT_PURCHASE_TITLE = "Import dokumentów zakupu";

        public const string SOD_API_AUTH_ERROR = "Błąd autoryzacji w API SOD. Sprawdź ustawienia połączenia w konfiguracji.";

        public const int SOD_SENDER_ID = -763;

        public const string SOD_ERROR_MISSING_CONFIG = "config file missing!";
    }
}
