/*
 * Tests the contractor operations service against two doubles. Settings supplies the tax-payer
 * service flags and a shortcut limit of 10. Registry returns preset data or an error message and
 * records the id it was asked for. The theory checks which operation names GetOperations lists for
 * a path under given flags. The facts run SearchDataInKAS on an XML contractor and check several
 * things: what it writes back into the document, which id type it sends, how a registry error is
 * reported, and that a contractor without a number fails without any message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Sage.PL.Common.Business.ApplicationLayer.Contractors.Services;
using Sage.PL.Common.Business.Interfaces.Settings.Enums;
using Sage.PL.Common.Business.Interfaces.Settings.Repositories;
using Sage.PL.Common.Metadata.API.DTO;
using Sage.PL.Common.Metadata.ApplicationLayer.Server.Services;
using Sage.PL.Subjects.Interfaces.Contractors.DTO;
using Sage.PL.Subjects.Interfaces.Contractors.Services;
using Sage.PL.Subjects.Interfaces.TaxPayer;
using Sage.PL.Subjects.Interfaces.TaxPayer.DTO;
using Sage.PL.Subjects.Interfaces.TaxPayer.Enums;
using Xunit;

namespace Enterprise.Tests.P011
{
    public class ContractorUIDataOperationsServiceTests
    {
        /// <summary>
        /// Settings is passed twice, once for each of the two repository interfaces it implements.
        /// Registry defaults to null, which the operation-listing theory relies on.
        /// </summary>
        private static ContractorUIDataOperationsService CreateService(Settings settings, Registry registry = null) =>
            new ContractorUIDataOperationsService(new DataToValuesService(), registry, null, settings, null,
                new MetadataDTOFactory(), settings, null, null);

        /// <summary>
        /// Expected names are listed in the order GetOperations returns them, joined by commas.
        /// /Contractor with no services gives an empty string, while the bank accounts path still
        /// offers CheckWhiteList.
        /// </summary>
        [Theory]
        [InlineData(TaxPayerCheckStatusServiceType.TaxPayerRegistry | TaxPayerCheckStatusServiceType.KAS, TaxPayerDataProviderServiceType.OnlyGUS, "/Contractor",
            "CheckStatus,CheckStatusInVAT,CheckStatusInKAS,SearchDataInGUS")]
        [InlineData(TaxPayerCheckStatusServiceType.OnlyVies, TaxPayerDataProviderServiceType.OnlyGUS | TaxPayerDataProviderServiceType.OnlyKas, "/Contractor",
            "CheckStatusInVat_VIES,SearchData,SearchDataInGUS,SearchDataInKAS")]
        [InlineData(TaxPayerCheckStatusServiceType.BrakDanych, TaxPayerDataProviderServiceType.NoData, "/Contractor", "")]
        [InlineData(TaxPayerCheckStatusServiceType.BrakDanych, TaxPayerDataProviderServiceType.NoData, "/Contractor/BankAccounts", "CheckWhiteList")]
        public void OperationsFollowTheRegistrySettings(TaxPayerCheckStatusServiceType check, TaxPayerDataProviderServiceType provider, string path, string expected)
        {
            var service = CreateService(new Settings { TaxPayerCheckStatusServices = check, TaxPayerDataProviderServices = provider });

            // Comparing one joined string checks both which names appear and their order.
            Assert.Equal(expected, string.Join(",", service.GetOperations(path).Select(o => o.OperationName)));
        }

        [Fact]
        public void SearchInKasFillsTheContractorFromTheRegistry()
        {
            // The contractor has both an Id and a NIP, and it already holds one account, 11. The
            // asserts show that account replaced.
            var data = XDocument.Parse("<Contractor><Id>5</Id><Nip>5261040828</Nip><BankAccounts><BankAccount><AccountNo>11</AccountNo></BankAccount></BankAccounts></Contractor>");
            // The registry data has a name longer than the shortcut limit, an address, a phone,
            // and two accounts: one on the white list and one whose number is blank.
            var registry = new Registry
            {
                Data = new TaxPayerDataDTO
                {
                    Name = "Przedsiębiorstwo ABC", NIP = "5261040828", REGON = "000331501", StatusVat = TaxPayerStatus.Active,
                    Addresses = new List<TaxPayerAddressDTO> { new TaxPayerAddressDTO { Address = "ul. Długa 1, 00-001 Warszawa" } },
                    Accounts = new List<TaxPayerAccountDTO>
                    {
                        new TaxPayerAccountDTO { AccountNo = "PL61109010140000071219812874", Active = true, WhiteList = true, WhiteListDate = DateTime.Today },
                        new TaxPayerAccountDTO { AccountNo = " ", Active = true },
                    },
                    Phone = "22 111 22 33"
                }
            };

            // The operation edits data in place, so the asserts below read data.Root after the
            // call.
            var result = CreateService(new Settings(), registry).ExecuteOperation(new ExecuteOperationArgs("/Contractor", "SearchDataInKAS", data));

            Assert.False(result.IsError);
            var contractor = data.Root;
            // With a NIP in the document, the registry is asked by NIP.
            Assert.Equal(TaxPayerIdType.NIP, registry.Asked.Type);
            Assert.Equal("Przedsiębiorstwo ABC", (string)contractor.Element("Name"));
            // The name is cut to MaxContractorShortcutLength, 10: 'Przedsiębiorstwo ABC' keeps its
            // first ten characters, 'Przedsiębi'.
            Assert.Equal("Przedsiębi", (string)contractor.Element("Shortcut"));
            Assert.Equal("true", (string)contractor.Element("VatPayerActive"));
            // The whole address string lands in Street unsplit, and Country is set to PL.
            Assert.Equal("ul. Długa 1, 00-001 Warszawa", (string)contractor.Element("MainAddress").Element("Street"));
            Assert.Equal("PL", (string)contractor.Element("MainAddress").Element("Country"));
            Assert.Equal("22 111 22 33", (string)contractor.Element("ContactPerson").Element("Telephone1"));
            // Single() proves that the old account 11 and the blank-numbered registry account are
            // both absent.
            var account = contractor.Element("BankAccounts").Elements("BankAccount").Single();
            Assert.Equal("PL61109010140000071219812874", (string)account.Element("AccountNo"));
            // The remaining account becomes the default, and its white-list flag shows up as
            // Present.
            Assert.Equal("true", (string)account.Element("IsDefault"));
            Assert.Equal("Present", (string)account.Element("IsInTaxPayerRegistryStatus"));
        }

        [Fact]
        public void SearchInKasReportsTheRegistryErrorAndNeedsANumber()
        {
            // No Data, only an error, so the call fails with this text.
            var registry = new Registry { ErrorMessage = "Serwis niedostępny" };
            var service = CreateService(new Settings(), registry);

            // Only a Regon is present, so the lookup goes by REGON.
            var failed = service.ExecuteOperation(new ExecuteOperationArgs("/Contractor", "SearchDataInKAS", XDocument.Parse("<Contractor><Regon>000331501</Regon></Contractor>")));
            // A contractor with no identifying number at all.
            var empty = service.ExecuteOperation(new ExecuteOperationArgs("/Contractor", "SearchDataInKAS", XDocument.Parse("<Contractor />")));

            // Asked holds the id from the last call that reached the registry. Here it shows the
            // REGON lookup.
            Assert.Equal(TaxPayerIdType.REGON, registry.Asked.Type);
            Assert.True(failed.IsError);
            Assert.Contains("Serwis niedostępny", failed.Messages.Single().Message);
            // No number means no success, but also no message to show.
            Assert.False(empty.Success);
            Assert.Empty(empty.Messages);
        }

        /// <summary>
        /// One class implements both repositories the service takes, so both flag properties and
        /// the shortcut limit live together.
        /// </summary>
        internal class Settings : ITaxPayerSettingsRepository, IParametersRepository
        {
            public TaxPayerCheckStatusServiceType TaxPayerCheckStatusServices { get; set; }

            public TaxPayerDataProviderServiceType TaxPayerDataProviderServices { get; set; }

            /// <summary>
            /// This limit produces the ten-character Shortcut asserted above.
            /// </summary>
            public int MaxContractorShortcutLength() => 10;
        }

        internal class Registry : IContractorsSynchronizationService
        {
            public TaxPayerDataDTO Data { get; set; }

            public string ErrorMessage { get; set; }

            /// <summary>
            /// The last TaxPayerId passed in, and null before any call.
            /// </summary>
            public TaxPayerId Asked { get; private set; }

            /// <summary>
            /// The date argument is ignored.
            /// </summary>
            public ContractorSynchronizationResult<TaxPayerDataDTO> GetContractorDataFromTaxPayerRegistry(TaxPayerId taxPayerId, DateTime date)
            {
                Asked = taxPayerId;
                // Data and ErrorMessage are returned exactly as set, so a test chooses success or
                // failure by which one it fills.
                return new ContractorSynchronizationResult<TaxPayerDataDTO> { ResultData = Data, ErrorMessage = ErrorMessage };
            }

            /// <summary>
            /// The other lookups throw, so SearchDataInKAS touching them fails the test.
            /// </summary>
            public ContractorSynchronizationResult<TaxPayerDataDTO> GetContractorDataFromGUS(TaxPayerId taxPayerId) => throw new NotSupportedException();

            public ContractorSynchronizationResult<TaxPayerStatus> GetContractorStatusVatFromVatRegistry(string nip) => throw new NotSupportedException();

            public ContractorSynchronizationResult<ViesInfoDTO> GetContractorStatusViesFromVatRegistry(string nip) => throw new NotSupportedException();
        }
    }
}
