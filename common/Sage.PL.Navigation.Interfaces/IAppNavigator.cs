namespace Sage.PL.Navigation.Interfaces
{
    /// <summary>
    /// Opens the program's views in its main window.
    /// </summary>
    public interface IAppNavigator
    {
        /// <summary>Builds the view (unless one with the same key is open) and shows it.</summary>
        System.Threading.Tasks.Task<T> ShowViewAsync<T>(System.Func<T> viewBuilder, OpenViewParams openViewParams) where T : class;
    }
}
