namespace Sage.PL.Handel.BusinessLayer.Entities.ReportTemplates
{
    /// <summary>Kind of document a printout template is for.</summary>
    public enum ReportTemplateDocumentType
    {
        SaleDocument,
        Order,
        InventoryDocument,
        PriceList
    }
}
