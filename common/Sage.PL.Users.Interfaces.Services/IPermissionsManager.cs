namespace Sage.PL.Users.Interfaces.Services
{
    /// <summary>
    /// Checks the rights of the logged-on user. A permission is a JSON-like string naming the
    /// operation per edition, e.g. "{'Lorvomex':'2060','LorvomexERP':'HMF2060'}".
    /// </summary>
    public interface IPermissionsManager
    {
        /// <summary>Whether the logged-on user holds the permission.</summary>
        bool VerifyAccess(string permission);

        /// <summary>Whether the given user holds the permission.</summary>
        bool VerifyAccess(LoggedUser user, string permission);

        /// <summary>Whether the logged-on user holds every permission given.</summary>
        bool VerifyAccess(string[] permissions);

        /// <summary>Like VerifyAccess for every permission given, but answers false instead of throwing.</summary>
        bool SafeVerifyAccess(params string[] permissions);
    }
}
