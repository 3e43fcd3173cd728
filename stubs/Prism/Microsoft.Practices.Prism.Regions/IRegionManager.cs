// Stand-in for the Prism library (not served): the region manager modules receive.
namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>
    /// Manages the regions of the shell. The modules only receive it; the shell here is the native
    /// application's frame, which has no regions.
    /// </summary>
    public interface IRegionManager
    {
    }
}
