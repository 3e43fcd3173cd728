// Stand-in for the remote-assistance service: the remote-support program is outside this project,
// so opening it does nothing here.
using Sage.PL.Common.Business.Interfaces.RemoteAssist;

public class RemoteAssistProvider : IRemoteAssistProvider
{
    public void OpenRemoteAssistant()
    {
    }
}
