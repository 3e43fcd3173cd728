/*
 * Reads the UseDataMetadataXMLPreview appSettings key on every access; a missing key, or text
 * bool.TryParse rejects, gives false, and case is ignored, so "True" gives true.
 */
using System.Configuration;
using Sage.PL.Common.Metadata.API.Interfaces;

namespace Sage.PL.Common.Metadata.ApplicationLayer.Server.Services
{
    /// <summary>
    /// Reads the settings from the program's configuration (appSettings).
    /// </summary>
    public class AppSettingsProvider : IAppSettingsProvider
    {
        public bool UseDataMetadataXMLPreview
        {
            get
            {
                bool value;
                return bool.TryParse(ConfigurationManager.AppSettings["UseDataMetadataXMLPreview"], out value) && value;
            }
        }
    }
}
