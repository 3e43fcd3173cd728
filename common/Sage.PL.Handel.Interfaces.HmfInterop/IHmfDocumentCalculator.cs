/*
 * Declares the calculator the native document engine calls. It recalculates a line from a
 * PositionRecalculationRequest or a product set without price into an existing result, and looks
 * up a line's product. It also computes VAT totals and payment deadlines.
 */
using System;
using Sage.PL.Handel.Interfaces.DTO.Pricings;
using Sage.PL.Handel.Interfaces.DTO.Products;
using Sage.PL.Handel.Interfaces.DTO.VAT;
using Sage.PL.HandelBusinessLayer.Entities.Products;

namespace Sage.PL.Handel.Interfaces.HmfInterop
{
    /// <summary>
    /// Calculates document lines, VAT totals and payment deadlines for the native document engine.
    /// </summary>
    public interface IHmfDocumentCalculator
    {
        PositionRecalculationResult RecalculatePosition(PositionRecalculationRequest request);
        /// <summary>
        /// result is passed by ref, so an implementation may replace the object, not only fill it.
        /// </summary>
        void RecalculateSetWithoutPricePositions(ProductSetWithoutPrice productSet, PositionRecalculationRequest request, ref PositionRecalculationResult result);
        DocumentProductInfoDTO GetPositionProductInfo(int productId);
        /// <summary>
        /// Returns rows per rate or line plus document totals.
        /// </summary>
        VatCalculationResult CalculateVate(VatCalculationRequest request);
        DateTime CalculateSaleDocumentPaymentDeadline(DateTime? saleDate, DateTime? issueDate, int PaymentDelay);
    }
}
