namespace Sage.PL.Common.Metadata.API.Interfaces
{
    /// <summary>
    /// Settings of the program read from its configuration.
    /// </summary>
    public interface IAppSettingsProvider
    {
        /// <summary>Whether forms offer the preview of the record behind them.</summary>
        bool UseDataMetadataXMLPreview { get; }
    }
}
