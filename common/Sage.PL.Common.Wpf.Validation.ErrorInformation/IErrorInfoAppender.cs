namespace Sage.PL.Common.Wpf.Validation.ErrorInformation
{
    /// <summary>Collects the errors and warnings a view model computes in code while it validates.</summary>
    public interface IErrorInfoAppender
    {
        void UpdatePropertyError(string propertyName, string message);

        void UpdatePropertyWarning(string propertyName, string message);
    }
}
