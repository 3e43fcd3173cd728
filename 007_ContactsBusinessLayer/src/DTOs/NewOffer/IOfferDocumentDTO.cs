/*
 * Contract for an offer document. It combines the Sage document, attachment, notice,
 * additional-field, contractor, delivery, payment and sale-position DTO interfaces, and adds
 * offer-specific members for numbering, subject, dates, status, tags, totals and creator.
 */
using System;
using Sage.PL.Handel.Interfaces.DTO;
using Sage.PL.Handel.Interfaces.DTO.AdditionalFields;
using Sage.PL.Handel.Interfaces.DTO.Attachments;
using Sage.PL.Handel.Interfaces.DTO.Notices;
using Sage.PL.Handel.Interfaces.DTO.Positions;

namespace Contacts.BusinessLayer.DTOs.NewOffer
{
    public interface IOfferDocumentDTO : IDocumentDTO, IAttachmentsDTO, INoticeDTO, IAdditionalFieldsDTO,
        IExtraData, IContractorData, IDeliveryData, IPaymentDataDTO, ISalePositionsDTO, ICommonSaleDocumentDTO
    {
        string OfferNumber { get; set; }
        string OfferNumberFromTemplate { get; set; }
        string Subject { get; set; }
        /// <summary>
        /// ContactId and OfferStatusId are nullable, so an offer may have no contact or no status.
        /// </summary>
        int? ContactId { get; set; }
        decimal? AmountToPay { get; set; }
        DateTime? OfferDate { get; set; }
        DateTime? ExpirationDate { get; set; }
        bool IsCurrencyVisible { get; set; }
        int? OfferStatusId { get; set; }
        string Tags { get; set; }
        string ReferenceField { get; set; }
        decimal GrossValue { get; set; }
        /// <summary>
        /// Net totals before and after discount are kept separately, and GrossValue and
        /// SummaryGrossPrice are two distinct members.
        /// </summary>
        decimal SummaryNetPriceBeforeDiscount { get; set; }
        decimal SummaryNetPriceAfterDiscount { get; set; }
        decimal SummaryGrossPrice { get; set; }
        int CreatorId { get; set; }
        bool ZeroVatRate { get; set; }

    }
}
