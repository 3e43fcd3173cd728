/*
 * Runs registry checks for stored contractors and records each completed answer in a check log. A
 * NIP check asks the synchronization service's taxpayer-list lookup for today and inserts a
 * VAT-payer status row. An account check first loads the contractor by id, then checks its NIP
 * against the account and inserts a white-list row. Failed calls are not logged but are still
 * returned to the caller.
 */
using System;
using System.Collections.Generic;
using Sage.PL.Subjects.Interfaces.Contractors.DTO;
using Sage.PL.Subjects.Interfaces.Contractors.Repositories;
using Sage.PL.Subjects.Interfaces.Contractors.Services;
using Sage.PL.Subjects.Interfaces.TaxPayer;
using Sage.PL.Subjects.Interfaces.TaxPayer.DTO;
using Sage.PL.Subjects.Interfaces.TaxPayer.Enums;

namespace Sage.PL.Subjects.Services.TaxPayer
{
    /// <summary>
    /// Checks stored contractors in the KAS taxpayer list and logs every answer in the VAT-payer
    /// and white-list check logs.
    /// </summary>
    public class ContractorChecksUIService : IContractorChecksUIService
    {
        private readonly ContractorsSynchronizationService synchronizationService;
        /// <summary>
        /// Used only to find the NIP and REGON of the contractor an account belongs to.
        /// </summary>
        private readonly IContractorsRepository contractorsRepository;
        private readonly IContractorsVatPayerStatusChecksRepository statusChecksRepository;
        private readonly IContractorsBankAccountWhiteListChecksRepository whiteListChecksRepository;

        public ContractorChecksUIService(ContractorsSynchronizationService synchronizationService,
            IContractorsRepository contractorsRepository,
            IContractorsVatPayerStatusChecksRepository statusChecksRepository,
            IContractorsBankAccountWhiteListChecksRepository whiteListChecksRepository)
        {
            this.synchronizationService = synchronizationService;
            this.contractorsRepository = contractorsRepository;
            this.statusChecksRepository = statusChecksRepository;
            this.whiteListChecksRepository = whiteListChecksRepository;
        }

        public ContractorSynchronizationResult<TaxPayerDataDTO> CheckContractorStatusInTaxPayerRegistry(string nip, int contractorId)
        {
            var result = synchronizationService.GetContractorDataFromTaxPayerRegistry(new TaxPayerId(TaxPayerIdType.NIP, nip), DateTime.Today);
            if (!result.IsError)
            {
                // Only a completed call is logged; a NIP the list does not hold has null
                // ResultData, so it is logged with no REGON and as Unregistered.
                statusChecksRepository.Insert(new ContractorVatPayerStatusCheck
                {
                    ContractorNip = nip,
                    ContractorRegon = result.ResultData?.REGON,
                    StatusVat = (result.ResultData?.StatusVat ?? TaxPayerStatus.Unregistered).ToString(),
                    CheckTime = DateTime.Now
                });
            }
            return result;
        }

        /// <summary>
        /// Each pair maps a contractor id (Key) to an account number (Value); one result per pair
        /// comes back in input order, errors included, and an empty list gives an empty result.
        /// </summary>
        public IList<ContractorSynchronizationResult<bool>> CheckContractorsBankAccountsInTaxPayersRegistry(List<KeyValuePair<int, string>> accounts)
        {
            var results = new List<ContractorSynchronizationResult<bool>>();
            foreach (var account in accounts)
            {
                var contractor = contractorsRepository.GetContractor(account.Key);
                // An id with no stored contractor passes a null NIP on, which becomes an empty
                // segment in the request path.
                var result = synchronizationService.CheckBankAccount(contractor?.NIP, account.Value, out var requestId);
                if (!result.IsError)
                {
                    // The log keeps the contractor's stored NIP and REGON rather than the
                    // registry's, the answer as TAK or NIE, and the request id the registry gave
                    // for this check.
                    whiteListChecksRepository.Insert(new ContractorBankAccountWhiteListCheck
                    {
                        ContractorNip = contractor?.NIP,
                        ContractorRegon = contractor?.REGON,
                        AccountNo = account.Value,
                        Result = result.ResultData ? "TAK" : "NIE",
                        RequestId = requestId,
                        CheckTime = DateTime.Now
                    });
                }
                results.Add(result);
            }
            return results;
        }
    }
}
