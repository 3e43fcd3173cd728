// Stand-in for the Prism library: the Unity container as Prism's registry and provider.
using Prism.Ioc;
using Unity;

namespace Prism.Unity
{
    /// <summary>Hands one Unity container to modules as their registry and provider.</summary>
    public class UnityContainerExtension : IContainerRegistry, IContainerProvider
    {
        public UnityContainerExtension(IUnityContainer container)
        {
            Instance = container;
        }

        public IUnityContainer Instance { get; }
    }
}
