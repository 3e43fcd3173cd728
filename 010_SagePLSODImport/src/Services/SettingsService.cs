/*
 * Stores module settings as XML in the Common.UserSettings table, keyed by the application's
 * module code, the fixed key "SOD" and a setting name. General settings live under the name
 * "Settings", and per-type settings under a caller-given name or "Default". Reads deserialize the
 * stored text. Saves write through the user-settings repository and then confirm by counting
 * matching rows with a direct SQL query. Each SQL helper opens its own connection.
 */
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using Sage.PL.SODImport.Model;
using Sage.PL.App.Interfaces;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Interfaces.Entities;
using Sage.PL.Common.SQL.DAL;
using Sage.PL.Users.Interfaces.Services;

namespace Sage.PL.SODImport.Services
{
    public class SettingsService : ISettingsService
    {
        private readonly ICommonLayoutSettingsService _layoutSettingsService;
        private readonly ICommonUserSettingsRepository _userSettingsRepository;
        private readonly IApplicationInfo _applicationInfo;
        private readonly ILoginService _loginService;
        /// <summary>
        /// Shared by every row this service reads or writes; only the setting name separates
        /// general settings from type settings.
        /// </summary>
        private readonly string _settingKey = "SOD";
        private readonly string _settingName = "Settings";

        public SettingsService(ICommonLayoutSettingsService layoutSettingsService,
            ICommonUserSettingsRepository userSettingsRepository,
            IApplicationInfo applicationInfo,
            ILoginService loginService)
        {
            _layoutSettingsService = layoutSettingsService;
            _userSettingsRepository = userSettingsRepository;
            _applicationInfo = applicationInfo;
            _loginService = loginService;
        }
        /// <summary>
        /// Returns a fresh default Settings when no row exists or its value is blank, so this
        /// method never returns null.
        /// </summary>
        public Settings ReadSettings()
        {
            var settings = new Model.Settings();

            string settingsString = ReadSettings(_applicationInfo.ModuleCode, _settingKey, _settingName);
            if (!string.IsNullOrWhiteSpace(settingsString))
            {
                XmlSerializer xs = new XmlSerializer(typeof(Settings));

                using (StringReader str = new StringReader(settingsString))
                {
                    // Stored XML that does not match the Settings shape makes Deserialize throw,
                    // and nothing here catches it.
                    settings = (Settings)xs.Deserialize(str);
                }
            }

            return settings;
        }

        public bool SaveSettings(Settings settings)
        {
            XmlSerializer xs = new XmlSerializer(typeof(Settings));

            StringBuilder sb = new StringBuilder();
            using (TextWriter tw = new StringWriter(sb))
            {
                xs.Serialize(tw, settings);

                _userSettingsRepository.SaveSetting(new CommonUserSetting()
                {
                    App = _applicationInfo.ModuleCode,
                    Irremovable = false,
                    LastUsed = false,
                    SettingKey = _settingKey,
                    SettingName = _settingName,
                    Value = sb.ToString()
                });
            }

            // Success means a row with this name exists afterwards; it does not compare the stored
            // value with what was serialized.
            return ExistsSettings(_applicationInfo.ModuleCode, _settingKey, _settingName);
        }

        /// <summary>
        /// A null name reads the "Default" entry, so ReadTypeSettings() and ReadTypeSettings(null)
        /// return the same settings; a missing or blank entry yields a new TypeSettings, never
        /// null.
        /// </summary>
        public TypeSettings ReadTypeSettings(string name = null)
        {
            TypeSettings typeSettings = new TypeSettings();
            
            string typeString = ReadSettings(_applicationInfo.ModuleCode, _settingKey, name ?? "Default");
            if (!string.IsNullOrWhiteSpace(typeString))
            {
                XmlSerializer xs = new XmlSerializer(typeof(TypeSettings));

                using (StringReader str = new StringReader(typeString))
                {
                    typeSettings = (TypeSettings)xs.Deserialize(str);
                }
            }

            return typeSettings;
        }

        public bool SaveTypeSettings(TypeSettings type, string name = null)
        {
            if (name == null)
            {
                name = "Default";
            }

            // Stamps the caller's object with the current user's id before serializing, so the
            // passed instance is modified as well.
            int user = _loginService.CurrentUser.Id;
            type.ModifiedBy = user;

            XmlSerializer xs = new XmlSerializer(typeof(TypeSettings));

            StringBuilder sb = new StringBuilder();
            using (TextWriter tw = new StringWriter(sb))
            {
                xs.Serialize(tw, type);

                _userSettingsRepository.SaveSetting(new CommonUserSetting()
                {
                    App = _applicationInfo.ModuleCode,
                    Irremovable = false,
                    LastUsed = false,
                    SettingKey = _settingKey,
                    SettingName = name,
                    Value = sb.ToString()
                });
            }

            return ExistsSettings(_applicationInfo.ModuleCode, _settingKey, name);
        }
        /// <summary>
        /// Returns true whenever no matching row remains, including when none existed before the
        /// delete.
        /// </summary>
        public bool RemoveSettings(string name)
        {
            RemoveSettings(_applicationInfo.ModuleCode, _settingKey, name);
            return !ExistsSettings(_applicationInfo.ModuleCode, _settingKey, name);
        }

        public bool ExistsSettings(string name)
        {
            return ExistsSettings(_applicationInfo.ModuleCode, _settingKey, name);
        }

        private bool ExistsSettings(string app, string key, string name)
        {
            using (SqlConnection con = new SqlConnection(ConnectionStringSupplier.SAConnectionString))
            {
                con.Open();

                string query = "SELECT COUNT(*) FROM Common.UserSettings WHERE app=@app AND settingKey=@key AND settingName=@name;";

                SqlCommand cmd = new SqlCommand(query, con);
                cmd.Parameters.AddWithValue("@app", app);
                cmd.Parameters.AddWithValue("@key", key);
                cmd.Parameters.AddWithValue("@name", name);
                // COUNT(*) comes back as a boxed int, so comparing it with 0 tells whether any row
                // matches.
                return !cmd.ExecuteScalar().Equals(0);
            }
        }

        private string ReadSettings(string app, string key, string name)
        {
            using (SqlConnection con = new SqlConnection(ConnectionStringSupplier.SAConnectionString))
            {
                con.Open();

                string query = "SELECT value FROM Common.UserSettings WHERE app=@app AND settingKey=@key AND settingName=@name;";
                
                SqlCommand cmd = new SqlCommand(query, con);
                cmd.Parameters.AddWithValue("@app", app);
                cmd.Parameters.AddWithValue("@key", key);
                cmd.Parameters.AddWithValue("@name", name);
                // ExecuteScalar returns null when no row matches; a database NULL converts to an
                // empty string, which the public readers treat like a missing entry.
                var value = cmd.ExecuteScalar();

                return value?.ToString();
            }
        }

        private bool RemoveSettings(string app, string key, string name)
        {
            using (SqlConnection con = new SqlConnection(ConnectionStringSupplier.SAConnectionString))
            {
                con.Open();

                string query = "DELETE FROM Common.UserSettings WHERE app=@app AND settingKey=@key AND settingName=@name;";

                SqlCommand cmd = new SqlCommand(query, con);
                cmd.Parameters.AddWithValue("@app", app);
                cmd.Parameters.AddWithValue("@key", key);
                cmd.Parameters.AddWithValue("@name", name);
                // Reports whether at least one row was deleted; the public overload ignores this
                // result and checks existence instead.
                return cmd.ExecuteNonQuery() > 0;
            }
        }
    }
}
