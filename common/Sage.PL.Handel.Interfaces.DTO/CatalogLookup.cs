namespace Sage.PL.Handel.Interfaces.DTO
{
    /// <summary>One catalog of a catalog tree offered in a lookup.</summary>
    public class CatalogLookup
    {
        public int Id { get; set; }
        public int? ParentId { get; set; }
        public string Name { get; set; }
    }
}
