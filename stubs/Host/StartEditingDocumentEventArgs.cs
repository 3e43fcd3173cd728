// Stand-in for the line dimensioning module (analytic dimensions of document lines), which is
// not rebuilt: the event raised before a document's dimensions are edited; Cancel stops the edit.
using System.ComponentModel;

namespace Sage.PL.Dimensioning.UI
{
    public class StartEditingDocumentEventArgs : CancelEventArgs
    {
        public StartEditingDocumentEventArgs(int documentId)
        {
            DocumentId = documentId;
        }

        public int DocumentId { get; }
    }
}
