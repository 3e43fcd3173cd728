/*
 * Plain data with no logic: scalar header and validity fields, followed by four child lists. Each
 * item in those lists repeats the price list's id in its PriceListId.
 */
using System;
using System.Collections.Generic;

namespace Sage.PL.Handel.BusinessLayer.Entities.Pricing.PriceLists
{
    /// <summary>
    /// A price list: its header, validity and the products, product kinds, contractors and contractor
    /// kinds it covers.
    /// </summary>
    public class PriceList
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool IsActive { get; set; }
        /// <summary>
        /// Margin and Price share the value 0 in PriceListType, so a stored 0 reads back as either
        /// name.
        /// </summary>
        public PriceListType Type { get; set; }
        public short Priority { get; set; }
        public bool IsForAllContractors { get; set; }
        /// <summary>
        /// Both bounds are nullable, so either end of the validity period can be missing.
        /// </summary>
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public int? DepartmentId { get; set; }
        public PriceListsConnectionType PriceListsConnectionType { get; set; }
        public short MinPriorityForCombinedPriceLists { get; set; }
        public bool IsValidInSpecificWeekDays { get; set; }
        public bool IsValidOnMonday { get; set; }
        public bool IsValidOnTuesday { get; set; }
        public bool IsValidOnWednesday { get; set; }
        public bool IsValidOnThursday { get; set; }
        public bool IsValidOnFriday { get; set; }
        public bool IsValidOnSaturday { get; set; }
        public bool IsValidOnSunday { get; set; }
        /// <summary>
        /// The four lists start empty, so a new price list can be filled with Add without first
        /// creating them.
        /// </summary>
        public List<PriceListProductInfo> Products { get; set; } = new List<PriceListProductInfo>();
        public List<PriceListProductKindInfo> ProductKinds { get; set; } = new List<PriceListProductKindInfo>();
        public List<PriceListContractorInfo> Contractors { get; set; } = new List<PriceListContractorInfo>();
        public List<PriceListContractorKindInfo> ContractorKinds { get; set; } = new List<PriceListContractorKindInfo>();
    }
}
