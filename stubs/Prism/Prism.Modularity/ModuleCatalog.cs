// Stand-in for the Prism library: the module catalog, holding the module types in order.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Prism.Modularity
{
    /// <summary>Holds the modules in the order they are added; a module type is held once.</summary>
    public class ModuleCatalog : IModuleCatalog
    {
        private readonly List<ModuleInfo> modules = new List<ModuleInfo>();

        public IEnumerable<ModuleInfo> Modules => modules;

        public IModuleCatalog AddModule(ModuleInfo moduleInfo)
        {
            if (!modules.Any(m => m.ModuleType == moduleInfo.ModuleType))
            {
                modules.Add(moduleInfo);
            }
            return this;
        }

        public ModuleCatalog AddModule(Type moduleType)
        {
            AddModule(new ModuleInfo(moduleType));
            return this;
        }
    }
}
