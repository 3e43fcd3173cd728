/*
 * Reads inventory documents with their lines, the lines' settlements and reservations against
 * warehouse deliveries, and a product's open deliveries, all through the query and mapping helpers
 * of InventorySql. Get builds a document in two queries: the header first, then its lines only
 * when the header exists. The settlement and reservation readers join each row to its delivery and
 * build that delivery with InventorySql.Delivery, so they rely on the deliveries table being
 * aliased d and on the shared delivery column list. Document locks are taken and released through
 * DocumentLocks.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Sage.PL.Common.Application;
using Sage.PL.Handel.Interfaces.DBO.Documents;
using Sage.PL.Handel.Interfaces.DTO.DbLocks;
using Sage.PL.Handel.Interfaces.DTO.Documents;
using Sage.PL.Handel.Interfaces.Enums;
using Sage.PL.Handel.Interfaces.Repositories.Inventories;
using Sage.PL.HandelBusinessLayer.Entities;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>
    /// The inventory documents of the company database: HM.InventoryDocuments with their lines
    /// (HM.InventoryPositions), the lines' settlements on deliveries (HM.InventoryPositionSettlements),
    /// the reservations (HM.ProductReservations) and the deliveries (HM.WarehouseDeliveries).
    /// </summary>
    public class InventoryDocumentsRepository : IInventoryDocumentsRepository
    {
        public InventoryDocumentDBO Get(int id)
        {
            // Contractor code and note come from a LEFT JOIN, so a document without a contractor
            // still returns its row, and FirstOrDefault gives null when no document has this id.
            // Contractor is built only when ContractorId is not null, while ContractorAddress is
            // always built from the document's own address columns, even when they are all null.
            var document = InventorySql.Read(
                "SELECT d.*, c.kod AS ContractorCode, c.uwagi AS ContractorNote FROM HM.InventoryDocuments d LEFT JOIN HM.KH c ON c.id = d.ContractorId WHERE d.Id = @id",
                r => new InventoryDocumentDBO
                {
                    Id = r.Get<int>("Id"),
                    Guid = r.Get<Guid>("Guid"),
                    BaseType = r.Get<short>("BaseType"),
                    DocumentTypeShortcut = r.Get<string>("DocumentTypeShortcut"),
                    NumerationShortcut = r.Get<string>("NumerationShortcut"),
                    DocumentNumber = r.Get<string>("DocumentNumber"),
                    IsIssued = r.Get<bool>("IsIssued"),
                    Canceled = r.Get<int>("Canceled"),
                    HmImported = r.Get<bool>("HmImported"),
                    DocumentStatus = r.Get<short>("DocumentStatus"),
                    DocumentStatusDescription = r.Get<string>("DocumentStatusDescription"),
                    InventoryId = r.Get<int?>("InventoryId"),
                    CatalogId = r.Get<int?>("CatalogId"),
                    KindId = r.Get<int?>("KindId"),
                    Tag = r.Get<int>("Tag"),
                    Description = r.Get<string>("Description"),
                    IssueDate = r.Get<DateTime?>("IssueDate"),
                    OperationDate = r.Get<DateTime?>("OperationDate"),
                    Deadline = r.Get<DateTime?>("Deadline"),
                    RecipientName = r.Get<string>("RecipientName"),
                    Issuer = r.Get<string>("Issuer"),
                    AccountingPattern = r.Get<string>("AccountingPattern"),
                    ReservationType = r.Get<short>("ReservationType"),
                    ValueNet = r.Get<decimal>("ValueNet"),
                    ContractorId = r.Get<int?>("ContractorId"),
                    Contractor = r.Get<int?>("ContractorId") == null ? null : new Contractor { Id = r.Get<int>("ContractorId"), Code = r.Get<string>("ContractorCode"), Note = r.Get<string>("ContractorNote") },
                    ContractorAddress = new DocumentContractorAddressInfoDBO
                    {
                        ContractorName = r.Get<string>("ContractorName"),
                        AddressName = r.Get<string>("AddressName"),
                        Street = r.Get<string>("Street"),
                        HouseNumber = r.Get<string>("HouseNumber"),
                        FlatNumber = r.Get<string>("FlatNumber"),
                        PostalCode = r.Get<string>("PostalCode"),
                        City = r.Get<string>("City"),
                        CountryCode = r.Get<string>("CountryCode"),
                        Nip = r.Get<string>("Nip")
                    }
                },
                "@id", id).FirstOrDefault();
            // Lines are read only for an existing header, so an unknown id returns null without a
            // second query.
            if (document != null)
            {
                // Lines come back in OrdinalNumber order; Price is asked for as double while
                // quantities and values are decimal, and Get<T> converts each column to the type
                // requested.
                document.Positions = InventorySql.Read(
                    "SELECT * FROM HM.InventoryPositions WHERE DocumentId = @id ORDER BY OrdinalNumber",
                    r => new InventoryPositionDBO
                    {
                        Id = r.Get<int>("Id"),
                        Guid = r.Get<Guid>("Guid"),
                        OrdinalNumber = r.Get<short>("OrdinalNumber"),
                        ProductId = r.Get<int?>("ProductId"),
                        ProductShortcut = r.Get<string>("ProductShortcut"),
                        Description = r.Get<string>("Description"),
                        UnitOfMeasurement = r.Get<string>("UnitOfMeasurement"),
                        EvidenceUnitOfMeasurement = r.Get<string>("EvidenceUnitOfMeasurement"),
                        Quantity = r.Get<decimal>("Quantity"),
                        EvidenceQuantity = r.Get<decimal>("EvidenceQuantity"),
                        Price = r.Get<double>("Price"),
                        ValueNet = r.Get<decimal>("ValueNet"),
                        ReservationType = r.Get<short>("ReservationType"),
                        AccountingPattern = r.Get<string>("AccountingPattern"),
                        SettlementMethod = r.Get<short>("SettlementMethod")
                    },
                    "@id", id);
            }
            return document;
        }

        public short GetInventoryDocumentStateById(int id)
        {
            // The status is read as one value and narrowed to short; a null from Scalar gives 0.
            return Convert.ToInt16(InventorySql.Scalar("SELECT DocumentStatus FROM HM.InventoryDocuments WHERE Id = @id", "@id", id) ?? 0);
        }

        public int GetInventoryDocumentCancelledById(int id)
        {
            // Same pattern for the Canceled column, read as an int, 0 for a null result.
            return Convert.ToInt32(InventorySql.Scalar("SELECT Canceled FROM HM.InventoryDocuments WHERE Id = @id", "@id", id) ?? 0);
        }

        public IList<InventoryPositionSettlementDBO> GetInventoryPositionSettlements(int inventoryPositionId)
        {
            // The settlement keeps its own Id as Id while DeliveryColumns renames the delivery's
            // Id and Guid, so the two key columns do not collide when the mapper reads them by
            // name.
            return InventorySql.Read(
                "SELECT s.Id, s.PositionId, s.OperationDate, s.Quantity, s.Value, " + InventorySql.DeliveryColumns + " FROM HM.InventoryPositionSettlements s JOIN HM.WarehouseDeliveries d ON d.Id = s.DeliveryId WHERE s.PositionId = @id",
                r => new InventoryPositionSettlementDBO { Id = r.Get<int>("Id"), InventoryPositionId = r.Get<int?>("PositionId"), OperationDate = r.Get<DateTime>("OperationDate"), Quantity = r.Get<decimal>("Quantity"), Value = r.Get<decimal>("Value"), WarehouseDelivery = InventorySql.Delivery(r) },
                "@id", inventoryPositionId);
        }

        public IList<DocumentReservationSettlementDBO> GetInventoryPositionReservationSettlements(int inventoryPositionId)
        {
            // Selects reservation rows whose TableId is 33 and whose PositionId is the given line
            // id.
            return Reservations("s.TableId = 33 AND s.PositionId = @key", inventoryPositionId);
        }

        public IList<DocumentReservationSettlementDBO> GetCartPositionReservations(Guid positionGuid)
        {
            // Only rows flagged IsTemporary are returned, matched on PositionGuid instead of
            // PositionId.
            return Reservations("s.IsTemporary = 1 AND s.PositionGuid = @key", positionGuid);
        }

        private static IList<DocumentReservationSettlementDBO> Reservations(string condition, object key)
        {
            return InventorySql.Read(
                "SELECT s.Id, s.PositionId, s.ReservationDate, s.Quantity, s.Quantity * d.Price AS Value, " + InventorySql.DeliveryColumns + " FROM HM.ProductReservations s JOIN HM.WarehouseDeliveries d ON d.Id = s.DeliveryId WHERE " + condition,
                r => new DocumentReservationSettlementDBO { Id = r.Get<int>("Id"), PositionId = r.Get<int?>("PositionId"), OperationDate = r.Get<DateTime>("ReservationDate"), Quantity = r.Get<decimal>("Quantity"), Value = r.Get<decimal>("Value"), WarehouseDelivery = InventorySql.Delivery(r) },
                "@key", key);
        }

        public IQueryable<DocumentHeader> GetQueryable(WorkingContext workingContext)
        {
            // Returns the DocumentHeaders set of the TradeDbContext taken from the working
            // context, unfiltered and not yet executed.
            return workingContext.GetDbContext<TradeDbContext>().DocumentHeaders;
        }

        public IAppLock GetInventoryDocumentLock(WorkingContext workingContext, int documentId)
        {
            // The lock key is the numeric value of Tables.InventoryDocuments together with the
            // document id.
            return DocumentLocks.Get((int)Tables.InventoryDocuments, documentId);
        }

        public void ReleaseInventoryDocumentLocks(WorkingContext workingContext, List<IAppLock> locks)
        {
            // The whole list is handed to DocumentLocks.Release in one call.
            DocumentLocks.Release(locks);
        }

        public IList<WarehouseDeliveryDBO> GetProductDeliveriesFromInventory(int productId, int inventoryId)
        {
            // Only deliveries of this product in this warehouse that are not marked exhausted.
            // Delivery is passed directly as the row mapper because the query selects exactly
            // DeliveryColumns.
            return InventorySql.Read(
                "SELECT " + InventorySql.DeliveryColumns + " FROM HM.WarehouseDeliveries d WHERE d.ProductId = @product AND d.InventoryId = @inventory AND d.IsExhausted = 0",
                InventorySql.Delivery, "@product", productId, "@inventory", inventoryId);
        }
    }
}
