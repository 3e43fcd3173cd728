namespace Sage.PL.Navigation.Interfaces
{
    /// <summary>
    /// Keeps the managed views shown as MDI children of the native frame.
    /// </summary>
    public interface IMdiWpfViewsManager
    {
    }
}
