using System.Collections.Generic;
using System.Data.SqlClient;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Common.SQL.DAL;
using Sage.PL.Handel.BusinessLayer.Entities.Documents;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>Reads the kinds of purchase documents from dbo.PurchaseDocumentKinds.</summary>
    public class PurchaseDocumentKindsRepository : ICardIndexKindRepository<PurchaseDocumentKind>
    {
        public IList<PurchaseDocumentKind> GetAll()
        {
            var result = new List<PurchaseDocumentKind>();
            using (var connection = new SqlConnection(ConnectionStringSupplier.SAConnectionString))
            {
                connection.Open();
                var command = new SqlCommand("SELECT Id, Code, CardName FROM dbo.PurchaseDocumentKinds", connection);
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                        result.Add(new PurchaseDocumentKind { Id = reader.GetInt32(0), Code = reader[1].ToString(), CardName = reader[2].ToString() });
                }
            }
            return result;
        }
    }
}
