namespace Sage.PL.Common.Metadata.API.DTO
{
    /// <summary>Severity of a message returned by a data operation.</summary>
    public enum MessageSeverity
    {
        Info,
        Warning,
        Error
    }
}
