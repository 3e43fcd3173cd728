using Sage.PL.CMNLibs.Interfaces;

namespace Lorvomex.HMF.ManagedExtensions.Application
{
    /// <summary>
    /// Run parameters of the common libraries in this program.
    /// </summary>
    public class CMNLibsRunParams : ICMNLibsRunParams
    {
    }
}
