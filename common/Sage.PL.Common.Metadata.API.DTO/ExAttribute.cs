namespace Sage.PL.Common.Metadata.API.DTO
{
    /// <summary>A named extended attribute of a dictionary element.</summary>
    public class ExAttribute
    {
        public string Name { get; set; }

        public object Value { get; set; }
    }
}
