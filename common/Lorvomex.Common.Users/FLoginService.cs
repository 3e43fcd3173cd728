using System;
using Lorvomex.Common.Defs;

namespace Lorvomex.Common.Users
{
    /// <summary>
    /// The user signed in to the program; the native application signs the user in and out.
    /// </summary>
    public static class FLoginService
    {
        private static IIdentifier currentUserId;

        public static event EventHandler LoggedOn;

        public static event EventHandler LoggedOff;

        public static void LogOn(IIdentifier userId)
        {
            currentUserId = userId;
            LoggedOn?.Invoke(null, EventArgs.Empty);
        }

        public static void LogOff()
        {
            currentUserId = null;
            LoggedOff?.Invoke(null, EventArgs.Empty);
        }

        public static IResult GetCurrentUserId(out IIdentifier userId)
        {
            userId = currentUserId;
            return userId != null ? CResult.Ok("GetCurrentUserId") : CResult.Fail("GetCurrentUserId", "Żaden użytkownik nie jest zalogowany.");
        }
    }
}
