// Stand-in for the native application's automation objects (XFactory): hands out the stand-in
// factory below.
using Sage.PL.Handel.Interfaces.HmfInterop;

public class XFactoryResolver : IXFactoryResolver
{
    private readonly XFactory factory = new XFactory();

    public dynamic GetXFactory()
    {
        return factory;
    }
}
