using System.Collections.Generic;
using System.Xml.Serialization;

namespace Sage.PL.Common.Business.Interfaces.HtmlPreview
{
    /// <summary>Replacements applied to the HTML when the condition (an OData filter on the record's data) holds, or always when it is empty.</summary>
    public class ModifierDefinition
    {
        public ModifierDefinition()
        {
            Actions = new List<ReplaceAction>();
        }

        [XmlAttribute]
        public string Condition { get; set; }

        [XmlArrayItem("Replace")]
        public List<ReplaceAction> Actions { get; set; }
    }
}
