namespace Sage.PL.Common.Metadata.ApplicationLayer.Server.Filtering
{
    /// <summary>A filter on the related data of another type, such as the dictionary a list of elements belongs to.</summary>
    public class RelatedDataFilter : Filter
    {
        public string DataType { get; set; }
    }
}
