namespace Sage.PL.Handel.Interfaces.DTO.Positions
{
    /// <summary>
    /// A document with sale positions.
    /// </summary>
    public interface ISalePositionsDTO
    {
    }
}
