using System;
using System.Linq;
using Lorvomex.Common.Users;
using Sage.PL.Users.Interfaces.Services;

namespace Sage.PL.Users.ApplicationLayer.Services
{
    /// <summary>
    /// Checks the signed-in user's access to operations, by operation name, against the permissions
    /// granted in the company database.
    /// </summary>
    public class PermissionsManager : IPermissionsManager
    {
        private readonly ILoginService loginService;

        public PermissionsManager(ILoginService loginService)
        {
            this.loginService = loginService;
        }

        public bool VerifyAccess(string permission)
        {
            return VerifyAccess(loginService.CurrentUser, permission);
        }

        public bool VerifyAccess(LoggedUser user, string permission)
        {
            return user != null && FOPermissions.HasAccess(user.Id, permission);
        }

        public bool VerifyAccess(string[] permissions)
        {
            return permissions.All(p => VerifyAccess(p));
        }

        /// <summary>True when the user has all the permissions; a failed check counts as no access.</summary>
        public bool SafeVerifyAccess(params string[] permissions)
        {
            try
            {
                return permissions.All(VerifyAccess);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
