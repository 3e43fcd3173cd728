/*
 * Looks up one operation in SSCommon.USOperations by its Guid and reports the outcome as an
 * IResult instead of throwing. A database error becomes a failed result carrying the exception
 * message.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using Lorvomex.Common.DAL;
using Lorvomex.Common.Defs;

namespace Lorvomex.Common.Users
{
    /// <summary>
    /// The operations users can be granted (table SSCommon.USOperations).
    /// </summary>
    public static class FEKOperations
    {
        public static IResult GetOperation(CIdentifier id, out IOperation operation)
        {
            operation = null;
            try
            {
                // Only the Guid part of id is matched, and FirstOrDefault keeps the first row if
                // several share it.
                operation = SqlAccess.Query("SELECT Id, Guid, Name FROM SSCommon.USOperations WHERE Guid = @guid",
                    r => new COperation { Id = new CIdentifier(r.Get<int>("Id"), r.Get<Guid>("Guid")), Name = r.Get<string>("Name") },
                    new SqlParameter("@guid", id.GuidId)).FirstOrDefault();
                // A missing row gives a failed result and leaves operation null.
                return operation != null ? CResult.Ok("GetOperation") : CResult.Fail("GetOperation", "Nie znaleziono operacji " + id + ".");
            }
            catch (Exception ex)
            {
                return CResult.Fail("GetOperation", ex.Message);
            }
        }
    }
}
