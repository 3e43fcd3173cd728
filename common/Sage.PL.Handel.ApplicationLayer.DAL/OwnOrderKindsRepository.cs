using System.Collections.Generic;
using System.Data.SqlClient;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Common.SQL.DAL;
using Sage.PL.Handel.BusinessLayer.Entities.Documents;

namespace Sage.PL.Handel.ApplicationLayer.DAL
{
    /// <summary>
    /// The kinds of the own orders (dbo.OwnOrderKinds).
    /// </summary>
    public class OwnOrderKindsRepository : ICardIndexKindRepository<OwnDocumentOrderKind>
    {
        public IList<OwnDocumentOrderKind> GetAll()
        {
            var result = new List<OwnDocumentOrderKind>();
            using (var connection = new SqlConnection(ConnectionStringSupplier.SAConnectionString))
            {
                connection.Open();
                using (var reader = new SqlCommand("SELECT Id, Shortcut, Name FROM dbo.OwnOrderKinds ORDER BY Shortcut", connection).ExecuteReader())
                {
                    while (reader.Read())
                        result.Add(new OwnDocumentOrderKind { Id = reader.GetInt32(0), Shortcut = reader[1] as string, Name = reader[2] as string });
                }
            }
            return result;
        }
    }
}
