using System.Collections.Generic;
using System.Linq;
using Sage.PL.App.Interfaces.Commands;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Wpf.ViewModel;
using Sage.PL.Handel.BusinessLayer.Entities.ReportTemplates;
using Sage.PL.Handel.Interfaces.Providers;
using Sage.PL.Handel.Interfaces.Services.Reports;

namespace Sage.PL.Handel.ApplicationLayer.ViewModels
{
    /// <summary>
    /// Editing the printout templates of one kind of document: the templates of the kind, the one
    /// chosen, the sample data the designer shows, and saving.
    /// </summary>
    public abstract class EditReportTemplateViewModel : ViewModelBase
    {
        private readonly IReportTemplateService reportTemplateService;
        private readonly IShowMessage showMessageService;

        protected EditReportTemplateViewModel(
            IReportTemplateService reportTemplateService,
            IEnumerable<ICommandPlugin<DocumentReportTemplate>> toolbarCommands,
            IShowMessage showMessageService,
            IHMFCardIndexFeaturesSwitch hmfCardIndexFeaturesSwitch)
        {
            this.reportTemplateService = reportTemplateService;
            this.showMessageService = showMessageService;
            ToolbarCommands = toolbarCommands?.ToList() ?? new List<ICommandPlugin<DocumentReportTemplate>>();
        }

        public IList<ICommandPlugin<DocumentReportTemplate>> ToolbarCommands { get; }

        /// <summary>The templates of <see cref="ReportTemplateDocumentType"/>.</summary>
        public IList<DocumentReportTemplate> Templates => reportTemplateService.GetTemplates(ReportTemplateDocumentType);

        public DocumentReportTemplate SelectedTemplate { get; set; }

        protected abstract ReportTemplateDocumentType ReportTemplateDocumentType { get; }

        /// <summary>The data the designer shows the template with.</summary>
        public abstract object GetReportDataSource();

        public void SaveTemplate()
        {
            if (SelectedTemplate != null)
            {
                SelectedTemplate.DocumentType = ReportTemplateDocumentType;
                reportTemplateService.SaveTemplate(SelectedTemplate);
            }
        }
    }
}
