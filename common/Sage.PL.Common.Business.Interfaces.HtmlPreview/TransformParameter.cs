using System.Xml.Serialization;

namespace Sage.PL.Common.Business.Interfaces.HtmlPreview
{
    /// <summary>A parameter passed to the XSLT layout, with its default value.</summary>
    public class TransformParameter
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Value { get; set; }

        [XmlAttribute]
        public int Order { get; set; }
    }
}
