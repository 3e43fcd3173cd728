/*
 * Specializes the shared report-template editor for inventory documents. The base view model does
 * the editing with the template service, toolbar command plugins, message service and feature
 * switch. This class adds only the document type and a data source taken from the inventory
 * data-source service.
 */
using Sage.PL.App.Interfaces.Commands;
using Sage.PL.Common.Interfaces;
using Sage.PL.Handel.ApplicationLayer.ViewModels;
using Sage.PL.Handel.BusinessLayer.Entities.ReportTemplates;
using Sage.PL.Handel.Interfaces.Providers;
using Sage.PL.Handel.Interfaces.Services.Reports;
using Sage.PL.InventoryDocuments.ApplicationLayer.Services.Reports;
using System;
using System.Collections.Generic;

namespace Sage.PL.InventoryDocuments.ApplicationLayer.ViewModels.Reports
{
    public class InventoryDocumentEditReportTemplateViewModel : EditReportTemplateViewModel
    {
        private readonly IInventoryDocumentDataSourceService reportDataSourceService;
        /// <summary>
        /// Every dependency except the data-source service goes straight to the base constructor;
        /// that one is kept here for GetReportDataSource.
        /// </summary>
        public InventoryDocumentEditReportTemplateViewModel(
           IReportTemplateService reportTemplateService,
           IEnumerable<ICommandPlugin<DocumentReportTemplate>> toolbarCommands,
           IShowMessage showMessageService,
           IInventoryDocumentDataSourceService reportDataSourceService,
           IHMFCardIndexFeaturesSwitch iHMFCardIndexFeaturesSwitch) :
           base(reportTemplateService, toolbarCommands, showMessageService, iHMFCardIndexFeaturesSwitch)
        {
            this.reportDataSourceService = reportDataSourceService;

        }
        /// <summary>
        /// Uses the parameterless overload, so unlike the print view model no document id or
        /// additional data is passed.
        /// </summary>
        public override Object GetReportDataSource()
        {
            return reportDataSourceService.GetInventoryDocumentReportDataSource();
        }

        /// <summary>
        /// Tells the base class which kind of templates this editor works on.
        /// </summary>
        protected override ReportTemplateDocumentType ReportTemplateDocumentType => ReportTemplateDocumentType.InventoryDocument;
    }
}
