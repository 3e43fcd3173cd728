using Sage.PL.Common.Controls.Providers.Interfaces.Modules;

namespace Sage.PL.Common.Interfaces
{
    /// <summary>
    /// State of the running program that the native application hands in.
    /// </summary>
    public interface IRuntimeContext : IModuleLicenceProperties
    {
        /// <summary>Licence code (three characters) set by the native application.</summary>
        new string ModuleLicenceCode { get; set; }
    }
}
