// Stand-in for the Prism library: the resolving side of the container handed to modules.
namespace Prism.Ioc
{
    /// <summary>The container as a module sees it once it is initialized.</summary>
    public interface IContainerProvider
    {
    }
}
