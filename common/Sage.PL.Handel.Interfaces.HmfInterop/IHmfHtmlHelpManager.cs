namespace Sage.PL.Handel.Interfaces.HmfInterop
{
    /// <summary>
    /// Addresses of the program's help pages.
    /// </summary>
    public interface IHmfHtmlHelpManager
    {
        string GetHelpIndexURL();

        string GetHelpContextURL(uint helpContextId);
    }
}
