namespace Sage.PL.Common.Wpf.Validation.ErrorInformation
{
    /// <summary>One validation message of a property.</summary>
    public class ValidationErrorInfo
    {
        public string PropertyName { get; set; }

        public string Message { get; set; }

        public ErrorSeverity Severity { get; set; }
    }
}
