/*
 * Declares the read-only product data a document position shows, including its units of measure,
 * settlement method and last purchase price. Its one method converts any listed unit into record
 * units.
 */
namespace Sage.PL.Handel.Interfaces.DTO.Products
{
    /// <summary>
    /// Product data a document position shows.
    /// </summary>
    public interface IDocumentProductInfoDTO
    {

        int Id { get; }
        string Shortcut { get; }
        string Name { get; }
        Sage.PL.HandelBusinessLayer.Enums.ProductType ProductType { get; }
        /// <summary>
        /// DocumentProductInfoDTO says ProductType reports a margin service as an article, while
        /// this property holds the real kind.
        /// </summary>
        Sage.PL.HandelBusinessLayer.Enums.ProductType ProductTypeExt { get; }
        string DefaultUnitOfMeasurement { get; }
        string RecordUnitOfMeasurement { get; }
        System.Collections.Generic.List<string> UnitsOfMeasurement { get; }
        Sage.PL.Handel.BusinessLayer.Enums.ProductSaleMethod SettlementMethod { get; }
        decimal LastPurchasePrice { get; }

        /// <summary>Record units in one <paramref name="unitOfMeasurement"/>.</summary>
        decimal GetUoMConversionFactor(string unitOfMeasurement);
    }
}
