namespace Sage.PL.Common.Metadata.ApplicationLayer.Server.Filtering
{
    /// <summary>A filter on a related field that the server applies while reading.</summary>
    public class FilterByRelatedFieldOnServer : Filter
    {
    }
}
