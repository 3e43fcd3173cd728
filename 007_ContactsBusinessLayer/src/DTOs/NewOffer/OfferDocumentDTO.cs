using System;
using System.Collections.Generic;
using Sage.PL.Handel.Interfaces.DTO;
using Sage.PL.Handel.Interfaces.DTO.Attachments;
using Sage.PL.Handel.Interfaces.DTO.Contractors;
using Sage.PL.Handel.Interfaces.DTO.DbLocks;
using Sage.PL.Handel.Interfaces.DTO.Positions;

namespace Contacts.BusinessLayer.DTOs.NewOffer
{
    /// <summary>
    /// An offer in the form of the sale-document interface, with offer-only fields added at the
    /// end.
    /// </summary>
    public class OfferDocumentDTO : IOfferDocumentDTO
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OfferDocumentDTO" /> class.
        /// </summary>
        public OfferDocumentDTO()
        {
            Positions = new List<ISalePositionDTO>();
            Attachments = new List<IAttachmentDTO>();
            ExtraData = new Dictionary<string, object>();
        }

        /// <summary>
        /// Documnet attachments collection.
        /// </summary>
        public IList<IAttachmentDTO> Attachments { get; set; }

        /// <summary>
        /// Documnet notice text.
        /// </summary>
        public string NoticeText { get; set; }

        /// <summary>
        /// Additional fields.
        /// </summary>
        public IDictionary<string, object> AdditionalFieldsValues { get; set; }

        /// <summary>
        /// Extra data
        /// </summary>
        public IDictionary<string, object> ExtraData { get; private set; }

        /// <summary>
        /// Gets or sets the contractor id.
        /// </summary>
        public int? ContractorId { get; set; }

        /// <summary>
        /// Gets or sets the code of the Contractor.
        /// </summary>
        public string ContractorCode { get; set; }

        /// <summary>
        /// Gets the current contractor information (only title and address).
        /// </summary>
        public IDocumentContractorInfoDTO CurrentContractorInfo { get; set; }

        /// <summary>
        /// Gets or sets the contractor address data.
        /// </summary>
        public IContractorAddressDataDTO ContractorAddressData { get; set; }

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the type of the base document.
        /// </summary>
        public short BaseType { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the table identifier.
        /// </summary>
        public int TableId { get; set; }

        /// <summary>
        /// Gets or sets the tag.
        /// </summary>
        /// <value>
        /// The tag.
        /// </value>
        public string Tag { get; set; }

        /// <summary>
        /// Indicates whether the document is issued.
        /// </summary>
        public bool IsIssued { get; set; }

        /// <summary>
        /// Gets or sets the document numeration code.
        /// </summary>
        public string DocumentNumerationCode { get; set; }

        /// <summary>
        /// Gets or sets the document status.
        /// </summary>
        /// <remarks><see cref="DocumentStatus"/></remarks>
        public short DocumentStatus { get; set; }

        /// <summary>
        /// Gets or sets the document status description.
        /// </summary>
        public string DocumentStatusDescription { get; set; }

        /// <summary>
        /// Gets or sets the catalog identifier.
        /// </summary>
        public int? CatalogId { get; set; }

        /// <summary>
        /// Gets or sets the kind identifier.
        /// </summary>
        public int? KindId { get; set; }

        /// <summary>
        /// Gets or sets the document numeration identifier.
        /// </summary>
        public int? DocumentNumerationId { get; set; }

        /// <summary>
        /// Gets or sets the document number.
        /// </summary>
        public string DocumentNumber { get; set; }

        /// <summary>
        /// Gets or sets the type of the document.
        /// </summary>
        public string DocumentTypeCode { get; set; }

        /// <summary>
        /// Gets or sets the document type identifier.
        /// </summary>
        public int? DocumentTypeId { get; set; }

        /// <summary>
        /// Gets or sets the application locks.
        /// </summary>
        public List<IAppLock> AppLocks { get; set; }

        /// <summary>
        /// Gets the receiver id.
        /// </summary>
        public int? ReceiverId { get; set; }

        /// <summary>
        /// Gets or sets the receiver code.
        /// </summary>
        public string ReceiverCode { get; set; }

        /// <summary>
        /// Gets or sets the receiver address data.
        /// </summary>
        public IContractorAddressDataDTO ReceiverAddressData { get; set; }

        /// <summary>
        /// Gets or sets the payment form identifier.
        /// </summary>
        public int? PaymentFormId { get; set; }

        /// <summary>
        /// Gets or sets the name of the payment form.
        /// </summary>
        public string PaymentFormName { get; set; }

        /// <summary>
        /// Gets or sets the payment form date. The value indicates count of date how much after issue date a document should be paid.
        /// </summary>
        public int PaymentFormDate { get; set; }

        /// <summary>
        /// Gets or sets the code of the payment register.
        /// </summary>
        public string PaymentRegisterCode { get; set; }

        /// <summary>
        /// Gets or sets the payment register identifier.
        /// </summary>
        public int? PaymentRegisterId { get; set; }

        /// <summary>
        /// Gets or sets the positions.
        /// </summary>
        public IList<ISalePositionDTO> Positions { get; set; }

        /// <summary>
        /// Gets or sets the department code.
        /// <remarks>Not set for documents of OBSUGAKONT module type. </remarks>
        /// </summary>
        public string DepartmentCode { get; set; }

        /// <summary>
        /// Gets or sets the department identifier.
        /// </summary>
        public Int32? DepartmentId { get; set; }

        /// <summary>
        /// Gets or sets the currency.
        /// </summary>
        public string Currency { get; set; }

        /// <summary>
        /// Gets or sets the currency rate.
        /// </summary>
        public decimal? CurrencyRate { get; set; }

        /// <summary>
        /// Gets or sets the type of the selling price.
        /// </summary>
        public int? SellingPriceTypeId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is gross.
        /// </summary>
        public bool? IsGross { get; set; }

        /// <summary>
        /// Gets or sets the VAT net value.
        /// </summary>
        public decimal ValueNet { get; set; }

        /// <summary>
        /// Gets or sets the VAT value.
        /// </summary>
        public decimal ValueVat { get; set; }

        /// <summary>
        /// Gets or sets the VAT net currency value.
        /// </summary>
        public decimal ValueNetInCurrency { get; set; }

        /// <summary>
        /// Gets or sets the VAT gross currency value.
        /// </summary>
        public decimal ValueGrossInCurrency { get; set; }

        /// <summary>
        /// Gets or sets the default selling price type identifier.
        /// </summary>
        public int? DefaultSellingPriceTypeId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is delivery data from contractor.
        /// </summary>
        public bool IsDeliveryDataFromContractor { get; set; }

        /// <summary>
        /// Gets or sets the issue date.
        /// </summary>
        public DateTime? IssueDate { get; set; }

        /// <summary>
        /// Gets or sets the sale date.
        /// </summary>
        public DateTime? SaleDate { get; set; }

        /// <summary>
        /// Gets or sets the in register date.
        /// </summary>
        public DateTime? InRegisterDate { get; set; }

        /// <summary>
        /// Gets or sets the deadline.
        /// </summary>
        public DateTime? Deadline { get; set; }

        /// <summary>
        /// Gets or sets the received by name.
        /// </summary>
        public string ReceivedBy { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is canceled.
        /// </summary>
        public bool IsCanceled { get; set; }

        /// <summary>
        /// Gets the value of the document imported flag - either true or false
        /// </summary>
        public bool HmImported { get; set; }

        /// <summary>
        /// Gets or sets the calculate vat method.
        /// </summary>
        public short CalculateVatMethod { get; set; }

        /// <summary>
        /// The offer number formatted from the numbering template, printed as "Numer oferty" on the
        /// report. OfferNumber is kept separately.
        /// </summary>
        public string OfferNumberFromTemplate { get; set; }

        public string Subject { get; set; }
        public int? ContactId { get; set; }
        public decimal? AmountToPay { get; set; }
        public string OfferNumber { get; set; }
        public DateTime? OfferDate { get; set; }
        public DateTime? ExpirationDate { get; set; }
        public bool IsCurrencyVisible { get; set; }
        public int? OfferStatusId { get; set; }
        public string Tags { get; set; }
        public string ReferenceField { get; set; }
        /// <summary>
        /// GrossValue, VatValue and NetValue are kept alongside ValueNet and ValueVat, so both sets
        /// of totals must be kept in step when they change.
        /// </summary>
        public decimal GrossValue { get; set; }
        public decimal VatValue { get; set; }
        public decimal NetValue { get; set; }
        public int CreatorId { get; set; }
        /// <summary>
        /// The net total before discount is kept next to the total after it, so the overall
        /// discount is their difference. For example, 1000 before and 900 after means a discount of
        /// 100.
        /// </summary>
        public decimal SummaryNetPriceBeforeDiscount { get; set; }
        public decimal SummaryNetPriceAfterDiscount { get; set; }
        public decimal SummaryGrossPrice { get; set; }
        /// <summary>
        /// The identifier of the offer, separate from the database Id.
        /// </summary>
        public Guid Guid { get; set; }

        public bool IsArchived { get; set; }

        /// <summary>
        /// Flags that the zero VAT rate applies, for use where a rate of zero takes part in the
        /// calculation.
        /// </summary>
        public bool ZeroVatRate { get; set; }
    }

    /// <summary>
    /// One offer line in the shape of the sale-position interface.
    /// </summary>
    public class OfferPositionDTO : ISalePositionDTO
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        public int? Id { get; set; }

        /// <summary>
        /// Gets or sets the product identifier.
        /// </summary>
        public int? ProductId { get; set; }

        public string ProductCode { get; set; }
        public string ProductDescription { get; set; }
        public string ProductName { get; set; }
        public string PKWiU { get; set; }
        public string UnitOfMeasurement { get; set; }
        /// <summary>
        /// The evidence unit and quantity sit next to the sale unit and quantity. For example, 2
        /// boxes sold may be recorded as 24 pieces.
        /// </summary>
        public string EvidenceUnitOfMeasurement { get; set; }
        public decimal Quantity { get; set; }
        public decimal EvidenceQuantity { get; set; }
        /// <summary>
        /// ValueAfterDiscount is expected to be ValueBeforDiscount less this percentage. For
        /// example, 200 with 10 percent gives 180.
        /// </summary>
        public decimal DiscountPercent { get; set; }
        public decimal ValueBeforDiscount { get; set; }
        public decimal ValueAfterDiscount { get; set; }
        public decimal DiscountAmountInCurrency { get; set; }
        public int OrdinalNumber { get; set; }
        public int? PriceTypeId { get; set; }
        public decimal Price { get; set; }
        public decimal PriceListPriceInCurrency { get; set; }
        public decimal ValueGross { get; set; }
        public decimal ValueVat { get; set; }
        public decimal ValueNet { get; set; }
        public int? VatRateId { get; set; }
        public short ReservationType { get; set; }
        public bool ReverseCharge { get; set; }
        public string AccountingPattern { get; set; }
        public int? VatRegister { get; set; }
        public object DynamicFields { get; set; }
        public Guid Guid { get; set; }
        public string JPK_V7 { get; set; }
        public string PCN { get; set; }

        /// <summary>
        /// Gets or sets product info.
        /// </summary>
        public Sage.PL.Handel.Interfaces.DTO.Products.IDocumentProductInfoDTO Product { get; set; }

        /// <summary>
        /// Extra data
        /// </summary>
        public IDictionary<string, object> ExtraData { get; set; }

        /// <summary>
        /// Collection of settlements with fixes made to the pending disposition balance.
        /// </summary>
        public IList<Sage.PL.Handel.Interfaces.DTO.Sale.ISalePositionSettlementDTO> SalePositionSettlements { get; set; }
    }
}
