/*
 * XML root type wrapping a list of Zapis entries.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Sage.PL.SODImport.DTO
{
    [XmlRoot(ElementName = "FormatXML")]
    public class DecreeDTO
    {
        /// <summary>
        /// XmlElement writes each Zapis as a repeated Zapisy element directly under FormatXML, with
        /// no wrapper element.
        /// </summary>
        [XmlElement(ElementName = "Zapisy")]
        public List<Zapis> Accounting { get; set; }
    }
}
