namespace Sage.PL.Handel.Interfaces.Services.Documents
{
    /// <summary>Columns of the additional fields shown on document screens and printouts.</summary>
    public interface IDynamicColumnService
    {
    }
}
