using System;

namespace Sage.PL.Users.Interfaces.Services
{
    /// <summary>
    /// Gives the user logged on to the program and tells when the logon changes.
    /// </summary>
    public interface ILoginService
    {
        /// <summary>The user logged on now; null when nobody is.</summary>
        LoggedUser CurrentUser { get; }

        /// <summary>Whether a user is logged on.</summary>
        bool IsUserLoggedOn();

        event EventHandler<EventArgs> UserLoggedOn;

        event EventHandler<EventArgs> UserLoggedOff;
    }
}
