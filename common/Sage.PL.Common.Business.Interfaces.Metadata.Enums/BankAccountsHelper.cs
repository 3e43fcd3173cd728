using System;

namespace Sage.PL.Common.Business.Interfaces.Metadata.Enums
{
    /// <summary>Computes the white-list state of a bank account from its last check.</summary>
    public static class BankAccountsHelper
    {
        /// <summary>
        /// No answer gives NotVerified; a check made before today gives Outdated; else Present or
        /// Absent by the answer.
        /// </summary>
        public static TaxPayerRegistryStatus ComputeTaxPayerRegistryStatus(bool? isInRegistry, DateTime? verificationDate)
        {
            if (isInRegistry == null || verificationDate == null)
            {
                return TaxPayerRegistryStatus.NotVerified;
            }
            if (verificationDate.Value.Date < DateTime.Today)
            {
                return TaxPayerRegistryStatus.Outdated;
            }
            return isInRegistry.Value ? TaxPayerRegistryStatus.Present : TaxPayerRegistryStatus.Absent;
        }
    }
}
