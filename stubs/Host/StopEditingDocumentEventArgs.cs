// Stand-in for the line dimensioning module, which is not rebuilt: the event raised after a
// document's dimensions were edited.
using System;

namespace Sage.PL.Dimensioning.UI
{
    public class StopEditingDocumentEventArgs : EventArgs
    {
        public StopEditingDocumentEventArgs(int documentId)
        {
            DocumentId = documentId;
        }

        public int DocumentId { get; }
    }
}
