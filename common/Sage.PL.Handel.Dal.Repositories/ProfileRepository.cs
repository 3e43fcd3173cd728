/*
 * Reads and writes per-user profile strings in Common.UserSettings under App "Profile", with the
 * section as SettingKey and the key as SettingName. Reads query the table directly, while writes
 * go through ICommonLayoutSettingsService. Both use the current user's id, or 0 when there is no
 * current user.
 */
using System.Linq;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Interfaces.Entities;
using Sage.PL.Handel.Interfaces.Repositories;
using Sage.PL.Users.Interfaces.Services;
using Lorvomex.Common.DAL;
using System.Data.SqlClient;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>The user's profile strings, kept in Common.UserSettings (App "Profile", key = section, name = key).</summary>
    public class ProfileRepository : IProfileRepository
    {
        private const string App = "Profile";
        private readonly ILoginService loginService;
        private readonly ICommonLayoutSettingsService settingsService;

        public ProfileRepository(ILoginService loginService, ICommonLayoutSettingsService settingsService)
        {
            this.loginService = loginService;
            this.settingsService = settingsService;
        }

        public string GetUserProfileString(string section, string key)
        {
            // Returns null when no setting matches; if several match, the first row returned wins.
            return SqlAccess.Query("SELECT Value FROM Common.UserSettings WHERE App = @app AND SettingKey = @section AND SettingName = @key AND UserId = @user",
                r => r.Get<string>("Value"),
                new SqlParameter("@app", App), new SqlParameter("@section", section), new SqlParameter("@key", key),
                new SqlParameter("@user", loginService.CurrentUser?.Id ?? 0)).FirstOrDefault();
        }

        public void WriteUserProfileString(string section, string key, string value)
        {
            // The setting is written with the same App, user, section and key mapping that
            // GetUserProfileString queries, so the read finds it.
            settingsService.SaveLayoutSetting(new CommonUserSetting
            {
                App = App,
                UserId = loginService.CurrentUser?.Id ?? 0,
                SettingKey = section,
                SettingName = key,
                Value = value
            });
        }
    }
}
