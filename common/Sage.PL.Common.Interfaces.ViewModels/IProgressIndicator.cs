namespace Sage.PL.Common.Interfaces.ViewModels
{
    /// <summary>A view model that shows the progress of a running operation.</summary>
    public interface IProgressIndicator
    {
        string ProgressStatus { set; }
    }
}
