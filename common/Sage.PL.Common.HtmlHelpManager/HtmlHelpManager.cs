using System.Configuration;
using Sage.PL.Common.HtmlHelpManager.Interfaces;

namespace Sage.PL.Common.HtmlHelpManager
{
    /// <summary>
    /// Builds help page addresses from the help address in the program's configuration
    /// (appSettings "HelpUrl") and the help context id.
    /// </summary>
    public class HtmlHelpManager : IHtmlHelpManager
    {
        public string GetHelpContextURL(uint helpContextId)
        {
            string helpUrl = ConfigurationManager.AppSettings["HelpUrl"];
            if (string.IsNullOrEmpty(helpUrl))
                return null;
            return helpUrl + (helpUrl.Contains("?") ? "&" : "?") + "context=" + helpContextId;
        }
    }
}
