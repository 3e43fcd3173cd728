namespace Sage.PL.Handel.BusinessLayer.Entities.ReportTemplates
{
    /// <summary>A printout template of a kind of document.</summary>
    public class DocumentReportTemplate
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public ReportTemplateDocumentType DocumentType { get; set; }
        public bool IsDefault { get; set; }
        /// <summary>The template's layout as the report designer saves it.</summary>
        public byte[] Layout { get; set; }
    }
}
