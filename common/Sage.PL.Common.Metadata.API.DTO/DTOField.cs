/*
 * Reads and writes one child element of the owner DTO as a typed value, in culture-independent XML
 * text. The getter never adds the element, while the setter creates it through the owner's
 * GetOrCreateChild. Messages land in the owner's Messages list, which the root of the DTO tree
 * holds.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Sage.PL.Common.Metadata.API.DTO
{
    /// <summary>
    /// One field of a <see cref="MetadataDTO"/>: the value of a child element, converted to T,
    /// and the messages bound to that field's path.
    /// </summary>
    public class DTOField<T>
    {
        private readonly MetadataDTO owner;
        private readonly string name;

        public DTOField(MetadataDTO owner, string name)
        {
            this.owner = owner;
            this.name = name;
        }

        /// <summary>The absolute path of the field in the data.</summary>
        public string XPath => "/" + string.Join("/", owner.Element.AncestorsAndSelf().Reverse().Select(e => e.Name.LocalName)) + "/" + name;

        public T Value
        {
            get
            {
                // A missing element gives null text; an empty one gives "". Both take the branch
                // below.
                var text = owner.Element.Element(name)?.Value;
                if (string.IsNullOrEmpty(text))
                {
                    // For a string field, a missing element reads as null and an empty one as "".
                    // For other types it gives the default, e.g. 0 for int and null for int?.
                    return typeof(T) == typeof(string) ? (T)(object)text : default(T);
                }
                // Nullable types convert as their underlying type, so int? reading "5" gives 5.
                var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
                if (type == typeof(bool))
                {
                    // XmlConvert accepts only lowercase "true"/"false" or "1"/"0", so lowering
                    // lets "True" read as true.
                    return (T)(object)XmlConvert.ToBoolean(text.ToLowerInvariant());
                }
                if (type == typeof(DateTime))
                {
                    // RoundtripKind keeps the written kind: "Z" stays UTC, and an offset converts
                    // to local time.
                    return (T)(object)XmlConvert.ToDateTime(text, XmlDateTimeSerializationMode.RoundtripKind);
                }
                return (T)Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            }
            set
            {
                object boxed = value;
                // Null writes "", which the getter reads back as the type's default. Bools and
                // dates use the same XML forms the getter parses.
                owner.GetOrCreateChild(name).Value =
                    boxed == null ? string.Empty
                    : boxed is bool b ? XmlConvert.ToString(b)
                    : boxed is DateTime d ? XmlConvert.ToString(d, XmlDateTimeSerializationMode.RoundtripKind)
                    : Convert.ToString(boxed, CultureInfo.InvariantCulture);
            }
        }

        public void AddError(string message)
        {
            // XPath is built at call time from the owner's ancestors, e.g. field Price on element
            // Item under Root gives /Root/Item/Price.
            owner.Messages.Add(new DataFieldMessage(message, XPath, MessageSeverity.Error));
        }

        public void AddWarning(string message)
        {
            owner.Messages.Add(new DataFieldMessage(message, XPath, MessageSeverity.Warning));
        }
    }
}
