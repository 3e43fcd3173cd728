namespace Sage.PL.Handel.Interfaces.HmfInterop
{
    /// <summary>
    /// A settings page hosted by the native settings window.
    /// </summary>
    public interface IHmfSettings
    {
        /// <summary>Returns false to keep the settings window open.</summary>
        bool OnCloseSettings();
    }
}
