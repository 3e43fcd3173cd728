namespace Sage.PL.Handel.BusinessLayer.Entities.Documents
{
    /// <summary>
    /// A kind of own orders.
    /// </summary>
    public class OwnDocumentOrderKind
    {
        public int Id { get; set; }
        public string Shortcut { get; set; }
        public string Name { get; set; }
    }
}
