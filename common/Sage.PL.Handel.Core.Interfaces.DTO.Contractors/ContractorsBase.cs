namespace Sage.PL.Handel.Core.Interfaces.DTO.Contractors
{
    /// <summary>
    /// A contractor's base data for look-ups, with the GUK column.
    /// </summary>
    public class ContractorsBase : ContractorsBaseWithoutGUK
    {
        public string GUK { get; set; }
    }
}
