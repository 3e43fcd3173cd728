/*
 * Stores the current user's view settings and named layouts for the application "Handel" in
 * Common.UserSettings, as Base64 text. Every query filters by App, SettingKey (the view name),
 * SettingName and the current user's id. An empty SettingName holds the view's own settings; any
 * other name is a layout.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using Lorvomex.Common.DAL;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Interfaces.Enums;
using Sage.PL.Users.Interfaces.Services;

namespace Sage.PL.Common.Business.Infrastructure.Settings.Repositories
{
    /// <summary>
    /// The logged-in user's view settings and named grid layouts, kept in Common.UserSettings (key: the
    /// view's name; name: the layout's name, empty for the view's own settings; value: the stream in
    /// Base64).
    /// </summary>
    public class LayoutSettingsService : ISettingsService, ILayoutSettingsService
    {
        private const string App = "Handel";

        private readonly ILoginService loginService;

        public LayoutSettingsService(ILoginService loginService)
        {
            this.loginService = loginService;
        }

        public bool IsExist(SettingsLevel level, string name)
        {
            // Only the view name decides the result; level plays no part in the lookup.
            return Read(name, string.Empty) != null;
        }

        public void ReadSettings(SettingsLevel level, string name, out MemoryStream stream)
        {
            stream = ToStream(Read(name, string.Empty));
        }

        public void SaveLayoutSettings(string viewName, string layoutName, Stream stream)
        {
            // Rewinding makes the whole stream be saved whatever its position, so the stream must
            // be seekable.
            stream.Position = 0;
            var buffer = new MemoryStream();
            stream.CopyTo(buffer);
            // An existing row gets only the new Value and keeps its LastUsed and Irremovable
            // flags; a new row starts with both at 0.
            SqlAccess.Scalar(
                "UPDATE Common.UserSettings SET Value = @value WHERE App = @app AND SettingKey = @key AND SettingName = @name AND " + SameUser + "; " +
                "IF @@ROWCOUNT = 0 INSERT INTO Common.UserSettings (App, UserId, SettingKey, SettingName, LastUsed, Irremovable, Value) " +
                "VALUES (@app, @userId, @key, @name, 0, 0, @value)",
                Parameters(viewName, layoutName).Concat(new[] { new SqlParameter("@value", SqlDbType.NVarChar, -1) { Value = Convert.ToBase64String(buffer.ToArray()) } }).ToArray());
        }

        public void ReadLayoutSettings(string viewName, string layoutName, out MemoryStream stream)
        {
            // A null layout name reads the view's own settings.
            stream = ToStream(Read(viewName, layoutName ?? string.Empty));
        }

        public List<string> GetLayoutNames(string viewName)
        {
            // Excluding the empty name lists only named layouts. @name is supplied but not used by
            // this query.
            return SqlAccess.Query("SELECT SettingName FROM Common.UserSettings WHERE App = @app AND SettingKey = @key AND SettingName <> '' AND " + SameUser + " ORDER BY SettingName",
                r => r.Get<string>("SettingName"), Parameters(viewName, string.Empty));
        }

        private const string SameUser = "((UserId IS NULL AND @userId IS NULL) OR UserId = @userId)";

        private string Read(string key, string name)
        {
            // The as cast yields null when no string value comes back, and callers treat that as
            // "not saved".
            return SqlAccess.Scalar("SELECT Value FROM Common.UserSettings WHERE App = @app AND SettingKey = @key AND SettingName = @name AND " + SameUser,
                Parameters(key, name)) as string;
        }

        /// <summary>
        /// The user id is read from loginService on each call. With no user logged in, the id is
        /// null.
        /// </summary>
        private SqlParameter[] Parameters(string key, string name) => new[]
        {
            new SqlParameter("@app", App),
            new SqlParameter("@userId", SqlDbType.Int) { Value = (object)loginService.CurrentUser?.Id },
            new SqlParameter("@key", key),
            new SqlParameter("@name", name)
        };

        private static MemoryStream ToStream(string value)
        {
            // Null stays null. Otherwise the decoded bytes form a stream at position 0; invalid
            // Base64 throws FormatException.
            return value == null ? null : new MemoryStream(Convert.FromBase64String(value));
        }
    }
}
