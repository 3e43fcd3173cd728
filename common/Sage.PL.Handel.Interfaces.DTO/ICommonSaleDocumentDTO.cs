namespace Sage.PL.Handel.Interfaces.DTO
{
    /// <summary>
    /// Sale-document data: department, currency, price type and totals.
    /// </summary>
    public interface ICommonSaleDocumentDTO
    {
        int? DepartmentId { get; set; }
        string Currency { get; set; }
        decimal? CurrencyRate { get; set; }
        int? SellingPriceTypeId { get; set; }
        bool? IsGross { get; set; }
        decimal ValueNet { get; set; }
        decimal ValueVat { get; set; }
    }
}
