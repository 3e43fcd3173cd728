using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Lorvomex.Common.DAL;
using Lorvomex.Common.Defs;

namespace Lorvomex.Common.Subjects.BankingInfos
{
    /// <summary>
    /// Banking infos and their accounts in the company database (SSCommon.STBankingInfos,
    /// SSCommon.STAccounts); banks by sort code in SSCommon.STBanks.
    /// </summary>
    public static class FBankingInfos
    {
        /// <summary>
        /// The account number without spaces and dashes; null stays null.
        /// </summary>
        public static string UndecorateAccountNo(string accountNo) =>
            accountNo?.Replace(" ", "").Replace("-", "");

        /// <summary>
        /// The 8-digit sort code of a Polish account number (26 digits, optionally after a
        /// two-letter country code); null for any other number.
        /// </summary>
        internal static string SortCode(string accountNo)
        {
            var digits = UndecorateAccountNo(accountNo) ?? string.Empty;
            if (digits.Length == 28 && char.IsLetter(digits[0]) && char.IsLetter(digits[1]))
                digits = digits.Substring(2);
            return digits.Length == 26 && digits.All(char.IsDigit) ? digits.Substring(2, 8) : null;
        }

        private static IResult GetBankColumn(string operation, string column, string accountNo, out string value)
        {
            value = string.Empty;
            var sortCode = SortCode(accountNo);
            if (sortCode == null)
                return CResult.Ok(operation);
            try
            {
                value = (string)SqlAccess.Scalar("SELECT " + column + " FROM SSCommon.STBanks WHERE SortCode = @code",
                    new SqlParameter("@code", sortCode)) ?? string.Empty;
                return CResult.Ok(operation);
            }
            catch (Exception ex)
            {
                return CResult.Fail(operation, ex.Message);
            }
        }

        /// <summary>
        /// The name of the bank the account number belongs to; empty when it is not known.
        /// </summary>
        public static IResult GetBankNameFromAccountNo(string accountNo, out string bankName) =>
            GetBankColumn("GetBankNameFromAccountNo", "Name", accountNo, out bankName);

        /// <summary>
        /// The SWIFT/BIC of the bank the account number belongs to; empty when it is not known.
        /// </summary>
        public static IResult GetSwiftBicFromAccountNo(string accountNo, out string swiftBic) =>
            GetBankColumn("GetSwiftBicFromAccountNo", "SWIFT_BIC", accountNo, out swiftBic);

        /// <summary>
        /// Stores the banking info with its accounts; accounts no longer in it are deleted.
        /// </summary>
        public static IResult SaveBankingInfo(IBankingInfo bankingInfo)
        {
            try
            {
                bankingInfo.Id = SqlAccess.Save("SSCommon.STBankingInfos", bankingInfo.Id,
                    new Dictionary<string, object> { ["Name"] = bankingInfo.Name });
                var kept = new List<int>();
                foreach (var account in bankingInfo.Accounts ?? new IAccount[0])
                {
                    account.Id = SqlAccess.Save("SSCommon.STAccounts", account.Id, new Dictionary<string, object>
                    {
                        ["BankingInfosGuid"] = bankingInfo.Id.GuidId,
                        ["AccountName"] = account.AccountName,
                        ["BankName"] = account.BankName,
                        ["AccountNo"] = account.AccountNo,
                        ["SWIFT_BIC"] = account.SWIFT_BIC,
                        ["Active"] = account.Active,
                        ["Description"] = account.Description,
                        ["VatAccount"] = account.VatAccount,
                        ["Electronic"] = account.Electronic,
                        ["WhiteList"] = account.WhiteList,
                        ["WhiteListDate"] = account.WhiteListDate
                    });
                    kept.Add(account.Id.IntId);
                }
                var parameters = new List<SqlParameter> { new SqlParameter("@guid", bankingInfo.Id.GuidId) };
                var keep = kept.Count == 0 ? "" : " AND Id NOT IN (" + string.Join(", ", kept.Select((id, i) =>
                {
                    parameters.Add(new SqlParameter("@k" + i, id));
                    return "@k" + i;
                })) + ")";
                SqlAccess.Scalar("DELETE FROM SSCommon.STAccounts WHERE BankingInfosGuid = @guid" + keep, parameters.ToArray());
                SqlAccess.Scalar("UPDATE SSCommon.STBankingInfos SET MainAccountGuid = @main WHERE Guid = @guid",
                    new SqlParameter("@main", (object)bankingInfo.MainAccount?.Id.GuidId ?? DBNull.Value),
                    new SqlParameter("@guid", bankingInfo.Id.GuidId));
                return CResult.Ok("SaveBankingInfo");
            }
            catch (Exception ex)
            {
                return CResult.Fail("SaveBankingInfo", ex.Message);
            }
        }

        /// <summary>
        /// Reads the banking info of this guid with its accounts; null when there is none.
        /// </summary>
        internal static IBankingInfo Load(Guid guid)
        {
            var info = SqlAccess.Query("SELECT Id, Guid, Name, MainAccountGuid FROM SSCommon.STBankingInfos WHERE Guid = @guid",
                r => new
                {
                    Info = new CBankingInfo(r.Get<string>("Name"), new IAccount[0]) { Id = new CIdentifier(r.Get<int>("Id"), r.Get<Guid>("Guid")) },
                    Main = r.Get<Guid?>("MainAccountGuid")
                },
                new SqlParameter("@guid", guid)).FirstOrDefault();
            if (info == null)
                return null;
            info.Info.Accounts = SqlAccess.Query<IAccount>("SELECT * FROM SSCommon.STAccounts WHERE BankingInfosGuid = @guid ORDER BY Id",
                r => new CAccount(new CIdentifier(r.Get<int>("Id"), r.Get<Guid>("Guid")), r.Get<string>("AccountName"),
                    r.Get<string>("BankName"), r.Get<string>("AccountNo"), r.Get<string>("SWIFT_BIC"), r.Get<bool>("Active"),
                    r.Get<string>("Description"), r.Get<bool>("VatAccount"), r.Get<bool>("WhiteList"), r.Get<DateTime?>("WhiteListDate"))
                { Electronic = r.Get<bool>("Electronic") },
                new SqlParameter("@guid", guid)).ToArray();
            info.Info.MainAccount = info.Info.Accounts.FirstOrDefault(a => a.Id.GuidId == info.Main);
            return info.Info;
        }
    }
}
