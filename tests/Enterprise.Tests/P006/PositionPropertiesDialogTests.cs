/*
 * Drives the line properties dialog of an inventory document through load, edit, validate and
 * save, with Stock serving as both the settlements service and the documents service. The
 * deliveries in Stock become the rows the dialog builds on load and also set the warehouse total,
 * while Reservable sets the reservation figure. Line() builds the line DTO the dialog loads.
 * Load() assigns the services before loading, because loading reads from them. The tests cover row
 * order and spreading under FIFO and LIFO, keeping a saved allocation, capping a row, validating a
 * locked line and the rows written back on save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Interfaces.Validation;
using Sage.PL.Handel.BusinessLayer.Enums;
using Sage.PL.Handel.Core.Interfaces.Services.Inventories;
using Sage.PL.Handel.Interfaces.DTO.AdditionalFields;
using Sage.PL.Handel.Interfaces.DTO.InventoryDocuments;
using Sage.PL.Handel.Interfaces.Repositories;
using Sage.PL.Handel.Interfaces.Services.InventoryDocuments;
using Sage.PL.HandelBusinessLayer.Enums;
using Sage.PL.InventoryDocuments.ApplicationLayer.ViewModels.Documents;
using Xunit;

namespace Enterprise.Tests.P006
{
    /// <summary>The inventory line properties dialog: load (FIFO/LIFO), spreading, validation, save.</summary>
    public class PositionPropertiesDialogTests
    {
        /// <summary>
        /// Only the state and delivery members return data; the rest throw NotSupportedException,
        /// so a test fails if the dialog reaches one of them.
        /// </summary>
        private class Stock : IInventorySettlementsService, IInventoryDocumentsService
        {
            public decimal Reservable;
            public List<WarehouseDeliveryDTO> Deliveries = new List<WarehouseDeliveryDTO>();

            public void GetInventoryState(int productId, int inventoryId, out decimal warehousePositionsQuantity, out decimal inventoryQuantityReservationQuantity)
            {
                // The warehouse figure is the sum of AvailableQuantity over Deliveries, so it
                // follows whatever a test adds there.
                warehousePositionsQuantity = Deliveries.Sum(d => d.AvailableQuantity);
                inventoryQuantityReservationQuantity = Reservable;
            }

            public IList<WarehouseDeliveryDTO> LoadProductDeliveriesFromInventory(int productId, int inventoryId) => Deliveries;
            public IInventoryDocumentDTO Load(int inventoryDocumentId) => throw new NotSupportedException();
            public bool Save(IInventoryDocumentDTO inventoryDocumentDTO) => throw new NotSupportedException();
            public object[] SaveJsonForRI(string json, DocumentBaseTypeEnum documentbasetypeenum) => throw new NotSupportedException();
            public bool SaveXMLToSQL(string xml, int? id, DocumentBaseTypeEnum documentbasetypeenum, IInventoryDocumentDTO inventoryDocumentDTO, DocumentTypeEnum documentType) => throw new NotSupportedException();
            public bool Issue(IInventoryDocumentDTO inventoryDocumentDTO) => throw new NotSupportedException();
            public IList<IInventoryPositionSettlementDTO> LoadPositionSettlements(int inventoryPositionId) => throw new NotSupportedException();
            public IList<IInventoryPositionSettlementDTO> LoadPositionReservationSettlements(int inventoryPositionId) => throw new NotSupportedException();
            public IList<IInventoryPositionSettlementDTO> LoadCartPositionReservations(Guid positionGuid) => throw new NotSupportedException();
            public void DeleteTemporaryProductReservationsForDocumentAsync(Guid documentGuid) => throw new NotSupportedException();
        }

        /// <summary>
        /// All deliveries fall in January and cost 2, so the day alone sets their age; each is
        /// named "D" followed by its id.
        /// </summary>
        private static WarehouseDeliveryDTO Delivery(int id, int day, decimal available, bool reservation = false)
            => new WarehouseDeliveryDTO { Id = id, Name = "D" + id, Date = new DateTime(2024, 1, day), AvailableQuantity = available, Price = 2, IsQuantitativeReservation = reservation };

        /// <summary>
        /// The settlement Id is ten times the delivery id, OriginalQuantity equals Quantity, and
        /// the available figure belongs to the settlement's own delivery copy, which may differ
        /// from what Stock reports.
        /// </summary>
        private static IInventoryPositionSettlementDTO Settled(int deliveryId, int day, decimal quantity, decimal available)
            => new InventoryPositionSettlementDTO { Id = deliveryId * 10, Quantity = quantity, OriginalQuantity = quantity, WarehouseDelivery = Delivery(deliveryId, day, available) };

        private readonly Stock stock = new Stock();
        private readonly Messages messages = new Messages();

        /// <summary>
        /// Quantity and EvidenceQuantity are set equal, and the operation date of 1 February falls
        /// after every delivery date.
        /// </summary>
        private InventoryDocumentPositionPropertiesDto Line(decimal evidenceQuantity, ProductSaleMethod method = ProductSaleMethod.FIFO, params IInventoryPositionSettlementDTO[] settlements)
        {
            return new InventoryDocumentPositionPropertiesDto
            {
                DocumentType = DocumentTypeEnum.RW,
                DocumentOperationDate = new DateTime(2024, 2, 1),
                ProductId = 1,
                InventoryId = 1,
                Quantity = evidenceQuantity,
                EvidenceQuantity = evidenceQuantity,
                EvidenceUnitOfMeasurement = "szt",
                SettlementMethod = method,
                ReservationType = ReservationType.Settlements,
                AccountingPattern = "RW-1",
                InventoryPositionSettlements = settlements.ToList()
            };
        }

        private InventoryDocumentPositionPropertiesMasterViewModel Load(InventoryDocumentPositionPropertiesDto line)
        {
            // The services are assigned before LoadViewModelDataFromDTO because loading reads
            // deliveries and stock from them.
            var dialog = new InventoryDocumentPositionPropertiesMasterViewModel(null, null)
            {
                PositionsViewModel = new InventoryDocumentPositionPropertiesPositionsViewModel { AdditionalFieldsRepository = new NoFields() },
                InventorySettlementsService = stock,
                InventoryDocumentsService = stock,
                ShowMessageService = messages
            };
            dialog.LoadViewModelDataFromDTO(line, true, true);
            return dialog;
        }

        [Theory]
        [InlineData(ProductSaleMethod.FIFO, new[] { 2, 3, 1 }, new[] { 4.0, 3.0, 3.0 })]
        [InlineData(ProductSaleMethod.LIFO, new[] { 1, 3, 2 }, new[] { 8.0, 2.0, 0.0 })]
        public void Load_OrdersDeliveriesAndSpreadsTheEvidenceQuantity(ProductSaleMethod method, int[] expectedOrder, double[] expectedQuantities)
        {
            // The days are 3, 1, 2, 1 and 1. Delivery 4 has nothing available and delivery 9 is a
            // quantitative reservation, so neither is expected among the rows.
            stock.Deliveries.AddRange(new[] { Delivery(1, 3, 8), Delivery(2, 1, 4), Delivery(3, 2, 3), Delivery(4, 1, 0), Delivery(9, 1, 0, reservation: true) });
            stock.Reservable = 5;

            // Under FIFO the oldest comes first: 2 (day 1), 3 (day 2), 1 (day 3), and 10 spreads
            // as 4, 3, then the remaining 3 of delivery 1's 8. Under LIFO the order is 1, 3, 2,
            // giving 8, then 2 of delivery 3's 3, then 0.
            var dialog = Load(Line(10, method));

            var rows = dialog.PositionsViewModel.Positions;
            Assert.Equal(expectedOrder, rows.Select(r => r.Delivery_Id));
            Assert.Equal(expectedQuantities.Select(q => (decimal)q), rows.Select(r => r.Quantity));
            // Reservation delivery 9 is held apart from the rows, and the reservation quantity is
            // the 5 that Stock reports as Reservable.
            Assert.Equal(9, dialog.QuantityReservationInTheWholeInventory.Delivery_Id);
            Assert.Equal(5, dialog.QuantityReservation.Quantity);
        }

        [Fact]
        public void Load_KeepsASavedAllocationThatCoversTheLine()
        {
            stock.Deliveries.AddRange(new[] { Delivery(1, 3, 8), Delivery(2, 1, 4) });

            // The saved 7 plus 3 equals the line's 10, so the allocation is kept instead of being
            // spread again.
            var dialog = Load(Line(10, ProductSaleMethod.FIFO, Settled(1, 3, 7, 1), Settled(2, 1, 3, 1)));

            // Rows still come in FIFO order, with delivery 2 (day 1) before delivery 1 (day 3).
            Assert.Equal(new[] { 2, 1 }, dialog.PositionsViewModel.Positions.Select(r => r.Delivery_Id));
            Assert.Equal(new[] { 3m, 7m }, dialog.PositionsViewModel.Positions.Select(r => r.Quantity));
            // The available quantities are 4 and 8 from Stock, not the 1 stored in each saved
            // settlement.
            Assert.Equal(new[] { 4m, 8m }, dialog.PositionsViewModel.Positions.Select(r => r.AvailableQuantity));
        }

        [Fact]
        public void RowQuantity_IsCappedByTheFreeStock()
        {
            stock.Deliveries.AddRange(new[] { Delivery(1, 1, 4), Delivery(2, 2, 8) });
            // The spread gives the first row all 4 of its delivery and the second row the
            // remaining 6.
            var dialog = Load(Line(10));
            var second = dialog.PositionsViewModel.Positions[1];

            second.Quantity = 9;   // above the delivery's 8
            // The row is expected to keep the 6 the spread gave it. A value of 8 is then accepted
            // as it stands, even though the two rows then hold 12 against the line's 10.
            Assert.Equal(6, second.Quantity);
            second.Quantity = 8;
            Assert.Equal(8, second.Quantity);
        }

        [Theory]
        [InlineData(10, true)]
        [InlineData(12, false)]
        public void Validate_SettledQuantityOfALineTiedToASaleDocument(decimal settled, bool valid)
        {
            // The single settlement holds the given quantity against the line's 10, so 10 matches
            // and 12 exceeds it.
            var line = Line(10, ProductSaleMethod.FIFO, Settled(1, 1, settled, 0));
            line.IsReadOnly = true;
            line.IsPositionNotEditable = true;

            var dialog = Load(line);

            Assert.Equal(valid, dialog.Validate());
            // A failed validation is expected to show exactly one message, and a passing one none.
            Assert.Equal(valid ? 0 : 1, messages.Shown.Count);
        }

        [Theory]
        [InlineData(ReservationType.Settlements, new[] { 1, 2 }, new[] { 3.0, 0.0 })]
        [InlineData(ReservationType.Quantitative, new[] { 2 }, new[] { 0.0 })]
        public void Save_WritesTheChosenModeAndTheRowsToClearOrKeep(ReservationType chosen, int[] expectedDeliveries, double[] expectedQuantities)
        {
            stock.Deliveries.AddRange(new[] { Delivery(1, 1, 8), Delivery(3, 3, 5) });
            // The saved settlement holds 0 of the line's 3. In settlements mode the 3 therefore go
            // to delivery 1, the oldest with stock, and delivery 3 stays at 0.
            var dialog = Load(Line(3, ProductSaleMethod.FIFO, Settled(2, 2, 0, 4)));
            dialog.PositionsViewModel.Positions.Single(r => r.Delivery_Id == 2).OriginalQuantity = 2;
            dialog.ReservationType = chosen;
            dialog.AccountingPattern = "RW-2";
            // A fresh line with no settlements, so every settlement checked after the call comes
            // from the dialog.
            var saved = Line(3);

            dialog.SaveViewModelDataToDTO(ref saved);

            Assert.Equal(chosen, saved.ReservationType);
            Assert.Equal("RW-2", saved.AccountingPattern);
            // Unused rows are left out (delivery 3, and delivery 1 once quantities are dropped for a
            // quantitative reservation); delivery 2 held 2 before and is sent to be cleared.
            Assert.Equal(expectedDeliveries, saved.InventoryPositionSettlements.Select(s => s.WarehouseDelivery.Id));
            Assert.Equal(expectedQuantities.Select(q => (decimal)q), saved.InventoryPositionSettlements.Select(s => s.Quantity));
        }
    }
}
