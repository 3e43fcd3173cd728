/*
 * Reads and writes contractors and the records linked to them, and notifies listeners of saves.
 * GetContractors runs one query on the contractor table and keeps each row's raw link columns
 * beside the mapped contractor. LoadLinked then fetches the person, the contact with its
 * addresses, the banking info and the elements through further queries, FBankingInfos and
 * FElements. SaveContractor writes the linked person, contact and element first, inside one
 * TransScope, so their keys exist for the contractor row, then raises ContractorChanged. The
 * id-based Set...Kh methods change only the contractor in memory; the overload taking a shortcut
 * updates the database at once.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Lorvomex.Common.DAL;
using Lorvomex.Common.Defs;
using Lorvomex.Common.StructTree.Struct;
using Lorvomex.Common.Subjects.BankingInfos;
using Lorvomex.Common.Subjects.Contacts;
using Lorvomex.Common.Subjects.Persons;

namespace Lorvomex.Common.Subjects.Contractors
{
    /// <summary>
    /// Contractors in the company database: SSCommon.STContractors with their persons
    /// (STPersons), contacts (STContacts, STPostOfficeAddresses), banking infos and elements.
    /// Every save raises <see cref="ContractorChanged"/> as a local change.
    /// </summary>
    public static class FContractors
    {
        /// <summary>
        /// Kind of the elements that hold the contractors' extended attributes.
        /// </summary>
        public static readonly Guid ContractorElementKind = new Guid("6C1D5A0E-2F7B-4B4E-9C1A-3D8E0F2A7B11");

        /// <summary>
        /// Kind of the contractor marker elements.
        /// </summary>
        public static readonly Guid ContractorMarkerKind = new Guid("0B7E4C2D-8A5F-4E61-B3D9-5F1C6A2E9D47");

        /// <summary>
        /// Raised with a null sender by SaveContractor and by the shortcut overload of
        /// SetZnacznikKh, after their database work returned without an exception; the IResult the
        /// handlers return is discarded.
        /// </summary>
        public static event ContractorChangedEventHandler ContractorChanged;

        /// <summary>
        /// Raises <see cref="ContractorChanged"/> with these arguments.
        /// </summary>
        internal static void OnContractorChanged(ContractorChangedEventArgs args) =>
            ContractorChanged?.Invoke(null, args);

        /// <summary>
        /// Nothing is stored here; the contractor is written only when passed to SaveContractor.
        /// </summary>
        public static IResult NewContractor(out IContractor contractor)
        {
            contractor = new CContractor();
            return CResult.Ok("NewContractor");
        }

        /// <summary>
        /// The contractor of this id (or guid, when the id is 0); null when there is none.
        /// </summary>
        public static IResult GetContractor(CIdentifier id, out IContractor contractor)
        {
            contractor = null;
            // Looks up by the int id unless that id is 0 and a guid is set. The Guid column is
            // named directly, while the id column comes from the DSSubjects data source.
            var condition = id.IntId != 0 || id.GuidId == Guid.Empty
                ? new CCondition(new DSSubjects().Contractors.IdColumn, SSOperationType.kEquals, id.IntId)
                : new CCondition(new SSColumn("Guid"), SSOperationType.kEquals, id.GuidId);
            // When GetContractors fails, contractors is its empty placeholder, so contractor
            // becomes null and the failing result is passed on. With several matches, only the
            // first in id order is returned.
            var result = GetContractors(out var contractors, condition);
            contractor = contractors.FirstOrDefault();
            return result;
        }

        /// <summary>
        /// The contractors meeting the condition (all of them without one), in id order.
        /// </summary>
        public static IResult GetContractors(out DREnumerable<CContractor> contractors, CCondition condition = null)
        {
            // An empty placeholder, so callers can enumerate the out value even when the query
            // throws.
            contractors = new DREnumerable<CContractor>(new CContractor[0]);
            try
            {
                var parameters = new List<SqlParameter>();
                // A given condition renders its SQL against the alias c and may add parameters to
                // this list, which then goes with the query; without a condition every contractor
                // is read.
                var where = condition == null ? "" : " WHERE " + condition.ToSql("c", parameters);
                // Each row is mapped to its contractor and its raw link columns together, so the
                // linked keys stay paired with their contractor until LoadLinked runs.
                var rows = SqlAccess.Query("SELECT * FROM SSCommon.STContractors c" + where + " ORDER BY c.Id",
                    r => new { Contractor = Map(r), Links = Links(r) }, parameters.ToArray());
                // The linked records are fetched per contractor with extra queries. A failure in
                // any of them, FElements errors included through CResult.Verify, lands in the
                // catch and fails the whole call.
                foreach (var row in rows)
                    LoadLinked(row.Contractor, row.Links);
                contractors = new DREnumerable<CContractor>(rows.Select(r => r.Contractor));
                return CResult.Ok("GetContractors");
            }
            catch (Exception ex)
            {
                // On failure, contractors stays the empty placeholder and no partly loaded
                // contractor is returned.
                return CResult.Fail("GetContractors", ex.Message);
            }
        }

        /// <summary>
        /// Reads only the contractor's own columns; Links reads the link columns separately.
        /// </summary>
        private static CContractor Map(IDataRecord r) => new CContractor
        {
            Id = new CIdentifier(r.Get<int>("Id"), r.Get<Guid>("Guid")),
            Name = r.Get<string>("Name"),
            Shortcut = r.Get<string>("Shortcut"),
            NIP = r.Get<string>("NIP"),
            NIP_UE = r.Get<string>("NIP_UE"),
            PESEL = r.Get<string>("PESEL"),
            REGON = r.Get<string>("REGON"),
            VATPayerActive = r.Get<bool>("VATPayerActive"),
            PersonKind = r.Get<int>("PersonKind"),
            VIES = r.Get<bool>("VIES"),
            LinkedUnit = r.Get<bool>("LinkedUnit"),
            Active = r.Get<bool>("Active"),
            Note = r.Get<string>("Note"),
            Limit = r.Get<bool>("Limit"),
            LimitAmount = r.Get<decimal>("LimitAmount"),
            LimitCurrency = r.Get<string>("LimitCurrency"),
            Negotiation = r.Get<bool>("Negotiation")
        };

        /// <summary>
        /// Raw column values in a fixed order that LoadLinked reads by index. A NULL column arrives
        /// as DBNull.Value, so its type test there fails and that link is skipped.
        /// </summary>
        private static object[] Links(IDataRecord r) => new object[]
        {
            r["MainPersonGuid"], r["ContactGuid"], r["BankingInfoGuid"], r["ElementGuid"],
            r["KatalogKhId"], r["RodzajKhId"], r["ZnacznikKhId"]
        };

        /// <summary>
        /// Each link is loaded only when its column held a value of the expected type: Guid for the
        /// person, contact, banking info and element, int for the catalog, kind and marker
        /// elements. Otherwise the property keeps its default null.
        /// </summary>
        private static void LoadLinked(CContractor contractor, object[] links)
        {
            // Only Id, Firstname and Surname of the person are read; when no person row matches,
            // MainPerson is set to null.
            if (links[0] is Guid personGuid)
                contractor.MainPerson = SqlAccess.Query("SELECT * FROM SSCommon.STPersons WHERE Guid = @guid",
                    r => new CPerson { Id = new CIdentifier(r.Get<int>("Id"), r.Get<Guid>("Guid")), Firstname = r.Get<string>("Firstname"), Surname = r.Get<string>("Surname") },
                    new SqlParameter("@guid", personGuid)).FirstOrDefault();
            if (links[1] is Guid contactGuid)
                contractor.Contact = LoadContact(contactGuid);
            // FBankingInfos.Load returns null when no banking info has this guid.
            if (links[2] is Guid bankingInfoGuid)
                contractor.BankingInfo = FBankingInfos.Load(bankingInfoGuid);
            if (links[3] is Guid elementGuid)
                contractor.Element = Element(new CIdentifier(elementGuid));
            // The catalog, kind and marker links are element int ids, unlike the element link,
            // which is a guid.
            if (links[4] is int katalog)
                contractor.KatalogKh = Element(new CIdentifier(katalog));
            if (links[5] is int rodzaj)
                contractor.RodzajKh = Element(new CIdentifier(rodzaj));
            if (links[6] is int znacznik)
                contractor.ZnacznikKh = Element(new CIdentifier(znacznik));
        }

        /// <summary>
        /// CResult.Verify turns a failing FElements result into an exception, which the caller's
        /// try/catch reports. A missing element gives null, not an error.
        /// </summary>
        private static IElement Element(CIdentifier id)
        {
            CResult.Verify(FElements.GetElement(id, out var element));
            return element;
        }

        /// <summary>
        /// Rebuilds a contact written by SaveContact. HasTeleIT false gives a null tele/IT contact.
        /// An address row marked IsMain becomes the main address, and the other rows are added in
        /// id order.
        /// </summary>
        private static CContact LoadContact(Guid guid)
        {
            var contact = SqlAccess.Query("SELECT * FROM SSCommon.STContacts WHERE Guid = @guid", r => new CContact
            {
                Id = new CIdentifier(r.Get<int>("Id"), r.Get<Guid>("Guid")),
                MainTeleITContact = !r.Get<bool>("HasTeleIT") ? null : new CTeleITContact
                {
                    Email1 = r.Get<string>("Email1"),
                    Facebook = r.Get<string>("Facebook"),
                    Fax = r.Get<string>("Fax"),
                    Telex = r.Get<string>("Telex"),
                    Telephone1 = r.Get<string>("Telephone1"),
                    Telephone2 = r.Get<string>("Telephone2"),
                    WWW = r.Get<string>("WWW")
                }
            }, new SqlParameter("@guid", guid)).FirstOrDefault();
            // With no contact row, the contractor's Contact stays null and no address query runs.
            if (contact == null)
                return null;
            var addresses = SqlAccess.Query("SELECT * FROM SSCommon.STPostOfficeAddresses WHERE ContactGuid = @guid ORDER BY Id", r => new
            {
                IsMain = r.Get<bool>("IsMain"),
                Address = new CPostOfficeAddress
                {
                    Id = new CIdentifier(r.Get<int>("Id"), r.Get<Guid>("Guid")),
                    AddressName = r.Get<string>("AddressName"),
                    Country = r.Get<string>("Country"),
                    Province = r.Get<string>("Province"),
                    Place = r.Get<string>("Place"),
                    Street = r.Get<string>("Street"),
                    HouseNo = r.Get<string>("HouseNo"),
                    ApartmentNo = r.Get<string>("ApartmentNo"),
                    PostCode = r.Get<string>("PostCode"),
                    PostOffice = r.Get<string>("PostOffice")
                }
            }, new SqlParameter("@guid", guid));
            // When several rows are marked main, the last one in id order ends up as
            // MainPostOfficeAddress, and the earlier ones are not added to the other addresses.
            foreach (var address in addresses)
            {
                if (address.IsMain)
                    contact.MainPostOfficeAddress = address.Address;
                else
                    contact.AddPostOfficeAddress(address.Address);
            }
            return contact;
        }

        /// <summary>
        /// Stores the contractor with its person, contact and element; the banking info must have
        /// been saved before (FBankingInfos.SaveBankingInfo). A new contractor gets its id back.
        /// </summary>
        public static IResult SaveContractor(IContractor contractor)
        {
            try
            {
                // Computed before the save, because SqlAccess.Save replaces contractor.Id. A null
                // Id or an IntId of 0 counts as new, which chooses Created or Updated for the
                // event.
                var isNew = contractor.Id == null || contractor.Id.IntId == 0;
                // The person, contact, element and contractor are written inside one TransScope.
                // Complete is reached only when every save has returned; an exception skips it.
                using (var trans = new TransScope())
                {
                    // The linked records are saved first, so their Id.GuidId values exist when the
                    // contractor row stores them as link columns.
                    if (contractor.MainPerson != null)
                        contractor.MainPerson.Id = SqlAccess.Save("SSCommon.STPersons", contractor.MainPerson.Id, new Dictionary<string, object>
                        {
                            ["Firstname"] = contractor.MainPerson.Firstname,
                            ["Surname"] = contractor.MainPerson.Surname
                        });
                    if (contractor.Contact != null)
                        SaveContact(contractor.Contact);
                    if (contractor.Element != null)
                    {
                        // The element's title always follows the contractor name. SaveElement
                        // raises ElementChanging and ElementChanged inside this scope. A handler
                        // that cancels makes SaveElement throw InvalidOperationException, and its
                        // CancelReason becomes the failure message.
                        contractor.Element.Title = contractor.Name;
                        FElements.SaveElement(contractor.Element);
                    }
                    // The banking info is not written here, only its guid. Catalog, kind and
                    // marker are stored by int id, and a null linked object stores null in its
                    // column.
                    contractor.Id = SqlAccess.Save("SSCommon.STContractors", contractor.Id, new Dictionary<string, object>
                    {
                        ["Name"] = contractor.Name,
                        ["Shortcut"] = contractor.Shortcut,
                        ["NIP"] = contractor.NIP,
                        ["NIP_UE"] = contractor.NIP_UE,
                        ["PESEL"] = contractor.PESEL,
                        ["REGON"] = contractor.REGON,
                        ["VATPayerActive"] = contractor.VATPayerActive,
                        ["PersonKind"] = contractor.PersonKind,
                        ["VIES"] = contractor.VIES,
                        ["LinkedUnit"] = contractor.LinkedUnit,
                        ["Active"] = contractor.Active,
                        ["Note"] = contractor.Note,
                        ["Limit"] = contractor.Limit,
                        ["LimitAmount"] = contractor.LimitAmount,
                        ["LimitCurrency"] = contractor.LimitCurrency,
                        ["Negotiation"] = contractor.Negotiation,
                        ["MainPersonGuid"] = contractor.MainPerson?.Id.GuidId,
                        ["ContactGuid"] = contractor.Contact?.Id.GuidId,
                        ["BankingInfoGuid"] = contractor.BankingInfo?.Id.GuidId,
                        ["ElementGuid"] = contractor.Element?.Id.GuidId,
                        ["KatalogKhId"] = contractor.KatalogKh?.Id.IntId,
                        ["RodzajKhId"] = contractor.RodzajKh?.Id.IntId,
                        ["ZnacznikKhId"] = contractor.ZnacznikKh?.Id.IntId
                    });
                    trans.Complete();
                }
                // Raised after the scope is left, so a save that threw sends no notification; the
                // event carries only this contractor's id.
                OnContractorChanged(new ContractorChangedEventArgs(isNew ? DataChangeType.Created : DataChangeType.Updated,
                    new List<IIdentifier> { contractor.Id }));
                return CResult.Ok("SaveContractor");
            }
            catch (Exception ex)
            {
                // Any exception, a canceled element save included, is returned as a failure with
                // the exception's message.
                return CResult.Fail("SaveContractor", ex.Message);
            }
        }

        /// <summary>
        /// Writes the tele/IT fields flat into the contact row, with HasTeleIT recording whether
        /// they exist, so LoadContact can tell a missing tele/IT contact from one with empty
        /// fields.
        /// </summary>
        private static void SaveContact(IContact contact)
        {
            var tele = contact.MainTeleITContact;
            contact.Id = SqlAccess.Save("SSCommon.STContacts", contact.Id, new Dictionary<string, object>
            {
                ["HasTeleIT"] = tele != null,
                ["Email1"] = tele?.Email1,
                ["Facebook"] = tele?.Facebook,
                ["Fax"] = tele?.Fax,
                ["Telex"] = tele?.Telex,
                ["Telephone1"] = tele?.Telephone1,
                ["Telephone2"] = tele?.Telephone2,
                ["WWW"] = tele?.WWW
            });
            // Goes through the name-keyed PostOfficeAddresses view, so only the last address of
            // each name is written, with null names counting as empty. IsMain is true only for the
            // instance that is MainPostOfficeAddress, compared by reference.
            foreach (var address in contact.PostOfficeAddresses.Values)
                address.Id = SqlAccess.Save("SSCommon.STPostOfficeAddresses", address.Id, new Dictionary<string, object>
                {
                    ["ContactGuid"] = contact.Id.GuidId,
                    ["IsMain"] = ReferenceEquals(address, contact.MainPostOfficeAddress),
                    ["AddressName"] = address.AddressName,
                    ["Country"] = address.Country,
                    ["Province"] = address.Province,
                    ["Place"] = address.Place,
                    ["Street"] = address.Street,
                    ["HouseNo"] = address.HouseNo,
                    ["ApartmentNo"] = address.ApartmentNo,
                    ["PostCode"] = address.PostCode,
                    ["PostOffice"] = address.PostOffice
                });
        }

        /// <summary>
        /// A new element for the contractor's extended attributes, stored with the contractor.
        /// </summary>
        public static IResult ElementForContractor(IContractor contractor, out IElement element)
        {
            // Nothing is stored here. The element is written only if it is set as the contractor's
            // Element and saved through SaveContractor, which then resets Title to the contractor
            // name.
            element = new CElement { ElementKind = new CIdentifier(ContractorElementKind), Title = contractor.Name };
            return CResult.Ok("ElementForContractor");
        }

        /// <summary>
        /// The shared body of the three id-based setters. A null id clears the link at once.
        /// Otherwise the element is looked up and set only on success, so a failed lookup leaves
        /// the old value and returns the failure. An id with no element succeeds and sets null.
        /// </summary>
        private static IResult SetElement(string operation, IIdentifier id, Action<IElement> set)
        {
            if (id == null)
            {
                set(null);
                return CResult.Ok(operation);
            }
            // Copied into a CIdentifier because GetElement takes that concrete type.
            var result = FElements.GetElement(new CIdentifier(id.IntId, id.GuidId), out var element);
            if (result.Success)
                set(element);
            return result;
        }

        /// <summary>
        /// Sets the contractor's marker element (null: none); stored by SaveContractor.
        /// </summary>
        public static IResult SetZnacznikKh(IContractor contractor, IIdentifier id) =>
            SetElement("SetZnacznikKh", id, e => contractor.ZnacznikKh = e);

        /// <summary>
        /// Sets the contractor's catalog element (null: none); stored by SaveContractor.
        /// </summary>
        public static IResult SetKatalogKh(IContractor contractor, IIdentifier id) =>
            SetElement("SetKatalogKh", id, e => contractor.KatalogKh = e);

        /// <summary>
        /// Sets the contractor's kind element (null: none); stored by SaveContractor.
        /// </summary>
        public static IResult SetRodzajKh(IContractor contractor, IIdentifier id) =>
            SetElement("SetRodzajKh", id, e => contractor.RodzajKh = e);

        /// <summary>
        /// Stores at once the marker of the contractor: the marker element with this shortcut.
        /// </summary>
        public static IResult SetZnacznikKh(CIdentifier contractorId, string markerShortcut)
        {
            try
            {
                // One UPDATE with a subquery picks a marker element of ContractorMarkerKind with
                // this shortcut. When no element has the shortcut, the subquery yields NULL, so
                // the contractor's marker is cleared rather than kept.
                SqlAccess.Scalar("UPDATE SSCommon.STContractors SET ZnacznikKhId = (SELECT TOP 1 Id FROM SSCommon.STElements " +
                    "WHERE KindGuid = @kind AND Shortcut = @shortcut) WHERE Id = @id",
                    new SqlParameter("@kind", ContractorMarkerKind),
                    new SqlParameter("@shortcut", markerShortcut),
                    new SqlParameter("@id", contractorId.IntId));
                // Raised even when no contractor row has this id, since the update's row count is
                // not checked.
                OnContractorChanged(new ContractorChangedEventArgs(DataChangeType.Updated, new List<IIdentifier> { contractorId }));
                return CResult.Ok("SetZnacznikKh");
            }
            catch (Exception ex)
            {
                return CResult.Fail("SetZnacznikKh", ex.Message);
            }
        }

        /// <summary>
        /// The text without dashes and spaces; null stays null.
        /// </summary>
        public static string UndercorateText(string text) => text?.Replace("-", "").Replace(" ", "");

        /// <summary>
        /// Whether the NIP, dashes and spaces aside, is ten digits with a valid check digit.
        /// </summary>
        public static bool CheckNIP(string nip) =>
            CheckDigits(UndercorateText(nip), new[] { 6, 5, 7, 2, 3, 4, 5, 6, 7 }, false);

        /// <summary>
        /// Whether the REGON, dashes and spaces aside, is nine or fourteen digits with a valid
        /// check digit.
        /// </summary>
        public static bool CheckREGON(string regon)
        {
            // Undecorated once, then tried against both lengths. CheckDigits rejects a length that
            // does not fit its weights, so at most one branch can pass. Example: for 123456785,
            // the weighted sum of the first eight digits is 192, and 192 mod 11 = 5 matches the
            // last digit.
            regon = UndercorateText(regon);
            // A 14-digit number is checked only with the 13 weights of the second set.
            return CheckDigits(regon, new[] { 8, 9, 2, 3, 4, 5, 6, 7 }, true)
                || CheckDigits(regon, new[] { 2, 4, 8, 5, 0, 9, 7, 3, 6, 1, 2, 4, 8 }, true);
        }

        /// <summary>
        /// Weighted sum of the digits modulo 11 against the last digit; a remainder of 10 counts
        /// as 0 when <paramref name="tenIsZero"/>, else the number is invalid.
        /// </summary>
        private static bool CheckDigits(string number, int[] weights, bool tenIsZero)
        {
            // Rejects null, a wrong length or any non-digit before indexing, so number[i] stays in
            // range below.
            if (number == null || number.Length != weights.Length + 1 || !number.All(char.IsDigit))
                return false;
            // Example with CheckNIP and 1234563218: 1*6+2*5+3*7+4*2+5*3+6*4+3*5+2*6+1*7 = 118, and
            // 118 mod 11 = 8.
            var sum = weights.Select((w, i) => w * (number[i] - '0')).Sum() % 11;
            // A remainder of 10 cannot equal a single digit, so it is either rejected (NIP) or
            // taken as 0 (REGON).
            if (sum == 10)
            {
                if (!tenIsZero)
                    return false;
                sum = 0;
            }
            // The check digit is the one after the weighted digits, the last of the number; in the
            // example above, 8 matches.
            return sum == number[weights.Length] - '0';
        }
    }
}
