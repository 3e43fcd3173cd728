/*
 * Purchase document being prepared for import: header values, seller and deliverer, positions,
 * accounting records and dimension values, validated through IDataErrorInfo. The indexer holds one
 * rule per checked property and returns a message or null. Error runs every public property name
 * through the indexer and joins the non-null messages. CanImportDocument is true only when that
 * joined text is empty. Validate checks nothing itself; it raises a change notification for
 * CanImportDocument so a bound UI re-reads it after edits.
 */
using Sage.PL.HandelBusinessLayer.Entities;
using Lorvomex.Common.Defs;
using Lorvomex.Common.Subjects.BankingInfos;
using Lorvomex.Common.Subjects.Contractors;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Sage.PL.SODImport.Model
{
    public class PurchaseDocument : EntityBase, IDataErrorInfo
    {
        public int Id { get; set; }
        public Guid Guid { get; set; }

        public string Number { get; set; }


        public string TypeCode { get; set; }
        public string Series { get; set; }
        public string Department { get; set; }
        public string CashRegistryCode { get; set; }
        public int? PaymentFormId { get; set; }
        public char? MarkerChar { get; set; }
        public string DocumentKindCode { get; set; }
        public string CategoryPath { get; set; }
        public string AccountingScheme { get; set; }
        public string ForeignDocumentNumber { get; set; }
        public string Currency { get; set; }

        public double? CurrencyRate { get; set; }
        public double? CurrencyRateCIT { get; set; }
        public DateTime? IssueDate { get; set; }
        public DateTime? ReceiveDate { get; set; }
        public DateTime? ForeignDocumentDate { get; set; }
        public DateTime? PurchaseDate { get; set; }
        public DateTime? PaymentDate { get; set; }

        public string Description { get; set; }
        public string ReceivedBy { get; set; }
        public string Note { get; set; }
        public bool? SplitPayment { get; set; }
        public bool? Whitelist { get; set; }
        public string JPK_V7Attributes { get; set; }
        public string BankAccountNo { get; set; }
        /// <summary>
        /// Sprzedawca - kontrahent
        /// </summary>
        public IContractor Seller { get; set; }
        /// <summary>
        /// Osoba fizyczna dostarczająca towary
        /// </summary>
        public IContractor Deliverer { get; set; }
        /// <summary>
        /// Lista pozycji na dokumencie
        /// </summary>
        public List<PositionDTO> Positions { get; set; }
        /// <summary>
        /// Zapisy księgowe do dokumentu
        /// </summary>
        public List<AccountingRecordDTO> AccountingRecords { get; set; }
        /// <summary>
        /// Wymiary
        /// </summary>
        public Dictionary<IIdentifier, object> DimValues { get; set; }

        //UI
        public bool CanImportDocument => string.IsNullOrEmpty(Error);
        /// <summary>
        /// Call after changing any checked property, since the properties here are plain
        /// auto-properties and raise no notifications of their own.
        /// </summary>
        public void Validate()
        {
            OnPropertyChanged(nameof(CanImportDocument));
        }
        /// <summary>
        /// Reflection covers every public property, including Error, CanImportDocument and the
        /// indexer; those names fall to the default arm and add nothing. For example, with an empty
        /// TypeCode and no Seller, the result is two messages separated by a carriage return, in
        /// reflection order.
        /// </summary>
        public string Error => string.Join("\r", GetType().GetProperties().Select(x => this[x.Name]).Where(x => x != null));
        /// <summary>
        /// Positions fails when the list is null or empty, or when any item lacks Code or VatRate
        /// or has a Price not above zero. A null Price counts as failing, because the lifted
        /// comparison is false. BankAccountNo is checked only when it is non-blank and a Seller
        /// exists; a null BankingInfo or Accounts then yields the message. SingleOrDefault throws
        /// if two accounts share the number.
        /// </summary>
        public string this[string columnName] => columnName switch
        {
            nameof(TypeCode) => string.IsNullOrEmpty(TypeCode) ? "Typ dokumentu nie może być pusty" : null,
            nameof(ForeignDocumentNumber) => string.IsNullOrEmpty(ForeignDocumentNumber) ? "Numer obcy dokumentu jest wymagany" : null,
            nameof(PurchaseDate) => PurchaseDate.HasValue ? null : "Data zakupu musi być określona",
            nameof(ForeignDocumentDate) => ForeignDocumentDate.HasValue ? null : "Data wystawienia dokumentu obcego musi być określona",
            nameof(ReceiveDate) => ReceiveDate.HasValue ? null : "Data wpływu musi być określona",
            nameof(IssueDate) => IssueDate.HasValue ? null : "Data wprowadzenia musi być określona",
            nameof(Positions) => Positions == null || !Positions.Any() || Positions.All(x => (!string.IsNullOrEmpty(x.Code) && x.Price > 0 && x.VatRate != null)) == false ? "Brak lub niepoprawne pozycje towarowe na dokumencie" : null,
            nameof(Seller) => Seller == null ? "Sprzedawca musi być uzgodniony z kontrahentem z kartoteki kontrahentów" : null,
            nameof(BankAccountNo) => !string.IsNullOrWhiteSpace(BankAccountNo) && Seller != null ? Seller.BankingInfo?.Accounts?.SingleOrDefault(x => x.AccountNo == BankAccountNo) != null ? null : "Brak numeru rachunku w liście kont bankowych kontrahenta" : null,
            _ => null
        };

        /// <summary>
        /// Tworzy płytką kopię obiektu
        /// </summary>
        /// <returns></returns>
        public PurchaseDocument Clone() => (PurchaseDocument)MemberwiseClone();
    }
}
