using System.Collections.Generic;
using System.Data.SqlClient;
using Sage.PL.Common.SQL.DAL;
using Sage.PL.Handel.Interfaces.Repositories;
using Sage.PL.HandelBusinessLayer.Entities;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>
    /// Reads the registers from the company database: the HM.KH rows that HM.ZZ links to a department
    /// (link type 0x6A), as the import's own register query reads them.
    /// </summary>
    public class CashRegistryRepository : ICashRegistryRepository
    {
        public IList<CashRegistry> GetAll()
        {
            var result = new List<CashRegistry>();
            using (var connection = new SqlConnection(ConnectionStringSupplier.SAConnectionString))
            {
                connection.Open();
                var command = new SqlCommand("SELECT id, kod, nazwa, ISNULL(plattyp, 0) FROM HM.KH WHERE id IN (SELECT id2 FROM HM.ZZ WHERE typ=0x6A)", connection);
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        result.Add(new CashRegistry
                        {
                            Id = reader.GetInt32(0),
                            Code = reader[1].ToString(),
                            Name = reader[2].ToString(),
                            RegistryType = reader.GetInt32(3)
                        });
                    }
                }
            }
            return result;
        }
    }
}
