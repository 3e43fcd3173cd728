using Prism.Events;

namespace Sage.PL.Handel.Interfaces.Events
{
    /// <summary>Published by the dimensioning views so the document windows know a document's lines are being dimensioned.</summary>
    public class DocumentDimensionEditingEvent : PubSubEvent<DocumentDimensionEditingData>
    {
    }
}
