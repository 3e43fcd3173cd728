/*
 * Builds a PurchaseDocument in memory from an imported VAT note, without saving it. Type, series
 * and other defaults come from per-document-type settings, falling back field by field to the
 * default settings. The seller is resolved first from a reconciled contractor and then by tax
 * number and bank account. Each VAT breakdown line becomes a one-unit position on a default
 * product, and basic and parallel accounting lines are paired into debit/credit records. The VAT
 * rate list from the API service is fetched once and kept for the life of the service instance.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Sage.PL.Common.Application;
using Sage.PL.Handel.Core.Interfaces.Repositories.Contractors;
using Sage.PL.Handel.Core.Interfaces.Repositories.Products;
using Sage.PL.Handel.Interfaces.Repositories;
using Sage.PL.HandelBusinessLayer.Entities;
using Sage.PL.HandelBusinessLayer.Enums;
using Sage.PL.SODImport.DTO;
using Sage.PL.SODImport.Model;
using Lorvomex.Common.Subjects.Contractors;

namespace Sage.PL.SODImport.Services
{
    public class PurchaseDocumentService : IPurchaseDocumentService
    {
        private readonly IContractorRepository _contractorRepository;
        private readonly IProductRepository _productRepository;
        private readonly Handel.Core.Interfaces.Repositories.Contractors.IBankAccountsRepository _bankAccountsRepository;
        private readonly IDocTypeRepository _docTypeRepository;
        private readonly ISettingsService _settingsService;
        private readonly IFactoryService _factoryService;
        private readonly ISODApiService _apiService;
        private readonly WorkingContext _workingContext;

        /// <summary>
        /// Built once in the constructor but not a snapshot list: each Count, First or foreach over
        /// it runs the query again.
        /// </summary>
        private readonly IQueryable<Handel.Core.Interfaces.DTO.Contractors.ContractorsShort> _contractors;
        /// <summary>
        /// Filled on the first document that has a VAT breakdown, then reused for every later
        /// document handled by this instance.
        /// </summary>
        private IEnumerable<SODVatRateDTO> _vatRates;

        public PurchaseDocumentService(IContractorRepository contractorRepository, IProductRepository productRepository,
            Handel.Core.Interfaces.Repositories.Contractors.IBankAccountsRepository bankAccountsRepository, IDocTypeRepository docTypeRepository,
            ISettingsService settingsService, IFactoryService factoryService, ISODApiService apiService)
        {
            _contractorRepository = contractorRepository;
            _productRepository = productRepository;
            _bankAccountsRepository = bankAccountsRepository;
            _docTypeRepository = docTypeRepository;
            _settingsService = settingsService;
            _factoryService = factoryService;
            _apiService = apiService;
            _workingContext = new WorkingContext();

            _contractors = _contractorRepository.GetContractorsShortIQueryable(_workingContext);
        }

        public PurchaseDocument PreparePurchaseDocument(SODVatNoteDetailDTO document)
        {
            // VAT values in the breakdown are scaled down by this factor before becoming a rate
            // value.
            int vatDivider = 100;

            var defTypeSettings = _settingsService.ReadTypeSettings();
            // Settings for the document's accountant-document type code; the plain call above
            // supplies the defaults used wherever a type-specific field is null.
            var typeSettings = _settingsService.ReadTypeSettings(document.type_of_accountant_document?.code__);

            // A missing, blank or "PLN" currency (any case) selects the PLN type and series; any
            // other currency selects the currency variants.
            bool plnOrEmpty = string.IsNullOrWhiteSpace(document.cursmb) ||
                              document.cursmb.Equals("PLN", StringComparison.CurrentCultureIgnoreCase);

            var purchase = new PurchaseDocument
            {
                ForeignDocumentNumber = document.number,
                Currency = document.cursmb,
                ReceiveDate = document.in_dat,
                ForeignDocumentDate = document.crtdat,
                PurchaseDate = document.seldat,
                PaymentDate = document.paytrm,
                Description = document.dscrpt,
                SplitPayment = document.splpay,
                Whitelist = document.whilst,
                JPK_V7Attributes =
                    string.Join(",", document.jpk_procedures.Select(x => { return x.code__; })),
                BankAccountNo = document.bkacnr?.Replace(" ", ""),
                IssueDate = DateTime.Today,
                
                Positions = new List<PositionDTO>()
            };

            // The average rate may use a decimal comma: "4,5312" becomes "4.5312" and parses as
            // 4.5312 under the invariant culture, and that value feeds both rate fields.
            if (document.exchange_rate != null && !string.IsNullOrEmpty(document.exchange_rate.cr_avg))
            {
                double currencyRate = Convert.ToDouble(document.exchange_rate.cr_avg.Replace(",", "."),
                    CultureInfo.InvariantCulture);

                purchase.CurrencyRate = purchase.CurrencyRateCIT = currencyRate;
            }

            // With no type-specific settings the defaults are used directly, and with no defaults
            // the type settings stand in for them, so the ?? fallbacks below have a non-null
            // object on both sides whenever at least one exists.
            if (typeSettings == null)
            {
                typeSettings = defTypeSettings;
            }

            if (typeSettings != null)
            {
                if (defTypeSettings == null)
                {
                    defTypeSettings = typeSettings;
                }

                // Each field prefers the type-specific value and falls back to the default only
                // when it is null, e.g. a type with no SeriesPLN takes the default SeriesPLN.
                purchase.TypeCode = plnOrEmpty
                    ? (typeSettings.TypePLN ?? defTypeSettings.TypePLN)
                    : (typeSettings.TypeCurrency ?? defTypeSettings.TypeCurrency);

                purchase.Series = plnOrEmpty
                    ? (typeSettings.SeriesPLN ?? defTypeSettings.SeriesPLN)
                    : (typeSettings.SeriesCurrency ?? defTypeSettings.SeriesCurrency);
                purchase.Department = typeSettings.Department ?? defTypeSettings.Department;
                purchase.CashRegistryCode = typeSettings.CashRegistryCode ?? defTypeSettings.CashRegistryCode;
                purchase.PaymentFormId = typeSettings.PaymentFormId ?? defTypeSettings.PaymentFormId;
                purchase.DocumentKindCode = typeSettings.DocumentKind ?? defTypeSettings.DocumentKind;
                purchase.CategoryPath = typeSettings.CategoryPath ?? defTypeSettings.CategoryPath;

                purchase.MarkerChar = typeSettings.MarkerChar ?? defTypeSettings.MarkerChar;
                purchase.AccountingScheme = typeSettings.AccountingScheme ?? defTypeSettings.AccountingScheme;
            }
            
            // Hyphens are removed here and from stored NIP values below, so "123-456-78-90" and
            // "1234567890" compare equal.
            string nip = document.seller?.nip___?.Replace("-", "");

            if (document.seller != null)
            {
                // A reconciled contractor id takes precedence; only a positive id is looked up,
                // and the tax-number search below runs only if this leaves Seller unset.
                int conId = _factoryService.GetReconciledContractor(document.seller.contid, document.seller.symbol);
                if (conId > 0)
                {
                    Lorvomex.Common.Subjects.Contractors.FContractors.GetContractor(new Lorvomex.Common.Defs.CIdentifier(conId), out var contractor);
                    purchase.Seller = contractor;
                }
            }
            
            if (purchase.Seller == null && !string.IsNullOrWhiteSpace(nip))
            {
                // Only active contractors count; a single match is taken directly, several are
                // told apart by bank account, and zero matches leave Seller null.
                var contractors = _contractors.Where(x => x.Active && x.NIP.Replace("-", "") == nip);
                int selectedContractors = contractors.Count();
                if (selectedContractors == 1)
                {
                    Lorvomex.Common.Subjects.Contractors.FContractors.GetContractor(new Lorvomex.Common.Defs.CIdentifier(contractors.First().Id), out var contractor);
                    purchase.Seller = contractor;
                }
                else if (selectedContractors > 1 && !string.IsNullOrWhiteSpace(purchase.BankAccountNo))
                {
                    // Picks the first candidate whose banking info holds the document's space-free
                    // account number; if none does, Seller stays null.
                    foreach (var con in contractors)
                    {
                        var result = Lorvomex.Common.Subjects.Contractors.FContractors.GetContractor(new Lorvomex.Common.Defs.CIdentifier(con.Id), out var contractor);
                        if (result.Success && contractor.BankingInfo?.Accounts?.SingleOrDefault(x=>x.AccountNo == purchase.BankAccountNo) != null)
                        {
                            purchase.Seller = contractor;
                            break;
                        }
                    }
                }
            }

            // The default product, if one is configured, is attached to every position created
            // below.
            int? defProdId = typeSettings.DefaultProductId ?? defTypeSettings.DefaultProductId;
            var defProduct = defProdId != null ? _productRepository.GetProduct(defProdId.Value) : null;

            if (document.fk_vat_decomposition_list != null && document.fk_vat_decomposition_list.Count > 0)
            {
                if (_vatRates == null)
                {
                    _vatRates = _apiService.GetVatRates();
                }

                foreach (var item in document.fk_vat_decomposition_list)
                {
                    VatRate vatRate = null;

                    // A positive explicit rate wins; otherwise the calc code of the matching API
                    // rate decides between the zero, zero-promotion and exempt (NP) kinds, and an
                    // unknown or missing code leaves VatRate null.
                    if (item.vatval != null && item.vatval > 0)
                    {
                        vatRate = new VatRate
                        {
                            Type = VatRateType.Normal,
                            Value = (double)(item.vatval / vatDivider)
                        };
                    }
                    else
                    {
                        string type = _vatRates?.FirstOrDefault(x => x.vat_id == item.vat_id)?.calc__?.Trim();
                        if (string.Equals(type, "N", StringComparison.CurrentCultureIgnoreCase))
                        {
                            vatRate = new VatRate(){Type = VatRateType.Zero};
                        }
                        else if (string.Equals(type, "ZW", StringComparison.CurrentCultureIgnoreCase))
                        {
                            vatRate = new VatRate(){Type = VatRateType.ZeroPromotion};
                        }
                        else if (string.Equals(type, "NP", StringComparison.CurrentCultureIgnoreCase))
                        {
                            vatRate = new VatRate(){Type = VatRateType.Exempt, IsNP = true};
                        }
                    }

                    // Each breakdown line becomes one position of quantity 1 whose price is the
                    // line's net amount, carrying the PLN VAT value as given.
                    purchase.Positions.Add(new PositionDTO()
                    {
                        Code = defProduct?.Shortcut,
                        Quantity = 1,
                        VatRate = vatRate,
                        Price = item.netto_,
                        VatValuePLN = item.vat__p,
                        Product = defProduct
                    });
                }
            }

            // Parallel accounting is processed only when basic accounting is present; each
            // non-null set builds its own list of records, appended basic first.
            if (document.basic_accounting != null)
            {
                purchase.AccountingRecords = new List<AccountingRecordDTO>();
                foreach (var row in new[] { document.basic_accounting, document.parallel_accounting }
                             .Where(x => x != null))
                {
                    List<AccountingRecordDTO> accountingEntries = new List<AccountingRecordDTO>();
                    // Lines are grouped by side, and the i-th line of each side fills the i-th
                    // record, so the sides are paired by order. E.g. two WN lines followed by
                    // three other-side lines give three records: the first two with both sides,
                    // the third with only a credit side.
                    foreach (var group in row.GroupBy(x => x.side__))
                    {
                        for (int i = 0; i < group.Count(); i++)
                        {
                            var current = group.ElementAt(i);
                            AccountingRecordDTO entry;
                            if (i < accountingEntries.Count())
                            {
                                entry = accountingEntries[i];
                            }
                            else
                            {
                                // Position, number, description and parallel flag come from
                                // whichever line creates the record, i.e. from the first side
                                // group in input order; Position is shifted to one-based, and a
                                // missing value gives 1.
                                entry = new AccountingRecordDTO
                                {
                                    Position = (current.posit_ ?? 0) + 1,
                                    Number = current.number,
                                    Description = current.dscrpt,
                                    IsParallel = current.parall ?? false,
                                };
                                accountingEntries.Add(entry);
                            }

                            // Only "WN" (case-sensitive) fills the debit side; every other side
                            // value fills the credit side.
                            if (current.side__.Equals("WN"))
                            {
                                entry.DebetAccount = current.acount;
                                entry.DebetAmount = current.cvalue;
                                entry.DebetAmountPLN = current.value_;
                            }
                            else
                            {
                                entry.CreditAccount = current.acount;
                                entry.CreditAmount = current.cvalue;
                                entry.CreditAmountPLN = current.value_;
                            }
                        }
                    }

                    purchase.AccountingRecords.AddRange(accountingEntries);
                }
            }

            return purchase;
        }

        /// <summary>
        /// Collects active purchase document types across every DocumentTypeEnum value, in enum
        /// order.
        /// </summary>
        public IList<DocumentType> GetPurchaseDocumentTypes()
        {
            var documentTypes = new List<DocumentType>();
            var documentKinds = (DocumentTypeEnum[])Enum.GetValues(typeof(DocumentTypeEnum));
            foreach (var kind in documentKinds)
            {
                documentTypes.AddRange(_docTypeRepository.GetByCharacter(kind).Where(x=>x.Active && x.BaseType == DocumentBaseTypeEnum.Purchase));
            }

            return documentTypes;
        }
    }
}
