namespace Sage.PL.Handel.Core.Interfaces.DTO.Contractors
{
    /// <summary>
    /// A contractor's base data for look-ups, read from the view without the GUK column.
    /// </summary>
    public class ContractorsBaseWithoutGUK
    {
        public int Id { get; set; }
        public string Shortcut { get; set; }
        public string Name { get; set; }
        public string NIP { get; set; }
        public string City { get; set; }
        public bool Active { get; set; }
    }
}
