/*
 * Carries offer, contractor, contact and delivery data together with the order's settings (type,
 * series, date, department, currency) and the offer's article lines in one object.
 */
using System.Collections.Generic;
using Contacts.BusinessLayer.Model;
using System;

namespace Contacts.BusinessLayer.DTOs
{
    public class OrderDTO
    {
        // Offer data
        public string OfferNumber { get; set; }

        // Contractor data
        public int? ContractorId { get; set; }
        public string ContractorName { get; set; }

        // Contact data
        public Contact Contact { get; set; }

        public DateTime? OfferDate { get; set; }
        public DateTime? ExpirationDate { get; set; }
        public string Subject { get; set; }

        // Delivery data
        public DeliveryDetails DeliveryDetails { get; set; }
        public OfferStatus OfferStatus { get; set; }
        /// <summary>
        /// Nullable, so an order can be built with no payment type chosen.
        /// </summary>
        public int? PaymentType { get; set; }
        public string RegisterName { get; set; }
        public string PriceType { get; set; }

        public bool IsGrossPrice { get; set; }
        public Series Series { get; set; }
        public OrderType OrderType { get; set; }
        /// <summary>
        /// This list is not created by the type and stays null until it is assigned.
        /// </summary>
        public List<OfferArticle> Articles { get; set; }
        public int DeprtmentId { get; set; }
        public DateTime? OrderDate { get; set; }
        public string Currency { get; set; }
        public decimal? CurrencyRate { get; set; }
        /// <summary>
        /// Nullable, unlike DeprtmentId, which reads 0 when it is not set.
        /// </summary>
        public int? Id { get; set; }
    }
}
