/*
 * Resolves preview definitions and their related files in one folder chosen at construction. A
 * definition is an XML file deserialized into HtmlPreviewDefinition; other files are returned as a
 * path or as bytes.
 */
using System;
using System.Configuration;
using System.IO;
using System.Xml.Serialization;
using Sage.PL.Common.Business.Interfaces.HtmlPreview;
using Sage.PL.Common.Business.Interfaces.HtmlPreview.Repositories;

namespace Sage.PL.Common.Business.Infrastructure.HtmlPreview.Repositories
{
    /// <summary>
    /// Preview definitions as files of one folder: "&lt;DataName&gt;.xml" beside the XSLT, image
    /// and stylesheet files it names. The folder is the "HtmlPreviewPath" setting, else
    /// "HtmlPreview" in the program's folder.
    /// </summary>
    public class HtmlPreviewDefinitionRepository : IHtmlPreviewDefinitionRepository
    {
        private readonly string folder;

        /// <summary>
        /// If the HtmlPreviewPath setting is missing, the HtmlPreview folder under the application
        /// base directory is used.
        /// </summary>
        public HtmlPreviewDefinitionRepository()
            : this(ConfigurationManager.AppSettings["HtmlPreviewPath"] ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HtmlPreview"))
        {
        }

        public HtmlPreviewDefinitionRepository(string folder)
        {
            this.folder = folder;
        }

        public HtmlPreviewDefinition GetDefinition(string dataName)
        {
            var path = GetFilePath(dataName + ".xml");
            // A missing file gives null instead of an exception.
            if (!File.Exists(path))
            {
                return null;
            }
            using (var stream = File.OpenRead(path))
            {
                var definition = (HtmlPreviewDefinition)new XmlSerializer(typeof(HtmlPreviewDefinition)).Deserialize(stream);
                // A DataName attribute in the file takes precedence; otherwise the requested name
                // is filled in.
                definition.DataName = definition.DataName ?? dataName;
                return definition;
            }
        }

        public string GetFilePath(string fileName)
        {
            return Path.Combine(folder, fileName);
        }

        public byte[] GetFile(string fileName)
        {
            // If the file does not exist, File.ReadAllBytes throws its usual exceptions.
            return File.ReadAllBytes(GetFilePath(fileName));
        }
    }
}
