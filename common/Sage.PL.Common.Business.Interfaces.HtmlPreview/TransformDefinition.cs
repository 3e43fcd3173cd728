using System.Collections.Generic;
using System.Xml.Serialization;

namespace Sage.PL.Common.Business.Interfaces.HtmlPreview
{
    /// <summary>The XSLT layout of a preview and its parameters.</summary>
    public class TransformDefinition
    {
        public TransformDefinition()
        {
            Parameters = new List<TransformParameter>();
        }

        [XmlAttribute]
        public string XsltFileName { get; set; }

        [XmlArrayItem("Parameter")]
        public List<TransformParameter> Parameters { get; set; }
    }
}
