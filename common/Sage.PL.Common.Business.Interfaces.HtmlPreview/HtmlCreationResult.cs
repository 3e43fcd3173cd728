using System.Collections.Generic;

namespace Sage.PL.Common.Business.Interfaces.HtmlPreview
{
    /// <summary>A created preview: its HTML and the files (images, stylesheets) it was built with.</summary>
    public class HtmlCreationResult
    {
        public string DataName { get; set; }

        public int Id { get; set; }

        public string Html { get; set; }

        public List<string> RelatedFiles { get; set; }
    }
}
