namespace Sage.PL.HandelBusinessLayer.Entities
{
    /// <summary>A stored description offered for documents of one document type.</summary>
    public class DocumentsTypesDescriptions
    {
        public int Id { get; set; }

        public int IdDocumentType { get; set; }

        public string Description { get; set; }
    }
}
