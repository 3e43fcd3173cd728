/*
 * Turns a dictionary element into data metadata XML text. Its scalar properties, found by
 * reflection on its runtime type, and optionally its extended attributes each become one
 * SimpleDataMetadata inside InnerElements, all wrapped in a ComplexDataMetadata. Simple builds
 * each field entry, and the public method assembles the whole.
 */
using System.Linq;
using System.Xml.Linq;
using Sage.PL.Common.Metadata.API.DTO;
using Sage.PL.Common.Metadata.API.Tools;

namespace Sage.PL.Common.Metadata.API.Metadata
{
    /// <summary>
    /// Describes a dictionary element as data metadata (ComplexDataMetadata with one
    /// SimpleDataMetadata per field), its extended attributes included as fields named by
    /// <see cref="ObjectHelper.MakePropertyName"/>.
    /// </summary>
    public class DictionaryDataMetadataGenerator
    {
        public string GetDataMetadataXml(DictionaryElement element, bool withExtendedAttributes, string dataName, string visibleName)
        {
            // With no data name, the runtime type name is used, so a TradeDictionaryElement gives
            // DataType and Name "TradeDictionaryElement".
            var name = dataName ?? element.GetType().Name;
            // Only string and value-type properties become fields, which leaves out collections
            // such as ExtendedAttributes itself.
            var inner = new XElement("InnerElements",
                element.GetType().GetProperties()
                    .Where(p => p.PropertyType == typeof(string) || p.PropertyType.IsValueType)
                    .Select(p => Simple(p.Name, p.PropertyType.FullName, null)));
            if (withExtendedAttributes && element.ExtendedAttributes != null)
            {
                foreach (var attribute in element.ExtendedAttributes)
                {
                    // An attribute with a null value is typed as string; the free-text name is
                    // kept as the visible name while the field name is made property-safe.
                    inner.Add(Simple(ObjectHelper.MakePropertyName(attribute.Name),
                        (attribute.Value?.GetType() ?? typeof(string)).FullName, attribute.Name));
                }
            }
            // A null VisibleName argument adds nothing to the XElement, so the tag appears only
            // when a visible name is given.
            return new XElement("ComplexDataMetadata", new XAttribute("DataType", name),
                new XElement("Name", name),
                visibleName == null ? null : new XElement("VisibleName", visibleName),
                inner).ToString();
        }

        private static XElement Simple(string name, string dataType, string visibleName)
        {
            return new XElement("SimpleDataMetadata", new XAttribute("DataType", dataType),
                new XElement("Name", name),
                visibleName == null ? null : new XElement("VisibleName", visibleName));
        }
    }
}
