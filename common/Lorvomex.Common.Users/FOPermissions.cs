/*
 * Writes and checks permission rows in SSCommon.USPermissions, keyed by the user's integer id and
 * the operation's Guid. GrantAccess changes rows one operation at a time. HasAccess finds an
 * operation by name through a join with SSCommon.USOperations.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Lorvomex.Common.DAL;
using Lorvomex.Common.Defs;

namespace Lorvomex.Common.Users
{
    /// <summary>
    /// Access of users to operations (table SSCommon.USPermissions).
    /// </summary>
    public static class FOPermissions
    {
        /// <summary>Grants (or with <paramref name="grant"/> false revokes) the operations to the user.</summary>
        public static IResult GrantAccess(IIdentifier userId, List<IOperation> operations, bool grant)
        {
            try
            {
                foreach (var operation in operations)
                {
                    // Deleting before inserting means a repeated grant leaves exactly one row, and
                    // a revoke removes every matching row.
                    SqlAccess.Scalar("DELETE FROM SSCommon.USPermissions WHERE UserId = @user AND OperationGuid = @operation",
                        new SqlParameter("@user", userId.IntId), new SqlParameter("@operation", operation.Id.GuidId));
                    if (grant)
                        SqlAccess.Scalar("INSERT INTO SSCommon.USPermissions (UserId, OperationGuid) VALUES (@user, @operation)",
                            new SqlParameter("@user", userId.IntId), new SqlParameter("@operation", operation.Id.GuidId));
                }
                return CResult.Ok("GrantAccess");
            }
            catch (Exception ex)
            {
                // The statements run one by one with no shared transaction, so operations handled
                // before the exception keep their changes.
                return CResult.Fail("GrantAccess", ex.Message);
            }
        }

        /// <summary>Whether the user was granted the operation of that name.</summary>
        public static bool HasAccess(int userId, string operationName)
        {
            // True only when Scalar returns non-null for the selected constant 1. There is no
            // try/catch here, so database errors reach the caller.
            return SqlAccess.Scalar("SELECT TOP 1 1 FROM SSCommon.USPermissions p JOIN SSCommon.USOperations o ON o.Guid = p.OperationGuid WHERE p.UserId = @user AND o.Name = @name",
                new SqlParameter("@user", userId), new SqlParameter("@name", operationName)) != null;
        }
    }
}
