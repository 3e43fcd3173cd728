namespace Sage.PL.Handel.Interfaces.HmfInterop
{
    /// <summary>
    /// Gives the native application's automation factory (XFactory), whose objects are called late
    /// bound.
    /// </summary>
    public interface IXFactoryResolver
    {
        /// <summary>The automation factory; its <c>NewObject(name)</c> creates automation objects.</summary>
        dynamic GetXFactory();
    }
}
