using System;
using Sage.PL.Common.Metadata.API.DTO;

namespace Sage.PL.Common.Business.Interfaces.Metadata.DTO
{
    /// <summary>A bank account of the contractor card, with its white-list check.</summary>
    public class BankAccount : MetadataDTO
    {
        public DTOField<string> AccountNo => Field<string>(nameof(AccountNo));

        public DTOField<bool> IsActive => Field<bool>(nameof(IsActive));

        public DTOField<bool> IsDefault => Field<bool>(nameof(IsDefault));

        public DTOField<bool> IsInTaxPayerRegistry => Field<bool>(nameof(IsInTaxPayerRegistry));

        public DTOField<string> IsInTaxPayerRegistryStatus => Field<string>(nameof(IsInTaxPayerRegistryStatus));

        public DTOField<DateTime> VerificationDate => Field<DateTime>(nameof(VerificationDate));
    }
}
