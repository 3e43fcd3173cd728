/*
 * Holds one taxpayer as a registry lookup fills it: identifiers, VAT status, parsed addresses and
 * the bank accounts listed for it.
 */
using System.Collections.Generic;
using Sage.PL.Subjects.Interfaces.TaxPayer.Enums;

namespace Sage.PL.Subjects.Interfaces.TaxPayer.DTO
{
    /// <summary>A taxpayer's data as a registry returned it.</summary>
    public class TaxPayerDataDTO
    {
        public string Name { get; set; }

        public string NIP { get; set; }

        public string REGON { get; set; }

        public string PESEL { get; set; }

        /// <summary>
        /// Unregistered also covers any status word the lookup does not recognise.
        /// </summary>
        public TaxPayerStatus StatusVat { get; set; }

        public List<TaxPayerAddressDTO> Addresses { get; set; }

        public List<TaxPayerAccountDTO> Accounts { get; set; }

        public bool HasVirtualAccounts { get; set; }

        public string Phone { get; set; }

        public string Email { get; set; }
    }
}
