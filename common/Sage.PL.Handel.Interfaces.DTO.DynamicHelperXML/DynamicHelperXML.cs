using System.Xml.Linq;
using Newtonsoft.Json;

namespace Sage.PL.Handel.Interfaces.DTO.DynamicHelperXML
{
    /// <summary>Serializes a document DTO to JSON and to XML.</summary>
    public static class DynamicHelperXML
    {
        public static string SerializeJson(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        /// <summary>The object's JSON form as XML under a root element "Document".</summary>
        public static XDocument ToXmlString(object obj)
        {
            return JsonConvert.DeserializeXNode(SerializeJson(obj), "Document");
        }
    }
}
