/*
 * Reads every user row of the company database's users table, ordered by id, into LoggedUser
 * objects holding id and login.
 */
using System.Collections.Generic;
using Lorvomex.Common.DAL;
using Sage.PL.Users.Interfaces.Services;

namespace Sage.PL.Users.Services
{
    /// <summary>The users of the company database (SSCommon.USUsers).</summary>
    public class UsersService : IUsersService
    {
        public IList<LoggedUser> GetAllUsers()
        {
            return SqlAccess.Query("SELECT Id, Login FROM SSCommon.USUsers ORDER BY Id",
                r => new LoggedUser { Id = r.Get<int>("Id"), Login = r.Get<string>("Login") });
        }
    }
}
