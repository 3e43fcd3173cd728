using System;
using Sage.PL.Common.Application;
using Sage.PL.Handel.Interfaces.Services.Documents;
using Sage.PL.HandelBusinessLayer.Entities;
using Sage.PL.HandelBusinessLayer.Enums;

namespace Sage.PL.Handel.Interfaces.ViewModels.Documents
{
    /// <summary>What the parts of a document screen (lines, contractor, attachments) read of the document.</summary>
    public interface IDocumentBaseViewModel<T>
    {
        int? Id { get; }
        Guid Guid { get; }
        string DocumentNumber { get; }
        DateTime? IssueDate { get; }
        DocumentBaseTypeEnum DocumentBaseType { get; }
        DocumentType DocumentType { get; }
        bool IsIssued { get; }
        bool IsReadOnly { get; }
        /// <summary>True while the document is being issued (validated for issue).</summary>
        bool IsGoingIssue { get; }
        bool IsIORecUsed { get; }
        /// <summary>Set by a line whose settlements changed, so that they are read again.</summary>
        bool RefreshPositionSettlements { get; set; }
        IDocumentRelatedDataInfoService RelatedDataInfoService { get; }
        WorkingContext WorkingContext { get; }
    }
}
