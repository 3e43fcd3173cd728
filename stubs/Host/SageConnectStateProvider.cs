// Stand-in for the cloud connector's state, which only the native application reports: no
// connection, no company or user, and no change is ever raised.
using Sage.PL.Forte.Handel.ManagedExtensions.Interfaces;

public class SageConnectStateProvider : ISageConnectStateProvider
{
    public string sdCompany
    {
        get { return null; }
    }

    public string sdUser
    {
        get { return null; }
    }

    public event Sage.PL.Forte.Handel.ManagedExtensions.Interfaces.SageConnectStateChangedHandler SageConnectStateChanged
    {
        add { }
        remove { }
    }
}
