using System;
using System.IO;
using Sage.PL.SODImport.Model;
using Sage.PL.SODImport.Services;

namespace Enterprise.Tests.P010
{
    /// <summary>
    /// Starts the SOD server stand-in (stubs/SodServer) on a free loopback port with a fresh copy of its data, and
    /// gives settings that point the import at it (domain localhost:port, empty tenant).
    /// </summary>
    internal sealed class SodStandIn : IDisposable
    {
        public SodServer.SodServer Server { get; }

        public SodStandIn()
        {
            string dir = Path.GetDirectoryName(new Uri(typeof(SodServer.SodServer).Assembly.CodeBase).LocalPath);
            Server = new SodServer.SodServer(Path.Combine(dir, "sod-data.json"), Path.Combine(dir, "localhost.pfx"));
            Server.TrustCertificate();
            Server.Start(0);
        }

        public Settings Settings(string password = "api-secret") => new Settings
        {
            UrlDomain = "localhost:" + Server.Port,
            TenantID = "",
            ApiUsername = "api",
            ApiPassword = password
        };

        public void Dispose() => Server.Dispose();
    }

    /// <summary>
    /// Settings service of the tests: keeps the settings as the program's service does (each read gives a new
    /// copy of what was saved) and hands out type settings by name.
    /// </summary>
    internal sealed class TestSettingsService : ISettingsService
    {
        public Settings Settings { get; set; } = new Settings();
        public System.Collections.Generic.Dictionary<string, TypeSettings> Types { get; } = new System.Collections.Generic.Dictionary<string, TypeSettings>();

        public Settings ReadSettings() => Copy(Settings);
        public bool SaveSettings(Settings settings) { Settings = Copy(settings); return true; }

        private static Settings Copy(Settings settings)
        {
            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(Settings));
            var text = new StringWriter();
            serializer.Serialize(text, settings);
            return (Settings)serializer.Deserialize(new StringReader(text.ToString()));
        }
        public TypeSettings ReadTypeSettings(string name = null) => Types.TryGetValue(name ?? "Default", out var t) ? t : new TypeSettings();
        public bool SaveTypeSettings(TypeSettings type, string name = null) { Types[name ?? "Default"] = type; return true; }
        public bool RemoveSettings(string name) => Types.Remove(name);
        public bool ExistsSettings(string name) => Types.ContainsKey(name);
    }
}
