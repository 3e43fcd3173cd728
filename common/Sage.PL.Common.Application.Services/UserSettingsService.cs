using Sage.PL.Common.Interfaces.UserSettings;

namespace Sage.PL.Common.Application.Services
{
    /// <summary>The logged-on user's settings; nothing reads them yet.</summary>
    public class UserSettingsService : IUserSettingsService
    {
    }
}
