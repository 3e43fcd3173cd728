/*
 * Registry lookups that each return a ContractorSynchronizationResult, so callers test IsError
 * before reading ResultData. The GUS and taxpayer-list lookups take a TaxPayerId, while the two
 * status checks take a NIP string.
 */
using System;
using Sage.PL.Subjects.Interfaces.Contractors.DTO;
using Sage.PL.Subjects.Interfaces.TaxPayer;
using Sage.PL.Subjects.Interfaces.TaxPayer.DTO;
using Sage.PL.Subjects.Interfaces.TaxPayer.Enums;

namespace Sage.PL.Subjects.Interfaces.Contractors.Services
{
    /// <summary>Fetches contractor data and VAT status from the public registries (GUS, the KAS taxpayer list, VIES).</summary>
    public interface IContractorsSynchronizationService
    {
        ContractorSynchronizationResult<TaxPayerDataDTO> GetContractorDataFromGUS(TaxPayerId taxPayerId);

        /// <summary>
        /// This lookup alone takes a date, the day the answer is asked for.
        /// </summary>
        ContractorSynchronizationResult<TaxPayerDataDTO> GetContractorDataFromTaxPayerRegistry(TaxPayerId taxPayerId, DateTime date);

        ContractorSynchronizationResult<TaxPayerStatus> GetContractorStatusVatFromVatRegistry(string nip);

        ContractorSynchronizationResult<ViesInfoDTO> GetContractorStatusViesFromVatRegistry(string nip);
    }
}
