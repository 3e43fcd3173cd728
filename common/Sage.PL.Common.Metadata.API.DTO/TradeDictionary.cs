namespace Sage.PL.Common.Metadata.API.DTO
{
    /// <summary>A dictionary of the trade module (document markers, payment forms, ...).</summary>
    public class TradeDictionary : Dictionary
    {
    }
}
