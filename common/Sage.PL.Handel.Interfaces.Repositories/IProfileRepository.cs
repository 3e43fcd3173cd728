namespace Sage.PL.Handel.Interfaces.Repositories
{
    /// <summary>Strings of the logged-on user's profile, by section and key.</summary>
    public interface IProfileRepository
    {
        /// <summary>The stored value, or null when there is none.</summary>
        string GetUserProfileString(string section, string key);

        void WriteUserProfileString(string section, string key, string value);
    }
}
