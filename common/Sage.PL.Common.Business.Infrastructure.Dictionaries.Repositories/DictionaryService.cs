/*
 * Looks up one dictionary (element kind) by numeric id or Guid. Success or failure is reported
 * through an IResult instead of an exception, and the dictionary is returned as an out value.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using Lorvomex.Common.DAL;
using Lorvomex.Common.Defs;
using Sage.PL.Common.Metadata.API.DTO;
using Sage.PL.Forte.Dictionaries.Interfaces.Services;

namespace Sage.PL.Common.Business.Infrastructure.Dictionaries.Repositories
{
    /// <summary>Dictionaries (element kinds) of the company database, SSCommon.STElementKinds.</summary>
    public class DictionaryService : IDictionaryService
    {
        public IResult GetDictionary(CIdentifier id, out Dictionary dictionary)
        {
            // Set before the try, so the out value is null whenever the query fails.
            dictionary = null;
            try
            {
                // A nonzero IntId selects by Id and ignores the Guid; IntId 0 selects by Guid. If
                // no row matches, dictionary stays null and the result is still Ok.
                dictionary = SqlAccess.Query(
                    "SELECT Id, Guid, Shortcut, Title FROM SSCommon.STElementKinds WHERE (@id <> 0 AND Id = @id) OR (@id = 0 AND Guid = @guid)",
                    r => new Dictionary { Id = r.Get<int>("Id"), Guid = r.Get<Guid>("Guid"), Shortcut = r.Get<string>("Shortcut"), Name = r.Get<string>("Title") },
                    new SqlParameter("@id", id.IntId), new SqlParameter("@guid", id.GuidId)).FirstOrDefault();
                return CResult.Ok("GetDictionary");
            }
            catch (Exception ex)
            {
                // Any exception becomes a failed result carrying its message.
                return CResult.Fail("GetDictionary", ex.Message);
            }
        }
    }
}
