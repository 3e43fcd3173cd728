using Sage.PL.Navigation.Interfaces;

namespace Lorvomex.HMF.ManagedExtensions.Implementations
{
    /// <summary>
    /// Keeps the managed views shown as MDI children of the native frame.
    /// </summary>
    public class MdiWpfViewsManager : IMdiWpfViewsManager
    {
    }
}
