namespace Sage.PL.HandelBusinessLayer.Entities
{
    /// <summary>A kind of document with the defaults a new document of the kind takes.</summary>
    public class DocumentKind
    {
        public int Id { get; set; }
        public int Tag { get; set; }
        public int? DepartmentId { get; set; }
        public string DocumentTypeShortcut { get; set; }
        public string NumerationShortcut { get; set; }
        public string AccountingPattern { get; set; }
        public int ReservationType { get; set; }
    }
}
