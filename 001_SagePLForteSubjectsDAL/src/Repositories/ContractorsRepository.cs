/*
 * Maps contractors between the DTO Contractor type and the IContractor objects served by the
 * FContractors, FPersons, FContacts, FElements and FBankingInfos facades, and it also calls two
 * stored procedures that read and update a contractor as XML. Reads go through the facades and the
 * private GetContractor(IContractor) converter. Writes load or create an IContractor, copy scalar
 * fields and extended attributes, then inside a TransScope fill the main person, contact,
 * addresses and bank accounts before saving banking info and the contractor. The constructor hooks
 * the static FContractors.ContractorChanged event and re-raises it as ContractorDataChanged with
 * plain int ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Sage.PL.Common.SQL.DAL;
using Sage.PL.Common.Tools.StaticDependenciesWrappers.Entity;
using Sage.PL.Subjects.Interfaces.Contractors.DTO;
using Sage.PL.Subjects.Interfaces.Contractors.Enum;
using Sage.PL.Subjects.Interfaces.Contractors.Repositories;
using Lorvomex.Common.Defs;
using Lorvomex.Common.StructTree.Struct;
using Lorvomex.Common.DAL;
using Lorvomex.Common.Subjects.Contractors;
using Lorvomex.Common.Subjects.Persons;
using Lorvomex.Common.Subjects.Contacts;
using Lorvomex.Common.Subjects;
using BankAccount = Sage.PL.Subjects.Interfaces.Contractors.DTO.BankAccount;
using Address = Sage.PL.Subjects.Interfaces.Contractors.DTO.Address;
using ContractorChangedEventArgs = Sage.PL.Subjects.Interfaces.Contractors.DTO.ContractorChangedEventArgs;
using IPostOfficeAddress = Lorvomex.Common.Subjects.Contacts.IPostOfficeAddress;
using Lorvomex.Common.Subjects.BankingInfos;
using Sage.PL.App.Interfaces;
using System.Data.SqlClient;

namespace Sage.PL.Forte.Subjects.DAL.Repositories
{
    /// <summary>
    /// Every public read returns freshly built DTOs and every save writes DTO values back onto the
    /// facade objects, so callers never hold IContractor instances directly.
    /// </summary>
    public class ContractorsRepository : IContractorsRepository
    {
        /// <summary>
        /// Supplies the module code that both XML stored procedures receive as their second
        /// parameter.
        /// </summary>
        private readonly IApplicationInfo applicationInfo;
        public ContractorsRepository(IApplicationInfo applicationInfo)
        {
            this.applicationInfo = applicationInfo;
            // The handler is attached to a static event, so every constructed instance gets called
            // for every contractor change and raises its own ContractorDataChanged.
            FContractors.ContractorChanged += FContractors_ContractorChanged;
        }

        public Contractor GetContractor(int contractorId)
        {
            // SCTUtility.Verify wraps the facade result, and a missing contractor shows up as a
            // null out value, which is handled below rather than by Verify.
            SCTUtility.Verify(FContractors.GetContractor(new CIdentifier(contractorId), out var cmnContractor));

            if (cmnContractor == null)
                return null;

            // Delegates to the private converter overload, which takes an IContractor and builds
            // the DTO.
            return GetContractor(cmnContractor);
        }

        /// <summary>
        /// Returns the XML text produced by the Common.ReadContractorAsXML procedure for one
        /// contractor id and the current module code.
        /// </summary>
        public string GetContractorXml(int contractorId)
        {
            string pcontractorId = "@contractorId";
            string moduleCode = "@moduleCode";
            string sqlQuery = "Common.ReadContractorAsXML";
            using (BaseDbContext dbContext = new BaseDbContext())
            {
                // The command text is built only from the fixed procedure and parameter names,
                // while the id and module code travel as SqlParameter values.
                var result =
                    new DatabaseWrapper(dbContext.Database)
                        .SqlQuery<string>(sqlQuery + " " + pcontractorId + ", " + moduleCode,
                            new SqlParameter(pcontractorId, contractorId),
                            new SqlParameter(moduleCode, this.applicationInfo.ModuleCode)).ToList();

                // Every returned row is concatenated in order with no separator; if there are no
                // rows the result is an empty string.
                return result != null ? string.Join("", result) : string.Empty;
            }

        }

        /// <summary>
        /// Looks up a contractor by NIP and returns the first active match, or null when there is
        /// no active match, including when every match is inactive.
        /// </summary>
        public Contractor GetContractor(string nip, bool ignoreFormat)
        {
            DREnumerable<CContractor> cmnContractors;

            // With ignoreFormat the query uses an IN condition over all spelling variants of the
            // NIP; otherwise it requires the stored value to equal the given string exactly.
            if (ignoreFormat)
                SCTUtility.Verify(FContractors.GetContractors(out cmnContractors,
                new CCondition(new DSSubjects().Contractors.NIPColumn, SSOperationType.kIn,
                GetAllFormatedNip(nip))));
            else
                SCTUtility.Verify(FContractors.GetContractors(out cmnContractors,
                new CCondition(new DSSubjects().Contractors.NIPColumn, SSOperationType.kEquals, nip)));


            foreach (var cmnContractor in cmnContractors)
            {
                // Inactive contractors are skipped, so an active duplicate that comes later in the
                // result can still be returned.
                if (!cmnContractor.Active)
                    continue;
                return GetContractor(cmnContractor);
            }
            return null;
        }

        /// <summary>
        /// Builds the set of NIP spellings to search for: the input as given, the same digits
        /// without dashes and spaces, and six grouped variants.
        /// </summary>
        private IList<string> GetAllFormatedNip(string nip)
        {
            // A null NIP yields a one-element list holding null, so the IN condition still gets a
            // value.
            if (nip == null)
                return new List<string> { null };

            // Each pattern needs exactly ten characters. For cleaned input "1234567890" the three
            // patterns combined with the two separators give "123-456-78-90", "123 456 78 90",
            // "123-45-67-890", "123 45 67 890", "12-34-567-890" and "12 34 567 890".
            var patterns = new List<string>() { "^(...)(...)(..)(..)$", "^(...)(..)(..)(...)$", "^(..)(..)(...)(...)$" };
            var replacements = new List<string>() { "$1-$2-$3-$4", "$1 $2 $3 $4" };

            var cleanedNip = nip.Replace("-", "").Replace(" ", "");

            IList<string> result = new List<string>() { nip, cleanedNip };

            // When cleanedNip is not ten characters long, no pattern matches and Regex.Replace
            // returns it unchanged, so the list just gets copies of cleanedNip.
            foreach (var pattern in patterns)
                foreach (var replacement in replacements)
                    result.Add(Regex.Replace(cleanedNip, pattern, replacement));

            // Distinct removes those copies and also the case where the input was already
            // undecorated, which would otherwise make nip and cleanedNip equal.
            return result.Distinct().ToList();
        }

        /// <summary>
        /// This is an iterator, so the facade query runs only when the caller starts enumerating. A
        /// null id list loads all contractors; otherwise an IN condition on the id column is used.
        /// </summary>
        public IEnumerable<Contractor> GetContractors(IList<int> contractorsIds = null)
        {
            DREnumerable<CContractor> cmnContractors;
            if (contractorsIds == null)
                SCTUtility.Verify(FContractors.GetContractors(out cmnContractors));
            else
                SCTUtility.Verify(FContractors.GetContractors(out cmnContractors,
                    new CCondition(new DSSubjects().Contractors.IdColumn,
                    SSOperationType.kIn, contractorsIds)));

            foreach (var cmnContractor in cmnContractors)
                yield return GetContractor(cmnContractor);
        }

        #region zarządzaniem danymi kontrachenta

        /// <summary>
        /// Writes the DTO's first name and surname to the contractor's main person, creating the
        /// person only when at least one name is non-blank.
        /// </summary>
        protected void PrepareMainPerson(Contractor contractor, IContractor iContractor)
        {
            if (iContractor == null)
                return;
            // If there is no existing person and both names are blank, nothing is created. An
            // existing person is still updated, so blank names overwrite it with empty strings.
            if (iContractor.MainPerson == null && string.IsNullOrWhiteSpace(contractor.FirstName) && string.IsNullOrWhiteSpace(contractor.Surname))
                return;

            if (iContractor.MainPerson == null)
            {
                SCTUtility.Verify(FPersons.NewPerson(out var cmnPerson));
                iContractor.MainPerson = cmnPerson;
            }

            iContractor.MainPerson.Firstname = contractor.FirstName ?? string.Empty;
            iContractor.MainPerson.Surname = contractor.Surname ?? string.Empty;
        }

        /// <summary>
        /// Copies the DTO contact's e-mail, phone, fax, telex, Facebook and website values into the
        /// main tele/IT contact, creating the contact and tele/IT record if either is missing.
        /// </summary>
        protected void PrepareContact(Contractor contractor, IContractor iContractor)
        {
            // A null DTO contact leaves the stored contact untouched instead of clearing it.
            if (iContractor == null || contractor.Contact == null)
                return;

            if (iContractor.Contact == null)
            {
                SCTUtility.Verify(FContacts.NewContact(out var cmnContact));
                iContractor.Contact = cmnContact;
            }
            if (iContractor.Contact.MainTeleITContact == null)
            {
                SCTUtility.Verify(FContacts.NewTeleITContact(out var cmnContactData));
                iContractor.Contact.MainTeleITContact = cmnContactData;
            }

            // Null DTO values become empty strings, so a null field clears the stored value.
            iContractor.Contact.MainTeleITContact.Email1 = contractor.Contact.Email ?? string.Empty;
            iContractor.Contact.MainTeleITContact.Facebook = contractor.Contact.Facebook ?? string.Empty;
            iContractor.Contact.MainTeleITContact.Fax = contractor.Contact.Fax ?? string.Empty;
            iContractor.Contact.MainTeleITContact.Telex = contractor.Contact.Telex ?? string.Empty;
            iContractor.Contact.MainTeleITContact.Telephone1 = contractor.Contact.Telephone1 ?? string.Empty;
            iContractor.Contact.MainTeleITContact.Telephone2 = contractor.Contact.Telephone2 ?? string.Empty;
            iContractor.Contact.MainTeleITContact.WWW = contractor.Contact.Website ?? string.Empty;
        }

        /// <summary>
        /// Copies at most two DTO addresses, picked by name, onto the contractor's contact.
        /// Addresses with any other name are ignored.
        /// </summary>
        protected void PrepareAddresses(Contractor contractor, IContractor iContractor)
        {
            if (iContractor == null || contractor.Addresses == null || contractor.Addresses.Count == 0)
                return;

            // Creates a contact when none exists, because both address targets hang off the
            // contact.
            if (iContractor.Contact == null)
            {
                SCTUtility.Verify(FContacts.NewContact(out var iContact));
                iContractor.Contact = iContact;
            }

            IPostOfficeAddress postOfficeAddress;
            Address address;

            // The first address named "adres domyślny" becomes the main post-office address, which
            // is created when absent. Null fields are stored as empty strings.
            if ((address = contractor.Addresses.FirstOrDefault(a => a.Name.Equals("adres domyślny"))) != null)
            {
                if (iContractor.Contact.MainPostOfficeAddress == null)
                    iContractor.Contact.MainPostOfficeAddress = new global::Lorvomex.Common.Subjects.Contacts.CPostOfficeAddress();
                iContractor.Contact.MainPostOfficeAddress.AddressName = address.Name;
                iContractor.Contact.MainPostOfficeAddress.Country = address.Country ?? "";
                iContractor.Contact.MainPostOfficeAddress.Province = address.Province ?? "";
                iContractor.Contact.MainPostOfficeAddress.Place = address.Place ?? "";
                iContractor.Contact.MainPostOfficeAddress.Street = address.Street ?? "";
                iContractor.Contact.MainPostOfficeAddress.HouseNo = address.HouseNo ?? "";
                iContractor.Contact.MainPostOfficeAddress.ApartmentNo = address.ApartmentNo ?? "";
                iContractor.Contact.MainPostOfficeAddress.PostCode = address.PostalCode ?? "";
                iContractor.Contact.MainPostOfficeAddress.PostOffice = address.PostOffice ?? "";
            }

            // The first address named "adres korespondencyjny" is matched against the contact's
            // PostOfficeAddresses dictionary by that same key. It is updated in place when found
            // and added through AddPostOfficeAddress when new.
            if ((address = contractor.Addresses.FirstOrDefault(a => a.Name.Equals("adres korespondencyjny"))) != null)
            {
                var isNew = !iContractor.Contact.PostOfficeAddresses.TryGetValue("adres korespondencyjny", out postOfficeAddress);
                if (isNew)
                    postOfficeAddress = new global::Lorvomex.Common.Subjects.Contacts.CPostOfficeAddress();
                postOfficeAddress.AddressName = address.Name;
                postOfficeAddress.Country = address.Country ?? "";
                postOfficeAddress.Province = address.Province ?? "";
                postOfficeAddress.Place = address.Place ?? "";
                postOfficeAddress.Street = address.Street ?? "";
                postOfficeAddress.HouseNo = address.HouseNo ?? "";
                postOfficeAddress.ApartmentNo = address.ApartmentNo ?? "";
                postOfficeAddress.PostCode = address.PostalCode ?? "";
                postOfficeAddress.PostOffice = address.PostOffice ?? "";

                if (isNew)
                    iContractor.Contact.AddPostOfficeAddress(postOfficeAddress);
            }
        }

        /// <summary>
        /// Rebuilds the contractor's account list from the DTO bank accounts, matching each one to
        /// an existing account or creating it, and sets the main account. When
        /// saveOnlyWhiteListCheck is true, existing accounts only get their white-list fields
        /// updated.
        /// </summary>
        protected void PrepareContractorBankInfo(Contractor contractor, IContractor iContractor, bool saveOnlyWhiteListCheck)
        {
            if (iContractor == null)
                return;

            // A null BankAccounts list leaves banking info untouched, while an empty list passes
            // through and ends up clearing all accounts and the main account.
            if (contractor.BankAccounts == null)
                return;

            // New banking info is named from the contractor name, for example
            // "ContractorBankingInfo_Acme" for name "Acme", and starts with no accounts.
            if (iContractor.BankingInfo == null)
            {
                iContractor.BankingInfo = new global::Lorvomex.Common.Subjects.BankingInfos.CBankingInfo(
                    string.Format("ContractorBankingInfo_{0}", contractor.Name), new IAccount[0]);
            }

            var bankAccounts = new List<IAccount>();
            IAccount defaulfBankingAccount = null;

            foreach (var bankAccount in contractor.BankAccounts)
            {
                    
                string bankName;
                // The bank name resolved from the account number takes priority. A lookup error
                // gives an empty name, and only a successful but empty lookup falls back to the
                // DTO's BankName.
                if (FBankingInfos.GetBankNameFromAccountNo(bankAccount.AccountNo, out bankName).Error)
                {
                    bankName = string.Empty;
                }
                else if (string.IsNullOrEmpty(bankName))
                {
                    bankName = bankAccount.BankName ?? string.Empty;
                }

                //GetSwiftBicFromAccountNo w przypadku braku SwiftBic zwraca string.Empty - tak zdaje się jest napisana
                string swiftBic;
                if (FBankingInfos.GetSwiftBicFromAccountNo(bankAccount.AccountNo, out swiftBic).Error)
                {
                    swiftBic = string.Empty;
                }
                else if (string.IsNullOrEmpty(swiftBic))
                {
                    swiftBic = bankAccount.SWIFT_BIC ?? string.Empty;
                }

                // An account is first matched by integer id. If that fails, it is matched by
                // account number compared in digit-only form, so "PL 12 3456" and "123456" can
                // refer to the same account depending on what UndecorateAccountNo strips.
                var cmnBankAccount = iContractor.BankingInfo.Accounts.FirstOrDefault(a => a.Id.IntId == bankAccount.Id);
                if (cmnBankAccount == null)
                {
                    cmnBankAccount = iContractor.BankingInfo.Accounts
                        .FirstOrDefault(a =>
                        GetUndecoratedOnlyDigitAccountNo(a.AccountNo).Equals(GetUndecoratedOnlyDigitAccountNo(bankAccount.AccountNo)));
                }

                if (cmnBankAccount == null)
                {
                    // Unmatched accounts are created with a new identifier and Electronic forced
                    // to true. This happens even when saveOnlyWhiteListCheck is set, because that
                    // flag only limits updates to matched accounts.
                    cmnBankAccount = new CAccount(
                        new CIdentifier(),
                        bankAccount.AccountName,
                        bankName,
                        bankAccount.AccountNo,
                        swiftBic,
                        true,
                        string.Empty,
                        bankAccount.IsVatAccount,
                        bankAccount.WhiteList,
                        bankAccount.WhiteListDate){ Electronic = true };
                }
                else
                {
                    // For a white-list-only save, the name, number, bank, SWIFT/BIC, active, VAT
                    // and electronic fields of a matched account are kept as stored.
                    if (!saveOnlyWhiteListCheck)
                    {
                        cmnBankAccount.AccountName = bankAccount.AccountName;
                        cmnBankAccount.BankName = bankName;
                        cmnBankAccount.AccountNo = bankAccount.AccountNo;
                        cmnBankAccount.SWIFT_BIC = swiftBic;
                        cmnBankAccount.Active = bankAccount.IsActive;
                        cmnBankAccount.VatAccount = bankAccount.IsVatAccount;
                        cmnBankAccount.Electronic = bankAccount.IsElectronic; // nadpisanie właściwości Electronic
                    }
                    cmnBankAccount.WhiteList = bankAccount.WhiteList;
                    cmnBankAccount.WhiteListDate = bankAccount.WhiteListDate;
                }

                // If several DTO accounts are marked default, the last one processed wins. If none
                // are, MainAccount is set to null below.
                if (bankAccount.IsDefault)
                    defaulfBankingAccount = cmnBankAccount;
                    
                bankAccounts.Add(cmnBankAccount);
            }
            
            iContractor.BankingInfo.MainAccount = defaulfBankingAccount;
            // The accounts array is replaced, not merged, so stored accounts with no counterpart
            // in the DTO list are dropped from the banking info.
            iContractor.BankingInfo.Accounts = bankAccounts.ToArray();
        }

        /// <summary>
        /// Saves only the banking info of one contractor, loading the stored contractor (or
        /// starting a blank one) so existing accounts can be matched.
        /// </summary>
        protected void SaveContractorBankInfo(Contractor contractor, bool saveOnlyWhiteListCheck)
        {
            if (contractor.BankAccounts == null)
                return;

            SCTUtility.Verify(FContractors.GetContractor(new CIdentifier(contractor.Id), out IContractor cmnContractor));

            if (cmnContractor == null)
                cmnContractor = new CContractor();

            // The scope is completed only when banking info exists and was saved. With null
            // BankAccounts the method has already returned before this point.
            using (TransScope trans = new TransScope())
            {
                PrepareContractorBankInfo(contractor, cmnContractor, saveOnlyWhiteListCheck);

                if (cmnContractor.BankingInfo != null)
                {
                    SCTUtility.Verify(FBankingInfos.SaveBankingInfo(cmnContractor.BankingInfo));
                    trans.Complete();
                }
            }
        }

        public void SaveBankInfoWhiteListCheck(Contractor contractor)
        {
            SaveContractorBankInfo(contractor, true);
        }

        /// <summary>
        /// Runs the white-list-only save for each contractor inside one outer TransScope, which is
        /// completed after the loop. A null list does nothing.
        /// </summary>
        public void SaveBankInfoWhiteListCheck(IList<Contractor> contractors)
        {
            if (contractors == null)
                return;

            using (TransScope trans = new TransScope())
            {
                foreach (var contractor in contractors)
                {
                    SaveBankInfoWhiteListCheck(contractor);
                }

                trans.Complete();
            }
        }

        public void SaveContractorBankInfo(Contractor contractor)
        {
            SaveContractorBankInfo(contractor, false);
        }

        /// <summary>
        /// Runs the full bank-account save for each contractor inside one outer TransScope, which
        /// is completed after the loop. A null list does nothing.
        /// </summary>
        public void SaveContractorBankInfo(IList<Contractor> contractors)
        {
            if (contractors == null)
                return;

            using (TransScope trans = new TransScope())
            {
                foreach (var contractor in contractors)
                {
                    SaveContractorBankInfo(contractor);
                }

                trans.Complete();
            }
        }

        /// <summary>
        /// zapisuje informacje o kontrahencie jednym z 2 możliwych sposobów
        /// w przypadku kiedy taki konrahent był już przetwarzany - przekazuje stary obiekt i edytuje jego wartości
        /// w przypadku kiedy jest nowy - tworzy go i ustawia w obrębie dostarczonej bazy
        /// </summary>
        /// <param name="contractor"></param>
        public void SaveContractor(Contractor contractor)
        {
            // Id 0 or an unknown id gives a null contractor, which is replaced by a new
            // CContractor, so the same path handles both insert and update.
            SCTUtility.Verify(FContractors.GetContractor(new CIdentifier(contractor.Id), out IContractor cmnContractor));

            if (cmnContractor == null)
                cmnContractor = new CContractor();

            cmnContractor.Name = contractor.Name;
            // Null identifiers are stored as empty strings, while Name, Shortcut and Note are
            // copied as they are.
            cmnContractor.NIP = contractor.NIP ?? string.Empty;
            cmnContractor.NIP_UE = contractor.NIP_UE ?? string.Empty;
            cmnContractor.PESEL = contractor.PESEL ?? string.Empty;
            cmnContractor.REGON = contractor.REGON ?? string.Empty;
            cmnContractor.VATPayerActive = contractor.VATPayerActive;
            cmnContractor.PersonKind = contractor.PersonKind;
            cmnContractor.Shortcut = contractor.Shortcut;
            cmnContractor.VIES = contractor.VIES;
            cmnContractor.LinkedUnit = contractor.LinkedUnit;
            // Extended attributes are built before the transaction starts, and doing so may create
            // the contractor's element through FContractors.ElementForContractor.
            SetElementExAttributes(contractor, cmnContractor);
            // Active is true only when Status equals ContractorStatus.Active, so every other
            // status stores an inactive contractor.
            cmnContractor.Active = contractor.Status.Equals(ContractorStatus.Active);
            cmnContractor.Note = contractor.Note;

            IIdentifier id;
            id = null;
            // A set catalog id is turned into a full identifier by looking up its Guid. A null id
            // is passed through as null to SetKatalogKh.
            if (contractor.CatalogId != null)
            {
                CResult.Verify(FElements.GetElementGuidFromId(contractor.CatalogId.Value, out Guid guid));
                id = new CIdentifier(contractor.CatalogId.Value, guid);
            }

            CResult.Verify(FContractors.SetKatalogKh(cmnContractor, id));

            id = null;
            if (contractor.ContractorKindId != null)
            {
                CResult.Verify(FElements.GetElementGuidFromId(contractor.ContractorKindId.Value, out Guid guid));
                id = new CIdentifier(contractor.ContractorKindId.Value, guid);
            }

            CResult.Verify(FContractors.SetRodzajKh(cmnContractor, id));

            id = null;
            // Unlike catalog and kind, the marker id must also be greater than zero, so 0 is
            // treated the same as null.
            if (contractor.MarkerId != null && contractor.MarkerId > 0)
            {
                CResult.Verify(FElements.GetElementGuidFromId(contractor.MarkerId.Value, out Guid guid));
                id = new CIdentifier(contractor.MarkerId.Value, guid);
            }

            CResult.Verify(FContractors.SetZnacznikKh(cmnContractor, id));

            cmnContractor.Limit = contractor.IsLimitActive;
            cmnContractor.LimitAmount = contractor.LimitValue;
            cmnContractor.LimitCurrency = contractor.LimitCurrency ?? string.Empty;
            cmnContractor.Negotiation = contractor.PriceNegotiation;

            // Person, contact, addresses and bank accounts are prepared inside the transaction.
            // Banking info is saved before the contractor, and the scope is completed only after
            // both saves.
            using (TransScope trans = new TransScope())
            {
                PrepareMainPerson(contractor, cmnContractor);
                PrepareContact(contractor, cmnContractor);
                PrepareAddresses(contractor, cmnContractor);
                PrepareContractorBankInfo(contractor, cmnContractor, false);

                if (cmnContractor.BankingInfo != null)
                {
                    SCTUtility.Verify(FBankingInfos.SaveBankingInfo(cmnContractor.BankingInfo));
                }

                SCTUtility.Verify(FContractors.SaveContractor(cmnContractor));
                trans.Complete();
            }

            // For a new contractor the generated int and Guid ids are written back into the
            // caller's DTO, so a second SaveContractor call with it updates the same record
            // instead of inserting again.
            if (contractor.Id == 0)
            {
                contractor.Id = cmnContractor.Id.IntId;
                contractor.Guid = cmnContractor.Id.GuidId;
            }
        }

        /// <summary>
        /// Sends the given XML text to the Common.UpdateContractorFromXML procedure with the module
        /// code and returns all result rows joined without a separator.
        /// </summary>
        public string SaveContractorXml(string contractor)
        {
            string pcontractor = "@xml";
            string moduleCode = "@moduleCode";
            string sqlQuery = "Common.UpdateContractorFromXML";
            using (BaseDbContext dbContext = new BaseDbContext())
            {
                var result =
                    new DatabaseWrapper(dbContext.Database)
                        .SqlQuery<string>(sqlQuery + " " + pcontractor + ", " + moduleCode,
                            new SqlParameter(pcontractor, contractor),
                            new SqlParameter(moduleCode, this.applicationInfo.ModuleCode)).ToList();

                return result != null ? string.Join("", result) : string.Empty;
            }
        }

        /// <summary>
        /// Saves each contractor with SaveContractor inside one outer TransScope, which is
        /// completed after the loop. A null list does nothing.
        /// </summary>
        public void SaveContractors(IList<Contractor> contractors)
        {
            if (contractors == null)
                return;

            using (TransScope trans = new TransScope())
            {
                foreach (var contractor in contractors)
                {
                    SaveContractor(contractor);
                }

                trans.Complete();
            }
        }

        #endregion zarządzaniem danymi kontrachenta

        public bool CheckNIP(string nip)
        {
            return FContractors.CheckNIP(nip);
        }

        public bool CheckREGON(string regon)
        {
            return FContractors.CheckREGON(regon);
        }

        /// <summary>
        /// Returns FBankingInfos.UndecorateAccountNo unchanged; GetUndecoratedOnlyDigitAccountNo
        /// below goes one step further.
        /// </summary>
        public string GetUndecoratedAccountNo(string accountNo)
        {
            return FBankingInfos.UndecorateAccountNo(accountNo);
        }

        public string GetUndecoratedText(string number)
        {
            return FContractors.UndercorateText(number);
        }

        /// <summary>
        /// Produces the form used to match accounts in PrepareContractorBankInfo: the undecorated
        /// number with two leading letters removed.
        /// </summary>
        public string GetUndecoratedOnlyDigitAccountNo(string accountNo)
        {
            accountNo = FBankingInfos.UndecorateAccountNo(accountNo);

            // A null from UndecorateAccountNo is returned as null.
            if (accountNo == null)
                return accountNo;

            // Only a leading pair of letters is stripped, and only when more characters follow,
            // for example "PL12345" gives "12345". A value of exactly two letters, like "PL", is
            // kept.
            if (accountNo.Length > 2 && char.IsLetter(accountNo[0]) && char.IsLetter(accountNo[1]))
                accountNo = accountNo.Remove(0, 2);
            return accountNo;
        }

        #region inne

        /// <summary>
        /// konwertuje obiekt warstwy symfoni na obiekt warstwy sage
        /// </summary>
        /// <param name="cmnContractor"></param>
        /// <returns></returns>
        private Contractor GetContractor(IContractor cmnContractor)
        {
            // Builds the DTO from a facade contractor. Identity and tax fields are always copied
            // at the end, while most other fields depend on the branches below.
            Contractor contractor = new Contractor();

            #region // właściwości konta bankowego

            // BankAccounts stays unset unless banking info and its accounts array are both
            // present.
            if (cmnContractor.BankingInfo != null && cmnContractor.BankingInfo.Accounts != null)
            {
                contractor.BankAccounts = new List<BankAccount>();

                foreach (var cmnAccount in cmnContractor.BankingInfo.Accounts)
                {
                    // IsDefault compares each account id with the main account's id; when there is
                    // no main account the comparison is against null and gives false.
                    BankAccount bAcc = new BankAccount
                    {
                        Id = cmnAccount.Id.IntId,
                        Guid = cmnAccount.Id.GuidId,
                        AccountNo = cmnAccount.AccountNo,
                        IsDefault = cmnAccount.Id.Equals(cmnContractor.BankingInfo.MainAccount?.Id),
                        IsElectronic = cmnAccount.Electronic,
                        IsActive = cmnAccount.Active,
                        IsVatAccount = cmnAccount.VatAccount,
                        //wiadomość o białej liście
                        WhiteList = cmnAccount.WhiteList,
                        WhiteListDate = cmnAccount.WhiteListDate,
                        SWIFT_BIC = cmnAccount.SWIFT_BIC,
                        BankName = cmnAccount.BankName
                    };

                    contractor.BankAccounts.Add(bAcc);
                }
            }

            #endregion // właściwości konta bankowego

            #region // właściwości adresowe kontaktu i adresu pocztowego

            // This branch runs only when both the contact and its address dictionary exist.
            // Extended attributes, catalog, kind, marker, note, status, limits and the person
            // names are filled only inside it.
            if (cmnContractor.Contact != null && cmnContractor.Contact.PostOfficeAddresses != null)
            {
                contractor.Contact = new Sage.PL.Subjects.Interfaces.Contractors.DTO.Contact
                {
                    Id = cmnContractor.Contact.Id.IntId,
                    Guid = cmnContractor.Contact.Id.GuidId
                };

                // Tele/IT fields are copied only when the contact reports a main tele/IT record.
                // Otherwise the DTO contact keeps just its id and Guid.
                if (!cmnContractor.Contact.IsMainTeleItContactNull)
                {
                    contractor.Contact.Email = cmnContractor.Contact.MainTeleITContact.Email1;
                    contractor.Contact.Facebook = cmnContractor.Contact.MainTeleITContact.Facebook;
                    contractor.Contact.Fax = cmnContractor.Contact.MainTeleITContact.Fax;
                    contractor.Contact.Telex = cmnContractor.Contact.MainTeleITContact.Telex;
                    contractor.Contact.Telephone1 = cmnContractor.Contact.MainTeleITContact.Telephone1;
                    contractor.Contact.Telephone2 = cmnContractor.Contact.MainTeleITContact.Telephone2;
                    contractor.Contact.Website = cmnContractor.Contact.MainTeleITContact.WWW;
                }

                // Every stored post-office address is added, keyed or not, so the DTO can hold
                // more addresses than the two names that PrepareAddresses writes back.
                foreach (var pair in cmnContractor.Contact.PostOfficeAddresses)
                {
                    var postOfficeAddress = pair.Value;

                    Address address = new Address()
                    {
                        Name = postOfficeAddress.AddressName,
                        ApartmentNo = postOfficeAddress.ApartmentNo,
                        Country = postOfficeAddress.Country,
                        HouseNo = postOfficeAddress.HouseNo,
                        Id = postOfficeAddress.Id.IntId,
                        Guid = postOfficeAddress.Id.GuidId,
                        Place = postOfficeAddress.Place,
                        PostalCode = postOfficeAddress.PostCode,
                        PostOffice = postOfficeAddress.PostOffice,
                        Province = postOfficeAddress.Province,
                        Street = postOfficeAddress.Street
                    };

                    contractor.Addresses.Add(address);
                }

                // Catalog, kind and marker become null when the related object is missing, which
                // SaveContractor in turn passes on as null ids.
                GetElementExAttributes(cmnContractor, contractor);
                contractor.CatalogId = cmnContractor.KatalogKh?.Id.IntId;
                contractor.ContractorKindId = cmnContractor.RodzajKh?.Id.IntId;
                contractor.MarkerId = cmnContractor.ZnacznikKh?.Id.IntId;
                contractor.Note = cmnContractor.Note;
                // Maps the boolean back to a status, so only Active and Deactivated can come out
                // of a read.
                contractor.Status = cmnContractor.Active
                    ? ContractorStatus.Active
                    : ContractorStatus.Deactivated;
                contractor.IsLimitActive = cmnContractor.Limit;
                contractor.LimitCurrency = cmnContractor.LimitCurrency;
                contractor.LimitValue = cmnContractor.LimitAmount;
                contractor.PriceNegotiation = cmnContractor.Negotiation;

                if (cmnContractor.MainPerson != null)
                {
                    contractor.FirstName = cmnContractor.MainPerson.Firstname;
                    contractor.Surname = cmnContractor.MainPerson.Surname;
                }
            }

            #endregion // właściwości adresowe kontaktu i adresu pocztowego

            contractor.Id = cmnContractor.Id.IntId;
            contractor.Guid = cmnContractor.Id.GuidId;
            contractor.Name = cmnContractor.Name;
            contractor.NIP = cmnContractor.NIP;
            contractor.NIP_UE = cmnContractor.NIP_UE;
            contractor.PESEL = cmnContractor.PESEL;
            contractor.REGON = cmnContractor.REGON;
            contractor.VATPayerActive = cmnContractor.VATPayerActive;
            contractor.PersonKind = cmnContractor.PersonKind;
            contractor.Shortcut = cmnContractor.Shortcut;
            contractor.VIES = cmnContractor.VIES;
            contractor.LinkedUnit = cmnContractor.LinkedUnit;

            return contractor;
        }

        /// <summary>
        /// pobiera wartości atrybutów rozszerzonych kontrahenta
        /// </summary>
        /// <param name="cmnContractor"></param>
        /// <param name="contractor"></param>
        private void GetElementExAttributes(IContractor cmnContractor, Contractor contractor)
        {
            // Reads the known extended attributes by exact, case-sensitive name. Attributes with
            // other names are skipped.
            if (cmnContractor.Element != null && cmnContractor.Element.ExtendedAttributes != null)
            {
                foreach (var exAttr in cmnContractor.Element.ExtendedAttributes)
                    switch (exAttr.Name)
                    {
                        case "idFK":
                            // A value that does not parse as int becomes null, so the "" that
                            // SetElementExAttributes writes for a missing or non-positive id reads
                            // back as null.
                            contractor.IdFk = int.TryParse(exAttr.Value.ToString(), out int idFk) ? idFk : default(int?);
                            break;
                        case "parametrFK":
                            contractor.AccountantParameter = exAttr.Value?.ToString();
                            break;
                        case "typCeny":
                            contractor.PriceTypeId = int.TryParse(exAttr.Value.ToString(), out int typCeny) ? typCeny : default(int?);
                            break;
                        case "rodzajCeny":
                            contractor.SaleKindId = int.TryParse(exAttr.Value.ToString(), out int rodzajCeny) ? rodzajCeny : default(int?);
                            break;
                        case "rejestr":
                            contractor.PayRegistryId = int.TryParse(exAttr.Value.ToString(), out int rejestr) ? rejestr : default(int?);
                            break;
                        case "formaPlatnosci":
                            contractor.PaymentFormId = int.TryParse(exAttr.Value.ToString(), out int formaPlatnosci) ? formaPlatnosci : default(int?);
                            break;
                        case "splitPayment":
                            // An unparsable split-payment value falls back to
                            // SplitPaymentRequest.No.
                            contractor.RequestMppTransfers = Enum.TryParse(exAttr.Value.ToString(), out SplitPaymentRequest result) ? result : SplitPaymentRequest.No;
                            break;
                    }
            }
        }

        /// <summary>
        /// ustawia atrybuty rozszerzone kontrahenta (pełna wymaganych informacji)
        /// </summary>
        /// <param name="contractor"></param>
        /// <param name="cmnContractor"></param>
        private void SetElementExAttributes(Contractor contractor, IContractor cmnContractor)
        {
            // Writes the DTO's accounting and pricing fields as string extended attributes on the
            // contractor's element, keeping attributes that already exist and are unrelated.
            if (contractor == null)
                return;

            List<IExAttribute> extendedAttributes = new List<IExAttribute>();

            // When there is no element, a new one is obtained and its own attributes are not
            // copied into the list. Only an existing element's attributes are merged.
            if (cmnContractor.Element == null)
            {
                CResult.Verify(FContractors.ElementForContractor(cmnContractor, out IElement element));
                cmnContractor.Element = element;

            }
            else if (cmnContractor.Element.ExtendedAttributes != null)
                extendedAttributes.AddRange(cmnContractor.Element.ExtendedAttributes);

            Action<string, object> updateOrAddNew = (name, value) =>
            {
                // The lookup ignores case, so an existing "IDFK" attribute is updated rather than
                // duplicated when "idFK" is written.
                var attr = extendedAttributes.FirstOrDefault(a => a.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase));

                if (attr == null)
                    extendedAttributes.Add(new CExAttribute(name, value));
                else
                    attr.Value = value;
            };

            // Ids that are null or not positive are stored as "", for example PriceTypeId 0
            // becomes "" and reads back as null.
            updateOrAddNew("idFK", contractor.IdFk.HasValue && contractor.IdFk.Value > 0 ? contractor.IdFk.Value.ToString() : "");
            updateOrAddNew("parametrFK", contractor.AccountantParameter);
            updateOrAddNew("typCeny", contractor.PriceTypeId.HasValue && contractor.PriceTypeId.Value > 0 ? contractor.PriceTypeId.Value.ToString() : "");
            updateOrAddNew("rodzajCeny", contractor.SaleKindId.HasValue && contractor.SaleKindId.Value > 0 ? contractor.SaleKindId.Value.ToString() : "");
            updateOrAddNew("rejestr", contractor.PayRegistryId.HasValue && contractor.PayRegistryId.Value > 0 ? contractor.PayRegistryId.Value.ToString() : "");
            updateOrAddNew("formaPlatnosci", contractor.PaymentFormId.HasValue && contractor.PaymentFormId.Value > 0 ? contractor.PaymentFormId.Value.ToString() : "");
            // The enum is stored by name, which GetElementExAttributes parses back with
            // Enum.TryParse.
            updateOrAddNew("splitPayment", contractor.RequestMppTransfers.ToString());

            // The whole attribute array is replaced with the merged list.
            cmnContractor.Element.ExtendedAttributes = extendedAttributes.ToArray();
        }

        #endregion inne

        #region event ContractorChanged

        /// <summary>
        /// Zdarzenie zmiany danych kontrahenta.
        /// </summary>
        public event Action<ContractorChangedEventArgs> ContractorDataChanged;

        /// <summary>
        /// Obsługa eveneta zmiany danych kontrachenta.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        private IResult FContractors_ContractorChanged(object sender, global::Lorvomex.Common.Subjects.Contractors.ContractorChangedEventArgs args)
        {
            // Handles the facade's change notification and always returns a result named for this
            // handler.
            CResult result = new CResult("ContractorsRepository_ContractorChanged");
            var changeType = GetSubjectChangeType(args.ChangeType);
            // A change is treated as local unless it carries a remote notification while a session
            // is open. In that case it is local only when the notification's session UID matches
            // the current session's runtime UID.
            bool localChange = true;

            if (args.RemoteNotification != null &&
                FCommonServer.CurrentSessionOpened)
                localChange = args.RemoteNotification.SessionUID == FCommonServer.CurrentSession.RuntimeUID;

            ContractorChangedEventArgs customArgs;

            // A single-id change uses args.ContractorId. Any other count, including zero, sends
            // the int ids from IdsList as a list.
            if (args.IdsList.Count == 1)
                customArgs = new ContractorChangedEventArgs(args.ContractorId.IntId, changeType, localChange);
            else
            {
                var ids = new List<int>();

                foreach (var id in args.IdsList)
                    ids.Add(id.IntId);

                customArgs = new ContractorChangedEventArgs(ids, changeType, localChange);
            }

            // Nothing happens if no subscriber is attached to ContractorDataChanged.
            ContractorDataChanged?.Invoke(customArgs);

            return result;
        }

        /// <summary>
        /// Pobiera typ zmiany bazy danych.
        /// </summary>
        /// <param name="dataChangeType"></param>
        /// <returns></returns>
        private SubjectChangeType GetSubjectChangeType(DataChangeType dataChangeType)
        {
            // The change type is first matched by enum name, ignoring case. The switch runs only
            // when no SubjectChangeType has that name, and anything it does not list becomes None.
            if (!Enum.TryParse(dataChangeType.ToString(), true, out SubjectChangeType result))
            {
                switch (dataChangeType)
                {
                    case DataChangeType.Created:
                        result = SubjectChangeType.Created;
                        break;
                    case DataChangeType.Deleted:
                        result = SubjectChangeType.Deleted;
                        break;
                    case DataChangeType.Updated:
                        result = SubjectChangeType.Updated;
                        break;
                    default:
                        result = SubjectChangeType.None;
                        break;
                }
            }

            return result;
        }

        #endregion event ContractorChanged
    }
}
