/*
 * Reads the cash registries linked to a department from the database, and maps a foreign
 * contractor id or code to a local id through COM objects. GetAllCashRegistries either builds new
 * CashRegistry objects from the query rows or, when a list is passed in, keeps only those entries
 * from that list whose Id the query returns, in query order. GetReconciledContractor loads matches
 * by id, or by code when there is no id, reads the result and then releases both COM objects.
 */
using Sage.PL.Common.SQL.DAL;
using Sage.PL.HandelBusinessLayer.Entities;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.InteropServices;

namespace Sage.PL.SODImport.Services
{
    public partial class FactoryService : IFactoryService
    {
        public IList<CashRegistry> GetAllCashRegistries(int departmentId, IList<CashRegistry> cashRegistries = null)
        {
            List<CashRegistry> cashRegistries2 = new List<CashRegistry>();

            using (SqlConnection sqlConnection = new SqlConnection(ConnectionStringSupplier.SAConnectionString))
            {
                sqlConnection.Open();
                SqlCommand loadCashRegistriesCommand = new SqlCommand("SELECT id Id, kod Code, nazwa Name, ISNULL(plattyp, 0) Type FROM HM.KH WHERE id IN (SELECT id2 FROM HM.ZZ WHERE typ=0x6A AND id1=@id)", sqlConnection);
                loadCashRegistriesCommand.Parameters.AddWithValue("@id", departmentId);
                SqlDataReader egb = loadCashRegistriesCommand.ExecuteReader();

                while (egb.Read())
                {
                    // With no list supplied, each row becomes a new CashRegistry; the query's
                    // ISNULL turns a missing type into 0, so the int cast never meets DBNull.
                    if (cashRegistries == null)
                    {
                        cashRegistries2.Add(new CashRegistry
                        {
                            Id = (int)egb["Id"],
                            RegistryType = (int)egb["Type"],
                            Code = egb["Code"].ToString(),
                            Name = egb["Name"].ToString()
                        });
                    }
                    else
                    {
                        int registryId = (int)egb["Id"];
                        // If the supplied list holds several entries with the same Id, only the
                        // first is returned.
                        var cashRegistry = cashRegistries.FirstOrDefault(x => x.Id == registryId);

                        if (cashRegistry != null)
                            cashRegistries2.Add(cashRegistry);
                    }
                }
            }

            return cashRegistries2;
        }

        public int GetReconciledContractor(int? foreignId = null, string foreignCode = null)
        {
            dynamic uzgodnienie = XFactory.NewObject("BUzgodnienie");
            dynamic uzgodnienieParams = XFactory.NewObject("XUzgodnienieParams");
            uzgodnienieParams.typ = 16;
            uzgodnienieParams.IdNadawcy = -763;

            // foreignId takes precedence, and foreignCode is used only when foreignId is null.
            if (foreignId != null)
                uzgodnienieParams.idObcy = foreignId;
            else
                uzgodnienieParams.kodObcy = foreignCode;

            uzgodnienie.Load(uzgodnienieParams);
            // Any count other than exactly one gives 0, so two matches also return 0.
            int result = uzgodnienie.Count == 1 ? uzgodnienie.Item(1).idNasz : 0;

            if (Marshal.IsComObject(uzgodnienieParams)) Marshal.ReleaseComObject(uzgodnienieParams);
            if (Marshal.IsComObject(uzgodnienie)) Marshal.ReleaseComObject(uzgodnienie);

            return result;
        }
    }
}
