namespace Sage.PL.Handel.Interfaces.DTO
{
    /// <summary>
    /// Values a document carries beside its fields.
    /// </summary>
    public interface IExtraData
    {
    }
}
