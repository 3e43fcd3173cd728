namespace Sage.PL.Navigation.Interfaces
{
    /// <summary>
    /// Tells whether a function of the program is active.
    /// </summary>
    public interface IFunctionActivationChecker
    {
    }
}
