// Stand-in for the Prism library (not served): the region manager registered for the modules.
namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>
    /// The region manager of a shell with no regions.
    /// </summary>
    public class RegionManager : IRegionManager
    {
    }
}
