using System.Collections.Generic;
using System.Xml.Serialization;

namespace Sage.PL.Common.Business.Interfaces.HtmlPreview
{
    /// <summary>
    /// How the HTML preview of one kind of data is made: the query giving the record's XML, the
    /// images to add, the XSLT layout and the conditional replacements.
    /// </summary>
    [XmlRoot("HtmlPreview")]
    public class HtmlPreviewDefinition
    {
        public HtmlPreviewDefinition()
        {
            Attachments = new List<AttachmentDefinition>();
            Modifiers = new List<ModifierDefinition>();
            Transform = new TransformDefinition();
        }

        [XmlAttribute]
        public string DataName { get; set; }

        /// <summary>SQL returning the record's data as one XML value; the record id is the parameter @Id.</summary>
        public string DataQuery { get; set; }

        [XmlArrayItem("Attachment")]
        public List<AttachmentDefinition> Attachments { get; set; }

        public TransformDefinition Transform { get; set; }

        [XmlArrayItem("Modifier")]
        public List<ModifierDefinition> Modifiers { get; set; }
    }
}
