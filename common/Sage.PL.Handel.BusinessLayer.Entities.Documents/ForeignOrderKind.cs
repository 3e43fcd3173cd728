namespace Sage.PL.Handel.BusinessLayer.Entities.Documents
{
    /// <summary>
    /// A kind of foreign (received) orders.
    /// </summary>
    public class ForeignOrderKind
    {
        public int Id { get; set; }
        public string Shortcut { get; set; }
        public string Name { get; set; }
    }
}
