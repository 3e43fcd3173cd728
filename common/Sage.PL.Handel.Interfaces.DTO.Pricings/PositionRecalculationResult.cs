/*
 * Holds data only, with no logic or checks, so every setter accepts any value; a product set's
 * line nests one result per element in this same type, so results can form a tree.
 */
using System.Collections.Generic;
using Sage.PL.Handel.Interfaces.DTO.Products;

namespace Sage.PL.Handel.Interfaces.DTO.Pricings
{
    /// <summary>
    /// A recalculated document line: prices, discount, VAT rate and values, in the document currency
    /// and in PLN.
    /// </summary>
    public class PositionRecalculationResult
    {
        public DocumentProductInfoDTO ProductInfo { get; set; }
        public string UnitOfMeasurement { get; set; }
        public int VatRateId { get; set; }
        public bool IsReverseCharge { get; set; }
        public string OriginalBasePriceCurrency { get; set; }
        public decimal OriginalBasePrice { get; set; }
        /// <summary>
        /// BasePricePLN and BasePrice are a PLN and document-currency pair, as are the other PL
        /// fields; nothing here keeps such pairs consistent, so whoever fills the result must set
        /// both.
        /// </summary>
        public decimal BasePricePLN { get; set; }
        public decimal BasePrice { get; set; }
        public decimal PriceListPrice { get; set; }
        public decimal Price { get; set; }
        public string Currency { get; set; }
        /// <summary>Discount in percent.</summary>
        public decimal Discount { get; set; }
        /// <summary>
        /// Like every bool and decimal here, this stays false or zero until the code building the
        /// result sets it.
        /// </summary>
        public bool RemoveUsersDiscount { get; set; }
        public decimal PriceWithDiscount { get; set; }
        public decimal PriceWithDiscountWithoutRounding { get; set; }
        public decimal PricePL { get; set; }
        public decimal PriceWithDiscountPL { get; set; }
        public decimal ValueNet { get; set; }
        public decimal ValueGross { get; set; }
        public decimal ValueNetPL { get; set; }
        public decimal ValueVatPL { get; set; }
        /// <summary>The elements of a product set, recalculated.</summary>
        public List<PositionRecalculationResult> ElementsCalculationResult { get; set; }
    }
}
