using System.Data.SqlClient;
using Lorvomex.Common.DAL;
using Sage.PL.Handel.Interfaces.Repositories;
using Sage.PL.Users.Interfaces.Services;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>
    /// Reads the logged-on user's rights to document types from dbo.DocumentTypePermissions
    /// (one row per user and type code that the user may issue).
    /// </summary>
    public class DocumentTypePermissionRepository : IDocumentTypePermissionRepository
    {
        private readonly ILoginService _loginService;

        public DocumentTypePermissionRepository(ILoginService loginService)
        {
            _loginService = loginService;
        }

        public bool HasPermission(string documentTypeCode)
        {
            if (_loginService.CurrentUser == null)
                return false;
            return (int)SqlAccess.Scalar("SELECT COUNT(*) FROM dbo.DocumentTypePermissions WHERE UserId = @user AND TypeCode = @code",
                new SqlParameter("@user", _loginService.CurrentUser.Id),
                new SqlParameter("@code", documentTypeCode ?? "")) > 0;
        }
    }
}
