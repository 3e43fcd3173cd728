namespace Sage.PL.Handel.Interfaces.Repositories
{
    /// <summary>Tells whether the logged-on user may issue documents of a type.</summary>
    public interface IDocumentTypePermissionRepository
    {
        bool HasPermission(string documentTypeCode);
    }
}
