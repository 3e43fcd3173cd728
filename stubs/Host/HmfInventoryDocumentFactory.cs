// Stand-in for the native application's inventory document engine: documents are created, issued
// and published only by the native application, so no generator is given (the save reports that
// the document could not be created), nothing is issued or published (0), and no native lock
// stands against editing (1).
using System.Collections.Generic;
using Sage.PL.Handel.Interfaces.HmfInterop;

public class HmfInventoryDocumentFactory : IHmfInventoryDocumentFactory
{
    public IHmfInventoryDocumentGenerator CreateNew()
    {
        return null;
    }

    public int Confirm(int documentId, string excludedLocks)
    {
        return 0;
    }

    public int PublishDocument(int documentId, List<int> storeDocumentIds)
    {
        return 0;
    }

    public int CanEditDocument(int documentId)
    {
        return 1;
    }
}
