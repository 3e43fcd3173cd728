/*
 * Contract for reading and saving a Settings object and named TypeSettings entries; name defaults
 * to null, and writes report success as bool.
 */
using Sage.PL.SODImport.Model;

namespace Sage.PL.SODImport.Services
{
    public interface ISettingsService
    {
        Settings ReadSettings();
        bool SaveSettings(Settings settings);
        TypeSettings ReadTypeSettings(string name = null);
        bool SaveTypeSettings(TypeSettings type, string name = null);
        bool RemoveSettings(string name);
        bool ExistsSettings(string name);
    }
}
