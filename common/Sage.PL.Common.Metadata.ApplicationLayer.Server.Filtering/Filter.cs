namespace Sage.PL.Common.Metadata.ApplicationLayer.Server.Filtering
{
    /// <summary>A filter of a read operation, as OData filter text.</summary>
    public class Filter
    {
        public string Value { get; set; }
    }
}
