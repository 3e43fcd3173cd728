/*
 * Drives the foreign-order line properties dialog against a fake stock service whose deliveries
 * each test fills. A line helper builds one box of 12 pieces. Load creates the dialog with the
 * fake, a message recorder and a positions view model without additional fields, then loads the
 * line. The tests trace how the 12 pieces land on deliveries, how saved quantities are spread
 * again and written back, and when validation refuses a line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Interfaces.Validation;
using Sage.PL.Forte.Handel.Sale.ViewModels.SaleDocuments.Details.ForeignOrders;
using Sage.PL.Handel.BusinessLayer.Enums;
using Sage.PL.Handel.Interfaces.DTO.AdditionalFields;
using Sage.PL.Handel.Interfaces.DTO.InventoryDocuments;
using Sage.PL.Handel.Interfaces.DTO.Orders;
using Sage.PL.Handel.Interfaces.Repositories;
using Sage.PL.Handel.Interfaces.Services.Orders;
using Sage.PL.HandelBusinessLayer.Enums;
using Xunit;

namespace Enterprise.Tests.P014
{
    /// <summary>The foreign-order line properties dialog: load (FIFO/LIFO), spreading in record units, validation, save.</summary>
    public class ForeignOrderPositionPropertiesTests
    {
        /// <summary>
        /// Fake stock service. Deliveries come from the list whatever the product and warehouse.
        /// Total stock and available quantities are both the sum of available quantities, and the
        /// per-warehouse state is zero.
        /// </summary>
        private class Stock : IForeignOrdersService
        {
            public List<WarehouseDeliveryDTO> Deliveries = new List<WarehouseDeliveryDTO>();

            public void GetInventoryState(int productId, int inventoryId, out decimal stockQuantity, out decimal availableQuantity) { stockQuantity = availableQuantity = 0; }
            public void GetTotalInventoryState(int productId, out decimal stockQuantity, out decimal availableQuantity) { stockQuantity = availableQuantity = Deliveries.Sum(d => d.AvailableQuantity); }
            public IList<WarehouseDeliveryDTO> LoadProductDeliveriesFromInventory(int productId, int inventoryId) => Deliveries;
        }

        /// <summary>
        /// The day sets the delivery's place in date order, which FIFO and LIFO follow; the name is
        /// D plus the id.
        /// </summary>
        private static WarehouseDeliveryDTO Delivery(int id, int day, decimal available)
            => new WarehouseDeliveryDTO { Id = id, Name = "D" + id, Date = new DateTime(2024, 1, day), AvailableQuantity = available };

        /// <summary>
        /// xUnit creates a new test class instance for each test, so each test starts with an empty
        /// delivery list and no shown messages.
        /// </summary>
        private readonly Stock stock = new Stock();
        private readonly Messages messages = new Messages();

        private static ForeignOrderDocumentPositionPropertiesDto Line(ProductSaleMethod method, params IForeignOrdersPositionSettlementDTO[] settlements)
        {
            // One box of 12 pieces: deliveries hold pieces.
            return new ForeignOrderDocumentPositionPropertiesDto
            {
                ProductId = 1,
                InventoryId = 1,
                Quantity = 1,
                EvidenceQuantity = 12,
                SettlementMethod = method,
                ReservationType = ReservationType.Settlement,
                VatRegister = 3,
                AccountingPattern = "ZO-1",
                OrderPositionSettlements = settlements.ToList()
            };
        }

        /// <summary>
        /// The constructor gets null; the services the dialog uses are set as properties before the
        /// line is loaded.
        /// </summary>
        private ForeignOrderDocumentPositionPropertiesMasterViewModel Load(ForeignOrderDocumentPositionPropertiesDto line)
        {
            var dialog = new ForeignOrderDocumentPositionPropertiesMasterViewModel(null)
            {
                PositionsViewModel = new ForeignOrderDocumentPositionPropertiesPositionsViewModel { AdditionalFieldsRepository = new NoFields() },
                ForeignDocumentsService = stock,
                ShowMessageService = messages
            };
            dialog.LoadViewModelDataFromDTO(line, true, true);
            return dialog;
        }

        [Theory]
        [InlineData(ProductSaleMethod.FIFO, new[] { 2, 1 }, new[] { 5.0, 7.0 })]
        [InlineData(ProductSaleMethod.LIFO, new[] { 1, 2 }, new[] { 10.0, 2.0 })]
        public void Load_SpreadsTheEvidenceQuantityInSaleMethodOrder(ProductSaleMethod method, int[] expectedOrder, double[] expectedQuantities)
        {
            // Delivery 2 is oldest with 5, delivery 3 is next with 0 and delivery 1 is newest with
            // 10. FIFO takes 5 from delivery 2 and the remaining 7 from delivery 1. LIFO takes 10
            // from delivery 1 and 2 from delivery 2. Delivery 3 has nothing available and gets no
            // row.
            stock.Deliveries.AddRange(new[] { Delivery(1, 3, 10), Delivery(2, 1, 5), Delivery(3, 2, 0) });

            var dialog = Load(Line(method));

            var rows = dialog.PositionsViewModel.PositionsDeliveries;
            Assert.Equal(expectedOrder, rows.Select(r => r.Delivery_Id));
            Assert.Equal(expectedQuantities.Select(q => (decimal)q), rows.Select(r => r.Quantity));
        }

        [Fact]
        public void Load_SavedQuantitiesAboveTheLineAreSpreadAgain()
        {
            stock.Deliveries.AddRange(new[] { Delivery(1, 1, 20), Delivery(2, 2, 20) });
            var first = new ForeignOrdersPositionSettlementDTO { Id = 5, Quantity = 10, OriginalQuantity = 10, InventoryDocumentNumber = "", WarehouseDelivery = Delivery(1, 1, 20) };
            var second = new ForeignOrdersPositionSettlementDTO { Id = 6, Quantity = 8, OriginalQuantity = 8, InventoryDocumentNumber = "", WarehouseDelivery = Delivery(2, 2, 20) };

            // The saved 10 and 8 make 18, above the line's 12 pieces, so FIFO spreads them again.
            // Delivery 1, with 20 available, takes all 12, and delivery 2 keeps its row with 0.
            var dialog = Load(Line(ProductSaleMethod.FIFO, first, second));

            Assert.Equal(new[] { 12m, 0m }, dialog.PositionsViewModel.PositionsDeliveries.Select(r => r.Quantity));
        }

        [Fact]
        public void ReservedAndAvailable_ShowsTheQuantityReservedInOtherWarehouses()
        {
            // A quantitative-reservation delivery is added, plus a settlement of 20 on delivery 3,
            // which the stock list does not hold. The 20 is expected in the second
            // reserved-and-available row.
            stock.Deliveries.Add(new WarehouseDeliveryDTO { Id = 9, Name = "R", IsQuantitativeReservation = true });
            var elsewhere = new ForeignOrdersPositionSettlementDTO { Id = 0, Quantity = 20, InventoryDocumentNumber = "", WarehouseDelivery = Delivery(3, 1, 0) };

            var dialog = Load(Line(ProductSaleMethod.FIFO, elsewhere));

            Assert.Equal(20m, dialog.PositionsViewModel.PositionsReservedAndAvailable[1].Quantity);
        }

        [Fact]
        public void Save_WritesTheLineAndItsDeliveryRows()
        {
            stock.Deliveries.AddRange(new[] { Delivery(1, 1, 20), Delivery(2, 2, 4) });
            // A saved row on delivery 2 with quantity 0 but original 3.
            var saved = new ForeignOrdersPositionSettlementDTO { Id = 5, Quantity = 0, OriginalQuantity = 3, InventoryDocumentNumber = "", WarehouseDelivery = Delivery(2, 2, 1) };
            var dialog = Load(Line(ProductSaleMethod.FIFO, saved));
            dialog.ReservationType = ReservationType.Quantitative;
            dialog.VatRegister = 7;
            var dto = Line(ProductSaleMethod.FIFO);

            // The dialog writes its edited VAT register and reservation type into the fresh line
            // and rebuilds the settlements. FIFO puts all 12 pieces on delivery 1, and delivery 2
            // is written with 0. The DTO is passed by ref, so it is read back only after the call.
            dialog.SaveViewModelDataToDTO(ref dto);

            Assert.Equal(7, dto.VatRegister);
            Assert.Equal(ReservationType.Quantitative, dto.ReservationType);
            Assert.Equal(new[] { 1, 2 }, dto.OrderPositionSettlements.Select(s => s.WarehouseDelivery.Id));
            Assert.Equal(new[] { 12m, 0m }, dto.OrderPositionSettlements.Select(s => s.Quantity));
        }

        [Theory]
        [InlineData(false, true)]
        [InlineData(true, false)]
        public void Validate_RefusesALineTiedToAReleaseDocument(bool notEditable, bool valid)
        {
            // A read-only line passes validation unless it is also marked not editable. In that
            // case it fails and one message is shown.
            var line = Line(ProductSaleMethod.FIFO);
            line.IsReadOnly = true;
            line.IsPositionNotEditable = notEditable;

            var dialog = Load(line);

            Assert.Equal(valid, dialog.Validate());
            Assert.Equal(valid ? 0 : 1, messages.Shown.Count);
        }
    }
}
