using Sage.PL.HandelBusinessLayer.Enums;

namespace Sage.PL.Handel.Interfaces.Events
{
    /// <summary>What the dimensioning view publishes: the stage, the document, its base type and whether it is opened with a lock.</summary>
    public class DocumentDimensionEditingData
    {
        public DocumentDimensionEditingData(DocumentDimensionChangeState state, int documentId, DocumentBaseTypeEnum documentBaseType, bool openWithLock)
        {
            State = state;
            DocumentId = documentId;
            DocumentBaseType = documentBaseType;
            OpenWithLock = openWithLock;
        }

        public DocumentDimensionChangeState State { get; }

        public int DocumentId { get; }

        public DocumentBaseTypeEnum DocumentBaseType { get; }

        public bool OpenWithLock { get; }
    }
}
