using Sage.PL.Navigation.Interfaces;

namespace Lorvomex.HMF.ManagedExtensions.Implementations
{
    /// <summary>
    /// Tells whether a function of the program is active.
    /// </summary>
    public class FunctionActivationChecker : IFunctionActivationChecker
    {
    }
}
