namespace Sage.PL.Handel.Interfaces.DTO.Sale
{
    /// <summary>
    /// Settlement of a sale position against pending dispositions.
    /// </summary>
    public interface ISalePositionSettlementDTO
    {
    }
}
