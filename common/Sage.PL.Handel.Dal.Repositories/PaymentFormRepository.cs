/*
 * One parameterized query serves both the full list of payment forms and the lookup by id.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Lorvomex.Common.DAL;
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
            // With @id sent as DBNull, the IS NULL test holds for every row, so GetAll gets the
            // whole table; with an id, GetById gets that row or null.
            return SqlAccess.Query("SELECT Id, Name, Long, RegistryType FROM dbo.PaymentForms WHERE @id IS NULL OR Id = @id",
                reader => new PaymentForm
                {
                    Id = reader.GetInt32(0),
                    Name = reader[1].ToString(),
                    Long = reader.GetInt32(2),
                    RegistryType = reader.GetInt32(3)
                },
                new SqlParameter("@id", (object)id ?? System.DBNull.Value));
        }
    }
}
