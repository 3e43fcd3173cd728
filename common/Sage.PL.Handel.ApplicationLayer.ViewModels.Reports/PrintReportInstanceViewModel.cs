using System.Collections.Generic;
using Sage.PL.Common.Wpf.ViewModel;
using Sage.PL.Handel.BusinessLayer.Entities.ReportTemplates;
using Sage.PL.Handel.Interfaces.Services.Reports;

namespace Sage.PL.Handel.ApplicationLayer.ViewModels.Reports
{
    /// <summary>Printing one document with a template of its kind, filled with the document's data.</summary>
    public abstract class PrintReportInstanceViewModel : ViewModelBase
    {
        private readonly IReportTemplateService reportTemplateService;

        protected PrintReportInstanceViewModel(IReportTemplateService reportTemplateService)
        {
            this.reportTemplateService = reportTemplateService;
        }

        /// <summary>Id of the document to print.</summary>
        public int DocumentId { get; set; }

        /// <summary>What the document screen hands over beside the stored document.</summary>
        public object AdditionalData { get; set; }

        public IList<DocumentReportTemplate> Templates => reportTemplateService.GetTemplates(ReportTemplateDocumentType);

        protected abstract ReportTemplateDocumentType ReportTemplateDocumentType { get; }

        public abstract object GetReportDataSourceWithData();

        /// <summary>Whether the template may print the data.</summary>
        public virtual bool IsValidTemplateChosen(object dataSource, string templateName)
        {
            return dataSource != null && !string.IsNullOrEmpty(templateName);
        }
    }
}
