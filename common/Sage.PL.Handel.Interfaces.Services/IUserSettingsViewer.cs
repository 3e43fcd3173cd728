namespace Sage.PL.Handel.Interfaces.Services
{
    /// <summary>
    /// Shows the user settings window.
    /// </summary>
    public interface IUserSettingsViewer
    {
        void ShowUserSettings();
    }
}
