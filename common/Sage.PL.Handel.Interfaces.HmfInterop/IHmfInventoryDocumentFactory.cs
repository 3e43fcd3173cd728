using System.Collections.Generic;

namespace Sage.PL.Handel.Interfaces.HmfInterop
{
    /// <summary>The application's inventory document engine.</summary>
    public interface IHmfInventoryDocumentFactory
    {
        /// <summary>A new document generator, or null when the engine cannot give one.</summary>
        IHmfInventoryDocumentGenerator CreateNew();

        /// <summary>Issues (confirms) the document; non-zero on success.</summary>
        int Confirm(int documentId, string excludedLocks);

        int PublishDocument(int documentId, List<int> storeDocumentIds);

        /// <summary>0 when the document may not be edited.</summary>
        int CanEditDocument(int documentId);
    }
}
