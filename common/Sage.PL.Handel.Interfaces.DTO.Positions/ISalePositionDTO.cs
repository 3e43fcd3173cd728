namespace Sage.PL.Handel.Interfaces.DTO.Positions
{
    /// <summary>
    /// One sale position of a document.
    /// </summary>
    public interface ISalePositionDTO
    {
    }
}
