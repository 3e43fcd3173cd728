/*
 * Loads a contractor's bank accounts from the SSCommon tables with one parameterised query and
 * maps each row to a BankAccount. The lookup by account number reuses that full list and filters
 * it in memory.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Sage.PL.SODImport.Model;
using Sage.PL.SODImport.Services;

namespace Sage.PL.SODImport.Repositories
{
    public class BankAccountsRepository : IBankAccountsRepository
    {
        public IEnumerable<BankAccount> GetAllForContractor(string contractorShortcut)
        {
            var accounts = new List<BankAccount>();

            DataTable dt = new DataTable();
            // Accounts are reached through the contractor's banking-info record, so a contractor
            // without one, or an unknown shortcut, gives an empty list rather than an error.
            string query = @"select 
                acc.Id, acc.AccountNo, acc.BankName from SSCommon.STAccounts acc
                inner join SSCommon.STBankingInfos bi on bi.Guid = acc.BankingInfosGuid
                inner join SSCommon.STContractors con on con.BankingInfoGuid = bi.Guid
                where con.Shortcut = @contractor";
            using (SqlConnection con = new SqlConnection(Sage.PL.Common.SQL.DAL.ConnectionStringSupplier.SAConnectionString))
            {
                con.Open();
                SqlCommand cmd = new SqlCommand(query, con);
                cmd.Parameters.AddWithValue("@contractor", contractorShortcut);
                SqlDataAdapter sdr = new SqlDataAdapter(cmd);
                sdr.Fill(dt);
                con.Close();
            }

            if (dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    // Spaces are stripped from the stored number, so "12 3456" becomes "123456";
                    // callers comparing account numbers must strip spaces too.
                    accounts.Add(new BankAccount
                    {
                        Id = Convert.ToInt32(row["Id"]),
                        AccountNumber = row["AccountNo"].ToString().Replace(" ", ""),
                        BankName = row["BankName"].ToString()
                    });
                }
            }

            return accounts;
        }

        public BankAccount GetByAccountNoForContractor(string contractorShortcut, string accountNo)
        {
            // The match is exact and case-sensitive, so accountNo must already be free of spaces;
            // null is returned when no account matches.
            return GetAllForContractor(contractorShortcut).FirstOrDefault(x => x.AccountNumber == accountNo);
        }
    }
}
