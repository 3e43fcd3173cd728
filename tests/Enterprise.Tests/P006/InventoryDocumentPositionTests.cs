/*
 * Line builds a receipt line whose net value is quantity × price rounded to two places. It ties
 * the line to a PW document and puts the given settlements into the line's private field by
 * reflection. Each test then sets one property and reads back the values derived from it. The
 * lines list is checked the same way for its total, its units repository when built by a Unity
 * container, and its no-lines error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sage.PL.Common.Application;
using Sage.PL.Handel.ApplicationLayer.ViewModels.Documents;
using Sage.PL.Handel.Interfaces.DTO.InventoryDocuments;
using Sage.PL.Handel.Interfaces.Services.Documents;
using Sage.PL.Handel.Interfaces.ViewModels.Documents;
using Sage.PL.HandelBusinessLayer.Entities;
using Sage.PL.HandelBusinessLayer.Enums;
using Sage.PL.InventoryDocuments.ApplicationLayer.ViewModels.Documents;
using Sage.PL.Common.Interfaces;
using Sage.PL.Handel.Core.Interfaces.Repositories.Products;
using Sage.PL.Handel.Interfaces.Repositories;
using Sage.PL.Handel.Interfaces.Services.Reservations;
using Unity;
using Xunit;

namespace Enterprise.Tests.P006
{
    /// <summary>
    /// Line arithmetic, receipt settlement trimming and the lines' total and no-lines rule. The
    /// inventory document screen itself holds WPF types, so the lines get a plain document here;
    /// lines and the lines list are tied to it the way Initialize does, without the screen's cast.
    /// </summary>
    public class InventoryDocumentPositionTests
    {
        /// <summary>
        /// Implements the document interface with plain properties only; the document type comes
        /// from the constructor.
        /// </summary>
        internal class Document : IDocumentBaseViewModel<IInventoryDocumentDTO>
        {
            public Document(DocumentTypeEnum type)
            {
                DocumentType = new DocumentType { Type = type };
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

        internal static void TieTo(object part, Document document)
        {
            // The property is looked up on the generic base part type, so the part must derive
            // from DocumentPartViewModel<IInventoryDocumentDTO>, or SetValue throws.
            typeof(DocumentPartViewModel<IInventoryDocumentDTO>).GetProperty("MasterViewModel").SetValue(part, document, null);
        }

        private static InventoryDocumentPositionViewModel Line(decimal quantity, decimal evidenceQuantity, decimal price, params decimal[] settlements)
        {
            // A receipt (PW): no reservations, and the line's settlements follow its quantity.
            var line = new InventoryDocumentPositionViewModel(new InventoryPositionDTO { Quantity = quantity, EvidenceQuantity = evidenceQuantity, Price = price, ValueNet = Math.Round(quantity * price, 2) });
            TieTo(line, new Document(DocumentTypeEnum.PW));
            IList<IInventoryPositionSettlementDTO> list = settlements
                .Select(q => (IInventoryPositionSettlementDTO)new InventoryPositionSettlementDTO { Quantity = q, WarehouseDelivery = new WarehouseDeliveryDTO() })
                .ToList();
            // The private field is found by name; if it is renamed, GetField returns null and this
            // line throws NullReferenceException. Each settlement has an empty delivery so that a
            // price change has somewhere to land.
            typeof(InventoryDocumentPositionViewModel).GetField("inventoryPositionSettlements", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(line, list);
            return line;
        }

        [Theory]
        [InlineData(2, 24, 30, 3, 36, 90, 2.5)]             // factor 12
        [InlineData(3, 0.9999, 10.005, 3.5, 1.1666, 35.02, 30.018002)] // factor 0.3333; 35.0175 rounds away from zero
        public void Quantity_SetsEvidenceQuantityAndValue(decimal quantity, decimal evidence, decimal price, decimal newQuantity, decimal expectedEvidence, decimal expectedValue, decimal expectedEvidencePrice)
        {
            // The evidence factor is evidence quantity ÷ quantity, 24 / 2 = 12 and 0.9999 / 3 =
            // 0.3333. The new evidence quantity is quantity × factor to four places, 3.5 × 0.3333
            // = 1.16655, which becomes 1.1666. The evidence price is price ÷ factor to six places,
            // 30 / 12 = 2.5 and 10.005 / 0.3333 = 30.018002.
            var line = Line(quantity, evidence, price);

            line.Quantity = newQuantity;

            Assert.Equal(expectedEvidence, line.EvidenceQuantity);
            Assert.Equal(expectedValue, line.ValueNet);
            Assert.Equal(expectedEvidencePrice, line.EvidencePrice);
        }

        [Fact]
        public void EvidenceQuantity_GoesThroughTheRoundedQuantity()
        {
            // The factor is 3, so an evidence quantity of 1 gives a quantity of 1 / 3, kept as
            // 0.3333. The evidence quantity is then rebuilt from that rounded quantity, 0.3333 × 3
            // = 0.9999, rather than left at 1.
            var line = Line(1, 3, 1);

            line.EvidenceQuantity = 1;

            Assert.Equal(0.3333m, line.Quantity);
            Assert.Equal(0.9999m, line.EvidenceQuantity);
        }

        [Fact]
        public void ZeroOrNegativeQuantity_IsIgnored()
        {
            var line = Line(2, 2, 5);

            // Both settings are rejected, leaving the quantity at 2 and the value at 2 × 5 = 10.
            line.Quantity = 0;
            line.Quantity = -1;

            Assert.Equal(2, line.Quantity);
            Assert.Equal(10, line.ValueNet);
        }

        [Theory]
        [InlineData(6, new[] { 5.0, 1.0 })]       // cut from the last settlement
        [InlineData(2, new[] { 2.0, 0.0 })]       // the last one emptied, then the one before
        [InlineData(10, new[] { 5.0, 5.0 })]      // an increase goes to the last non-empty one
        public void Quantity_TrimsReceiptSettlements(decimal newQuantity, double[] expected)
        {
            // Settlements of 5 and 3 make up the quantity 8. Going to 6 takes 2 off the last (3
            // becomes 1). Going to 2 empties the last and takes the other 3 from the first (5
            // becomes 2). Going to 10 adds 2 to the last non-empty one (3 becomes 5).
            var line = Line(8, 8, 2, 5, 3);

            line.Quantity = newQuantity;

            var settlements = line.InventoryPositionSettlements;
            Assert.Equal(expected.Select(e => (decimal)e), settlements.Select(s => s.Quantity));
            // The last settlement's value follows its quantity at the line's price of 2.
            Assert.Equal(settlements.Last().Quantity * 2, settlements.Last().Value);
        }

        [Fact]
        public void Settlements_AllEmpty_CannotTakeAnIncrease()
        {
            // Both settlements are empty, so none can take the increase; the call returns false
            // and every quantity stays at 0.
            var line = Line(1, 1, 2, 0, 0);

            Assert.False(line.AssignSettlementsQuantity(4));
            Assert.All(line.InventoryPositionSettlements, s => Assert.Equal(0, s.Quantity));
        }

        [Fact]
        public void Price_ReachesTheReceiptDeliveries()
        {
            // The factor is 24 / 2 = 12, with one settlement of 24 evidence units. The new price
            // 36 gives a value of 2 × 36 = 72, a delivery price of 36 / 12 = 3 per evidence unit
            // and a settlement value of 24 × 3 = 72.
            var line = Line(2, 24, 30, 24);

            line.Price = 36;

            Assert.Equal(72, line.ValueNet);
            Assert.Equal(3, line.InventoryPositionSettlements[0].WarehouseDelivery.Price);
            Assert.Equal(72, line.InventoryPositionSettlements[0].Value);
        }

        [Fact]
        public void Positions_ValueNetIsTheSumOfTheLinesAndFollowsThem()
        {
            var positions = new InventoryDocumentPositionsViewModel();
            var first = Line(1, 1, 10);
            var second = Line(2, 2, 2.5m);
            positions.Positions.Add(first);
            positions.Positions.Add(second);
            var raised = new List<string>();
            positions.PropertyChanged += (s, e) => raised.Add(e.PropertyName);

            // Only the first line's value changes, yet the list total moves from 10 + 5 = 15 to 12
            // + 5 = 17 and the list raises its own ValueNet change.
            first.ValueNet = 12;

            Assert.Equal(17, positions.ValueNet);
            Assert.Contains("ValueNet", raised);
        }

        private class Units : IUoMRepository
        {
            public List<UnitOfMeasure> GetAll() => new List<UnitOfMeasure> { new UnitOfMeasure { Shortcut = "szt", IsActive = true } };
        }

        [Fact]
        public void Positions_GetTheUnitsRepositoryFromTheContainer()
        {
            // The lines take it from the list; with no product they offer its active units.
            var container = new UnityContainer();
            container.RegisterInstance<IUoMRepository>(new Units());
            // The other dependencies are registered as factories returning null, so Unity can
            // build the list without real implementations of those interfaces.
            container.RegisterFactory<IShowMessage>(c => null);
            container.RegisterFactory<IAdditionalFieldsRepository>(c => null);
            container.RegisterFactory<IDocumentReservationManager>(c => null);

            var positions = container.Resolve<InventoryDocumentPositionsViewModel>();

            Assert.NotNull(positions.UoMRepository);
        }

        [Theory]
        [InlineData(false, false, 0)]  // a draft may have no lines
        [InlineData(true, false, 1)]   // issued
        [InlineData(false, true, 1)]   // being issued
        public void Positions_NoLinesRule(bool issued, bool goingIssue, int expectedErrors)
        {
            var positions = new InventoryDocumentPositionsViewModel();
            // An RW document with no lines, where only the issued and going-issue flags vary
            // between rows.
            TieTo(positions, new Document(DocumentTypeEnum.RW) { IsIssued = issued, IsGoingIssue = goingIssue });

            positions.ValidateProperty("Positions");

            var errors = positions.GetErrors("Positions");
            Assert.Equal(expectedErrors, errors.Count);
            Assert.All(errors, e => Assert.Equal(Sage.PL.Common.Wpf.Validation.ErrorInformation.ErrorSeverity.MustFix, e.Severity));
        }
    }
}
