/*
 * Defines the XML shape for a list of field changes, where each change records a field name with
 * its old and new values.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Contacts.BusinessLayer.Common
{
    [XmlRoot("FieldChangeList")]
    public class FieldChangeList
    {
        public FieldChangeList()
        {
            Items = new List<FieldChange>();
        }

        /// <summary>
        /// Each item is written as a repeated FieldChange element directly under the root, with no
        /// wrapping element.
        /// </summary>
        [XmlElement("FieldChange")]
        public List<FieldChange> Items { get; set; }
    }

    public class FieldChange
    {
        [XmlElement("FieldName")]
        public string FieldName { get; set; }

        [XmlElement("OldValue")]
        public string OldValue { get; set; }

        [XmlElement("NewValue")]
        public string NewValue { get; set; }

        /// <summary>
        /// Has no Xml attribute, so XmlSerializer writes it as a GroupId element by default.
        /// </summary>
        public int GroupId { get; set; }
    }
}
