// Stand-in for the Prism library: the registration side of the container handed to modules.
namespace Prism.Ioc
{
    /// <summary>The container as a module sees it while registering its types.</summary>
    public interface IContainerRegistry
    {
    }
}
