using Sage.PL.HandelBusinessLayer.Entities;

namespace Sage.PL.Handel.Interfaces.Repositories
{
    /// <summary>The kinds of documents.</summary>
    public interface IDocumentsKindsRepository
    {
        /// <summary>The inventory document kind with the id; null when there is none.</summary>
        DocumentKind GetDocumentKindForInventoryDocument(int kindId);
    }
}
