using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Lorvomex.Common.DAL;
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
            return Read(Columns + " WHERE Id = @id", new SqlParameter("@id", id)).FirstOrDefault();
        }

        public VatRate GetNP()
        {
            return Read(Columns + " WHERE IsNP = 1").FirstOrDefault();
        }

        public VatRate GetDefault(DateTime date)
        {
            return Read(Columns + " WHERE IsDefault = 1 AND ValidFrom <= @date ORDER BY ValidFrom DESC", new SqlParameter("@date", date.Date)).FirstOrDefault();
        }

        public IEnumerable<VatRate> GetAll()
        {
            return Read(Columns + " ORDER BY OrderNumber");
        }

        private static List<VatRate> Read(string sql, params SqlParameter[] parameters)
        {
            return SqlAccess.Query(sql,
                reader => new VatRate { Id = reader.GetInt32(0), Name = reader[1] as string, Value = reader.GetDouble(2), IsActive = reader.GetBoolean(3), OrderNumber = reader.GetInt32(4) },
                parameters);
        }
    }
}
