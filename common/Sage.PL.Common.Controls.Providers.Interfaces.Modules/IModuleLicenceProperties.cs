namespace Sage.PL.Common.Controls.Providers.Interfaces.Modules
{
    /// <summary>
    /// The licence the program runs under.
    /// </summary>
    public interface IModuleLicenceProperties
    {
        /// <summary>Licence code handed in by the native application; null until it does.</summary>
        string ModuleLicenceCode { get; }
    }
}
