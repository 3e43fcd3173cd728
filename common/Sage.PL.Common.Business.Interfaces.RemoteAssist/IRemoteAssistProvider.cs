namespace Sage.PL.Common.Business.Interfaces.RemoteAssist
{
    /// <summary>
    /// Starts remote assistance for the user.
    /// </summary>
    public interface IRemoteAssistProvider
    {
        /// <summary>Opens the remote-assistance program.</summary>
        void OpenRemoteAssistant();
    }
}
