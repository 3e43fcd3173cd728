/*
 * Declares reading the stored printout templates filtered by one document type, and saving one
 * template at a time.
 */
using System.Collections.Generic;
using Sage.PL.Handel.BusinessLayer.Entities.ReportTemplates;

namespace Sage.PL.Handel.Interfaces.Services.Reports
{
    /// <summary>The stored printout templates.</summary>
    public interface IReportTemplateService
    {
        IList<DocumentReportTemplate> GetTemplates(ReportTemplateDocumentType documentType);

        void SaveTemplate(DocumentReportTemplate template);
    }
}
