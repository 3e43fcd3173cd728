// Stand-in for the Prism library: a module of the older generation (Microsoft.Practices.Prism.*).
namespace Microsoft.Practices.Prism.Modularity
{
    /// <summary>A module initialized once by the start.</summary>
    public interface IModule
    {
        void Initialize();
    }
}
