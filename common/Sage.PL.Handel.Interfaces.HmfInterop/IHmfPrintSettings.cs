namespace Sage.PL.Handel.Interfaces.HmfInterop
{
    /// <summary>
    /// Print settings of the native application.
    /// </summary>
    public interface IHmfPrintSettings
    {
    }
}
