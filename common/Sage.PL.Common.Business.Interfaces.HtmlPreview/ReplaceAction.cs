using System.Xml.Serialization;

namespace Sage.PL.Common.Business.Interfaces.HtmlPreview
{
    /// <summary>A plain text replacement in the finished HTML.</summary>
    public class ReplaceAction
    {
        [XmlAttribute]
        public string OldValue { get; set; }

        [XmlAttribute]
        public string NewValue { get; set; }
    }
}
