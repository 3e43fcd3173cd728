/*
 * Reads one document kind and its defaults by id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sage.PL.Handel.Interfaces.Repositories;
using Sage.PL.HandelBusinessLayer.Entities;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>The kinds of documents with their defaults (HM.DocumentKinds).</summary>
    public class DocumentsKindsRepository : IDocumentsKindsRepository
    {
        public DocumentKind GetDocumentKindForInventoryDocument(int kindId)
        {
            // FirstOrDefault gives null for an unknown id. DepartmentId is read as nullable, so a
            // kind without a department keeps null; the other columns are read as non-nullable.
            return InventorySql.Read("SELECT Id, Tag, DepartmentId, DocumentTypeShortcut, NumerationShortcut, AccountingPattern, ReservationType FROM HM.DocumentKinds WHERE Id = @id",
                r => new DocumentKind
                {
                    Id = r.Get<int>("Id"),
                    Tag = r.Get<int>("Tag"),
                    DepartmentId = r.Get<int?>("DepartmentId"),
                    DocumentTypeShortcut = r.Get<string>("DocumentTypeShortcut"),
                    NumerationShortcut = r.Get<string>("NumerationShortcut"),
                    AccountingPattern = r.Get<string>("AccountingPattern"),
                    ReservationType = r.Get<int>("ReservationType")
                }, "@id", kindId).FirstOrDefault();
        }
    }
}
