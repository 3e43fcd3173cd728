using System.Collections.Generic;
using Sage.PL.HandelBusinessLayer.Enums;

namespace Sage.PL.HandelBusinessLayer.Entities
{
    /// <summary>
    /// A document type defined in the program: its code, character, base category and numbering series.
    /// </summary>
    public class DocumentType
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public bool Active { get; set; }
        public DocumentTypeEnum Type { get; set; }
        public DocumentBaseTypeEnum BaseType { get; set; }
        public IList<DocumentNumeration> DocumentNumerations { get; set; } = new List<DocumentNumeration>();

        /// <summary>Days from the operation date to the deadline of a new document.</summary>
        public int DeadlineDays { get; set; }
        public int AccountingSchemaId { get; set; }
    }
}
