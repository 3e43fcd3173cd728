using System.IO;
using Sage.PL.Common.Interfaces.Enums;

namespace Sage.PL.Common.Interfaces
{
    /// <summary>
    /// Stored settings (such as a view's grid layout), kept under a name at a level.
    /// </summary>
    public interface ISettingsService
    {
        /// <summary>Whether settings are stored under the name.</summary>
        bool IsExist(SettingsLevel level, string name);

        /// <summary>Reads the settings stored under the name; null when there are none.</summary>
        void ReadSettings(SettingsLevel level, string name, out MemoryStream stream);
    }
}
