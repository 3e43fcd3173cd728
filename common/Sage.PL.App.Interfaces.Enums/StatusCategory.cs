namespace Sage.PL.App.Interfaces.Enums
{
    /// <summary>How an operation's status is to be shown.</summary>
    public enum StatusCategory
    {
        Info,
        Warning,
        Error
    }
}
