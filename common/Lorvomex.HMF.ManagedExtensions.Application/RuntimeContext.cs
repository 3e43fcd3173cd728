using Sage.PL.Common.Controls.Providers.Interfaces.Modules;
using Sage.PL.Common.Interfaces;

namespace Lorvomex.HMF.ManagedExtensions.Application
{
    /// <summary>
    /// The one runtime context of the program, registered under <see cref="IRuntimeContext"/> and
    /// <see cref="IModuleLicenceProperties"/>.
    /// </summary>
    public class RuntimeContext : IRuntimeContext
    {
        public string ModuleLicenceCode { get; set; }
    }
}
