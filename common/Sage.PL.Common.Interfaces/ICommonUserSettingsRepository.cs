using Sage.PL.Common.Interfaces.Entities;

namespace Sage.PL.Common.Interfaces
{
    /// <summary>Writes rows of the settings table Common.UserSettings.</summary>
    public interface ICommonUserSettingsRepository
    {
        /// <summary>Inserts the setting, or replaces the value of the row with the same app, key and name.</summary>
        bool SaveSetting(CommonUserSetting setting);
    }
}
