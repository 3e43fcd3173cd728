using System.Collections.Generic;
using System.Data.SqlClient;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Common.SQL.DAL;
using Sage.PL.Handel.BusinessLayer.Entities.Documents;

namespace Sage.PL.Handel.ApplicationLayer.DAL
{
    /// <summary>
    /// The kinds of the foreign orders (dbo.ForeignOrderKinds).
    /// </summary>
    public class ForeignOrderKindsRepository : ICardIndexKindRepository<ForeignOrderKind>
    {
        public IList<ForeignOrderKind> GetAll()
        {
            var result = new List<ForeignOrderKind>();
            using (var connection = new SqlConnection(ConnectionStringSupplier.SAConnectionString))
            {
                connection.Open();
                using (var reader = new SqlCommand("SELECT Id, Shortcut, Name FROM dbo.ForeignOrderKinds ORDER BY Shortcut", connection).ExecuteReader())
                {
                    while (reader.Read())
                        result.Add(new ForeignOrderKind { Id = reader.GetInt32(0), Shortcut = reader[1] as string, Name = reader[2] as string });
                }
            }
            return result;
        }
    }
}
