// Stand-in for the Prism library: the list of modules the start initializes.
using System.Collections.Generic;

namespace Prism.Modularity
{
    /// <summary>The modules known to the program, in the order they were added.</summary>
    public interface IModuleCatalog
    {
        IEnumerable<ModuleInfo> Modules { get; }

        IModuleCatalog AddModule(ModuleInfo moduleInfo);
    }
}
