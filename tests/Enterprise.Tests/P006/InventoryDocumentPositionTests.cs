using System;
using System.Collections.Generic;
using Sage.PL.Common.Application;
using Sage.PL.Handel.Interfaces.DTO.InventoryDocuments;
using Sage.PL.Handel.Interfaces.Services.Documents;
using Sage.PL.Handel.Interfaces.ViewModels.Documents;
using Sage.PL.HandelBusinessLayer.Entities;
using Sage.PL.HandelBusinessLayer.Enums;
using Sage.PL.InventoryDocuments.ApplicationLayer.ViewModels.Documents;
using Xunit;

namespace Enterprise.Tests.P006
{
    /// <summary>Line arithmetic and receipt settlement trimming of the inventory document line.</summary>
    public class InventoryDocumentPositionTests
    {
        /// <summary>The document a line is initialized with (the inventory document screen itself needs WPF).</summary>
        internal class Document : IDocumentBaseViewModel<IInventoryDocumentDTO>
        {
            public Document(DocumentTypeEnum type, bool issued = false)
            {
                DocumentType = new DocumentType { Type = type };
                IsIssued = issued;
            }

            public int? Id { get; set; }
            public Guid Guid { get; set; }
            public string DocumentNumber { get; set; }
            public DateTime? IssueDate { get; set; }
            public DocumentBaseTypeEnum DocumentBaseType { get; set; }
            public DocumentType DocumentType { get; set; }
            public bool IsIssued { get; set; }
            public bool IsReadOnly { get; set; }
            public bool IsGoingIssue { get; set; }
            public bool IsIORecUsed { get; set; }
            public bool RefreshPositionSettlements { get; set; }
            public IDocumentRelatedDataInfoService RelatedDataInfoService { get; set; }
            public WorkingContext WorkingContext { get; set; }
        }

        private static InventoryDocumentPositionViewModel Line(Document document, decimal quantity, decimal evidenceQuantity, decimal price)
        {
            var line = new InventoryDocumentPositionViewModel(new InventoryPositionDTO { Quantity = quantity, EvidenceQuantity = evidenceQuantity, Price = price, ValueNet = quantity * price });
            line.Initialize(document);
            return line;
        }

        [Theory]
        [InlineData(2, 24, 30, 3, 36, 90, 2.5)]          // factor 12: evidence follows, value net = price x quantity
        [InlineData(3, 0.9999, 10.005, 3.5, 1.1666, 35.02, 30.018002)] // factor 0.3333, rounding away from zero (35.0175)
        public void Quantity_SetsEvidenceQuantityValueAndEvidencePrice(decimal quantity, decimal evidence, decimal price, decimal newQuantity, decimal expectedEvidence, decimal expectedValue, decimal expectedEvidencePrice)
        {
            var line = Line(new Document(DocumentTypeEnum.RW), quantity, evidence, price);

            line.Quantity = newQuantity;

            Assert.Equal(expectedEvidence, line.EvidenceQuantity);
            Assert.Equal(expectedValue, line.ValueNet);
            Assert.Equal(expectedEvidencePrice, line.EvidencePrice);
        }
    }
}
