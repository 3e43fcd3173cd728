/*
 * Reads and writes element values in XML by XPath, converting between element text and .NET values
 * with invariant, XML-schema formats. Data given as XML text is parsed into a new XDocument on
 * each call. SetValueByXPath creates the elements of a slash-separated path it cannot find,
 * walking down from the document root.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using Sage.PL.Common.Metadata.API.Services;

namespace Sage.PL.Common.Metadata.ApplicationLayer.Server.Services
{
    /// <summary>
    /// Reads and writes values of operation data by XPath. The data is an XDocument or XElement,
    /// or its XML text.
    /// </summary>
    public class DataToValuesService : IDataToValuesService
    {
        public object GetValueByXPath(object data, string xPath, Type type = null)
        {
            var element = AsNode(data)?.XPathSelectElement(xPath);
            if (element == null)
            {
                return null;
            }
            // Text results come back even when the text is empty; only the typed requests below
            // turn empty text into null, so an int? request gives null for "" and 42 for "42".
            if (type == null || type == typeof(string) || type == typeof(object))
            {
                return element.Value;
            }
            if (type == typeof(XElement))
            {
                return element;
            }
            var targetType = Nullable.GetUnderlyingType(type) ?? type;
            if (string.IsNullOrEmpty(element.Value))
            {
                return null;
            }
            if (targetType == typeof(bool))
            {
                // XmlConvert.ToBoolean accepts only lower-case "true"/"false" or "1"/"0", so
                // "True" is lowered first.
                return XmlConvert.ToBoolean(element.Value.ToLowerInvariant());
            }
            if (targetType == typeof(DateTime))
            {
                // RoundtripKind keeps the kind the text states: a trailing Z gives a Utc value, no
                // zone an Unspecified one.
                return XmlConvert.ToDateTime(element.Value, XmlDateTimeSerializationMode.RoundtripKind);
            }
            if (targetType.IsEnum)
            {
                return Enum.Parse(targetType, element.Value);
            }
            // Other types use the invariant culture, so "1.5" reads as 1.5 for decimal or double
            // whatever the machine's locale.
            return Convert.ChangeType(element.Value, targetType, CultureInfo.InvariantCulture);
        }

        /// <summary>Sets the value of the element at the path; missing elements of a plain path are created.</summary>
        public void SetValueByXPath(object data, string xPath, object value)
        {
            var node = AsNode(data);
            var element = node.XPathSelectElement(xPath) ?? CreatePath(node, xPath);
            if (value is XElement xValue)
            {
                // An XElement value supplies content only: its child nodes replace those of the
                // target, and its own name and attributes are not copied.
                element.ReplaceNodes(xValue.Nodes());
            }
            else
            {
                element.Value = ToXmlString(value);
            }
        }

        public int GetNumberOfChildren(object data, string xPath)
        {
            return AsNode(data)?.XPathSelectElement(xPath)?.Elements().Count() ?? 0;
        }

        private static XNode AsNode(object data)
        {
            return data is string xml ? XDocument.Parse(xml) : data as XNode;
        }

        private static XElement CreatePath(XNode node, string xPath)
        {
            var parts = xPath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            // The walk starts at the document when the node belongs to one, so the path is read
            // from the root; "/Product/Name" on <Product/> finds Product and adds an empty Name
            // under it.
            XContainer current = node as XDocument ?? node.Document ?? (XContainer)node;
            foreach (var part in parts)
            {
                var next = current.Element(part);
                if (next == null)
                {
                    next = new XElement(part);
                    current.Add(next);
                }
                current = next;
            }
            return (XElement)current;
        }

        private static string ToXmlString(object value)
        {
            switch (value)
            {
                case null: return string.Empty;
                case bool b: return XmlConvert.ToString(b);
                case DateTime d: return XmlConvert.ToString(d, XmlDateTimeSerializationMode.RoundtripKind);
                case IFormattable f: return f.ToString(null, CultureInfo.InvariantCulture);
                default: return value.ToString();
            }
        }
    }
}
