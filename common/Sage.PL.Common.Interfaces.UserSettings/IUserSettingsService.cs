namespace Sage.PL.Common.Interfaces.UserSettings
{
    /// <summary>The logged-on user's settings (the user settings window and the card index control take it; they call none of it).</summary>
    public interface IUserSettingsService
    {
    }
}
