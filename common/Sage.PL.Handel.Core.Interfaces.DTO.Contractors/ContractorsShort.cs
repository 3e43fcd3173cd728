namespace Sage.PL.Handel.Core.Interfaces.DTO.Contractors
{
    /// <summary>
    /// A contractor's short data for lists and look-ups.
    /// </summary>
    public class ContractorsShort
    {
        public int Id { get; set; }
        public string Shortcut { get; set; }
        public string Name { get; set; }
        public bool Active { get; set; }
        public string NIP { get; set; }
    }
}
