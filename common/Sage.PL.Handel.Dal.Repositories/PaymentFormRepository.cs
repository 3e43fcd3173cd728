using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Sage.PL.Common.SQL.DAL;
using Sage.PL.Handel.Interfaces.Repositories;
using Sage.PL.HandelBusinessLayer.Entities;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>Reads the payment forms from the table dbo.PaymentForms.</summary>
    public class PaymentFormRepository : IPaymentFormRepository
    {
        public IList<PaymentForm> GetAll() => Read(null);

        public PaymentForm GetById(int id) => Read(id).FirstOrDefault();

        private static IList<PaymentForm> Read(int? id)
        {
            var result = new List<PaymentForm>();
            using (var connection = new SqlConnection(ConnectionStringSupplier.SAConnectionString))
            {
                connection.Open();
                var command = new SqlCommand("SELECT Id, Name, Long, RegistryType FROM dbo.PaymentForms WHERE @id IS NULL OR Id = @id", connection);
                command.Parameters.AddWithValue("@id", (object)id ?? System.DBNull.Value);
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        result.Add(new PaymentForm
                        {
                            Id = reader.GetInt32(0),
                            Name = reader[1].ToString(),
                            Long = reader.GetInt32(2),
                            RegistryType = reader.GetInt32(3)
                        });
                    }
                }
            }
            return result;
        }
    }
}
