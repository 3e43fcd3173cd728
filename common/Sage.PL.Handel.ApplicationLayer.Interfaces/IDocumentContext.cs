using System;

namespace Sage.PL.Handel.ApplicationLayer.Interfaces
{
    /// <summary>The document a line belongs to, as seen by the services working on lines.</summary>
    public interface IDocumentContext
    {
        int? DocumentId { get; }

        Guid DocumentGuid { get; }

        string DocumentNumber { get; }

        DateTime? DocumentIssueDate { get; }
    }
}
