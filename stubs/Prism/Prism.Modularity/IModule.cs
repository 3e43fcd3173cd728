// Stand-in for the Prism library: a module of the newer generation (Prism.*).
using Prism.Ioc;

namespace Prism.Modularity
{
    /// <summary>A module: registers its types, then is initialized.</summary>
    public interface IModule
    {
        void RegisterTypes(IContainerRegistry containerRegistry);

        void OnInitialized(IContainerProvider containerProvider);
    }
}
