namespace Sage.PL.Common.Wpf.Validation.ErrorInformation
{
    /// <summary>How much a validation message blocks: a warning informs, the others block saving.</summary>
    public enum ErrorSeverity
    {
        Warning,
        Error,
        MustFix
    }
}
