using System.Collections.Generic;
using Sage.PL.Common.Metadata.API.DTO;

namespace Sage.PL.Common.Metadata.API.Services
{
    /// <summary>The logged-on user's rights to operations, one entry per right asked, in order.</summary>
    public interface IOperationsPermissionsService
    {
        List<PermissionData> GetPermissionsData(List<string> permissions);
    }
}
