namespace Sage.PL.Common.Interfaces.Enums
{
    /// <summary>
    /// Whose settings are read or written.
    /// </summary>
    public enum SettingsLevel
    {
        /// <summary>The settings of the logged-in user.</summary>
        User
    }
}
