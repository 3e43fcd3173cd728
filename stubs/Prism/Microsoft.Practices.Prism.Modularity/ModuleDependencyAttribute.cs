// Stand-in for the Prism library: a module that must be initialized before this one.
using System;

namespace Microsoft.Practices.Prism.Modularity
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ModuleDependencyAttribute : Attribute
    {
        public ModuleDependencyAttribute(string moduleName)
        {
            ModuleName = moduleName;
        }

        public string ModuleName { get; }
    }
}
