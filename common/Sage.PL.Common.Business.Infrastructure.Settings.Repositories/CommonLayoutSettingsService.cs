/*
 * Reads predefined layouts and saves or removes layouts in Common.UserSettings, keyed by
 * application, setting key, setting name and user. A save is an update-else-insert in one batch. A
 * save marked LastUsed first clears that flag on the other rows with the same application, key and
 * user.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Lorvomex.Common.DAL;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Interfaces.Entities;

namespace Sage.PL.Common.Business.Infrastructure.Settings.Repositories
{
    /// <summary>
    /// Column layouts stored in Common.UserSettings by application, user, setting key and name; a
    /// row with no user is predefined. Saving marks the layout as the one last used.
    /// </summary>
    public class CommonLayoutSettingsService : ICommonLayoutSettingsService
    {
        public IList<CommonUserSetting> ReadPredefineLayoutSettings(string app, string settingKey)
        {
            // Predefined layouts are the rows with no user, sorted by name.
            return SqlAccess.Query(
                "SELECT Id, App, UserId, SettingKey, SettingName, LastUsed, Irremovable, Value FROM Common.UserSettings " +
                "WHERE App = @app AND SettingKey = @key AND UserId IS NULL ORDER BY SettingName",
                Map, new SqlParameter("@app", app), new SqlParameter("@key", settingKey));
        }

        public void SaveLayoutSetting(CommonUserSetting setting)
        {
            // This array is used by the upsert. The reset below builds its own array, so the two
            // commands never share SqlParameter objects.
            var parameters = Parameters(setting);
            if (setting.LastUsed)
            {
                // Clears LastUsed on every layout with the same app, key and user, including the
                // one being saved; the upsert then sets it again on that row.
                SqlAccess.Scalar("UPDATE Common.UserSettings SET LastUsed = 0 WHERE App = @app AND SettingKey = @key AND " + SameUser, Parameters(setting));
            }
            // The UPDATE matches on app, key, name and user. When it changes no row, @@ROWCOUNT is
            // 0 and a row is inserted with the same values. An existing row keeps its Id.
            SqlAccess.Scalar(
                "UPDATE Common.UserSettings SET LastUsed = @lastUsed, Irremovable = @irremovable, Value = @value " +
                "WHERE App = @app AND SettingKey = @key AND SettingName = @name AND " + SameUser + "; " +
                "IF @@ROWCOUNT = 0 INSERT INTO Common.UserSettings (App, UserId, SettingKey, SettingName, LastUsed, Irremovable, Value) " +
                "VALUES (@app, @userId, @key, @name, @lastUsed, @irremovable, @value)",
                parameters);
        }

        public void RemoveLayoutSetting(CommonUserSetting setting)
        {
            SqlAccess.Scalar("DELETE FROM Common.UserSettings WHERE App = @app AND SettingKey = @key AND SettingName = @name AND " + SameUser,
                Parameters(setting));
        }

        private const string SameUser = "((UserId IS NULL AND @userId IS NULL) OR UserId = @userId)";

        private static SqlParameter[] Parameters(CommonUserSetting s) => new[]
        {
            new SqlParameter("@app", s.App),
            new SqlParameter("@userId", SqlDbType.Int) { Value = (object)s.UserId },
            new SqlParameter("@key", s.SettingKey),
            new SqlParameter("@name", s.SettingName),
            new SqlParameter("@lastUsed", s.LastUsed),
            new SqlParameter("@irremovable", s.Irremovable),
            new SqlParameter("@value", SqlDbType.NVarChar, -1) { Value = (object)s.Value }
        };

        private static CommonUserSetting Map(IDataRecord r) => new CommonUserSetting
        {
            Id = r.Get<int>("Id"),
            App = r.Get<string>("App"),
            UserId = r.Get<int?>("UserId"),
            SettingKey = r.Get<string>("SettingKey"),
            SettingName = r.Get<string>("SettingName"),
            LastUsed = r.Get<bool>("LastUsed"),
            Irremovable = r.Get<bool>("Irremovable"),
            Value = r.Get<string>("Value")
        };
    }
}
