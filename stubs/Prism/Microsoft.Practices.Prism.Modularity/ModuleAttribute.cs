// Stand-in for the Prism library: names a module of the older generation (Microsoft.Practices.Prism.*).
using System;

namespace Microsoft.Practices.Prism.Modularity
{
    /// <summary>The module's name, by which other modules name it as their dependency.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ModuleAttribute : Attribute
    {
        public string ModuleName { get; set; }

        /// <summary>False: initialized at the start.</summary>
        public bool OnDemand { get; set; }
    }
}
