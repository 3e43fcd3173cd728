/*
 * Holds offer history collections plus the order type, series and order lookup data that the
 * business layer passes around.
 */
using Contacts.BusinessLayer.Entities;
using System;
using System.Collections.Generic;
using Contacts.BusinessLayer.Model;

namespace Contacts.BusinessLayer.DTOs
{
    public class OfferHistoryDTO
    {
        /// <summary>
        /// All three collections start empty, so callers can enumerate them before anything is
        /// assigned. A setter can still replace one with null.
        /// </summary>
        public OfferHistoryDTO()
        {
            OfferHistories = new List<OfferHistory>();
            OfferArticleHistories = new List<OfferArticleHistory>();
            OfferAttachmentHistories = new List<OfferAttachmentHistory>();
        }
        public IEnumerable<OfferHistory> OfferHistories { get; set; }
        public IEnumerable<OfferArticleHistory> OfferArticleHistories { get; set; }
        public IEnumerable<OfferAttachmentHistory> OfferAttachmentHistories { get; set; }
    }

    public class OrderType
    {
        public int Id { get; set; }
        public string Value { get; set; }
        /// <summary>
        /// Each order type carries its own list of series. This list is not created by the type and
        /// stays null until it is assigned.
        /// </summary>
        public List<Series> Series { get; set; }
    }

    public class Series
    {
        public int Id { get; set; }
        public string Value { get; set; }
    }

    public class OrderInfo
    {
        public int OrderId { get; set; }
        public string OrderNumber { get; set; }
        public string Status { get; set; }
        public DateTime OrderDate { get; set; }
        public int OfferId { get; set; }
    }
}
