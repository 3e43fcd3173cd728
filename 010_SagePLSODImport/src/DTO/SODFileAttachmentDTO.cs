/*
 * File attachment record read with Json.NET. Nearly every value-type member is nullable, so a
 * missing or null JSON field leaves null rather than failing. Dates such as adddat and lmdate are
 * kept as strings.
 */
using Newtonsoft.Json;

namespace Sage.PL.SODImport.DTO
{
    public class SODFileAttachmentDTO
    {
        public int? fileid { get; set; }
        public string filenm { get; set; }
        public string mimetp { get; set; }
        public int? size__ { get; set; }
        public string adddat { get; set; }
        public int? adorid { get; set; }
        public int? adduid { get; set; }
        public bool? rdonly { get; set; }
        public bool? is_enc { get; set; }
        public bool? issign { get; set; }
        public bool? is_del { get; set; }
        public string lmdate { get; set; }
        public int? lm_uid { get; set; }
        public string idxdat { get; set; }
        public bool? ishidd { get; set; }
        public bool? issyst { get; set; }
        public bool? is_ver { get; set; }
        public string content { get; set; }
        public bool? iscont { get; set; }
        /// <summary>
        /// JsonProperty binds the hyphenated JSON key, which cannot be written as a C# identifier.
        /// </summary>
        [JsonProperty("content-sha256")]
        public string contentsha256 { get; set; }
    }
}
