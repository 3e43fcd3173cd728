namespace Sage.PL.Navigation.Interfaces
{
    /// <summary>
    /// Sends commands to the native application.
    /// </summary>
    public interface INativeCommandSender
    {
        /// <summary>Sends the menu command <paramref name="commandId"/> to the native application.</summary>
        void SendCommand(int commandId);
    }
}
