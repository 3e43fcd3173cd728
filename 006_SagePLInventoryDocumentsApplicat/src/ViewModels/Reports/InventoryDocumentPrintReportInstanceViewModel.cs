/*
 * Prints an inventory document through a report template. The base print view model works with the
 * template service. This class fills the report by passing the base's DocumentId and
 * AdditionalData to the inventory data-source service.
 */
using Sage.PL.Handel.ApplicationLayer.ViewModels.Reports;
using Sage.PL.Handel.BusinessLayer.Entities.ReportTemplates;
using Sage.PL.Handel.Interfaces.Services.Reports;
using Sage.PL.InventoryDocuments.ApplicationLayer.Services.Reports;

namespace Sage.PL.InventoryDocuments.ApplicationLayer.ViewModels.Reports
{
    public class InventoryDocumentPrintReportInstanceViewModel : PrintReportInstanceViewModel
    {
        private readonly IInventoryDocumentDataSourceService reportDataSourceService;

        public InventoryDocumentPrintReportInstanceViewModel(
            IReportTemplateService reportTemplateService,
            IInventoryDocumentDataSourceService reportDataSourceService) : base(reportTemplateService)
        {
            this.reportDataSourceService = reportDataSourceService;
        }

        /// <summary>
        /// Reads DocumentId and AdditionalData from the base class at call time, so the service
        /// receives whatever they hold at that moment.
        /// </summary>
        public override object GetReportDataSourceWithData()
        {
            return reportDataSourceService.GetInventoryDocumentReportDataSource(DocumentId, AdditionalData);
        }

        protected override ReportTemplateDocumentType ReportTemplateDocumentType => ReportTemplateDocumentType.InventoryDocument;
        
        /// <summary>
        /// Returns true for any data source and template name, so this check rejects no template.
        /// </summary>
        public override bool IsValidTemplateChosen(object dataSource, string templateName) {
            return true;
        } 
    }
}
