// Stand-in for the Prism library: one entry of the module catalog.
using System;

namespace Prism.Modularity
{
    /// <summary>Names one module and the type that implements it.</summary>
    public class ModuleInfo
    {
        public ModuleInfo(Type moduleType)
        {
            ModuleName = moduleType.Name;
            ModuleType = moduleType.AssemblyQualifiedName;
        }

        public string ModuleName { get; set; }

        /// <summary>The assembly-qualified name of the module's type.</summary>
        public string ModuleType { get; set; }
    }
}
