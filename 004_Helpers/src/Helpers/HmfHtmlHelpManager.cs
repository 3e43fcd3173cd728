/*
 * Returns the help index URL by passing a fixed context number to GetHelpContextURL.
 */
namespace Helpers
{
    using Sage.PL.Common.HtmlHelpManager.Interfaces;
    using Sage.PL.Handel.Interfaces.HmfInterop;
    using System;

    public partial class HmfHtmlHelpManager : IHmfHtmlHelpManager
    {
        public virtual String GetHelpIndexURL()
        {
            return GetHelpContextURL(161572u);
        }
    }
}
