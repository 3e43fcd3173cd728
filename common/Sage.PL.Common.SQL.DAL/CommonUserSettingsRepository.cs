/*
 * Saves one user setting as an upsert in a single batch: the row matching app, key and name is
 * updated, and when none matched a new row is inserted.
 */
using System;
using System.Data.SqlClient;
using Lorvomex.Common.DAL;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Interfaces.Entities;

namespace Sage.PL.Common.SQL.DAL
{
    /// <summary>Writes settings into Common.UserSettings, one row per app, key and name.</summary>
    public class CommonUserSettingsRepository : ICommonUserSettingsRepository
    {
        public bool SaveSetting(CommonUserSetting setting)
        {
            // userId is written but not matched, so one row serves an app, key and name whatever
            // the user; a null user or value goes in as DBNull. The result is true when the count
            // Execute reports is above zero.
            return SqlAccess.Execute(@"UPDATE Common.UserSettings SET value=@value, userId=@user, lastUsed=@lastUsed, irremovable=@irremovable
                    WHERE app=@app AND settingKey=@key AND settingName=@name;
                    IF @@ROWCOUNT = 0
                    INSERT INTO Common.UserSettings (app, userId, settingKey, settingName, lastUsed, irremovable, value)
                    VALUES (@app, @user, @key, @name, @lastUsed, @irremovable, @value);",
                new SqlParameter("@app", setting.App),
                new SqlParameter("@user", (object)setting.UserId ?? DBNull.Value),
                new SqlParameter("@key", setting.SettingKey),
                new SqlParameter("@name", setting.SettingName),
                new SqlParameter("@lastUsed", setting.LastUsed),
                new SqlParameter("@irremovable", setting.Irremovable),
                new SqlParameter("@value", (object)setting.Value ?? DBNull.Value)) > 0;
        }
    }
}
