using Sage.PL.App.Interfaces;

namespace Sage.PL.App
{
    /// <summary>
    /// The running application: the trade module started by the native application (code
    /// "HMF").
    /// </summary>
    public class ApplicationInfo : IApplicationInfo
    {
        public string ModuleCode => "HMF";
    }
}
