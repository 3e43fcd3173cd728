/*
 * Plain data carrier for a contractor: identity and tax numbers, status, names, contact,
 * addresses, bank accounts, credit limit and sales defaults. It has no logic of its own.
 */
using System;
using System.Collections.Generic;
using Sage.PL.Subjects.Interfaces.Contractors.Enum;

namespace Sage.PL.Subjects.Interfaces.Contractors.DTO
{
    /// <summary>
    /// A contractor as the repositories hand it over. Addresses starts as an empty list;
    /// BankAccounts stays null unless banking info is read or set.
    /// </summary>
    public class Contractor
    {
        public int Id { get; set; }
        public Guid Guid { get; set; }
        public string Name { get; set; }
        public string Shortcut { get; set; }
        public string NIP { get; set; }
        public string NIP_UE { get; set; }
        public string PESEL { get; set; }
        public string REGON { get; set; }
        public bool VATPayerActive { get; set; }
        public int PersonKind { get; set; }
        public bool VIES { get; set; }
        public bool LinkedUnit { get; set; }
        /// <summary>
        /// Defaults to Active, the enum's first member, when never set.
        /// </summary>
        public ContractorStatus Status { get; set; }
        public string Note { get; set; }
        public string FirstName { get; set; }
        public string Surname { get; set; }
        public Contact Contact { get; set; }
        /// <summary>
        /// Starts as an empty list so callers can add to it without a null check, though the setter
        /// can still replace it with null.
        /// </summary>
        public IList<Address> Addresses { get; set; } = new List<Address>();
        /// <summary>
        /// Has no initialiser, so code reading it must test for null, unlike Addresses.
        /// </summary>
        public IList<BankAccount> BankAccounts { get; set; }
        public int? CatalogId { get; set; }
        public int? ContractorKindId { get; set; }
        public int? MarkerId { get; set; }
        public bool IsLimitActive { get; set; }
        /// <summary>
        /// Defaults to 0. Read it together with IsLimitActive and LimitCurrency.
        /// </summary>
        public decimal LimitValue { get; set; }
        public string LimitCurrency { get; set; }
        public bool PriceNegotiation { get; set; }
        /// <summary>
        /// Nullable ids like this one, and the others of this class, stay null when nothing is
        /// assigned.
        /// </summary>
        public int? IdFk { get; set; }
        public string AccountantParameter { get; set; }
        public int? PriceTypeId { get; set; }
        public int? SaleKindId { get; set; }
        public int? PayRegistryId { get; set; }
        public int? PaymentFormId { get; set; }
        /// <summary>
        /// Defaults to No, the enum's first member.
        /// </summary>
        public SplitPaymentRequest RequestMppTransfers { get; set; }
    }
}
