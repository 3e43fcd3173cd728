/*
 * Loads and stores printout templates in HM.ReportTemplates, keeping the layout as binary data.
 * GetTemplates returns the templates of one document type sorted by name. SaveTemplate updates a
 * template with a positive Id; otherwise it inserts the template and writes the generated Id back
 * into it.
 */
using System.Collections.Generic;
using Sage.PL.Handel.BusinessLayer.Entities.ReportTemplates;
using Sage.PL.Handel.Interfaces.Services.Reports;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>The stored printout templates (HM.ReportTemplates).</summary>
    public class ReportTemplateService : IReportTemplateService
    {
        public IList<DocumentReportTemplate> GetTemplates(ReportTemplateDocumentType documentType)
        {
            // Layout is read with "as byte[]", so a NULL column gives null.
            return InventorySql.Read("SELECT Id, Name, DocumentType, IsDefault, Layout FROM HM.ReportTemplates WHERE DocumentType = @type ORDER BY Name",
                r => new DocumentReportTemplate { Id = r.Get<int>("Id"), Name = r.Get<string>("Name"), DocumentType = (ReportTemplateDocumentType)r.Get<int>("DocumentType"), IsDefault = r.Get<bool>("IsDefault"), Layout = r["Layout"] as byte[] },
                "@type", (int)documentType);
        }

        public void SaveTemplate(DocumentReportTemplate template)
        {
            // An Id of 0 or less means the template is not stored yet.
            if (template.Id > 0)
            {
                // A null Layout is sent as DBNull, and an Id that matches no row updates nothing.
                InventorySql.Execute("UPDATE HM.ReportTemplates SET Name = @name, DocumentType = @type, IsDefault = @default, Layout = @layout WHERE Id = @id",
                    "@name", template.Name, "@type", (int)template.DocumentType, "@default", template.IsDefault, "@layout", (object)template.Layout ?? System.DBNull.Value, "@id", template.Id);
            }
            else
            {
                // OUTPUT INSERTED.Id returns the generated key from the same statement, so a later
                // save of this object takes the update branch.
                template.Id = System.Convert.ToInt32(InventorySql.Scalar("INSERT INTO HM.ReportTemplates (Name, DocumentType, IsDefault, Layout) OUTPUT INSERTED.Id VALUES (@name, @type, @default, @layout)",
                    "@name", template.Name, "@type", (int)template.DocumentType, "@default", template.IsDefault, "@layout", (object)template.Layout ?? System.DBNull.Value));
            }
        }
    }
}
