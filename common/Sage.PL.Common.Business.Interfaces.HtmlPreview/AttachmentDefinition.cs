using System.Xml.Serialization;
using Sage.PL.Common.Business.Interfaces.HtmlPreview.Enums;

namespace Sage.PL.Common.Business.Interfaces.HtmlPreview
{
    /// <summary>Images to put into the preview data: their kind, the data path of the image nodes and the tags they must carry.</summary>
    public class AttachmentDefinition
    {
        [XmlAttribute]
        public AttachmentKind Kind { get; set; }

        [XmlAttribute]
        public string Path { get; set; }

        /// <summary>Comma-joined tags; empty accepts every image.</summary>
        [XmlAttribute]
        public string Tags { get; set; }
    }
}
