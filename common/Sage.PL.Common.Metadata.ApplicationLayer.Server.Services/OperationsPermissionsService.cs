/*
 * Checks each named permission through the permissions manager and returns one PermissionData per
 * requested name, in the same order, duplicates included.
 */
using System.Collections.Generic;
using System.Linq;
using Sage.PL.Common.Metadata.API.DTO;
using Sage.PL.Common.Metadata.API.Services;
using Sage.PL.Users.Interfaces.Services;

namespace Sage.PL.Common.Metadata.ApplicationLayer.Server.Services
{
    /// <summary>Answers the rights of the logged-on user through the program's permissions manager.</summary>
    public class OperationsPermissionsService : IOperationsPermissionsService
    {
        private readonly IPermissionsManager permissionsManager;

        public OperationsPermissionsService(IPermissionsManager permissionsManager)
        {
            this.permissionsManager = permissionsManager;
        }

        public List<PermissionData> GetPermissionsData(List<string> permissions)
        {
            // Each name is checked on its own by SafeVerifyAccess, so a list of n names makes n
            // calls.
            return permissions.Select(p => new PermissionData { Permission = p, Access = permissionsManager.SafeVerifyAccess(p) }).ToList();
        }
    }
}
