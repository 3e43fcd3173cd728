namespace Sage.PL.Handel.Interfaces.DTO
{
    /// <summary>
    /// Common part of a trade document: its id, kind and tag.
    /// </summary>
    public interface IDocumentDTO
    {
        int Id { get; set; }
        int? KindId { get; set; }
        string Tag { get; set; }
    }
}
