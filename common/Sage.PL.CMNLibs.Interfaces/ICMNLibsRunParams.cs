namespace Sage.PL.CMNLibs.Interfaces
{
    /// <summary>
    /// Run parameters of the common libraries.
    /// </summary>
    public interface ICMNLibsRunParams
    {
    }
}
