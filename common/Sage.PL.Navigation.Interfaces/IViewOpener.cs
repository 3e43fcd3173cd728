namespace Sage.PL.Navigation.Interfaces
{
    /// <summary>
    /// Opens a managed view in the native frame.
    /// </summary>
    public interface IViewOpener
    {
    }
}
