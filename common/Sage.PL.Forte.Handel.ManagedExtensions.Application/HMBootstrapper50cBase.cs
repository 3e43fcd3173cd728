namespace Sage.PL.Forte.Handel.ManagedExtensions.Application
{
    /// <summary>
    /// Base of the start for the 50c line of the program; it runs as <see cref="HMBootstrapperBase"/>.
    /// </summary>
    public abstract class HMBootstrapper50cBase : HMBootstrapperBase
    {
        protected HMBootstrapper50cBase(bool versionRegisteringModulesLoaded)
            : base(versionRegisteringModulesLoaded)
        {
        }
    }
}
