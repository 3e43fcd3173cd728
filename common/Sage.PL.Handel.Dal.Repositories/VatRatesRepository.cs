using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Sage.PL.Common.SQL.DAL;
using Sage.PL.Handel.Core.Interfaces.Repositories.Products;
using Sage.PL.HandelBusinessLayer.Entities;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>
    /// Reads the VAT rates from dbo.VatRates: the "NP" rate is the one marked IsNP, the default
    /// rate for a date the one marked IsDefault with the latest ValidFrom not after that date.
    /// </summary>
    public class VatRatesRepository : IVatRatesRepository
    {
        private const string Columns = "SELECT Id, Name, Value, IsActive, OrderNumber FROM dbo.VatRates";

        public VatRate GetById(int id)
        {
            return Read(Columns + " WHERE Id = @id", ("@id", id)).FirstOrDefault();
        }

        public VatRate GetNP()
        {
            return Read(Columns + " WHERE IsNP = 1").FirstOrDefault();
        }

        public VatRate GetDefault(DateTime date)
        {
            return Read(Columns + " WHERE IsDefault = 1 AND ValidFrom <= @date ORDER BY ValidFrom DESC", ("@date", date.Date)).FirstOrDefault();
        }

        public IEnumerable<VatRate> GetAll()
        {
            return Read(Columns + " ORDER BY OrderNumber");
        }

        private static List<VatRate> Read(string sql, params (string Name, object Value)[] parameters)
        {
            var result = new List<VatRate>();
            using (var connection = new SqlConnection(ConnectionStringSupplier.SAConnectionString))
            {
                connection.Open();
                var command = new SqlCommand(sql, connection);
                foreach (var parameter in parameters)
                {
                    command.Parameters.AddWithValue(parameter.Name, parameter.Value);
                }
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        result.Add(new VatRate { Id = reader.GetInt32(0), Name = reader[1] as string, Value = reader.GetDouble(2), IsActive = reader.GetBoolean(3), OrderNumber = reader.GetInt32(4) });
                    }
                }
            }
            return result;
        }
    }
}
