namespace Sage.PL.Common.Business.Interfaces.Tags.DTO
{
    /// <summary>
    /// A tag (marker) of some owner's records: its shortcut, name and whether it may be chosen.
    /// </summary>
    public class Tag
    {
        public int Id { get; set; }
        public string Shortcut { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }
    }
}
