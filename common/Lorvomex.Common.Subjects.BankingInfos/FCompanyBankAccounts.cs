using System;
using System.Security.Cryptography;
using System.Text;
using Lorvomex.Common.Defs;
using Lorvomex.Common.StructTree.Struct;

namespace Lorvomex.Common.Subjects.BankingInfos
{
    /// <summary>
    /// The company's own bank accounts, kept as a dictionary of elements.
    /// </summary>
    public static class FCompanyBankAccounts
    {
        /// <summary>Element kind of the company bank accounts.</summary>
        public static readonly Guid KindGuid = new Guid("5b0f8e0c-3c2a-4f57-9a51-7d1f2c6e4a10");

        public static IResult GetDict(out IDict dict)
        {
            dict = new CDict(new CIdentifier(KindGuid), "Rachunki bankowe firmy");
            return CResult.Ok("GetDict");
        }
    }
}
