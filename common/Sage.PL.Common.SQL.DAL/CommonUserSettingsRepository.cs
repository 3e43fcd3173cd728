using System;
using System.Data.SqlClient;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Interfaces.Entities;

namespace Sage.PL.Common.SQL.DAL
{
    /// <summary>Writes settings into Common.UserSettings, one row per app, key and name.</summary>
    public class CommonUserSettingsRepository : ICommonUserSettingsRepository
    {
        public bool SaveSetting(CommonUserSetting setting)
        {
            using (var connection = new SqlConnection(ConnectionStringSupplier.SAConnectionString))
            {
                connection.Open();
                var command = new SqlCommand(@"UPDATE Common.UserSettings SET value=@value, userId=@user, lastUsed=@lastUsed, irremovable=@irremovable
                    WHERE app=@app AND settingKey=@key AND settingName=@name;
                    IF @@ROWCOUNT = 0
                    INSERT INTO Common.UserSettings (app, userId, settingKey, settingName, lastUsed, irremovable, value)
                    VALUES (@app, @user, @key, @name, @lastUsed, @irremovable, @value);", connection);
                command.Parameters.AddWithValue("@app", setting.App);
                command.Parameters.AddWithValue("@user", (object)setting.UserId ?? DBNull.Value);
                command.Parameters.AddWithValue("@key", setting.SettingKey);
                command.Parameters.AddWithValue("@name", setting.SettingName);
                command.Parameters.AddWithValue("@lastUsed", setting.LastUsed);
                command.Parameters.AddWithValue("@irremovable", setting.Irremovable);
                command.Parameters.AddWithValue("@value", (object)setting.Value ?? DBNull.Value);
                return command.ExecuteNonQuery() > 0;
            }
        }
    }
}
