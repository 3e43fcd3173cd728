using System.Linq;
using System.Xml.Linq;

namespace Sage.PL.Common.Metadata.ApplicationLayer.Server.Services
{
    /// <summary>Creates data XML from data metadata.</summary>
    public class XmlCreationService
    {
        /// <summary>
        /// Initial data for a data metadata: one element per complex or simple data element, named
        /// after its Name, empty values. A ComplexDataMetadata "Parameters" with a simple "Name"
        /// gives &lt;Parameters&gt;&lt;Name /&gt;&lt;/Parameters&gt;.
        /// </summary>
        public XDocument GetInitialDataFromXml(string dataMetadata)
        {
            return new XDocument(CreateElement(XDocument.Parse(dataMetadata).Root));
        }

        /// <summary>
        /// Initial data for the data at a path: its elements, empty, from the root down, e.g.
        /// "/Product" gives &lt;Product /&gt;.
        /// </summary>
        public XDocument GetInitialData(string dataXPath)
        {
            XElement root = null;
            XElement parent = null;
            foreach (var name in dataXPath.Split(new[] { '/' }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                var element = new XElement(name);
                if (parent == null)
                    root = element;
                else
                    parent.Add(element);
                parent = element;
            }
            return new XDocument(root);
        }

        private static XElement CreateElement(XElement metadata)
        {
            var element = new XElement((string)metadata.Element("Name"));
            var inner = metadata.Element("InnerElements");
            if (inner != null)
            {
                element.Add(inner.Elements().Where(e => e.Element("Name") != null).Select(CreateElement));
            }
            return element;
        }
    }
}
