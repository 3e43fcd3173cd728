/*
 * Builds, saves, issues and loads inventory documents through injected repositories, services,
 * plugins and a document-generator factory. Save runs plugin BeforeSave hooks and fills an
 * IHmfInventoryDocumentGenerator with header fields, a contractor section, position sections and
 * delivery sections. It then creates or edits the document and, using the returned id, writes
 * additional fields, position ids, settlement fields, attachments, the note and plugin Save hooks,
 * in that order. SaveXMLToSQL is a second save path that takes an XML string and repeats the
 * attachment, note and plugin steps, adding reservation updates. Issue wraps the factory's Confirm
 * call in plugin hooks, and the Load methods map repository records into DTOs with their dynamic
 * field values.
 */
using AutoMapper;
using Sage.PL.Common.Interfaces;
using Sage.PL.HandelBusinessLayer.Enums;
using Sage.PL.Handel.Core.Interfaces.Repositories.Contractors;
using Sage.PL.Handel.Core.Interfaces.Services.Documents;
using Sage.PL.Handel.Interfaces.Consts;
using Sage.PL.Handel.Interfaces.DBO.Documents;
using Sage.PL.Handel.Interfaces.DTO;
using Sage.PL.Handel.Interfaces.DTO.AdditionalFields;
using Sage.PL.Handel.Interfaces.DTO.Attachments;
using Sage.PL.Handel.Interfaces.DTO.Contractors;
using Sage.PL.Handel.Interfaces.DTO.InventoryDocuments;
using Sage.PL.Handel.Interfaces.DTO.Notices;
using Sage.PL.Handel.Interfaces.HmfInterop;
using Sage.PL.Handel.Interfaces.Repositories;
using Sage.PL.Handel.Interfaces.Repositories.Inventories;
using Sage.PL.Handel.Interfaces.Services.InventoryDocuments;
using Sage.PL.Handel.Interfaces.Services.Reservations;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;

namespace Sage.PL.InventoryDocuments.ApplicationLayer.Services
{
	/// <summary>
	/// Keeps no state of its own beyond the injected collaborators, so every call reads from and
	/// writes to the repositories directly.
	/// </summary>
	public class InventoryDocumentsIORecService : IInventoryDocumentsService
	{
		#region Pola prywatne
		private IInventoryDocumentsRepository inventoryDocumentsRepository;
		private IDocumentAttachmentsService attachmentsService;
		private IDocumentNoticesService noticesService;
		private IAdditionalFieldsRepository additionalFieldsRepository;
		/// <summary>
		/// Each hook method below enumerates this sequence again, calling the plugins in its
		/// enumeration order.
		/// </summary>
		private IEnumerable<IInventoryDocumentServicePlugin> plugins;
		private ICountryRepository countryRepository;
		private IDocumentToXMLToSQLRepository documentToXMLToSQLRepository;
        private IProductReservationService productReservationService;
        /// <summary>
        /// Creates the generator that Save fills field by field, and performs the Confirm call that
        /// Issue relies on.
        /// </summary>
        private Handel.Interfaces.HmfInterop.IHmfInventoryDocumentFactory dtoFactory;
        /// <summary>
        /// Exceptions caught in the save paths are shown as warnings through this service instead
        /// of being rethrown to the caller.
        /// </summary>
        private readonly Common.Interfaces.IShowMessage showMessageService;
		#endregion

		#region Konstruktor
		public InventoryDocumentsIORecService(Handel.Interfaces.HmfInterop.IHmfInventoryDocumentFactory dtoFactory,
            IShowMessage showMessageService,
			IInventoryDocumentsRepository inventoryDocumentsRepository,
			IDocumentAttachmentsService attachmentsService,
			IDocumentNoticesService noticesService,
			IAdditionalFieldsRepository additionalFieldsRepository,
            IEnumerable<IInventoryDocumentServicePlugin> plugins,
            IDocumentToXMLToSQLRepository documentToXMLToSQLRepository,
			ICountryRepository countryRepository,
			IProductReservationService productReservationService)
		{
            this.dtoFactory = dtoFactory;
            this.showMessageService = showMessageService;
			this.inventoryDocumentsRepository = inventoryDocumentsRepository;
			this.attachmentsService = attachmentsService;
			this.noticesService = noticesService;
			this.additionalFieldsRepository = additionalFieldsRepository;
            this.plugins = plugins;
            this.documentToXMLToSQLRepository = documentToXMLToSQLRepository;
			this.countryRepository = countryRepository;
            this.productReservationService = productReservationService;
		}
		#endregion

        #region Metody publiczne
        /// <summary>
        /// Writes each position's DynamicFields under the positions classification, keyed by
        /// position id. Position ids must already be set, which is why Save copies them in from the
        /// saved record before calling this.
        /// </summary>
        public void SaveInventoryPositionsClasificationDimensionsValues(IInventoryDocumentDTO document)
        {
            foreach (IInventoryPositionDTO position in document.Positions)
            {
                var dynamicFields = position.DynamicFields;
                // Throwing here stops the loop partway, so positions earlier in the list already
                // have their values saved when a later one has no id.
                if (position.Id == null)
                    throw new ArgumentException($"Pozycja nr {position.OrdinalNumber.ToString()} w dokumencie zawiera błędy.");
                additionalFieldsRepository.SaveDoucmentFieldsValues(Clasifications.InventoryDocumentsPositionsAdditonalFieldsClasificationGuid, (int)position.Id, dynamicFields);
            }
        }
		#endregion

		#region Metody publiczne

        /// <summary>
        /// Returns true only when the generator produced a nonzero id and every post-save step
        /// completed. Otherwise it shows a failure message and returns false.
        /// </summary>
        public bool Save(IInventoryDocumentDTO inventoryDocumentDTO)
        {
            //plugins BeforeSave
            BeforeSavePlugins(inventoryDocumentDTO);

            // SaveIoRec returns 0 when the generator could not be created or building the document
            // threw, so a zero id skips all of the post-save steps below.
            int id = SaveIoRec(inventoryDocumentDTO);

            try
            {
                if (id != 0)
                {
                    // Document-level additional fields are written first, against the id that was
                    // just created or edited.
                    additionalFieldsRepository.SaveDoucmentFieldsValues(Clasifications.InventoryDocumentsAdditonalFieldsClasificationGuid,
                                                                        id,
                                                                        inventoryDocumentDTO.AdditionalFieldsValues);
                    // The document is reloaded so the DTO positions can take the database ids,
                    // matched by ordinal number. The per-position field save needs those ids and
                    // would otherwise throw for new positions.
                    var savedDoc = inventoryDocumentsRepository.Get(id);
                    var savedInventoryDocumentDbo = savedDoc?.Positions;
                    if (savedInventoryDocumentDbo != null)
                    {
                        UpdateOrderPositionsIds(savedInventoryDocumentDbo, inventoryDocumentDTO.Positions);
                        SaveInventoryPositionsClasificationDimensionsValues(inventoryDocumentDTO);

                    }
                    // Only RW-based documents carry warehouse-delivery dynamic fields on their
                    // settlements, so the delivery field save runs only for that base type.
                    if (inventoryDocumentDTO.BaseType == (int)DocumentBaseTypeEnum.ibtIO_RW)
                        SaveWarehouseDeliveryClasificationDimensionsValues(inventoryDocumentDTO);

                    // Attachments are rebuilt with DocumentId set to the saved id and TableId 33.
                    // The same 33 is passed as the table argument to the notes service below.
                    attachmentsService.UpdateDocumentAttachments(inventoryDocumentDTO.Attachments.Select(x => new DocumentAttachment
                    {
                        AddTime = x.AddTime,
                        Description = x.Description,
                        DocumentId = id,
                        File = x.File,
                        FileName = x.FileName,
                        Id = x.Id,
                        PictureThumbnail = x.PictureThumbnail,
                        State = x.State,
                        TableId = 33,
                        TemporaryFilePath = x.TemporaryFilePath,
                        UserId = x.UserId,
                        UserInfo = x.UserInfo
                    }).ToList());

                    // The id is assigned before the note and plugin steps so that they see the
                    // saved id. For a new document this replaces the incoming 0.
                    inventoryDocumentDTO.Id = id;

                    noticesService.UpdateDocumentNote(inventoryDocumentDTO.Id, 33, inventoryDocumentDTO.NoticeText);

                    // Plugins run last, so they see a document whose fields, attachments and note
                    // are already stored.
                    SavePlugins(inventoryDocumentDTO);
                    return true;
                }
            }
            catch(Exception ex)
            {
                // An exception in any post-save step ends up here and then falls through to the
                // failure message and the false result.
                showMessageService.ShowWarning(ex.Message, null);
            }
            // Reached when id is 0 or a post-save step threw. Load runs only if a document id
            // exists.
            if (id != 0)
                Load(id);
            showMessageService.ShowMessage("Utworzenie dokumentu nie powiodło się...", null);
            return false;
        }

        /// <summary>
        /// Pure pass-through: the repository's object array is returned as it is.
        /// </summary>
        public object[] SaveJsonForRI(string json, DocumentBaseTypeEnum documentbasetypeenum)
        {
            return documentToXMLToSQLRepository.SaveJsonForRI(json, documentbasetypeenum);
        }

        /// <summary>
        /// Saves from an XML string instead of the generator. It returns false only when a
        /// post-save step throws, and returns true even when the repository gives back a zero id.
        /// </summary>
        public bool SaveXMLToSQL(string xml, int? id, DocumentBaseTypeEnum documentbasetypeenum, IInventoryDocumentDTO inventoryDocumentDTO, DocumentTypeEnum documentType)
        {
            bool needCommit = true;
            // For dtIO_REC the repository is told not to commit, and the reservation updates
            // further down are skipped for the same type.
            if (documentType == DocumentTypeEnum.dtIO_REC)
                needCommit = false;
            // A result of 0 means no document id came back. In that case the attachment, note,
            // reservation and plugin steps are all skipped.
            int docid = documentToXMLToSQLRepository.SaveDocumentFromXML(xml, id, documentbasetypeenum, needCommit);
            try
            {
                if (docid != 0)
                {
                    attachmentsService.UpdateDocumentAttachments(inventoryDocumentDTO.Attachments.Select(x => new DocumentAttachment
                    {
                        AddTime = x.AddTime,
                        Description = x.Description,
                        DocumentId = docid,
                        File = x.File,
                        FileName = x.FileName,
                        Id = x.Id,
                        PictureThumbnail = x.PictureThumbnail,
                        State = x.State,
                        TableId = 33,
                        TemporaryFilePath = x.TemporaryFilePath,
                        UserId = x.UserId,
                        UserInfo = x.UserInfo
                    }).ToList());

                    inventoryDocumentDTO.Id = docid;

                    noticesService.UpdateDocumentNote(inventoryDocumentDTO.Id, 33, inventoryDocumentDTO.NoticeText);
                    // Reservation maintenance runs only for types other than dtIO_REC.
                    if(documentType != DocumentTypeEnum.dtIO_REC)
                    {
                        // A supplied id means an existing document is being edited. Only then are
                        // the contractor and issue date of permanent reservations brought up to
                        // date.
                        if (id.HasValue)
                        {
                            productReservationService.UpdateContractorAndIssueDateForPermanentReservationsForDocument(33, inventoryDocumentDTO.Id, inventoryDocumentDTO.ContractorId, inventoryDocumentDTO.IssueDate);
                        }
                        // Reservations are first moved to the document's contractor using both the
                        // id and the Guid, and only then merged for the document.
                        productReservationService.UpdateContractorForProductReservationsForDocument(33, inventoryDocumentDTO.Id, inventoryDocumentDTO.Guid, inventoryDocumentDTO.ContractorId);
                        productReservationService.MergeProductReservationsForDocument(33, inventoryDocumentDTO.Id);
                    }
                    SavePlugins(inventoryDocumentDTO);
                    
                }
                // Leaves the DTO with Id 0 so the caller can tell that no document id was
                // produced, even though the method still returns true.
                if (docid == 0)
                    inventoryDocumentDTO.Id = 0;
                return true;
            }
            catch (Exception ex)
            {
                showMessageService.ShowWarning(ex.Message, null);
            }
            return false;
        }
        /// <summary>
        /// For each position with settlements, looks only at the first settlement's delivery. If
        /// that delivery has dynamic fields, it assigns ids to the new settlements and then saves
        /// the fields of every settlement's delivery under the warehouse-delivery classification.
        /// </summary>
        private void SaveWarehouseDeliveryClasificationDimensionsValues(IInventoryDocumentDTO inventoryDocumentDTO)
        {
            foreach (var item in inventoryDocumentDTO.Positions)
            {
                if (item.InventoryPositionSettlements?.Count > 0)
                {
                    if (item.InventoryPositionSettlements[0].WarehouseDelivery.DynamicFields?.Count > 0)
                    {
                        UpdateSettlementsIds(item);

                        foreach (var itemSettle in item.InventoryPositionSettlements)
                        {
                            var dynamicFields = itemSettle.WarehouseDelivery.DynamicFields;
                            additionalFieldsRepository.SaveDoucmentFieldsValues(Clasifications.WarehouseDeliveryAdditonalFieldsClasificationGuid, itemSettle.WarehouseDelivery.Id, dynamicFields);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Gives settlements with Id 0 the ids of their saved counterparts, matching on quantity
        /// and delivery name. A saved settlement is skipped when its id is already present in the
        /// position's list. Example: two new settlements of quantity 5 from the same delivery. The
        /// first takes the first saved match; its id is then in the list, so the second takes the
        /// next saved match.
        /// </summary>
        private void UpdateSettlementsIds(IInventoryPositionDTO position)
        {
            var newSettlements = position.InventoryPositionSettlements.Where(x => x.Id == 0).ToList();
            if (newSettlements.Count == 0)
                return;

            // Reads back the saved settlements of this position. The position id must already have
            // been copied in from the saved document.
            var savedSettlements = LoadPositionSettlements((int)position.Id);

            foreach (var newSettlement in newSettlements)
            {
                // The cast expects the settlements collection to be a List. The Exists check is
                // what stops two new settlements from claiming the same saved row.
                var savedSettlement = savedSettlements.Where(x => x.Quantity == newSettlement.Quantity && x.WarehouseDelivery.Name == newSettlement.WarehouseDelivery.Name).ToList()
                    .FirstOrDefault(x => !((List<IInventoryPositionSettlementDTO>)position.InventoryPositionSettlements).Exists(e => e.Id == x.Id));

                newSettlement.Id = savedSettlement.Id;
                newSettlement.WarehouseDelivery.Id = savedSettlement.WarehouseDelivery.Id;
            }

        }
        /// <summary>
        /// Runs every plugin's BeforeSave on the DTO before the document is built, so a plugin can
        /// still change what gets written.
        /// </summary>
        public void BeforeSavePlugins(IInventoryDocumentDTO inventoryDocumentDTO)
        {

            foreach (IInventoryDocumentServicePlugin plugin in plugins)
            {                
                plugin.BeforeSave(inventoryDocumentDTO);
            }
        }
        /// <summary>
        /// Runs after the document and its attachments and note are stored; both save paths call it
        /// with the DTO's Id already set.
        /// </summary>
        public void SavePlugins(IInventoryDocumentDTO inventoryDocumentDTO)
        {
            foreach (IInventoryDocumentServicePlugin plugin in plugins)
            {
                plugin.Save(inventoryDocumentDTO);
            }
        }
        /// <summary>
        /// Issue calls this before Confirm whether or not the confirmation later succeeds.
        /// </summary>
        public void BeforeIssue(int inventoryDocumentId)
        {
            foreach (IInventoryDocumentServicePlugin plugin in plugins)
                plugin.BeforeIssue(inventoryDocumentId);
        }

        /// <summary>
        /// Issue calls this only when Confirm returns a nonzero result.
        /// </summary>
        public void AfterIssue(int inventoryDocumentId)
        {
            foreach (IInventoryDocumentServicePlugin plugin in plugins)
                plugin.AfterIssue(inventoryDocumentId);
        }
        /// <summary>
        /// Copies the saved ids onto DTO positions that share the same OrdinalNumber. A DTO
        /// position with no saved counterpart keeps its id. If ordinal numbers repeat, only the
        /// first matching DTO position is updated.
        /// </summary>
        private void UpdateOrderPositionsIds(IEnumerable<InventoryPositionDBO> savedInventoryDocumentPositions, IEnumerable<IInventoryPositionDTO> positions)
        {
            foreach (InventoryPositionDBO item in savedInventoryDocumentPositions)
            {
                IInventoryPositionDTO pos = positions.FirstOrDefault(x => x.OrdinalNumber == item.OrdinalNumber);
                if (pos != null)
                {
                    pos.Id = item.Id;
                }
            }
        }
        /// <summary>
        /// Returns 0 when the factory gives back no generator or anything throws. In both cases
        /// nothing is created, and an exception is shown as a warning.
        /// </summary>
        private int SaveIoRec(IInventoryDocumentDTO inventoryDocumentDTO)
        {
            int docId = 0;
            try
            {
                // The using block disposes the generator after the document is created or edited,
                // including when building it throws.
                using(Handel.Interfaces.HmfInterop.IHmfInventoryDocumentGenerator document = dtoFactory.CreateNew())
                {
                    if (document != null)
                    {
                        // Temporary reservations held under the document's Guid are removed before
                        // the document is built and saved.
                        productReservationService.DeleteTemporaryProductReservationsForDocument(inventoryDocumentDTO.Guid);
                        docId = SaveIoRecDoc(GenerateIoRecDoc(document, inventoryDocumentDTO));
                    }
                }
            }
            catch (Exception ex)
            {
                showMessageService.ShowWarning(ex.Message, null);
            }
            return docId;
        }

        /// <summary>
        /// Chooses between create and edit from the generator's "id" field, which GenerateIoRecDoc
        /// sets only for a nonzero DTO Id.
        /// </summary>
        private int SaveIoRecDoc(Handel.Interfaces.HmfInterop.IHmfInventoryDocumentGenerator entity)
        {
            int docId = 0;

            string id = (string)entity.GetField("id");

            //nowa IO/RW
            if (string.IsNullOrEmpty(id))
            {
                // For a new document, the id returned by Create becomes the result.
                docId = entity.Create();
            }
            //edycja IO/RW
            else
            {
                entity.Edit();
                // When editing, the result is the parsed "id" value. If the text does not parse,
                // TryParse leaves docId at 0.
                int.TryParse(id, out docId);
            }

            return docId;
        }
        /// <summary>
        /// Fills the generator in a fixed order. It writes header fields, the contractor section
        /// and the reservation field, then deletion sections for removed positions. After that come
        /// one section per position, an empty DontLockDocument section and the numbered lock
        /// fields. The same generator is returned.
        /// </summary>
        private Handel.Interfaces.HmfInterop.IHmfInventoryDocumentGenerator GenerateIoRecDoc(Handel.Interfaces.HmfInterop.IHmfInventoryDocumentGenerator document, IInventoryDocumentDTO inventoryDocumentDTO)
        {
            // Leaving "id" unset for Id 0 is what makes SaveIoRecDoc call Create instead of Edit.
            if (inventoryDocumentDTO.Id != 0)
            {
                document.SetField("id", inventoryDocumentDTO.Id);
            }
            if (!string.IsNullOrWhiteSpace(inventoryDocumentDTO.InventoryCode))
            {
                document.SetField("dzial", inventoryDocumentDTO.InventoryCode);
            }
            // Null type and numeration codes are sent as empty strings rather than left out.
            document.SetField("typDk", inventoryDocumentDTO.DocumentTypeCode ?? string.Empty);
            document.SetField("seria", inventoryDocumentDTO.DocumentNumerationCode ?? string.Empty);
            // Kind and catalog are written as nested sections holding only an "id" field, and only
            // when they have a value.
            if (inventoryDocumentDTO.KindId != null)
            {
                document.BeginSection("rodzaj");
                document.SetField("id", inventoryDocumentDTO.KindId.ToString());
                document.EndSection();
            }
            if (inventoryDocumentDTO.CatalogId != null)
            {
                document.BeginSection("katalog");
                document.SetField("id", inventoryDocumentDTO.CatalogId.ToString());
                document.EndSection();
            }
            document.SetField("znacznik", inventoryDocumentDTO.Tag);
            if (!string.IsNullOrWhiteSpace(inventoryDocumentDTO.DocumentNumber))
            {
                document.SetField("kod", inventoryDocumentDTO.DocumentNumber);
            }
            if (inventoryDocumentDTO.Description != null)
            {
                document.SetField("opis", inventoryDocumentDTO.Description);
            }
            // All three dates are written as yyyy-MM-dd text and only when set. A missing date
            // leaves its field out.
            if (inventoryDocumentDTO.IssueDate.HasValue)
            {
                document.SetField("dataWystawienia", inventoryDocumentDTO.IssueDate.Value.ToString("yyyy-MM-dd"));
            }
            if (inventoryDocumentDTO.OperationDate.HasValue)
            {
                document.SetField("dataOperacji", inventoryDocumentDTO.OperationDate.Value.ToString("yyyy-MM-dd"));
            }
            if (!string.IsNullOrWhiteSpace(inventoryDocumentDTO.ReceivedBy))
            { 
                document.SetField("odebranyPrzez", inventoryDocumentDTO.ReceivedBy);
            }
            if (inventoryDocumentDTO.Deadline.HasValue)
            {
                document.SetField("termin", inventoryDocumentDTO.Deadline.Value.ToString("yyyy-MM-dd"));
            }
            // A document with a ContractorId refers to the contractor by code, plus an address
            // name if one is present. Without an id, the full address is written inline, with each
            // null part sent as an empty string.
            if (inventoryDocumentDTO.ContractorId != null)
            {
                document.BeginSection("danekh");
                document.SetField("khkod", inventoryDocumentDTO.ContractorCode);
                if (inventoryDocumentDTO.ContractorAddressData?.AddressName != null)
                {
                    document.SetField("nazwaAdresu", inventoryDocumentDTO.ContractorAddressData.AddressName);
                }
                document.EndSection();
            }
            else
            {
                document.BeginSection("DaneKh");
                document.SetField("khnazwa", inventoryDocumentDTO.ContractorAddressData.Name ?? string.Empty);
                document.SetField("khulica", inventoryDocumentDTO.ContractorAddressData.Street ?? string.Empty);
                document.SetField("khdomu", inventoryDocumentDTO.ContractorAddressData.HouseNumber ?? string.Empty);
                document.SetField("khlokal", inventoryDocumentDTO.ContractorAddressData.FlatNumber ?? string.Empty);
                document.SetField("khnip", inventoryDocumentDTO.ContractorAddressData.NIP ?? string.Empty);
                document.SetField("khkodpocz", inventoryDocumentDTO.ContractorAddressData.PostalCode ?? string.Empty);
                document.SetField("khmiasto", inventoryDocumentDTO.ContractorAddressData.City ?? string.Empty);
                document.EndSection();
            }
            // A null pattern leaves the field out, while an empty string is sent as the literal
            // "<pusty>". The same rule applies per position further down.
            if (inventoryDocumentDTO.AccountingPattern != null)
            {
                document.SetField("schematKs", inventoryDocumentDTO.AccountingPattern == "" ? "<pusty>" : inventoryDocumentDTO.AccountingPattern);
            }

            // Only reservation types 0, 1 and 2 are written. Any other value leaves "rezerwacja"
            // unset.
            if (inventoryDocumentDTO.ReservationType == 0)
            {
                document.SetField("rezerwacja", 0);
            }
            if (inventoryDocumentDTO.ReservationType == 1)
            {
                document.SetField("rezerwacja", 1);
            }
            if (inventoryDocumentDTO.ReservationType == 2)
            {
                document.SetField("rezerwacja", 2);
            }
            // For an existing document, every saved position whose id matches no DTO position is
            // emitted first as a section with Usun set to 1. Example: saved positions 10, 11 and
            // 12 with DTO positions 10 and 12 produce one deletion section, for 11.
            if (inventoryDocumentDTO.Id != 0)
            {
                var savedDoc = inventoryDocumentsRepository.Get(inventoryDocumentDTO.Id);
                var savedInventoryDocumentPositionDbo = savedDoc?.Positions;
                if (savedInventoryDocumentPositionDbo != null)
                {
                    foreach (var item in savedInventoryDocumentPositionDbo.Where(pos =>
                        inventoryDocumentDTO.Positions.Where(dtoPos => dtoPos.Id == pos.Id).Count() == 0)) //do skasowania
                    {
                        //do skasowania
                        document.BeginSection("Pozycja dokumentu");
                        document.SetField("Usun", "1");
                        document.SetField("Id", item.Id.ToString());
                        document.EndSection();
                    }
                }

            }
            // Each DTO position becomes one "Pozycja dokumentu" section, and every field written
            // before its EndSection belongs to it.
            foreach (var position in inventoryDocumentDTO.Positions)
            {
                document.BeginSection("Pozycja dokumentu");
                // A null id passes this check, and Nullable ToString writes it as an empty string.
                if (position.Id != 0)
                {
                    document.SetField("id", position.Id.ToString());
                }
                if (!string.IsNullOrWhiteSpace(position.ProductCode))
                {
                    document.SetField("kod", position.ProductCode);
                }
                // When both are present the description wins over the name. The name is used only
                // when the description is blank.
                if (!string.IsNullOrWhiteSpace(position.ProductName) || !string.IsNullOrWhiteSpace(position.ProductDescription))
                {
                    document.BeginSection("Nazwa_Dl");
                    document.SetField("opis", string.IsNullOrWhiteSpace(position.ProductDescription) ? position.ProductName : position.ProductDescription);
                    document.EndSection();
                }
                // Defaults the unit to "szt" when the position has none. An empty string is kept
                // as it is, because only null triggers the default.
                string UnitOfMeasurementValue = "szt";
                if (position.UnitOfMeasurement != null)
                {
                    UnitOfMeasurementValue = position.UnitOfMeasurement;
                }
                document.SetField("jednostkaMiary", UnitOfMeasurementValue);

                // For IO documents the two conditions below are exact complements. An issued
                // document, or a position reserved by document, writes its deliveries. Every other
                // position writes its own reservation type instead.
                if (inventoryDocumentDTO.BaseType == (int)DocumentBaseTypeEnum.ibtIO)
                {
                    if (inventoryDocumentDTO.IsIssued || position.ReservationType == Convert.ToInt32(ProductReservationTypeEnum.prtDocument))
                    {
                        if (position.InventoryPositionSettlements != null && position.InventoryPositionSettlements.Count > 0)
                        {
                            foreach (var positionsettlement in position.InventoryPositionSettlements)
                            {
                                document.BeginSection("Dostawa");
                                document.SetField("id_dostawy", positionsettlement.WarehouseDelivery.Id);
                                document.SetField("ilosc", positionsettlement.Quantity);
                                document.EndSection();
                            }
                        }
                    }
                    if (!inventoryDocumentDTO.IsIssued && position.ReservationType != Convert.ToInt32(ProductReservationTypeEnum.prtDocument))
                    {
                        document.SetField("rezerwacja", (int)position.ReservationType);
                    }

                }
                else if (inventoryDocumentDTO.BaseType == (int)DocumentBaseTypeEnum.ibtIO_RW)
                {
                    // For RW documents each settlement writes a delivery section. An existing
                    // delivery, with nonzero Id, gets operation "Zapisz" and its id, and a new one
                    // gets "Dodaj". Both always carry the name and quantity.
                    if (position.InventoryPositionSettlements != null)
                    {
                        foreach (var positionsettlement in position.InventoryPositionSettlements)
                        {
                            document.BeginSection("Dostawa");
                            if (positionsettlement.WarehouseDelivery.Id != 0)
                            {
                                document.SetField("kod_operacji", "Zapisz");
                                document.SetField("id_dostawy", positionsettlement.WarehouseDelivery.Id);
                            }
                            else
                            {
                                document.SetField("kod_operacji", "Dodaj");
                            }
                            document.SetField("nazwa_dostawy", positionsettlement.WarehouseDelivery.Name);
                            document.SetField("ilosc", positionsettlement.Quantity);
                            document.EndSection();
                        }

                        // For a saved position, deliveries found in the database but missing from
                        // the DTO get "Usun" sections. Example: saved deliveries 7 and 8 and DTO
                        // delivery 8 produce one Usun section, for 7. Except also removes repeated
                        // ids.
                        if (position.Id != null && position.Id != 0)
                        {
                            IList<InventoryPositionSettlementDBO> savedSettlements = inventoryDocumentsRepository.GetInventoryPositionSettlements((int)position.Id);
                            if (savedSettlements != null)
                            {
                                foreach (var item in savedSettlements.Select(pos => pos.WarehouseDelivery.Id).Except(position.InventoryPositionSettlements.Select(pos => pos.WarehouseDelivery.Id).ToList()))
                                {
                                    document.BeginSection("Dostawa");
                                    document.SetField("kod_operacji", "Usun");
                                    document.SetField("id_dostawy", item);
                                    document.EndSection();
                                }
                            }
                        }
                    }
                }
                // Quantity and price are written after the delivery sections but before
                // EndSection, so they stay fields of the position.
                document.SetField("ilosc", position.Quantity);
                document.SetField("cena", position.Price);
                if (position.AccountingPattern != null)
                {
                    document.SetField("schematKs", position.AccountingPattern == "" ? "<pusty>" : position.AccountingPattern);
                }
                document.EndSection();
            }
            // This empty section is appended on every save, after all positions.
            document.BeginSection("DontLockDocument");
            document.EndSection();
            if (inventoryDocumentDTO.AppLocks != null)
            {
                // Locks become numbered field pairs, with a counter starting at 1. Because i is
                // incremented only in the second call, both fields of a pair share a number.
                // Example: two locks write BaseId001, Id001, BaseId002 and Id002.
                int i = 1;
                int value;
                foreach (var item in inventoryDocumentDTO.AppLocks)
                {
                    value = (int)item.ResourceType;
                    document.SetField(string.Format("BaseId{0:000}", i), value.ToString());
                    document.SetField(string.Format("Id{0:000}", i++), item.ResourceId.ToString());
                }
            }
            return document;
        }
        /// <summary>
        /// Returns whether Confirm reported success, which is any nonzero result. BeforeIssue runs
        /// in every case and AfterIssue only on success.
        /// </summary>
        public bool Issue(IInventoryDocumentDTO inventoryDocumentDTO)
        {

            int id = inventoryDocumentDTO.Id;
            BeforeIssue(id);
            string excludes = string.Empty;
            if (inventoryDocumentDTO.AppLocks != null)
            {
                int value;
                foreach (var item in inventoryDocumentDTO.AppLocks)
                {
                    value = (int)item.ResourceType;
                    // Each lock appends type, id and a trailing underscore to the text built so
                    // far. Example: one lock with type 5 and id 100 gives "_5_100_".
                    excludes = string.Format("{0}_{1}_{2}_", excludes, value.ToString(), item.ResourceId.ToString());
                }
            }

            // The document itself is always appended last. Continuing the example with document id
            // 42, the string becomes "_5_100__33_42_".
            excludes = string.Format("{0}_33_{1}_", excludes, inventoryDocumentDTO.Id.ToString());
           
            bool isIssundDocument = dtoFactory.Confirm(id, excludes) != 0;

            if (isIssundDocument)
            {
                AfterIssue(id);
            }

            return isIssundDocument;
        }

        /// <summary>
        /// Pobiera z bazy dokument magazynowy
        /// </summary>
        /// <param name="inventoryDocumentId">Id dokumentu magazynowego</param>
        /// <returns>Dokument magazynowy</returns>
        public IInventoryDocumentDTO Load(int inventoryDocumentId)
        {
            // A fresh DTO is returned even when the repository finds nothing, so a missing
            // document gives an empty DTO rather than null.
            IInventoryDocumentDTO inventoryDocumentDTO = new InventoryDocumentDTO();

            var inventoryDocumentDBO = inventoryDocumentsRepository.Get(inventoryDocumentId);

            if (inventoryDocumentDBO != null)
            {
                // The cast requires the repository to return a Dictionary; any other IDictionary
                // implementation would throw here.
                inventoryDocumentDTO.AdditionalFieldsValues = (Dictionary<string, object>)additionalFieldsRepository.GetDocumentFieldsValues(
                        Clasifications.InventoryDocumentsAdditonalFieldsClasificationGuid,
                        inventoryDocumentId);

                // Attachments are read with the same table value, 33, that the save paths use, and
                // are mapped back without their DocumentId and TableId.
                inventoryDocumentDTO.Attachments = attachmentsService.GetAttachmentsForDocument(inventoryDocumentId, 33).Select<DocumentAttachment, IAttachmentDTO>(x => new AttachmentDTO
                {
                    AddTime = x.AddTime,
                    Description = x.Description,
                    File = x.File,
                    FileName = x.FileName,
                    Id = x.Id,
                    PictureThumbnail = x.PictureThumbnail,
                    State = x.State,
                    TemporaryFilePath = x.TemporaryFilePath,
                    UserId = x.UserId,
                    UserInfo = x.UserInfo
                }).ToList();

                inventoryDocumentDTO.CatalogId = inventoryDocumentDBO.CatalogId;

				inventoryDocumentDTO.IsIssued = inventoryDocumentDBO.IsIssued;

				inventoryDocumentDTO.BaseType = inventoryDocumentDBO.BaseType;

				// An address object is always created. When the record has no address, each of its
				// fields is null, and the inline contractor branch in GenerateIoRecDoc can still
				// read it.
				inventoryDocumentDTO.ContractorAddressData = new ContractorAddressDataDTO
				{
					Name = inventoryDocumentDBO.ContractorAddress?.ContractorName,
					Street = inventoryDocumentDBO.ContractorAddress?.Street,
					HouseNumber = inventoryDocumentDBO.ContractorAddress?.HouseNumber,
					FlatNumber = inventoryDocumentDBO.ContractorAddress?.FlatNumber,
					PostalCode = inventoryDocumentDBO.ContractorAddress?.PostalCode,
					City = inventoryDocumentDBO.ContractorAddress?.City,
					CountrySymbol = inventoryDocumentDBO.ContractorAddress?.CountryCode,
					NIP = inventoryDocumentDBO.ContractorAddress?.Nip,
					AddressName = inventoryDocumentDBO.ContractorAddress?.AddressName
				};

				inventoryDocumentDTO.ContractorId = inventoryDocumentDBO.ContractorId;

				inventoryDocumentDTO.ContractorCode = inventoryDocumentDBO.Contractor?.Code;

				inventoryDocumentDTO.InventoryId = inventoryDocumentDBO.InventoryId;

                inventoryDocumentDTO.Description = inventoryDocumentDBO.Description;

                inventoryDocumentDTO.DocumentNumber = inventoryDocumentDBO.DocumentNumber;

                inventoryDocumentDTO.DocumentNumerationCode = inventoryDocumentDBO.NumerationShortcut;

                inventoryDocumentDTO.DocumentTypeCode = inventoryDocumentDBO.DocumentTypeShortcut;

                // Id is taken from the argument rather than from the database record.
                inventoryDocumentDTO.Id = inventoryDocumentId;

				inventoryDocumentDTO.Guid = inventoryDocumentDBO.Guid;

				inventoryDocumentDTO.IssueDate = inventoryDocumentDBO.IssueDate;

				inventoryDocumentDTO.OperationDate = inventoryDocumentDBO.OperationDate;

				inventoryDocumentDTO.Deadline = inventoryDocumentDBO.Deadline;

				inventoryDocumentDTO.KindId = inventoryDocumentDBO.KindId;

				inventoryDocumentDTO.NoticeText = noticesService.GetNoteForDocument(inventoryDocumentId, 33);

				inventoryDocumentDTO.ReservationType = (int)inventoryDocumentDBO.ReservationType;

				inventoryDocumentDTO.AccountingPattern = inventoryDocumentDBO.AccountingPattern;

				inventoryDocumentDTO.HmImported = inventoryDocumentDBO.HmImported;

				// The positions list is replaced only when the record has positions. Otherwise the
				// DTO keeps whatever Positions its constructor set up.
				if (inventoryDocumentDBO.Positions != null)
				{
					inventoryDocumentDTO.Positions = new List<IInventoryPositionDTO>();
                    // Dynamic fields for all positions come from a single call keyed by position
                    // id. A position with no entry keeps its default DynamicFields.
                    Dictionary<int, Dictionary<string, object>> positionsDynamicFields = additionalFieldsRepository.GetPositionsFieldsValues(Clasifications.InventoryDocumentsPositionsAdditonalFieldsClasificationGuid, inventoryDocumentId);

					foreach (var position in inventoryDocumentDBO.Positions)
					{
						var p = new Handel.Interfaces.DTO.InventoryDocuments.InventoryPositionDTO()
						{
							Id = position.Id,
							Guid = position.Guid,
							OrdinalNumber = (int)position.OrdinalNumber,
							ProductId = position.ProductId,
							ProductCode = position.ProductShortcut,
							ProductDescription = position.Description,
							Price = Convert.ToDecimal(position.Price),
							Quantity = position.Quantity,
							EvidenceQuantity = position.EvidenceQuantity,
							ValueNet = position.ValueNet,
							UnitOfMeasurement = position.UnitOfMeasurement,
							EvidenceUnitOfMeasurement = position.EvidenceUnitOfMeasurement,
							ReservationType = position.ReservationType,
							AccountingPattern = position.AccountingPattern,
							SettlementMethod = position.SettlementMethod
						};
						//Pobranie dodatkowych pól pozycji dokumentu:
						if (positionsDynamicFields.ContainsKey(position.Id))
						{
                            p.DynamicFields = positionsDynamicFields[position.Id];
						}
						inventoryDocumentDTO.Positions.Add(p);
					}
				}

				inventoryDocumentDTO.ReceivedBy = inventoryDocumentDBO.RecipientName;
				// Tag is stored as text here; GenerateIoRecDoc writes it back unchanged as
				// "znacznik".
				inventoryDocumentDTO.Tag = inventoryDocumentDBO.Tag.ToString();
                
            }
            return inventoryDocumentDTO;
        }

        /// <summary>
        /// Returns null, not an empty list, when the repository returns null. Otherwise each
        /// settlement is given its delivery's dynamic fields, looked up by delivery id.
        /// </summary>
        public IList<IInventoryPositionSettlementDTO> LoadPositionSettlements(int inventoryPositionId)
        {
            IList<InventoryPositionSettlementDBO> dboSettlements = inventoryDocumentsRepository.GetInventoryPositionSettlements(inventoryPositionId);
            
            if (dboSettlements != null)
            {
                var dynamicFields = additionalFieldsRepository.GetWarehouseDeliveriesFieldsValues(inventoryPositionId);

                IList<IInventoryPositionSettlementDTO> settlementsDTO = new List<IInventoryPositionSettlementDTO>();
                foreach (InventoryPositionSettlementDBO item in dboSettlements)
                {
                    var dbo = new Handel.Interfaces.DTO.InventoryDocuments.InventoryPositionSettlementDTO(item);
                    if (dynamicFields.ContainsKey(item.WarehouseDelivery.Id))
                    {
                        dbo.WarehouseDelivery.DynamicFields = dynamicFields[item.WarehouseDelivery.Id];
                    }
                    settlementsDTO.Add(dbo);
                }
                return settlementsDTO;
            }  
            return null;
        }

        /// <summary>
        /// Same mapping as LoadPositionSettlements, but for reservation settlements. Their delivery
        /// fields are fetched with the ibtCRM base type.
        /// </summary>
        public IList<IInventoryPositionSettlementDTO> LoadPositionReservationSettlements(int inventoryPositionId)
        {
            IList<DocumentReservationSettlementDBO> dboSettlements = inventoryDocumentsRepository.GetInventoryPositionReservationSettlements(inventoryPositionId);

            if (dboSettlements != null)
            {
                var dynamicFields = additionalFieldsRepository.GetWarehouseDeliveriesFieldsValuesFromPositionReservation(inventoryPositionId, DocumentBaseTypeEnum.ibtCRM);

                IList<IInventoryPositionSettlementDTO> settlementsDTO = new List<IInventoryPositionSettlementDTO>();
                foreach (DocumentReservationSettlementDBO item in dboSettlements)
                {
                    var dbo = new Handel.Interfaces.DTO.InventoryDocuments.InventoryPositionSettlementDTO(item);
                    if (dynamicFields.ContainsKey(item.WarehouseDelivery.Id))
                    {
                        dbo.WarehouseDelivery.DynamicFields = dynamicFields[item.WarehouseDelivery.Id];
                    }
                    settlementsDTO.Add(dbo);
                }
                return settlementsDTO;
            }
            return null;
        }

        /// <summary>
        /// Same mapping again, keyed by position Guid, for cart reservations. It also returns null
        /// when the repository finds nothing.
        /// </summary>
        public IList<IInventoryPositionSettlementDTO> LoadCartPositionReservations(Guid positionGuid)
        {
            IList<DocumentReservationSettlementDBO> dboSettlements = inventoryDocumentsRepository.GetCartPositionReservations(positionGuid);

            if (dboSettlements != null)
            {
                var dynamicFields = additionalFieldsRepository.GetWarehouseDeliveriesFieldsValuesFromPositionReservation(positionGuid);

                IList<IInventoryPositionSettlementDTO> settlementsDTO = new List<IInventoryPositionSettlementDTO>();
                foreach (DocumentReservationSettlementDBO item in dboSettlements)
                {
                    var dbo = new Handel.Interfaces.DTO.InventoryDocuments.InventoryPositionSettlementDTO(item);
                    if (dynamicFields.ContainsKey(item.WarehouseDelivery.Id))
                    {
                        dbo.WarehouseDelivery.DynamicFields = dynamicFields[item.WarehouseDelivery.Id];
                    }
                    settlementsDTO.Add(dbo);
                }
                return settlementsDTO;
            }
            return null;
        }

        /// <summary>
        /// Forwards the Guid to the reservation service without waiting on or returning anything
        /// from it.
        /// </summary>
        public void DeleteTemporaryProductReservationsForDocumentAsync(Guid documentGuid)
        {
            productReservationService.DeleteTemporaryProductReservationsForDocumentAsync(documentGuid);
        }

        /// <summary>
        /// Maps the deliveries of one product in one inventory and attaches dynamic fields looked
        /// up by delivery id. It returns null when the repository returns null.
        /// </summary>
        public IList<WarehouseDeliveryDTO> LoadProductDeliveriesFromInventory(int productId, int inventoryId)
        {
            IList<WarehouseDeliveryDBO> deliveries = inventoryDocumentsRepository.GetProductDeliveriesFromInventory(productId, inventoryId);

            if (deliveries != null)
            {
                var dynamicFields = additionalFieldsRepository.GetProductWarehouseDeliveriesFromInventoryFieldsValues(productId, inventoryId);

                IList<WarehouseDeliveryDTO> deliveriesDTO = new List<WarehouseDeliveryDTO>();
                foreach (WarehouseDeliveryDBO item in deliveries)
                {
                    var dbo = new WarehouseDeliveryDTO(item);
                    if (dynamicFields.ContainsKey(item.Id))
                    {
                        dbo.DynamicFields = dynamicFields[item.Id];
                    }
                    deliveriesDTO.Add(dbo);
                }
                return deliveriesDTO;
            }
            return null;
        }
        #endregion
    }
}
