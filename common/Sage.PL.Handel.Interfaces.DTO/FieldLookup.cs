namespace Sage.PL.Handel.Interfaces.DTO
{
    /// <summary>One entry of a dictionary offered in a lookup (tag, kind, ...).</summary>
    public class FieldLookup
    {
        public int Id { get; set; }
        public string Shortcut { get; set; }
        public string Name { get; set; }
    }
}
