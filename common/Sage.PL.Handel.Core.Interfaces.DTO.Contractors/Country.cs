namespace Sage.PL.Handel.Core.Interfaces.DTO.Contractors
{
    /// <summary>A country of the dictionary of countries.</summary>
    public class Country
    {
        public int Id { get; set; }
        public string Shortcut { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }
    }
}
