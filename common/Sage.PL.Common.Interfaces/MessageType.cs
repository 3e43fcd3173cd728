namespace Sage.PL.Common.Interfaces
{
    /// <summary>The kind of a message box, which decides its icon.</summary>
    public enum MessageType
    {
        Information,
        Warning,
        Error,
        Question
    }
}
