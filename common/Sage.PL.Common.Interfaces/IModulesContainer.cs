namespace Sage.PL.Common.Interfaces
{
    /// <summary>
    /// Holds the module instances that registered themselves; the start calls
    /// <see cref="IPostInitializableModule.PostInitialize"/> on those that implement it once every
    /// module is initialized.
    /// </summary>
    public interface IModulesContainer : IObjectsContainer
    {
    }
}
