/*
 * Supplies untyped report data, either with no arguments or for one document id plus extra data.
 */
namespace Sage.PL.InventoryDocuments.ApplicationLayer.Services.Reports
{
    public interface IInventoryDocumentDataSourceService
    {
        object GetInventoryDocumentReportDataSource();

        object GetInventoryDocumentReportDataSource(int documentId, object additionalReportData);
    }
}
