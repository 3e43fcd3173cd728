/*
 * Reports who is signed in, for the ILoginService contract. The login service field supplies the
 * current user's id, and the users field looks up that user's login. Logon and logoff notices from
 * the login service are raised again as this object's own events.
 */
using System;
using Lorvomex.Common.Defs;
using Lorvomex.Common.Users;
using Sage.PL.Users.Interfaces.Services;

namespace Lorvomex.HMF.ManagedExtensions.Services
{
    /// <summary>
    /// The user signed in through the native application, as the common libraries' login service
    /// reports it.
    /// </summary>
    public class HMLoginService : ILoginService
    {
        public HMLoginService()
        {
            // Handlers get this object as the sender and empty arguments, not the inner event's.
            // Because the handlers are attached in the constructor, notices are passed on from
            // construction onward.
            FLoginService.LoggedOn += (sender, e) => UserLoggedOn?.Invoke(this, EventArgs.Empty);
            FLoginService.LoggedOff += (sender, e) => UserLoggedOff?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler<EventArgs> UserLoggedOn;

        public event EventHandler<EventArgs> UserLoggedOff;

        public LoggedUser CurrentUser
        {
            get
            {
                IIdentifier userId;
                IUser user;
                // If there is no current id, no one is signed in, so the result is null. If the id
                // is known but the user can't be read, the LoggedUser still comes back, with only
                // Id set.
                if (!FLoginService.GetCurrentUserId(out userId).Success)
                    return null;
                if (!FUsers.GetUser(userId, out user).Success)
                    return new LoggedUser { Id = userId.IntId };
                return new LoggedUser { Id = userId.IntId, Login = user.Login };
            }
        }

        public bool IsUserLoggedOn()
        {
            IIdentifier userId;
            return FLoginService.GetCurrentUserId(out userId).Success;
        }
    }
}
