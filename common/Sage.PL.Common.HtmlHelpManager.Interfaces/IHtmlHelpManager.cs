namespace Sage.PL.Common.HtmlHelpManager.Interfaces
{
    /// <summary>
    /// Builds the addresses of the help pages from help context ids.
    /// </summary>
    public interface IHtmlHelpManager
    {
        string GetHelpContextURL(uint helpContextId);
    }
}
