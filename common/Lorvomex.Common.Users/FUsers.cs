/*
 * Reads users from SSCommon.USUsers through one shared SELECT and the Map projection, and holds a
 * process-wide password policy. Find backs both GetUser by login and HasPassword. The lookups
 * catch exceptions and return failed results, but each method reports a missing user in its own
 * way.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Lorvomex.Common.DAL;
using Lorvomex.Common.Defs;

namespace Lorvomex.Common.Users
{
    /// <summary>
    /// The program's users, read from the company database (table SSCommon.USUsers).
    /// </summary>
    public static class FUsers
    {
        /// <summary>
        /// The trailing space lets callers append a WHERE clause. HasPwd is 1 when a hash is
        /// stored, so the hash itself is never read.
        /// </summary>
        private const string Select = "SELECT Id, Guid, Login, Authentication, CASE WHEN PasswordHash IS NULL THEN 0 ELSE 1 END AS HasPwd FROM SSCommon.USUsers ";

        public static CPasswordPolicy PasswordPolicy { get; private set; } = new CPasswordPolicy();

        /// <summary>
        /// Authentication is cast straight from the stored int, so 1 becomes Integrated. Values
        /// outside the enum still cast without error.
        /// </summary>
        private static CUser Map(IDataRecord r) => new CUser
        {
            Id = new CIdentifier(r.Get<int>("Id"), r.Get<Guid>("Guid")),
            Login = r.Get<string>("Login"),
            Authentication = (UserAuthenticationMode)r.Get<int>("Authentication"),
            HasPassword = r.Get<int>("HasPwd") != 0
        };

        public static IResult Initialize()
        {
            return CResult.Ok("Initialize");
        }

        public static IResult SetPasswordPolicy(CPasswordPolicy policy)
        {
            // Replaces the shared policy for every caller, and a null policy is stored as given.
            PasswordPolicy = policy;
            return CResult.Ok("SetPasswordPolicy");
        }

        private static CUser Find(string login)
        {
            return SqlAccess.Query(Select + "WHERE Login = @login", Map, new SqlParameter("@login", login)).FirstOrDefault();
        }

        /// <summary>The id of the user with the login, or <see cref="CIdentifier.Empty"/>.</summary>
        public static IResult GetUser(string login, out IIdentifier id)
        {
            // An unknown login is not an error: the result is Ok and id stays CIdentifier.Empty.
            id = CIdentifier.Empty;
            try
            {
                var user = Find(login);
                if (user != null)
                    id = user.Id;
                return CResult.Ok("GetUser");
            }
            catch (Exception ex)
            {
                return CResult.Fail("GetUser", ex.Message);
            }
        }

        public static IResult GetUser(IIdentifier id, out IUser user)
        {
            user = null;
            try
            {
                user = SqlAccess.Query(Select + "WHERE Id = @id", Map, new SqlParameter("@id", id.IntId)).FirstOrDefault();
                // Unlike the login overload, a missing user gives a failed result. Only IntId is
                // matched.
                return user != null ? CResult.Ok("GetUser") : CResult.Fail("GetUser", "Nie znaleziono użytkownika.");
            }
            catch (Exception ex)
            {
                return CResult.Fail("GetUser", ex.Message);
            }
        }

        public static IResult HasPassword(string login, out bool hasPassword)
        {
            hasPassword = false;
            try
            {
                var user = Find(login);
                // An unknown login counts as having no password, and the result is still Ok.
                hasPassword = user != null && user.HasPassword;
                return CResult.Ok("HasPassword");
            }
            catch (Exception ex)
            {
                return CResult.Fail("HasPassword", ex.Message);
            }
        }
    }
}
