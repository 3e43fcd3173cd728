namespace Sage.PL.Common.Interfaces
{
    /// <summary>
    /// A module with a second step that runs after every module has been initialized.
    /// </summary>
    public interface IPostInitializableModule
    {
        /// <summary>Runs after all modules are initialized.</summary>
        void PostInitialize();
    }
}
