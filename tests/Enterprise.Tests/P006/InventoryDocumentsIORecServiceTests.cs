/*
 * Exercises the inventory document service against two in-memory fakes. Engine stands in for the
 * document engine and records every field and section the service writes. Store answers repository
 * lookups and logs each attachment, note, reservation and plugin call in the order it arrives.
 * Save is checked for the fields it writes, the ids it copies back and the order of its side
 * calls. Issue is checked for the lock string it passes to Confirm and for whether the after-issue
 * plugin runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sage.PL.Common.Application;
using Sage.PL.Handel.ApplicationLayer.ViewModels;
using Sage.PL.Handel.Core.Interfaces.Services.Documents;
using Sage.PL.Handel.Interfaces.DBO.Documents;
using Sage.PL.Handel.Interfaces.DTO;
using Sage.PL.Handel.Interfaces.DTO.Contractors;
using Sage.PL.Handel.Interfaces.DTO.DbLocks;
using Sage.PL.Handel.Interfaces.DTO.Documents;
using Sage.PL.Handel.Interfaces.DTO.InventoryDocuments;
using Sage.PL.Handel.Interfaces.HmfInterop;
using Sage.PL.Handel.Interfaces.Repositories.Inventories;
using Sage.PL.Handel.Interfaces.Services.InventoryDocuments;
using Sage.PL.Handel.Interfaces.Services.Reservations;
using Sage.PL.HandelBusinessLayer.Enums;
using Sage.PL.InventoryDocuments.ApplicationLayer.Services;
using Xunit;

namespace Enterprise.Tests.P006
{
    /// <summary>Saving and issuing an inventory document through the document engine.</summary>
    public class InventoryDocumentsIORecServiceTests
    {
        /// <summary>
        /// Implements both the factory and the generator, and CreateNew returns itself, so
        /// everything written through any generator the service creates lands in the one Written
        /// list.
        /// </summary>
        private class Engine : IHmfInventoryDocumentFactory, IHmfInventoryDocumentGenerator
        {
            /// <summary>
            /// Fields are logged as "name=value", a section start as "[name" and its end as "]",
            /// all in call order so the nesting can be read back.
            /// </summary>
            public List<string> Written = new List<string>();
            /// <summary>
            /// Holds the last lock string passed to Confirm, and stays null if Confirm is never
            /// called.
            /// </summary>
            public string Excludes;
            /// <summary>
            /// Confirm returns this value, and the issue theory sets it to 1 or 0 to drive the
            /// success and failure paths.
            /// </summary>
            public int ConfirmResult = 1;

            public IHmfInventoryDocumentGenerator CreateNew() => this;
            public int Confirm(int documentId, string excludedLocks) { Excludes = excludedLocks; return ConfirmResult; }
            public int PublishDocument(int documentId, List<int> storeDocumentIds) => 0;
            public int CanEditDocument(int documentId) => 1;
            public object GetField(string name) => null;
            public void SetField(string name, object value) => Written.Add(name + "=" + value);
            public void BeginSection(string name) => Written.Add("[" + name);
            public void EndSection() => Written.Add("]");
            /// <summary>
            /// Every created document gets id 42, the only id Store.Get recognises.
            /// </summary>
            public int Create() => 42;
            public void Edit() { }
            public void Dispose() { }
        }

        private class Store : IInventoryDocumentsRepository, IDocumentAttachmentsService, IDocumentNoticesService, IProductReservationService, IInventoryDocumentServicePlugin
        {
            /// <summary>
            /// Side calls in arrival order; the save test compares the whole list, so an extra or
            /// reordered call fails it.
            /// </summary>
            public List<string> Done = new List<string>();

            /// <summary>
            /// Only id 42 exists, with one stored position of Id 7 at ordinal 1; any other id gives
            /// null.
            /// </summary>
            public InventoryDocumentDBO Get(int id) => id == 42 ? new InventoryDocumentDBO { Id = 42, Positions = new List<InventoryPositionDBO> { new InventoryPositionDBO { Id = 7, OrdinalNumber = 1 } } } : null;
            public short GetInventoryDocumentStateById(int id) => 0;
            public int GetInventoryDocumentCancelledById(int id) => 0;
            public IList<InventoryPositionSettlementDBO> GetInventoryPositionSettlements(int inventoryPositionId) => null;
            public IList<DocumentReservationSettlementDBO> GetInventoryPositionReservationSettlements(int inventoryPositionId) => null;
            public IList<DocumentReservationSettlementDBO> GetCartPositionReservations(Guid positionGuid) => null;
            public IList<WarehouseDeliveryDBO> GetProductDeliveriesFromInventory(int productId, int inventoryId) => null;
            public IQueryable<DocumentHeader> GetQueryable(WorkingContext workingContext) => null;
            public IAppLock GetInventoryDocumentLock(WorkingContext workingContext, int documentId) => null;
            public void ReleaseInventoryDocumentLocks(WorkingContext workingContext, List<IAppLock> locks) { }
            public IEnumerable<DocumentAttachment> GetAttachmentsForDocument(int documentId, int tableId) => new DocumentAttachment[0];
            public void UpdateDocumentAttachments(List<DocumentAttachment> attachments) => Done.Add("attachments " + attachments.Count);
            public string GetNoteForDocument(int documentId, int tableId) => null;
            /// <summary>
            /// Records the document id and the table id, so the expected "note 42/33" shows the
            /// note is written after the engine has assigned 42.
            /// </summary>
            public void UpdateDocumentNote(int documentId, int tableId, string text) => Done.Add("note " + documentId + "/" + tableId + " " + text);
            public void DeleteTemporaryProductReservationsForDocument(Guid documentGuid) => Done.Add("cart cleared");
            public void DeleteTemporaryProductReservationsForDocumentAsync(Guid documentGuid) { }
            public void UpdateContractorAndIssueDateForPermanentReservationsForDocument(int tableId, int documentId, int? contractorId, DateTime? issueDate) { }
            public void UpdateContractorForProductReservationsForDocument(int tableId, int documentId, Guid documentGuid, int? contractorId) { }
            public void MergeProductReservationsForDocument(int tableId, int documentId) { }
            public void BeforeSave(IInventoryDocumentDTO inventoryDocumentDTO) => Done.Add("plugin before save");
            public void Save(IInventoryDocumentDTO inventoryDocumentDTO) => Done.Add("plugin save " + inventoryDocumentDTO.Id);
            public void BeforeIssue(int inventoryDocumentId) => Done.Add("plugin before issue");
            public void AfterIssue(int inventoryDocumentId) => Done.Add("plugin after issue");
        }

        /// <summary>
        /// A single lock whose type 16 and id 5 appear in the excludes string the issue test
        /// expects.
        /// </summary>
        private class Lock : IAppLock
        {
            public int ResourceId => 5;
            public int ResourceType => 16;
        }

        /// <summary>
        /// xUnit builds a new instance of the test class for each test, so these fakes and their
        /// logs start empty every time.
        /// </summary>
        private readonly Engine engine = new Engine();
        private readonly Store store = new Store();

        /// <summary>
        /// Store is passed in five roles, so all of those calls go to one log.
        /// </summary>
        private InventoryDocumentsIORecService Service() => new InventoryDocumentsIORecService(engine, new Messages(), store, store, store,
            new NoFields(), new IInventoryDocumentServicePlugin[] { store }, null, null, store);

        /// <summary>
        /// A released RW document with one line of 3 units taken from warehouse delivery 11; Id is
        /// left unset so Save has to fill it.
        /// </summary>
        private static InventoryDocumentDTO Release() => new InventoryDocumentDTO
        {
            BaseType = (short)DocumentTypeEnum.RW,
            IsIssued = true,
            DocumentTypeCode = "RW",
            InventoryCode = "MAG",
            NoticeText = "uwagi",
            ContractorAddressData = new ContractorAddressDataDTO { Name = "Odbiorca" },
            Positions = new List<IInventoryPositionDTO>
            {
                new InventoryPositionDTO
                {
                    OrdinalNumber = 1, ProductCode = "T1", Quantity = 3, Price = 2, UnitOfMeasurement = "szt", ReservationType = 2,
                    InventoryPositionSettlements = new List<IInventoryPositionSettlementDTO>
                    {
                        new InventoryPositionSettlementDTO { Quantity = 3, WarehouseDelivery = new WarehouseDeliveryDTO { Id = 11 } }
                    }
                }
            }
        };

        [Fact]
        public void Save_WritesTheReleaseForTheEngineAndStoresWhatBelongsToIt()
        {
            var document = Release();

            Assert.True(Service().Save(document));

            // 42 comes from Engine.Create, and 7 from the stored position that Store.Get(42)
            // returns with the same ordinal number 1.
            Assert.Equal(42, document.Id);
            Assert.Equal(7, document.Positions[0].Id);
            Assert.Contains("typDk=RW", engine.Written);
            Assert.Contains("dzial=MAG", engine.Written);
            // Skipping up to the position section keeps header fields out of the check. Joining
            // with spaces turns the nested delivery section into one string, "[Dostawa
            // id_dostawy=11 ilosc=3 ]", where the space before "]" comes from the join.
            var line = string.Join(" ", engine.Written.SkipWhile(w => w != "[Pozycja dokumentu"));
            Assert.Contains("[Dostawa id_dostawy=11 ilosc=3 ]", line);
            Assert.Contains("kod=T1", line);
            // The plugin's BeforeSave comes first and its Save last, and temporary reservations
            // are cleared before the attachments and the note are stored.
            Assert.Equal(new[] { "plugin before save", "cart cleared", "attachments 0", "note 42/33 uwagi", "plugin save 42" }, store.Done);
        }

        [Fact]
        public void Save_SendsTheChosenContractorsCodeToTheEngine()
        {
            var document = Release();
            var contractor = new DocumentContractorDataViewModel<IInventoryDocumentDTO>();
            // The fake answers the Id and Code getters with 501 and "K501", and CollectData then
            // copies the chosen contractor into the document before it is saved.
            contractor.SetContractor(new Fake<IDocumentContractorInfoDTO>().On("get_Id", a => 501).On("get_Code", a => "K501").Object, document.ContractorAddressData);
            contractor.CollectData(document);

            Assert.True(Service().Save(document));

            Assert.Contains("khkod=K501", engine.Written);
        }

        [Theory]
        [InlineData(1, true)]
        [InlineData(0, false)]
        public void Issue_ConfirmsWithoutTheDocumentsOwnLocks(int confirmed, bool issued)
        {
            // Set before Service() is built; Issue is expected to report true only when Confirm
            // returns 1.
            engine.ConfirmResult = confirmed;
            var document = Release();
            document.Id = 42;
            document.AppLocks = new List<IAppLock> { new Lock() };

            Assert.Equal(issued, Service().Issue(document));

            // The expected string lists the lock as 16 and 5 and the document itself as 33 and 42,
            // the same table id 33 the note is saved under.
            Assert.Equal("_16_5__33_42_", engine.Excludes);
            // The after-issue plugin call is expected only when Confirm succeeded.
            Assert.Equal(issued, store.Done.Contains("plugin after issue"));
        }
    }
}
