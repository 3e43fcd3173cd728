using Sage.PL.Navigation.Interfaces;

namespace Lorvomex.HMF.ManagedExtensions.Implementations
{
    /// <summary>
    /// Opens a managed view in the native frame.
    /// </summary>
    public class WPFViewOpenerAdapter : IViewOpener
    {
    }
}
