/*
 * Backs the edit form of one RW or PW inventory document: it holds the header fields, wires in the
 * injected child view models and plugins, and moves data between itself and an
 * IInventoryDocumentDTO through the base hooks OnNewDocument, OnLoadData and OnCollectData.
 * Saving, loading and issuing are delegated to InventoryDocumentsService. Before edit and issue,
 * GetAppLock locks the document together with its related documents, and these locks are released
 * after a successful save, after each issue attempt and on cancel. A subscription to MG change
 * notifications refreshes status, cancellation and related documents when the stored document
 * changes, and closes the form if it is deleted. A pub/sub event keeps the list of reusable RW/PW
 * descriptions in step between instances, and Dispose with UnregisterEventHandlers undoes the
 * wiring.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Unity;
using Sage.PL.App.Interfaces;
using Sage.PL.App.Interfaces.BasUpdate;
using Sage.PL.App.Interfaces.Commands;
using Sage.PL.App.Interfaces.DTO;
using Sage.PL.App.Interfaces.Services;
using Sage.PL.Common.Application;
using Sage.PL.Common.Application.ViewModels;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Common.Interfaces.ViewModels;
using Sage.PL.Common.Wpf.Attributes;
using Sage.PL.Handel.ApplicationLayer.Interfaces;
using Sage.PL.Handel.ApplicationLayer.Validation.Attributes;
using Sage.PL.Handel.ApplicationLayer.ViewModels;
using Sage.PL.Handel.BusinessLayer.DTO.Report;
using Sage.PL.Handel.BusinessLayer.Enums;
using Sage.PL.Handel.Core.Interfaces.DTO.Contractors;
using Sage.PL.Handel.Core.Interfaces.Repositories.Contractors;
using Sage.PL.Handel.Core.Interfaces.Repositories.Inventories;
using Sage.PL.Handel.Core.Interfaces.Repositories.Orders;
using Sage.PL.Handel.Core.Interfaces.Repositories.Products;
using Sage.PL.Handel.Interfaces.DTO;
using Sage.PL.Handel.Interfaces.DTO.DbLocks;
using Sage.PL.Handel.Interfaces.DTO.DynamicHelperXML;
using Sage.PL.Handel.Interfaces.DTO.InventoryDocuments;
using Sage.PL.Handel.Interfaces.Enums;
using Sage.PL.Handel.Interfaces.Exceptions;
using Sage.PL.Handel.Interfaces.HmfInterop;
using Sage.PL.Handel.Interfaces.Repositories;
using Sage.PL.Handel.Interfaces.Repositories.Inventories;
using Sage.PL.Handel.Interfaces.Repositories.WorkParameters;
using Sage.PL.Handel.Interfaces.Services.Documents;
using Sage.PL.Handel.Interfaces.Services.InventoryDocuments;
using Sage.PL.Handel.Interfaces.Services.Reservations;
using Sage.PL.Handel.Interfaces.ViewModels.Documents;
using Sage.PL.Handel.Interfaces.ViewModels.Documents.Plugins;
using Sage.PL.HandelBusinessLayer.Entities;
using Sage.PL.HandelBusinessLayer.Enums;
using Sage.PL.InventoryDocuments.ApplicationLayer.Services;
using Sage.PL.Users.Interfaces.Services;
using Lorvomex.Common.Defs;
using ErrorSeverity = Sage.PL.Common.Wpf.Validation.ErrorInformation.ErrorSeverity;

namespace Sage.PL.InventoryDocuments.ApplicationLayer.ViewModels.Documents
{
    /// <summary>
    /// Specialises the generic document workflow for IInventoryDocumentDTO. The constructor sets
    /// DocumentBaseType to InventoryDocuments, and the overrides below supply creation, loading,
    /// saving, issuing and serialization of the DTO.
    /// </summary>
    public class InventoryDocumentMasterViewModel : DocumentBaseViewModel<IInventoryDocumentDTO>,
        ILayoutDropDownCompatibable, IProgressIndicator, ICardIndexDetailsViewModel,
        ILockAndReadOnlyCheck
    {
        private const string InventoryDocumentPositionsClasificationGuid = "655352F2-D710-43D8-A5D6-78D4C071DFDC";

        private const string InventoryDocumentPositionsClasificationDefinitionGuid = "2B76A77D-0001-4918-ACD8-E00B7293A88B";
        /// <summary>
        /// Parsed on every read of TagsSource to select the lookup dictionary whose entries fill
        /// the tag list.
        /// </summary>
        private const string InventoryDocumentsTagGuid = "6F811E2E-1725-4AD4-A56B-92B910AA2F12";

        public LayoutDropDownViewModel LayoutDropDownViewModel { get; private set; }
        /// <summary>
        /// Wraps the injected event aggregator. It is created in the constructor, carries
        /// DocumentsTypesDescriptionsEvent in both directions, and is disposed and set to null in
        /// Dispose(true).
        /// </summary>
        private EventPubSubService EventPubSub { get; set; }

        private ILoginService loginService;
        private IHmfContextManager hmfContextManager;
        private IDocumentsTypesDescriptionsRepository documentsTypesDescriptionsRepository;

        private IUnityContainer unityContainer;

        private IInventoryRepository inventoryRepository;
        private IProductRepository productRepository;
        private IInventoryDocumentsRepository inventoryDocumentsRepository;
        private IShowMessage showMessageService;
        private ICatalogLookupRepository catalogLookupRepository;
        private IFieldLookupRepository fieldLookupRepository;
        private IHmfNavigator hmfNavigator;
        private IShellNavigator shellNavigator;
        private IPermissionsManager permissionsManager;
        private IHmfPositionManager hmfPositionManager;
        /// <summary>
        /// Service used for Load, Save, SaveXMLToSQL, Issue, SaveJsonForRI and removal of temporary
        /// reservations. It is set to null on dispose, so none of those paths work afterwards.
        /// </summary>
        public IInventoryDocumentsService InventoryDocumentsService;
        private IWorkParametersRepository workParametersRepository;
        private IDocumentTypeRepository documentTypeRepository;

        /// <summary>
        /// Filled by Unity property injection after the constructor has run, so it is not yet
        /// available inside the constructor.
        /// </summary>
        [Dependency]
        public IUoMRepository UoMRepository { get; set; }

        private IHmfInventoryDocumentFactory inventoryDocumentFactory;
        private IInventoryDocumentPositionPropertiesDialogNavigator inventoryDocumentPositionPropertiesDialogNavigator;
        private IEnumerable<ICommandPlugin<InventoryDocument>> inventoryDocumentCommands;
        private IDocumentsKindsRepository documentsKindsRepository;
        private IRelatedDocumentsRepository relatedDocumentsRepository;

        /// <summary>
        /// Property-injected. RecalculateOnContractorChanged queries it to count a contractor's
        /// addresses.
        /// </summary>
        [Dependency]
        public IContractorPostOfficeAddressesRepository ContractorAddressRepository { get; set; }

        /// <summary>
        /// Read through PositionsViewModel on every access, so it only works once property
        /// injection has set that child.
        /// </summary>
        public IDocumentReservationManager ReservationManager
        {
            get { return this.PositionsViewModel.ReservationManager; }
        }

        private readonly WorkingContext workingContext = new WorkingContext();

        private ICountryRepository countryRepository;

        /// <summary>
        /// Keyed by PluginUniqueKeyName. RegisterPlugins keeps the first plugin that arrives for
        /// each key and ignores later ones with the same key.
        /// </summary>
        private IDictionary<string, IInventoryDocumentViewModelPlugin> plugins =
            new Dictionary<string, IInventoryDocumentViewModelPlugin>();

        /// <summary>
        /// Header shown for a new document. OnLoadData replaces it with the type name and number
        /// when both are present.
        /// </summary>
        private string headerInfo = "Wprowadzanie nowego dokumentu";

        public IDictionary<string, IInventoryDocumentViewModelPlugin> Plugins => this.plugins;

        /// <summary>
        /// Called once, at the end of the constructor. Each plugin with a new key is stored and
        /// passed to AddChildViewModel; duplicates are neither stored nor added as children. One
        /// PropertyChanged for Plugins is raised after the loop, even when no plugin was added.
        /// </summary>
        private void RegisterPlugins(IEnumerable<IInventoryDocumentViewModelPlugin> viewModelPlugins)
        {
            foreach (var viewModelPlugin in viewModelPlugins)
            {
                if (!this.Plugins.ContainsKey(viewModelPlugin.PluginUniqueKeyName))
                {
                    this.Plugins.Add(viewModelPlugin.PluginUniqueKeyName, viewModelPlugin);
                    AddChildViewModel(viewModelPlugin);
                }
            }

            OnPropertyChanged(nameof(Plugins));
        }

        /// <summary>
        /// Stores the injected services, fixes the base document type, evaluates five permission
        /// flags, subscribes to MG change notifications and description events, seeds the
        /// description list, and then builds the commands and registers plugins. Children marked
        /// [Dependency] (positions, related documents, attachments, notice, additional fields,
        /// contractor data) are injected after this returns, so the constructor must not touch
        /// them.
        /// </summary>
        public InventoryDocumentMasterViewModel(
            ILoginService loginService,
            IHmfContextManager hmfContextManager, 
            IDocumentsTypesDescriptionsRepository documentsTypesDescriptionsRepository,
            IUnityContainer unityContainer, 
            IInventoryRepository inventoryRepository,
            IProductRepository productRepository, 
            IInventoryDocumentsRepository inventoryDocumentsRepository,
            IShowMessage showMessageService, 
            ICatalogLookupRepository catalogLookupRepository,
            IFieldLookupRepository fieldLookupRepository, 
            IHmfNavigator hmfNavigator, 
            IDynamicColumnService dynamicColumnService,
            IShellNavigator shellNavigator,
            IPermissionsManager permissionsManager, 
            IHmfPositionManager hmfPositionManager,
            IWorkParametersRepository workParametersRepository,
            LayoutManagerViewModel layoutManagerViewModel,
            IInventoryDocumentsService inventoryDocumentsService,
            IBasUpdateSubscription basUpdateSubscription,
            IEnumerable<ICommandPlugin<InventoryDocument>> inventoryDocumentCommands,
            IDocumentTypeRepository documentTypeRepository,
            IHmfInventoryDocumentFactory inventoryDocumentFactory,
            IInventoryDocumentPositionPropertiesDialogNavigator inventoryDocumentPositionPropertiesDialogNavigator,
            IRelatedDocumentsRepository relatedDocumentsRepository,
            IDocumentsKindsRepository documentsKindsRepository,
            IEnumerable<IInventoryDocumentViewModelPlugin> viewModelPlugins,
            IEventAggregator eventAggregator,
            ICountryRepository countryRepository) : base(basUpdateSubscription)
        {
            this.loginService = loginService;

            this.hmfContextManager = hmfContextManager;

            this.documentsTypesDescriptionsRepository = documentsTypesDescriptionsRepository;

            this.unityContainer = unityContainer;

            this.inventoryRepository = inventoryRepository;
            this.productRepository = productRepository;

            this.inventoryDocumentsRepository = inventoryDocumentsRepository;

            this.showMessageService = showMessageService;
            this.catalogLookupRepository = catalogLookupRepository;
            this.fieldLookupRepository = fieldLookupRepository;
            this.hmfNavigator = hmfNavigator;
            this.shellNavigator = shellNavigator;
            this.permissionsManager = permissionsManager;
            this.hmfPositionManager = hmfPositionManager;
            this.InventoryDocumentsService = inventoryDocumentsService;
            this.workParametersRepository = workParametersRepository;
            this.inventoryDocumentCommands = inventoryDocumentCommands;
            this.documentTypeRepository = documentTypeRepository;
            this.inventoryDocumentFactory = inventoryDocumentFactory;
            this.inventoryDocumentPositionPropertiesDialogNavigator = inventoryDocumentPositionPropertiesDialogNavigator;

            // Tells the base workflow which document family it handles. The same enum travels
            // through SaveJsonForRI and SaveXMLToSQL.
            DocumentBaseType = DocumentBaseTypeEnum.InventoryDocuments;

            this.documentsKindsRepository = documentsKindsRepository;
            this.relatedDocumentsRepository = relatedDocumentsRepository;
            this.countryRepository = countryRepository;

            this.EventPubSub = new EventPubSubService(eventAggregator);

            // Removed again in UnregisterEventHandlers.
            this.PropertyChanged += DocumentGridViewModel_PropertyChanged;

            this.LayoutManagerViewModel = layoutManagerViewModel;
            this.LayoutTypeName = "Formatka Magazyn";

            // Each of these five flags is computed once, when the instance is built. A permission
            // change only takes effect in a new form. The permission strings are passed through
            // unchanged.
            this.CanChangeCatalog = permissionsManager.SafeVerifyAccess(new[] { "{'Lorvomex':'2326','LorvomexERP':'HMF2326'}" });
            this.CanChangeKind = permissionsManager.SafeVerifyAccess(new[] { "{'Lorvomex':'2327','LorvomexERP':'HMF2327'}" });
            this.CanChangeTag = permissionsManager.SafeVerifyAccess(new[] { "{'Lorvomex':'2328','LorvomexERP':'HMF2328'}" });
            this.CanShowPriceColumns = permissionsManager.SafeVerifyAccess(new[] { "{'Lorvomex':'2357','LorvomexERP':'HMF2357'}" });
            this.CanChangeAccountingScheme = permissionsManager.SafeVerifyAccess(new[] { "{'Lorvomex':'2322','LorvomexERP':'HMF2322'}" });
            
            // CatchMgChanges receives every MG notification and filters by record id itself.
            this.BasUpdate.Subscribe(this.CatchMgChanges, "MG");


            #region Event aggregator subscriptions


            // Adds a published description only when it is not already listed, so the list stays
            // free of duplicates even if this instance receives its own event. The filter lets
            // only RW and PW events through, and the handler runs on the publisher's thread.
            this.EventPubSub.Subscribe<DocumentsTypesDescriptionsEvent>(e =>
                {
                    if (!this.DocumentsTypesDescriptionsSourceOC.Contains(e.Description))
                    {
                        this.DocumentsTypesDescriptionsSourceOC.Add(e.Description);
                    }
                },
                e => e.Character == (DocumentsTypesDescriptionsEnum.RW) ||
                     e.Character == (DocumentsTypesDescriptionsEnum.PW),
                ThreadOption.PublisherThread,
                false);

            #endregion

            // Same RW/PW filter as DocumentsTypesDescriptionsSource, but materialized once into a
            // list of strings. After this point it only grows, through
            // AddDescriptionsTypesDocuments or received events.
            DocumentsTypesDescriptionsSourceOC = new ObservableCollection<string>(documentsTypesDescriptionsRepository.GetQueryable(this.WorkingContext)
                .Where(t => t.IdDocumentType == (int)DocumentsTypesDescriptionsEnum.RW || t.IdDocumentType == (int)DocumentsTypesDescriptionsEnum.PW).Select(x => x.Description).ToList());

            // Commands and the toolbar list are built before plugins register.
            InitializeCommands();
            RegisterPlugins(viewModelPlugins);
        }

        /// <summary>
        /// Always reads false; assignments are discarded.
        /// </summary>
        public bool IfDebug
        {
            get { return false; }
            set { }
        }

        /// <summary>
        /// Reads work parameter 1167 from the repository on every access. It gives true only when
        /// the numeric value is exactly 1.0; values such as 0 or 2 give false.
        /// </summary>
        public bool CanSetUoM
        {
            get
            {
                if ((double)this.workParametersRepository.GetParameterById(1167).NumericValue != 1.0)
                    return false;
                else
                    return true;
            }
        }

        private bool isLoadedFromBuffer = false;
        /// <summary>
        /// Plain flag without change notification. InitializeForNewDocument resets it to false.
        /// </summary>
        public bool IsLoadedFromBuffer
        {
            get { return isLoadedFromBuffer; }
            set { isLoadedFromBuffer = value; }
        }

        public ObservableCollection<string> DocumentsTypesDescriptionsSourceOC { get; set; }

        /// <summary>
        /// Returns an unmaterialized query, so each enumeration runs again against the current
        /// WorkingContext.
        /// </summary>
        public IQueryable<DocumentsTypesDescriptions> DocumentsTypesDescriptionsSource
        {
            get { return documentsTypesDescriptionsRepository.GetQueryable(this.WorkingContext).Where(t => t.IdDocumentType == (int)DocumentsTypesDescriptionsEnum.PW || t.IdDocumentType == (int)DocumentsTypesDescriptionsEnum.RW); }
        }

        /// <summary>
        /// With no DocumentType, or an RW type, it offers RW document types; otherwise it offers PW
        /// types. Inactive types are dropped, except the one with the current DocumentTypeId, so a
        /// document whose type was deactivated can still show it.
        /// </summary>
        public IQueryable<DocumentType> InventoryTypeSource
        {
            get { return DocumentType == null || DocumentType.Type == DocumentTypeEnum.RW
                    ? DocumentTypeRepository.GetQueryable(this.WorkingContext).Where(t => t.Type == DocumentTypeEnum.RW).Where(t => t.Active == true || t.Id == DocumentTypeId)
                    : DocumentTypeRepository.GetQueryable(this.WorkingContext).Where(t => t.Type == DocumentTypeEnum.PW).Where(t => t.Active == true || t.Id == DocumentTypeId);
            }
        }

        private bool isGoingIssue;
        
        public bool CanChangeCatalog { get; }
        
        public bool CanChangeKind { get; }

        public bool CanChangeTag { get; }

        public bool CanShowPriceColumns { get; }

        public bool CanChangeAccountingScheme { get; }

        /// <summary>
        /// Unlike the other permission flags, this one is re-evaluated each time the position
        /// properties dialog opens.
        /// </summary>
        public bool CanChangeReservationMode { get; private set; }

        /// <summary>
        /// False once the document is issued and for PW documents. A document with no type yet
        /// counts as RW, so the field is shown.
        /// </summary>
        public bool CanShowReservationType
        {
            get { return !IsIssued && (DocumentType == null || DocumentType.Type == DocumentTypeEnum.RW); }
        }

        /// <summary>
        /// Reacts to a change notification for stored inventory documents and does nothing for an
        /// unsaved document without an Id. A delete of this record closes the form. Other
        /// notifications pass only when they concern this document, and then refresh status,
        /// cancellation and the related-documents list unless an issue is in progress.
        /// </summary>
        private void CatchMgChanges(BasUpdateInfoEx obj)
        {
            if (!this.Id.HasValue)
                return;

            // A delete of this record sets DialogResult to false in every case. The message (with
            // the number when one exists) is shown only when the change did not come from this
            // session.
            if (obj.RecordId == this.Id.Value && obj.Operation == OperationType.Delete)
            {
                if (!obj.isLocalChange)
                {
                    if (String.IsNullOrEmpty(this.DocumentNumber))
                    {
                        this.ShowMessageService.ShowMessage("Dokument został usunięty przez innego użytkownika. Okno zostanie zamknięte.", null);
                    }
                    else
                    {
                        this.ShowMessageService.ShowMessage(
                            string.Format(
                                "Dokument {0} został usunięty przez innego użytkownika. Okno zostanie zamknięte.",
                                DocumentNumber), null);
                    }
                }
                DialogResult = false;
                return;
            }

            // Filter for changes to other records: inserts always pass. Updates pass when the
            // record is related to this document as type 16, or when their data has an iddokkoryg
            // field equal to this Id. Anything else returns without a refresh.
            if (obj.Operation != OperationType.Insert && obj.RecordId != this.Id.Value &&
                !RelatedDocumentsViewModel.RelatedDocumentOfTypeAndIdExists(16, obj.RecordId))
            {
                if (!obj.HasData() || obj.FieldToInt("iddokkoryg").Value != this.Id.Value)
                {
                    return;
                }
            }

            // Issue sets IsBeingIssued for its whole run, so notifications caused by issuing do
            // not refresh the fields while it is in progress.
            if (!IsBeingIssued)
            {
                // Current state read straight from the database. Only the four states handled
                // below update DocumentStatus, its description and the related documents; any
                // other state leaves them unchanged.
                var state = inventoryDocumentsRepository.GetInventoryDocumentStateById(Id.Value);

                // The same numeric state is described through the RW or the PW state enum,
                // depending on the document type. Each of the four blocks repeats this update for
                // its state.
                if (state == (short)InventoryDocumentGeneralStateEnum.DocumentBuffered)
                {
                    this.DocumentStatus = state;
                    if (this.DocumentType.Type == DocumentTypeEnum.RW)
                        this.DocumentStatusDescription = ((InventoryDocumentWZStateEnum)state).GetDescription();
                    if (this.DocumentType.Type == DocumentTypeEnum.PW)
                        this.DocumentStatusDescription = ((InventoryDocumentPZStateEnum)state).GetDescription();
                    this.RelatedDocumentsViewModel.DocumentId = this.Id.GetValueOrDefault();
                    this.RelatedDocumentsViewModel.TableId = Tables.InventoryDocuments;
                    this.RelatedDocumentsViewModel.InitializeReletedDocumentSource();
                }
                if (state == (short)InventoryDocumentGeneralStateEnum.DocumentBufferedModified)
                {
                    this.DocumentStatus = state;
                    if (this.DocumentType.Type == DocumentTypeEnum.RW)
                        this.DocumentStatusDescription = ((InventoryDocumentWZStateEnum)state).GetDescription();
                    if (this.DocumentType.Type == DocumentTypeEnum.PW)
                        this.DocumentStatusDescription = ((InventoryDocumentPZStateEnum)state).GetDescription();
                    this.RelatedDocumentsViewModel.DocumentId = this.Id.GetValueOrDefault();
                    this.RelatedDocumentsViewModel.TableId = Tables.InventoryDocuments;
                    this.RelatedDocumentsViewModel.InitializeReletedDocumentSource();
                }
                if (state == (short)InventoryDocumentGeneralStateEnum.DocumentRejected)
                {
                    this.DocumentStatus = state;
                    if (this.DocumentType.Type == DocumentTypeEnum.RW)
                        this.DocumentStatusDescription = ((InventoryDocumentWZStateEnum)state).GetDescription();
                    if (this.DocumentType.Type == DocumentTypeEnum.PW)
                        this.DocumentStatusDescription = ((InventoryDocumentPZStateEnum)state).GetDescription();
                    this.RelatedDocumentsViewModel.DocumentId = this.Id.GetValueOrDefault();
                    this.RelatedDocumentsViewModel.TableId = Tables.InventoryDocuments;
                    this.RelatedDocumentsViewModel.InitializeReletedDocumentSource();
                }
                if (state == (short)InventoryDocumentGeneralStateEnum.DocumentBeingPrepared)
                {
                    this.DocumentStatus = state;
                    if (this.DocumentType.Type == DocumentTypeEnum.RW)
                        this.DocumentStatusDescription = ((InventoryDocumentWZStateEnum)state).GetDescription();
                    if (this.DocumentType.Type == DocumentTypeEnum.PW)
                        this.DocumentStatusDescription = ((InventoryDocumentPZStateEnum)state).GetDescription();
                    this.RelatedDocumentsViewModel.DocumentId = this.Id.GetValueOrDefault();
                    this.RelatedDocumentsViewModel.TableId = Tables.InventoryDocuments;
                    this.RelatedDocumentsViewModel.InitializeReletedDocumentSource();
                }

                // Cancellation is stored apart from the state; any value above 0 counts as
                // cancelled.
                var cancelled = inventoryDocumentsRepository.GetInventoryDocumentCancelledById(Id.Value);
                this.IsCancelled = cancelled > 0;

                // Priority of the shown text: HMImport first, then cancelled, then the state text
                // set above. An imported document that is also cancelled therefore shows the
                // import text, while the colour set next is still red, because the colour depends
                // only on IsCancelled.
                this.DocumentStatusDescription = this.HmImported ? InventoryDocumentGeneralStateEnum.HMImport.GetDescription() : this.IsCancelled ? InventoryDocumentGeneralStateEnum.DocumentCanceled.GetDescription() : this.DocumentStatusDescription;
                this.DocumentStatusDescriptionColor = this.IsCancelled ? new SolidColorBrush(Colors.Red) : new SolidColorBrush(Colors.Black);

            }
        }

        private void DocumentGridViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        public bool IsGoingIssue
        {
            get => isGoingIssue;
            protected set
            {
                if (this.isGoingIssue == value) return;
                this.isGoingIssue = value;
            }
        }


        /// <summary>
        /// Loaded in the InventoryId setter. InitializeForNewDocument writes only the backing id,
        /// so for a new document this stays null until InventoryId is set through the property;
        /// OnCollectData handles that case.
        /// </summary>
        private Inventory inventory;

        public Inventory Inventory
        {
            get => inventory;
        }

        private int inventoryId;
        /// <summary>
        /// The setter acts only on a real change and needs DocumentType to be set, because it reads
        /// DocumentType.Type. It raises no PropertyChanged of its own.
        /// </summary>
        [DocumentRequired(ErrorMessageFormatKey = "Validation_MissingInventory")]
        [DirtyCheck]
        public int InventoryId
        {
            get => inventoryId;
            set
            {
                if (inventoryId == value) return;
                inventoryId = value;
                inventory = inventoryRepository.GetById(inventoryId);
                // RW position settlements are cleared on every inventory change, including while
                // data is loading.
                if (DocumentType.Type == DocumentTypeEnum.RW)
                    ClearAllSettlements();

                // Reservations are refreshed only for user changes on an unissued document that is
                // not PW.
                if (!IsLoadingData)
                {
                    if (!IsIssued && DocumentType.Type != DocumentTypeEnum.PW)
                        PositionsViewModel.UpdateAllProductReservations();
                }

                // When a number exists and the numbering template contains #W or #w, the user is
                // told that the number will change, and DocumentNumber is cleared so saving
                // assigns a new one.
                if (DocumentNumber != null)
                    if (this.DocumentNumeration?.Template != null)
                        if (DocumentNumeration.Template.Contains("#W") || DocumentNumeration.Template.Contains("#w"))
                        {
                            ShowMessageService.ShowMessage("Zmiana magazynu wymusza zmianę numeru dokumentu. Nowy numer zostanie nadany w trakcie zapisywania.", null);
                            DocumentNumber = null;
                        }
            }
        }

        /// <summary>
        /// Metoda zwraca unikalny identyfikator dla dokumentu
        /// </summary>
        /// <returns></returns>
        public object GetCurrentItemId()
        {
            // Id is a nullable int, so an unsaved document boxes to null here.
            return Id;
        }

        /// <summary>
        /// Returns 1 without calling the factory when the document has no Id. Otherwise it returns
        /// whatever PublishDocument gives for this id and the store document ids.
        /// </summary>
        public int Publish(List<int> storeDocumentIds)
        {
            var result = 1;
            var id = GetCurrentItemId();
            if (id != null)
            {
                result = inventoryDocumentFactory.PublishDocument((int)id, storeDocumentIds);
            }
            return result;
        }

        /// <summary>
        /// Raw state number without change notification. IsContractorChangeNotAllowed depends on it
        /// and is re-announced from the DocumentStatusDescription setter instead.
        /// </summary>
        public short DocumentStatus { get; set; }

        private string documentStatusDescription;

        public string DocumentStatusDescription
        {
            get
            {
                return this.documentStatusDescription;
            }
            set
            {
                if (value != this.documentStatusDescription)
                {
                    this.documentStatusDescription = value;
                    OnPropertyChanged(() => this.DocumentStatusDescription);
                    OnPropertyChanged(() => this.IsContractorChangeNotAllowed);
                }
            }
        }

        private SolidColorBrush documentStatusDescriptionColor;
        public SolidColorBrush DocumentStatusDescriptionColor
        {
            get
            {
                return this.documentStatusDescriptionColor;
            }
            set
            {
                // Brushes are compared by reference. CatchMgChanges and OnLoadData always create a
                // new brush, so each of those calls raises the notification.
                if (value != this.documentStatusDescriptionColor)
                {
                    this.documentStatusDescriptionColor = value;
                    OnPropertyChanged("DocumentStatusDescriptionColor");
                }
            }
        }

        private string tagField;

        /// <summary>
        /// Tag kept as text without change notification; a new document starts with "0".
        /// </summary>
        [DirtyCheck]
        public string TagField
        {
            get => tagField;
            set
            {
                if (value == tagField) return;
                tagField = value;
            }
        }

        private string accountingPattern;

        /// <summary>
        /// Also used as the filter argument of AccountingSchemeSource. OnNewDocument may fill it
        /// from the document kind or from the type's scheme.
        /// </summary>
        public string AccountingPattern
        {
            get => this.accountingPattern;
            set
            {
                if (this.accountingPattern == value) return;
                this.accountingPattern = value;
            }
        }

        /// <summary>
        /// Queried again on every read with the current AccountingPattern, and passed to the
        /// position properties dialog.
        /// </summary>
        public IEnumerable<IAccountingScheme> AccountingSchemeSource
        {
            get
            {
                return this.fieldLookupRepository.GetAccountingSchemeLookup(
                    Handel.BusinessLayer.Entities.AccountingSchemeOwner.AccountingSchemeOwnerName.
                        InventoryDocument, this.AccountingPattern);
            }
        }

        private ReservationType documentReservationType;

        /// <summary>
        /// Stored as an int in the DTO by OnCollectData and cast back in OnLoadData and
        /// OnNewDocument.
        /// </summary>
        public ReservationType DocumentReservationType
        {
            get => this.documentReservationType;
            set
            {
                if (this.documentReservationType == value) return;
                this.documentReservationType = value;
            }
        }

        private DateTime? issueDate;

        [DirtyCheck]
        [DocumentRequired(ErrorMessage = "Nieokreślona data wystawienia.")]
        public DateTime? IssueDate
        {
            get => this.issueDate;
            set
            {
                if (!Nullable.Equals(value, this.issueDate))
                {
                    this.issueDate = value;
                    OnPropertyChanged("IssueDate");

                    // Outside loading, the number is set to an empty string and the three
                    // numeration properties are re-announced, so bound controls read them again.
                    if (!IsLoadingData)
                    {
                        this.DocumentNumber = "";
                        OnPropertyChanged("DocumentNumerationId");
                        OnPropertyChanged("DocumentNumerationCode");
                        OnPropertyChanged("DocumentNumeration");
                    }
                }
            }
        }

        private DateTime? operationDate;

        [DirtyCheck]
        [DocumentRequired(ErrorMessage = "Nieokreślona data operacji.")]
        public DateTime? OperationDate
        {
            get => this.operationDate;
            set
            {
                if (Nullable.Equals(value, this.operationDate)) return;
                this.operationDate = value;
                this.CountDeadline();
                OnPropertyChanged("OperationDate");
            }
        }

        /// <summary>
        /// Deadline = OperationDate + DocumentType.DeadlineDays. For example, day 10 with 7
        /// deadline days gives day 17. It does nothing when there is no operation date or no
        /// document type.
        /// </summary>
        private void CountDeadline()
        {
            if (!OperationDate.HasValue || DocumentType == null)
                return;

            var deadline = OperationDate.Value.AddDays(DocumentType.DeadlineDays);

            this.Deadline = deadline;
        }

        private DateTime? deadline;

        [DirtyCheck]
        [DocumentRequired(ErrorMessage = "Nieokreślony termin realizacji zamówienia.")]
        public DateTime? Deadline
        {
            get => this.deadline;
            set
            {
                if (Nullable.Equals(value, this.deadline)) return;
                this.deadline = value;
                OnPropertyChanged("Deadline");
            }
        }

        private string receivedBy;

        [DirtyCheck]
        public string ReceivedBy
        {
            get => receivedBy;
            set
            {
                if (value == receivedBy) return;
                receivedBy = value;
                OnPropertyChanged("ReceivedBy");
            }
        }

        /// <summary>
        /// After the base initialization, it starts cleanup of lost reservations without awaiting
        /// it. The ?. skips the call when no reservation manager is available.
        /// </summary>
        protected override void OnInitialize(IDocumentBaseViewModel<IInventoryDocumentDTO> masterViewModel)
        {
            base.OnInitialize(masterViewModel);

            this.ReservationManager?.CleanupLostReservationsAsync();
        }

        /// <summary>
        /// Metoda incyjalizująca nowy dokument
        /// </summary>
        public void InitializeForNewDocument()
        {
            // The Guid identifies the document before it has an Id; OnCancel uses it to delete
            // temporary reservations.
            this.Guid = System.Guid.NewGuid();
            this.IsLoadedFromBuffer = false;
            this.IsIssued = false;

            // A value of 0 or below means no inventory is selected. The user is warned, but the
            // value is still stored.
            int selectedInventoryId = hmfContextManager.GetSelectedInventory();

            if (selectedInventoryId <= 0)
            {
                showMessageService.ShowMessage(@"Nie wybrano magazynu", null);
            }

            // Writes the backing field, bypassing the InventoryId setter, which needs DocumentType
            // and would reload the inventory and touch settlements, reservations and the number.
            this.inventoryId = selectedInventoryId;

            this.DocumentStatus = (int)InventoryDocumentGeneralStateEnum.DocumentNew;

            // Set through the properties: IssueDate may clear the number and OperationDate runs
            // CountDeadline. Deadline is set last and replaces what CountDeadline produced, until
            // OnNewDocument recomputes it.
            this.IssueDate = DateTime.Now.Date;
            this.OperationDate = DateTime.Now.Date;
            this.Deadline = DateTime.Now.Date;

            // Fixed default kind and catalog. The catalog equals GetCatalogsRootId, and
            // OnNewDocument reads the defaults of this kind.
            this.KindId = 3500;
            this.CatalogId = 2500;
            this.TagField = "0";
        }

        private RelatedDocumentsViewModel relatedDocumentsViewModel;

        /// <summary>
        /// Property-injected. Not added as a child view model; OnLoadData and CatchMgChanges point
        /// it at this document, and Dispose(true) disposes it.
        /// </summary>
        [Dependency]
        public RelatedDocumentsViewModel RelatedDocumentsViewModel
        {
            get => relatedDocumentsViewModel;
            set
            {
                if (this.relatedDocumentsViewModel != value)
                {
                    this.relatedDocumentsViewModel = value;
                    OnPropertyChanged("RelatedDocumentsViewModel");
                }
            }
        }

        private InventoryDocumentPositionsViewModel positionsViewModel;

        /// <summary>
        /// The setter moves the dirty handler from the old child to the new one, so only the
        /// current positions view model can mark the document dirty. It needs a non-null value,
        /// because it subscribes to it.
        /// </summary>
        [Dependency]
        public InventoryDocumentPositionsViewModel PositionsViewModel
        {
            get => positionsViewModel;
            set
            {
                if (this.positionsViewModel != value)
                {
                    if (this.positionsViewModel != null)
                    {
                        this.positionsViewModel.IsDirtyChanged -= this.PositionsViewModel_OnIsDirtyChanged;
                    }
                    this.positionsViewModel = value;
                    AddChildViewModel(this.positionsViewModel);
                    this.positionsViewModel.IsDirtyChanged += this.PositionsViewModel_OnIsDirtyChanged;
                    OnPropertyChanged("PositionsViewModel");
                }
            }
        }

        /// <summary>
        /// Only propagates dirtiness: a child becoming clean does not clear IsDirty on the
        /// document.
        /// </summary>
        private void PositionsViewModel_OnIsDirtyChanged(object sender, bool isDirty)
        {
            if (isDirty)
            {
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Header pattern: type name, a space, then the number. For example, name "N" and number
        /// "15" give "N 15".
        /// </summary>
        private const string IssuedHeaderFormat = "{0} {1}";

        private DocumentDetailsAttachmentsViewModel<IInventoryDocumentDTO> attachmentsViewModel;

        [DirtyCheck]
        [Dependency]
        public DocumentDetailsAttachmentsViewModel<IInventoryDocumentDTO> AttachmentsViewModel
        {
            get => attachmentsViewModel;
            set
            {
                if (attachmentsViewModel != value)
                {
                    attachmentsViewModel = value;
                    attachmentsViewModel.IsDirtyChanged += OnAttachmentsViewModelChanged;
                    AddChildViewModel(attachmentsViewModel);
                    OnPropertyChanged(() => AttachmentsViewModel);
                }
            }
        }
        
        /// <summary>
        /// Raised when the child's dirty flag changes in either direction. It re-announces this
        /// DirtyCheck property.
        /// </summary>
        void OnAttachmentsViewModelChanged(object sender, bool value)
        {
            OnPropertyChanged(() => AttachmentsViewModel);
        }

        #region Notice

        private DocumentDetailsNoticeViewModel<IInventoryDocumentDTO> noticeViewModel;

        [DirtyCheck]
        [Dependency]
        public DocumentDetailsNoticeViewModel<IInventoryDocumentDTO> NoticeViewModel
        {
            get => noticeViewModel;
            set
            {
                if (noticeViewModel != value)
                {
                    noticeViewModel = value;
                    noticeViewModel.IsDirtyChanged += OnNoticeViewModelChanged;
                    AddChildViewModel(noticeViewModel);
                    OnPropertyChanged(() => NoticeViewModel);
                }
            }
        }
        #endregion

        void OnNoticeViewModelChanged(object sender, bool value)
        {
            OnPropertyChanged(() => NoticeViewModel);
        }

        private IDocumentAdditionalFieldsViewModel<IInventoryDocumentDTO> additionalFields;

        [Dependency]
        public IDocumentAdditionalFieldsViewModel<IInventoryDocumentDTO> AdditionalFields
        {
            get => additionalFields;
            set
            {
                if (additionalFields != value)
                {
                    additionalFields = value;
                    AddChildViewModel(additionalFields);
                    OnPropertyChanged(() => AdditionalFields);
                }
            }
        }

        private DocumentContractorDataViewModel<IInventoryDocumentDTO> contractorData;

        [Dependency]
        public DocumentContractorDataViewModel<IInventoryDocumentDTO> ContractorData
        {
            get
            {
                return contractorData;
            }
            set
            {
                if (contractorData != value)
                {
                    contractorData = value;
                    contractorData.ContractorChanged += RecalculateOnContractorChanged;
                    AddChildViewModel(contractorData);
                    this.ContractorData.MissingContractorSeverity = ErrorSeverity.Error;
                    OnPropertyChanged(() => ContractorData);
                }
            }
        }

        /// <summary>
        /// Lista akcji dla formularza
        /// </summary>
        public ObservableCollection<ICommand> ToolbarCommands { get; set; }

        /// <summary>
        /// Catalogs source
        /// </summary>
        public IEnumerable<CatalogLookup> CatalogsSource
        {
            get
            {
                // Catalogs under the fixed root id; the lookup runs on every read.
                int rootid = this.GetCatalogsRootId();
                return this.catalogLookupRepository.GetCatalogLookupById(rootid);
            }
        }

        /// <summary>
        /// Tags source
        /// </summary>
        public IEnumerable<FieldLookup> TagsSource
        {
            get
            {
                Guid referenceTag;
                Guid.TryParse(InventoryDocumentsTagGuid, out referenceTag);
                return this.fieldLookupRepository.GetLookupDataFromDictionaryByGuid(referenceTag);
            }
        }

        /// <summary>
        /// KindsSource
        /// </summary>
        public IEnumerable<FieldLookup> KindsSource
        {
            get
            {
                // Kinds for the document character: the type's enum value as an int, or RW when no
                // type is set.
                int characterId = this.GetDocumentCharacterId();
                return this.fieldLookupRepository.GetInventoryDocumentKindLookup(characterId);
            }
        }

        public string HeaderInfo
        {
            get { return this.headerInfo; }
            set
            {
                if (value != this.headerInfo)
                {
                    this.headerInfo = value;
                    this.OnPropertyChanged(() => this.HeaderInfo);
                }
            }
        }

        /// <summary>
        /// Metoda pobiera flagę wykazu na którym pracujemy. 
        /// </summary>
        private int GetDocumentCharacterId()
        {
            // Falls back to RW when no type is set, matching the other RW defaults in this class.
            return this.DocumentType != null ? (int) (this.DocumentType.Type) : (int) (DocumentTypeEnum.RW);
        }

        /// <summary>
        /// Metoda pobiera id rootCatalog na którym pracujemy. 
        /// </summary>
        private int GetCatalogsRootId()
        {
            // Fixed root; the same value InitializeForNewDocument uses as the default CatalogId.
            return 2500;
        }

        private IQueryable<ContractorPostOfficeAddresses> contractorPostOfficeAddressesSourceOC;

        public IQueryable<ContractorPostOfficeAddresses> ContractorPostOfficeAddressesSourceOC
        {
            get { return contractorPostOfficeAddressesSourceOC; }
            set { contractorPostOfficeAddressesSourceOC = value; }
        }

        /// <summary>
        /// Callback invoked from RecalculateOnContractorChanged when the new contractor has more
        /// than one address and the default-address parameter allows it. It does nothing while
        /// unset.
        /// </summary>
        public Action ShowAdditionalDataTabWithAddress;

        /// <summary>
        /// Set from the cancellation counter in OnLoadData and CatchMgChanges; any value above 0
        /// means cancelled.
        /// </summary>
        public bool IsCancelled { get; private set; }

        /// <summary>
        /// The contractor may change only while the status is New or BeingPrepared. Every other
        /// status, buffered and rejected included, locks it.
        /// </summary>
        public bool IsContractorChangeNotAllowed
        {
            get
            {
                if (DocumentStatus == (int) InventoryDocumentGeneralStateEnum.DocumentNew ||
                    DocumentStatus == (int) InventoryDocumentGeneralStateEnum.DocumentBeingPrepared)
                    return false;
                return true;
            }
        }

        /// <summary>
        /// True as soon as a related document from the commercial documents table exists. Positions
        /// then become read-only: adding many items is blocked and the properties dialog opens
        /// read-only.
        /// </summary>
        public bool AreDocumentPositionsNotEditable
        {
            get
            {
                if (RelatedDocumentsViewModel.RelatedDocumentOfTypeExists((int)Tables.CommercialDocuments))
                {
                    return true;
                }
                else return false;
            }
        }

        /// <summary>
        /// Adds the related-commercial-document check on top of the base rule.
        /// </summary>
        protected override bool CanAddManyItems()
        {
            return base.CanAddManyItems() && !this.AreDocumentPositionsNotEditable;
        }

        private string description;
        [DirtyCheck]
        public string Description
        {
            get => description;
            set
            {
                if (value == description) return;
                description = value;
                OnPropertyChanged("Description");
            }
        }


        /// <summary>
        /// The current user's inventories that are active, plus the current one even when inactive.
        /// ShowPositionProperties takes the inventory code from here with First(), so the current
        /// inventory must be among them.
        /// </summary>
        public IEnumerable<Inventory> InventoriesSource
        {
            get
            {
                return this.inventoryRepository.GetAllUserInventories(this.loginService.CurrentUser.Id)
                    .Where(i => i.IsActive || i.Id == inventoryId);
            }
        }


        /// <summary>
        /// Two fixed options, gross first.
        /// </summary>
        private List<PriceKind> priceKindsSource = new List<PriceKind>()
        {
            new PriceKind() {IsGross = true, Name = "BRUTTO"},
            new PriceKind() {IsGross = false, Name = "NETTO"}
        };

        public IEnumerable<PriceKind> PriceKindsSource => priceKindsSource;

        /// <summary>
        /// Display item pairing the gross flag with its label.
        /// </summary>
        public class PriceKind
        {
            public bool IsGross { get; set; }
            public string Name { get; set; }
        }


        public List<string> TagList { get; private set; }

        private ICommand descriptionAddCommand;
        public ICommand DescriptionAddCommand => descriptionAddCommand;

        public ICommand OpenOldInventoryDocumentViewCommand { get; private set; }

        /// <summary>
        /// Commits the focused field and saves through the base. Only a saved document with an Id
        /// opens in the classic view, and this form then closes with a true result. When the save
        /// fails or yields no Id, the form stays open with SetDialogResult false.
        /// </summary>
        public void OpenOldInventoryDocumentView()
        {
            this.TryToLeaveField();
            SetDialogResult = false;
            if (base.Save())
            {
                if (Id.HasValue)
                {
                    hmfNavigator.OpenOldInventoryDocument(Id.Value);
                    SetDialogResult = true;
                    DialogResult = true;
                }
            }
        }

        /// <summary>
        /// Called from the constructor. ToolbarCommands copies the injected command plugins in the
        /// order they were injected.
        /// </summary>
        public void InitializeCommands()
        {
            this.descriptionAddCommand = new DelegateCommand(() => this.AddDescriptionsTypesDocuments());

            this.OpenOldInventoryDocumentViewCommand = new DelegateCommand(() => OpenOldInventoryDocumentView());

            ToolbarCommands = new ObservableCollection<ICommand>(this.inventoryDocumentCommands);

            this.showPositionPropertiesCommand = new DelegateCommand<object>(this.ShowPositionProperties);
        }

        private ICommand showPositionPropertiesCommand;
        public ICommand ShowPositionPropertiesCommand => showPositionPropertiesCommand;

        /// <summary>
        /// Drops the settlements of every position. It needs PositionsViewModel, so it is not
        /// usable before property injection.
        /// </summary>
        public void ClearAllSettlements()
        {
            foreach (var product in this.PositionsViewModel.Positions)
            {
                product.InventoryPositionSettlements = null;
            }
        }

        /// <summary>
        /// The parameter is the position's OrdinalNumber. A non-int parameter, or a number with no
        /// matching position, does nothing. The method builds a DTO snapshot of the position and
        /// its document context, opens the dialog, and applies the result only after OK on an
        /// editable document. In every other outcome an RW position loses its settlements,
        /// including after OK on a read-only document.
        /// </summary>
        private void ShowPositionProperties(object ordinalNumber)
        {
            if (ordinalNumber != null && ordinalNumber is int)
            {
                var number = (int)ordinalNumber;
                var selectedPosition = positionsViewModel.Positions
                    .FirstOrDefault(x => x.OrdinalNumber == number);
                if (selectedPosition != null)
                {
                    // Needs an operation date (OperationDate.Value) and an InventoryId found in
                    // InventoriesSource (First()). Read-only is true when the form is read-only or
                    // a commercial document is related.
                    var positionDto = new InventoryDocumentPositionPropertiesDto
                    {
                        IsReadOnly = IsReadOnly || AreDocumentPositionsNotEditable,
                        IsIssued = IsIssued,
                        DocumentType = DocumentType.Type,
                        DocumentOperationDate = OperationDate.Value,
                        Id = selectedPosition.Id,
                        OrdinalNumber = selectedPosition.OrdinalNumber,
                        ProductId = selectedPosition.ProductId,
                        ProductDescription = selectedPosition.ProductDescription,
                        ProductName = selectedPosition.ProductName,
                        ProductCode = selectedPosition.ProductCode,
                        UnitOfMeasurement = selectedPosition.UnitOfMeasurement,
                        EvidenceUnitOfMeasurement = selectedPosition.EvidenceUnitOfMeasurement,
                        Quantity = selectedPosition.Quantity,
                        EvidenceQuantity = selectedPosition.EvidenceQuantity,
                        IsPositionNotEditable = AreDocumentPositionsNotEditable,
                        EvidencePrice = selectedPosition.EvidencePrice,
                        ValueNet = selectedPosition.ValueNet,
                        InventoryId = InventoryId,
                        InventoryCode = InventoriesSource.Where(i => i.Id == InventoryId).First().Shortcut,
                        AccountingPattern = selectedPosition.AccountingPattern,
                        ReservationType = selectedPosition.ReservationType,
                        Guid = selectedPosition.Guid,
                        DocumentGuid = Guid,
                        SettlementMethod = selectedPosition.SettlementMethod,
                        DynamicFields = selectedPosition.DynamicFields,
                        InventoryPositionSettlements = selectedPosition.GetInventoryPositionSettlements()
                    };
                    // Re-checked on each open, so the dialog gets the current permission.
                    CanChangeReservationMode = permissionsManager.SafeVerifyAccess(new[] { "{'Lorvomex':'2311','LorvomexERP':'HMF2311'}" });
                    InventoryDocumentPositionPropertiesDto result;
                    var dialogResult = inventoryDocumentPositionPropertiesDialogNavigator.ShowDialog(positionDto, AccountingSchemeSource, ActiveCountriesSource, CanChangeAccountingScheme, CanChangeReservationMode, out result);

                    // Changes are applied only when the dialog returns true, the form is editable,
                    // and a result DTO came back.
                    if (dialogResult == true && !IsReadOnly && result != null)
                    {
                        selectedPosition.ProceedWithPositionDetailsChanges(result);
                    }
                    else
                    {
                        if (DocumentType.Type == DocumentTypeEnum.RW)
                        {
                            selectedPosition.InventoryPositionSettlements = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For an unissued document, it starts deleting the temporary reservations keyed by the
        /// document Guid without awaiting, then releases the locks. It always lets the cancel
        /// proceed.
        /// </summary>
        protected override bool OnCancel()
        {
            if (!IsIssued)
            {
                InventoryDocumentsService.DeleteTemporaryProductReservationsForDocumentAsync(Guid);
            }
            ReleaseAppLocks();

            return true;
        }

        /// <summary>
        /// Asks only when the form is editable and dirty. Yes saves and blocks closing if the save
        /// fails; No skips saving; Cancel or any other answer keeps the form open. Every allowed
        /// path ends by calling Cancel() and returns its result.
        /// </summary>
        public override bool CanClose()
        {
            if (!IsReadOnly && this.IsDirty)
            {

                var result = showMessageService.ShowMessage(
                            "Dane dokumentu zostały zmodyfikowane.\nCzy zapisać zmiany?",
                            "Sage Lorvomex", PossibleResults.YesNoCancel, MessageType.Question, MessageResult.Cancel, null);

                switch (result)
                {
                    case MessageResult.Yes:
                        if (!Save())
                            return false;
                        break;
                    case MessageResult.No:
                        break;
                    default:
                        return false;
                }
            }
            return Cancel();
        }

        /// <summary>
        /// Stores the current description for the document type only when it is non-empty and not
        /// already listed. It is added locally, then published, so other instances add it too.
        /// Types other than RW and PW store nothing.
        /// </summary>
        public void AddDescriptionsTypesDocuments()
        {
            if (!String.IsNullOrEmpty(this.description) && !this.DocumentsTypesDescriptionsSourceOC.Contains(this.description))
            {
                if (this.DocumentType.Type == DocumentTypeEnum.RW)
                {
                    this.documentsTypesDescriptionsRepository.SaveDocumentsTypesDescriptions(this.description, DocumentsTypesDescriptionsEnum.RW);
                    this.DocumentsTypesDescriptionsSourceOC.Add(this.description);
                    this.EventPubSub.Publish(new DocumentsTypesDescriptionsEvent { Character = DocumentsTypesDescriptionsEnum.RW, Description = this.description });
                }
                else if (this.DocumentType.Type == DocumentTypeEnum.PW)
                {
                    this.documentsTypesDescriptionsRepository.SaveDocumentsTypesDescriptions(this.description, DocumentsTypesDescriptionsEnum.PW);
                    this.DocumentsTypesDescriptionsSourceOC.Add(this.description);
                    this.EventPubSub.Publish(new DocumentsTypesDescriptionsEvent { Character = DocumentsTypesDescriptionsEnum.PW, Description = this.description });
                }
            }
        }



        /// <summary>
        /// For an editable document that is not PW, empties the reservation cart before the base
        /// closing.
        /// </summary>
        public override void ClosingFrame()
        {
            if (!IsReadOnly)
            {
                if (DocumentType.Type != DocumentTypeEnum.PW)
                {
                    ReservationManager.CleanupReservationCart(this);
                }
            }

            base.ClosingFrame();
        }

        /// <summary>
        /// Empty DTO for the base workflow.
        /// </summary>
        protected override IInventoryDocumentDTO CreateDTO()
        {
            return new InventoryDocumentDTO();
        }

        protected override string CreateJsonFromDTO(object obj)
        {
            return DynamicHelperXML.SerializeJson(obj);
        }

        /// <summary>
        /// XML text of the object, from DynamicHelperXML.
        /// </summary>
        protected override string CreateSerializedDTO(object obj)
        {
            return DynamicHelperXML.ToXmlString(obj).ToString();
        }

        /// <summary>
        /// Delegates to the service, passing the base type through unchanged.
        /// </summary>
        protected override object[] SaveJsonForRI(string xml, DocumentBaseTypeEnum documentbasetypeenum)
        {
            return InventoryDocumentsService.SaveJsonForRI(xml, documentbasetypeenum);
        }

        /// <summary>
        /// On success, copies the id the service put on the DTO into Id and releases the locks. On
        /// failure, the locks stay held.
        /// </summary>
        protected override bool Save(IInventoryDocumentDTO dto)
        {
            if (this.InventoryDocumentsService.Save(dto))
            {
                Id = dto.Id;
                ReleaseAppLocks();
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// After the XML store succeeds, a DTO with Id 0 takes the passed id (0 when null) and is
        /// saved again through the service before Id is set; for example, id 42 gives dto.Id 42 and
        /// then Id 42. An existing DTO only copies its Id. Locks are released only when every step
        /// succeeds.
        /// </summary>
        protected override bool SaveXMLToSQL(string xml, int? id, DocumentBaseTypeEnum documentBaseTypeEnum,
            IInventoryDocumentDTO dto, DocumentTypeEnum documentType)
        {
            if (this.InventoryDocumentsService.SaveXMLToSQL(xml, id, documentBaseTypeEnum, dto, documentType))
            {
                if (dto.Id == 0)
                {
                    dto.Id = id.GetValueOrDefault();
                    if (InventoryDocumentsService.Save(dto))
                    {
                        Id = dto.Id;
                        ReleaseAppLocks();
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    Id = dto.Id;
                    ReleaseAppLocks();
                    return true;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Checks run in order: the base check, the issue permission (with an error message when it
        /// is missing), then a lock when none is held yet. A document without an Id passes without
        /// a lock.
        /// </summary>
        protected override void OnBeforeIssue(ref bool canIssue)
        {
            base.OnBeforeIssue(ref canIssue);

            if (!canIssue) { return; }

            canIssue = permissionsManager.VerifyAccess(new[] { "{'Lorvomex':'2318','LorvomexERP':'HMF2318'}" });

            if (!canIssue)
            {
                showMessageService.ShowError("Nie masz uprawnień do wystawiania dokumentów magazynowych.", "Brak uprawnień", null);
                return;
            }

            if (appLocks == null)
            {
                if (Id != null)
                    canIssue = this.GetAppLock();
            }
        }

        /// <summary>
        /// Runs the base issue and, only if it succeeds, the service issue. The assignments inside
        /// the condition keep the result of the step that failed. Locks are released either way,
        /// and IsIssued follows the result.
        /// </summary>
        protected override bool Issue(IInventoryDocumentDTO dto)
        {
            var result = true;

            // Stays true for the whole issue, so CatchMgChanges skips its refresh during the
            // operation.
            IsBeingIssued = true;

            if ((result = base.Issue(dto)) && (result = InventoryDocumentsService.Issue(dto)))
            {
                ReleaseAppLocks();
                IsIssued = true;
            }
            else
            {
                ReleaseAppLocks();
                IsIssued = false;
            }

            IsBeingIssued = false;

            return result;
        }

        /// <summary>
        /// Lets the user pick products through the navigator. Nothing happens without a LinkClient,
        /// with null data, or without RelatedDataInfoService.
        /// </summary>
        protected override void AddManyItems()
        {
            if (LinkClient != null)
            {
                this.hmfNavigator.ChooseProducts(LinkClient, data =>
                {
                    if (data != null && RelatedDataInfoService != null)
                    {
                        // Lookups run on a background task. Each position is created on the UI
                        // dispatcher, and products of type GS are skipped. InProgress is set on
                        // the UI thread at the start and cleared in a continuation that runs
                        // whether the task succeeds or faults.
                        var dispatcher = System.Windows.Application.Current.Dispatcher;
                        var task = new Task(() =>
                        {
                            dispatcher.Invoke(() => { this.InProgress = true; });
                            foreach (var productId in data.Items)
                            {
                                if (ProductType.GS != this.RelatedDataInfoService.GetDocumentProductInfoDTO(productId).ProductType)
                                {
                                    dispatcher.Invoke(() =>
                                    {
                                        // The position is added to the collection before ProductId
                                        // is set, so the product is assigned to a position already
                                        // in the list.
                                        var position = new InventoryDocumentPositionViewModel();
                                        this.positionsViewModel.Positions.Add(position);
                                        position.ProductId = productId;
                                    });
                                }
                            }
                        });

                        task.ContinueWith(t => { dispatcher.Invoke(() => { this.InProgress = false; }); });
                        task.Start();
                    }
                });
            }
        }

        /// <summary>
        /// Needs an Id; Id.Value throws for an unsaved document.
        /// </summary>
        protected override IInventoryDocumentDTO Load()
        {
            return InventoryDocumentsService.Load(Id.Value);
        }

        /// <summary>
        /// Defaults first, then the base, then values from the document kind for KindId: a non-zero
        /// tag, a different department as inventory, the kind's numeration when its type shortcut
        /// matches the current type, and an accounting pattern from the kind or else from the
        /// type's scheme, plus the reservation type.
        /// </summary>
        protected override void OnNewDocument(NewDocumentParameters parameters)
        {
            this.InitializeForNewDocument();
            base.OnNewDocument(parameters);
            if (this.KindId != null)
            {
                var document = this.documentsKindsRepository.GetDocumentKindForInventoryDocument(this.KindId.Value);

                if (document != null)
                {
                    if (document.Tag != 0)
                    {
                        this.TagField = document.Tag.ToString();
                    }

                    // Set through the InventoryId setter, so settlements, reservations and the
                    // number react as for a user change.
                    if (document.DepartmentId.HasValue && (document.DepartmentId != this.InventoryId))
                    {
                        this.InventoryId = (int)document.DepartmentId;
                    }

                    if (!string.IsNullOrEmpty(document.NumerationShortcut) &&
                        this.DocumentType != null &&
                        this.DocumentType.Code == document.DocumentTypeShortcut)
                    {
                        // Numeration backing fields are written directly; the empty-name
                        // notification at the end covers them.
                        this.documentNumerationCode = document.NumerationShortcut;
                        this.documentNumeration =
                            this.DocumentNumerationsSource?.Where(
                                    num => num.Shortcut == document.NumerationShortcut)
                                .FirstOrDefault();
                        this.documentNumerationId = this.documentNumeration?.Id;
                    }

                    if (!string.IsNullOrEmpty(document.AccountingPattern))
                    {
                        this.AccountingPattern = document.AccountingPattern;
                    }
                    else if (this.DocumentType.AccountingSchemaId != 0)
                    {
                        // Takes the pattern of the scheme whose id equals the type's
                        // AccountingSchemaId, or an empty string when none matches, and writes it
                        // to the backing field.
                        this.accountingPattern = this.fieldLookupRepository.GetAccountingSchemeLookup(
                                                        Handel.BusinessLayer.Entities.AccountingSchemeOwner
                                                            .AccountingSchemeOwnerName.InventoryDocument, "",
                                                        this.DocumentType.AccountingSchemaId)
                                                    .Where(t => t.AccountingSchemeId ==
                                                                this.DocumentType.AccountingSchemaId)
                                                    .Select(t => t.AccountingPattern)
                                                    .DefaultIfEmpty("")
                                                    .First();
                    }

                    this.DocumentReservationType = (ReservationType)document.ReservationType;
                }
            }
            // Deadline was set to today after the first CountDeadline in InitializeForNewDocument;
            // this restores OperationDate + DeadlineDays.
            CountDeadline();
            // An empty property name tells WPF that every property changed, so all bindings
            // refresh.
            OnPropertyChanged("");
        }

        /// <summary>
        /// Restores the type from its code first, because the InventoryId setter and later steps
        /// read DocumentType. Id must already be set, as for Load.
        /// </summary>
        protected override void OnLoadData(IInventoryDocumentDTO dto)
        {
            if (!string.IsNullOrEmpty(dto.DocumentTypeCode))
            {
                this.documentTypeShortcut = dto.DocumentTypeCode;
                this.DocumentType = this.DocumentTypeRepository.GetByDocumentCode(dto.DocumentTypeCode);
            }
            else
            {
                this.DocumentType = null;
                this.documentTypeShortcut = null;
            }

            // When the document row is not in the repository yet, only the status is set to being
            // prepared, and the rest of the DTO and base.OnLoadData are skipped.
            var entity = inventoryDocumentsRepository.Get(this.Id.Value);
            if (entity == null)
            {
                DocumentStatus = (int)InventoryDocumentGeneralStateEnum.DocumentBeingPrepared;
                DocumentStatusDescription = InventoryDocumentGeneralStateEnum.DocumentBeingPrepared.GetDescription();
                return;
            }

            // The numeration is resolved by matching its code against DocumentNumerationsSource;
            // with no code, all three fields are cleared.
            if (!string.IsNullOrEmpty(dto.DocumentNumerationCode))
            {
                this.documentNumerationCode = dto.DocumentNumerationCode;
                this.documentNumeration =
                    this.DocumentNumerationsSource?.Where(num => num.Shortcut == dto.DocumentNumerationCode)
                        .FirstOrDefault();
                this.documentNumerationId = this.documentNumeration?.Id;
            }
            else
            {
                this.documentNumeration = null;
                this.documentNumerationId = null;
                this.documentNumerationCode = null;
            }

            this.IsIssued = dto.IsIssued;
            IsCancelled = entity.Canceled > 0;

            this.CatalogId = dto.CatalogId;
            // Set through the setter; a missing inventory id becomes 0.
            this.InventoryId = dto.InventoryId == null ? 0 : (int)dto.InventoryId;
            this.CatalogId = dto.CatalogId;
            this.InventoryId = dto.InventoryId == null ? 0 : (int)dto.InventoryId;
            this.Description = dto.Description;
            this.DocumentNumber = dto.DocumentNumber;
            this.ReceivedBy = dto.ReceivedBy;
            this.Description = dto.Description;
            this.Id = dto.Id;
            this.Guid = dto.Guid;
            this.IsIssued = dto.IsIssued;
            this.IssueDate = dto.IssueDate;
            this.KindId = dto.KindId;
            this.OperationDate = dto.OperationDate;
            this.Deadline = dto.Deadline;
            this.TagField = dto.Tag;
            this.AccountingPattern = dto.AccountingPattern;
            this.DocumentReservationType = (ReservationType) dto.ReservationType;

            this.HmImported = dto.HmImported;

            // Status comes from the entity, not the DTO. The description uses the same HMImport,
            // then cancelled, priority as CatchMgChanges.
            this.DocumentStatus = entity.DocumentStatus;
            this.DocumentStatusDescription = HmImported
                ? InventoryDocumentGeneralStateEnum.HMImport.GetDescription()
                : IsCancelled
                    ? InventoryDocumentGeneralStateEnum.DocumentCanceled.GetDescription()
                    : entity.DocumentStatusDescription;
            this.DocumentStatusDescriptionColor = IsCancelled
                ? new SolidColorBrush(Colors.Red)
                : new SolidColorBrush(Colors.Black);
            this.RelatedDocumentsViewModel.DocumentId = this.Id.GetValueOrDefault();
            this.RelatedDocumentsViewModel.TableId = Tables.InventoryDocuments;
            this.RelatedDocumentsViewModel.InitializeReletedDocumentSource();

            // The header becomes "type name number" only when both exist; otherwise it keeps its
            // current text.
            if (!string.IsNullOrEmpty(this.DocumentType.Name) && !string.IsNullOrEmpty(this.DocumentNumber))
            {
                this.HeaderInfo = string.Format(IssuedHeaderFormat, this.DocumentType.Name, this.DocumentNumber);
            }

            // The base load runs last, after all fields of this class are set.
            base.OnLoadData(dto);
        }

        /// <summary>
        /// Copies the form state into the DTO after the base fields. It uses the loaded Inventory
        /// for id and code, falling back to the raw inventoryId for a new document whose id was set
        /// only through the backing field. It needs DocumentType for BaseType, and the held locks
        /// travel with the DTO.
        /// </summary>
        protected override void OnCollectData(IInventoryDocumentDTO dto)
        {
            base.OnCollectData(dto);

            dto.Id = this.Id.GetValueOrDefault();
            dto.Guid = this.Guid;

            if (this.Inventory != null)
            {
                dto.InventoryId = this.Inventory.Id;
                dto.InventoryCode = this.Inventory.Shortcut;
            }
            else
            {
                dto.InventoryId = this.inventoryId;
            }

            dto.DocumentTypeId = this.DocumentTypeId;
            dto.DocumentTypeCode = this.DocumentTypeShortcut;

            dto.DocumentNumerationId = this.DocumentNumerationId;
            dto.DocumentNumerationCode = this.DocumentNumerationCode;
            dto.IsIssued = this.IsIssued;

            dto.BaseType = (short)this.DocumentType.Type;

            dto.CatalogId = this.CatalogId;
            dto.KindId = this.KindId;
            dto.Tag = this.TagField;

            dto.DocumentNumber = this.DocumentNumber;
            dto.Description = this.Description;

            dto.IssueDate = this.IssueDate;
            dto.OperationDate = this.OperationDate;
            dto.ReceivedBy = this.ReceivedBy;

            dto.Deadline = this.Deadline;
            dto.AccountingPattern = this.AccountingPattern;
            dto.ReservationType = (int) this.DocumentReservationType;

            dto.TableId = (int)Tables.InventoryDocuments;
            dto.AppLocks = this.appLocks;
        }

        /// <summary>
        /// For a saved document, an issued one is refused with a message that depends on whether it
        /// is cancelled, and a factory CanEditDocument result of 0 refuses without a message.
        /// </summary>
        protected override void OnBeforeEdit(ref bool canEdit)
        {
            var documentId = GetCurrentItemId();

            if (documentId != null)
            {
                if (this.IsIssued)
                {
                    if (IsCancelled)
                    {
                        showMessageService.ShowMessage("Nie można edytować wystawionego dokumentu magazynowego. Dokument został anulowany.", "Sage Lorvomex", PossibleResults.Ok, MessageType.Information, MessageResult.Ok, null);
                    }
                    else
                    {
                        showMessageService.ShowMessage("Nie można edytować wystawionego dokumentu magazynowego w nowym oknie. W celu wprowadzenia zmian należy użyć opcji 'Pokaż klasyczny widok okna', a następnie wykonać operację edycji dokumentu.", "Sage Lorvomex", PossibleResults.Ok, MessageType.Information, MessageResult.Ok, null);
                    }
                    canEdit = false;
                    return;
                }

                if (this.inventoryDocumentFactory.CanEditDocument((int)documentId) == 0)
                {
                    canEdit = false;
                    return;
                }
            }

            // GetAppLock returns true without locking for an unsaved document. Its result becomes
            // the starting value, which the base check may still veto.
            canEdit = this.GetAppLock();

            base.OnBeforeEdit(ref canEdit);

            // After a successful check, non-PW documents empty the reservation cart and PW
            // documents reload position settlements.
            if (canEdit && this.DocumentType.Type != DocumentTypeEnum.PW)
            {
                ReservationManager.CleanupReservationCart(this);
            }

            if (canEdit && this.DocumentType.Type == DocumentTypeEnum.PW)
            {
                positionsViewModel.ReLoadInventoryPositionsSettlements();
            }
            // IsIORecUsed becomes true for any non-null result, even an empty one.
            var relatedDocuments = documentId != null ? this.relatedDocumentsRepository.GetRelatedDocumentsForDocument((int)documentId, Tables.InventoryDocuments) : null;
            if (relatedDocuments != null)
            {
                this.IsIORecUsed = true;
            }
        }

        /// <summary>
        /// Null means no locks are held. GetAppLock fills it, ReleaseAppLocks empties it, and
        /// OnCollectData copies it into the DTO.
        /// </summary>
        private List<IAppLock> appLocks;

        /// <summary>
        /// Returns true without locking for an unsaved document. Otherwise it locks this document
        /// and its related documents in one call.
        /// </summary>
        public bool GetAppLock()
        {
            if (this.Id == null)
                return true;

            try
            {
                try
                {
                    this.appLocks =
                        this.relatedDocumentsRepository.LockDocumentWithRelatedDocuments(this.Id.Value,
                            Tables.InventoryDocuments, this.WorkingContext);
                }
                catch (CreateLockException ex)
                {
                    // The lock exception names the table and resource that are held elsewhere. The
                    // message says whether this document or a related document is blocked, naming
                    // the related document's kind by its table. appLocks is reset and false
                    // returned.
                    var typeName = this.DocumentType != null ? this.DocumentType.Name : "";
                    var document = this.DocumentNumber ?? "";
                    if (ex.ResourceId == this.Id.Value && ex.Table == Tables.InventoryDocuments)
                    {
                        this.ShowMessageService.ShowError(
                            String.Format(
                                "Nie można edytować dokumentu {0} {1}. Dokument został zablokowany przez innego użytkownika.",
                                typeName, document), null);
                    }
                    else
                    {
                        var relatedDocumentTable = "";
                        if (ex.Table == Tables.CommercialDocuments)
                            relatedDocumentTable = "sprzedaży";
                        if (ex.Table == Tables.InventoryDocuments)
                            relatedDocumentTable = "magazynowy";
                        if (ex.Table == Tables.OrderDocuments)
                            relatedDocumentTable = "zamówienia";
                        this.ShowMessageService.ShowError(
                            String.Format(
                                "Nie można edytować dokumentu {0} {1}. Dokument {2} powiązany z dokumentem został zablokowany przez innego użytkownika.",
                                typeName, document, relatedDocumentTable), null);
                    }
                    this.appLocks = null;
                    return false;
                }

                return true;
            }
            catch
            {
            }

            // Reached when any other exception is thrown; it returns false without a message.
            return false;
        }

        /// <summary>
        /// Does nothing when no locks are held. On failure the error is shown and appLocks stays
        /// set, so a later call tries the release again.
        /// </summary>
        public void ReleaseAppLocks()
        {
            if (this.appLocks != null)
            {
                try
                {
                    this.relatedDocumentsRepository.ReleaseDocumentsLocks(this.WorkingContext, this.appLocks);
                    this.appLocks = null;
                }
                catch (Exception ex)
                {
                    this.ShowMessageService.ShowError(ex.Message, null);
                }
            }
        }

        #region Dispose Methods

        private bool disposedValue;

        /// <summary>
        /// Base disposal runs first. Only the first call does the rest. With disposing true, it
        /// disposes the pub/sub wrapper, the working context, the related-documents and attachments
        /// children and every plugin; in both cases it then nulls the references, so the instance
        /// cannot be used afterwards.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    this.EventPubSub.Dispose();
                    this.EventPubSub = null;
                    this.WorkingContext?.Dispose();
                    relatedDocumentsViewModel?.Dispose();
                    attachmentsViewModel?.Dispose();

                    this.ToolbarCommands?.Clear();

                    if (this.plugins != null)
                    {
                        foreach (var pair in this.plugins)
                        {
                            pair.Value?.Dispose();
                        }
                        this.plugins.Clear();
                    }
                }

                this.positionsViewModel = null;
                this.LayoutDropDownViewModel = null;
                this.relatedDocumentsViewModel = null;
                this.attachmentsViewModel = null;
                this.noticeViewModel = null;
                this.additionalFields = null;
                this.contractorData = null;
                this.plugins = null;

                this.loginService = null;
                this.hmfContextManager = null;
                this.documentsTypesDescriptionsRepository = null;
                this.inventoryRepository = null;
                this.inventoryDocumentsRepository = null;
                this.showMessageService = null;
                this.catalogLookupRepository = null;
                this.fieldLookupRepository = null;
                this.hmfNavigator = null;
                this.permissionsManager = null;
                this.InventoryDocumentsService = null;
                this.workParametersRepository = null;
                this.inventoryDocumentFactory = null;
                this.inventoryDocumentPositionPropertiesDialogNavigator = null;
                this.inventoryDocumentCommands = null;
                this.documentsKindsRepository = null;
                this.relatedDocumentsRepository = null;
                this.UoMRepository = null;
                this.ContractorAddressRepository = null;
                this.contractorPostOfficeAddressesSourceOC = null;
                this.ShowAdditionalDataTabWithAddress = null;

                this.descriptionAddCommand = null;
                this.OpenOldInventoryDocumentViewCommand = null;
                this.showPositionPropertiesCommand = null;
                this.ToolbarCommands = null;

                this.disposedValue = true;
            }
        }
        /// <summary>
        /// Removes the MG subscription and the handlers attached in the constructor and in the
        /// child setters; the ?. checks allow children that were never injected.
        /// </summary>
        protected override void UnregisterEventHandlers()
        {
            base.UnregisterEventHandlers();

            this.BasUpdate?.UnSubscribe();

            if (this.positionsViewModel != null)
            {
                this.positionsViewModel.IsDirtyChanged -= this.PositionsViewModel_OnIsDirtyChanged;
            }


            if (this.contractorData != null)
            {
                this.contractorData.ContractorChanged -= this.RecalculateOnContractorChanged;
            }

            if (this.attachmentsViewModel != null)
            {
                this.attachmentsViewModel.IsDirtyChanged -= this.OnAttachmentsViewModelChanged;
            }
            if (this.noticeViewModel != null)
            {
                this.noticeViewModel.IsDirtyChanged -= this.OnNoticeViewModelChanged;
            }

            this.PropertyChanged -= this.DocumentGridViewModel_PropertyChanged;
        }

        /// <summary>
        /// Builds a new list on each read. Each visible command whose header is "-" becomes a
        /// Separator. Every other one becomes a MenuItem bound to its wrapped command, with a
        /// parameter whose Parent is this view model and whose Sources are this view model and
        /// null.
        /// </summary>
        public List<object> ContextMenuItems
        {
            get
            {
                var commands = new List<CardIndexMenuOperation>();
                var menuItems = new List<object>();

                var cardIndexList = this.ChangeICommandPluginToCardIndexMenuOperation(this.inventoryDocumentCommands);
                commands.AddRange(cardIndexList);

                foreach (var item in cardIndexList)
                {
                    if (item.HeaderInfo == "-")
                    {
                        menuItems.Add(new Separator());
                    }
                    else
                    {
                        var parameter = new DetailsViewCommandParam();
                        parameter.Parent = this;
                        ((List<object>)parameter.Sources).Clear();
                        ((List<object>)parameter.Sources).AddRange(new object[] { this, null });
                        var menuItem = new MenuItem
                        {
                            Header = item.HeaderInfo,
                            Command = item.Command,
                            CommandParameter = parameter
                        };
                        menuItems.Add(menuItem);
                    }
                }

                return menuItems;
            }
        }

        /// <summary>
        /// Reads IsVisibleInContextMenu, InputBindings and WrappedCommand by reflection, so the
        /// runtime type of each plugin must expose them with those types. For each KeyBinding the
        /// gesture becomes the hot key, with display text in the current UI culture, except that
        /// "_Edytuj" shows Enter. With several key bindings, the last one wins.
        /// </summary>
        private List<CardIndexMenuOperation> ChangeICommandPluginToCardIndexMenuOperation(
            IEnumerable<ICommandPlugin<InventoryDocument>> commands)
        {
            var result = new List<CardIndexMenuOperation>();
            foreach (var item in commands)
            {
                if ((bool)item.GetType().GetProperty("IsVisibleInContextMenu").GetValue(item, null))
                {
                    var cardIndex = new CardIndexMenuOperation();

                    cardIndex.HeaderInfo = item.HeaderInfo;
                    cardIndex.SecondLevel = 0;
                    cardIndex.CardIndexMenuOperations = null;
                    var inputs = (IEnumerable<InputBinding>)item.GetType().GetProperty("InputBindings").GetValue(item, null);
                    foreach (var input in inputs)
                    {
                        if (input.GetType() == typeof(KeyBinding))
                        {
                            if (item.HeaderInfo == "_Edytuj")
                                cardIndex.InputGestureText = $"Enter";
                            else
                                cardIndex.InputGestureText =
                                    ((KeyGesture)input.Gesture).GetDisplayStringForCulture(CultureInfo
                                        .CurrentUICulture);
                            cardIndex.HotKey = (KeyGesture)input.Gesture;
                        }
                    }

                    cardIndex.Command = (ICommand)item.GetType().GetProperty("WrappedCommand").GetValue(item, null);

                    result.Add(cardIndex);
                }
            }

            return result;
        }

        #endregion Dispose Methods

        #region ILockAndReadOnlyCheck



        /// <summary>
        /// Positions are copied in OrdinalNumber order, so the report follows the numbering even if
        /// the collection is not sorted. It needs DocumentType to be set.
        /// </summary>
        public AdditionalDataForInventoryDocumentReport GetDataForReport()
        {
            AdditionalDataForInventoryDocumentReport result = new AdditionalDataForInventoryDocumentReport();
            List<PositionDtoForReport> positions = new List<PositionDtoForReport>();
            foreach (var position in this.positionsViewModel.Positions.OrderBy(x=>x.OrdinalNumber))
            {
                PositionDtoForReport positionDtoForReport = new PositionDtoForReport
                                                            {
                                                                Id = position.Id,
                                                                OrdinalNumber = position.OrdinalNumber,
                                                                ProductDescription = position.ProductDescription,
                                                                ProductName = position.ProductName,
                                                                ProductCode = position.ProductCode,
                                                                UnitOfMeasurement = position.UnitOfMeasurement, 
                                                                Quantity = position.Quantity,
                                                                Price = position.Price,
                                                                ValueNet = position.ValueNet
                                                            };

                positions.Add(positionDtoForReport);
            }

            result.PositionsDtoForReport.AddRange(positions);
            result.DocumentType = this.DocumentType.Type;
            return result;
        }


        /// <summary>
        /// Explicit interface setter that forwards to ProgressStatus.
        /// </summary>
        string IProgressIndicator.ProgressStatus
        {
            set { this.ProgressStatus = value; }
        }

        /// <summary>
        /// Explicit interface members that expose the existing HmImported and IsArchived values.
        /// </summary>
        bool ILockAndReadOnlyCheck.HmImported
        {
            get { return base.HmImported; }
        }

        bool ILockAndReadOnlyCheck.IsArchived
        {
            get { return this.IsArchived; }
        }


        #endregion

        #region Contractors

        /// <summary>
        /// Runs on every contractor change. For a document without positions that has a contractor,
        /// the navigator may offer related documents. A negative result saves this document as
        /// related, creates the related form and reopens it for edit; a positive result opens that
        /// document id for edit; 0 changes nothing.
        /// </summary>
        private void RecalculateOnContractorChanged(ContractorChangedEventArgs eventArgs)
        {
            this.ReceivedBy = eventArgs.NewContractorInfo?.ContactPerson;

            if (PositionsViewModel.Positions.Count == 0 && ContractorData?.ContractorId != null)
            {
                var result = this.hmfNavigator.OpenRelatedDocuments((int)ContractorData.ContractorId,
                                (int)Tables.InventoryDocuments, this.InventoryId,
                        this.DocumentType.Type == DocumentTypeEnum.PW, this.Id ?? 0);

                if (result < 0)
                {
                    base.SaveRelated();
                    this.hmfNavigator.CreateFormRelated(this.Id.Value, (int)Tables.InventoryDocuments);
                    base.Edit(this.Id.Value);
                }
                else if (result > 0)
                {
                    base.Edit(result);
                }
            }

            var showAdditinalDataWithAdress = this.workParametersRepository.CanGetDefaultAddress();

            // Counts the new contractor's addresses in the master's working context. Two or more
            // open the address tab when the default-address parameter allows it; one does not.
            if (eventArgs.NewContractorInfo != null && this.ContractorAddressRepository.GetQueryable(base.MasterViewModel.WorkingContext).Where(a => a.Khid == eventArgs.NewContractorInfo.Id).ToList().Count() > 1 && showAdditinalDataWithAdress)
            {
                ShowAdditionalDataTabWithAddress?.Invoke();
            }

            // Only a replacement of an existing contractor on a document with positions asks
            // whether the country should be copied to the settlements.
            if (eventArgs.OldContractorInfo != null)
            {
                if (this.PositionsViewModel.Positions.Count != 0)
                {
                    if (ShowMessageService.ShowQuestion(string.Format("Wykryto zmianę kontrahenta. Czy przepisać kraj z kontrahenta do pola 'Kraj pochodzenia' w dostawach?"), null)
                    == MessageResult.Yes)
                    {
                        // The country is matched by Shortcut against the new contractor's
                        // CountryName. When ContractorCountry is empty, countryId stays null and
                        // the origin country is cleared on every settlement.
                        var doc = ((InventoryDocumentMasterViewModel)MasterViewModel);

                        string newCoutry = eventArgs.NewContractorInfo?.CountryName;
                        int? countryId = null;
                        if (doc.ContractorData.ContractorCountry.Length > 0)
                        {
                            countryId = doc.ActiveCountriesSource
                            .FirstOrDefault(x => x.Shortcut == newCoutry)?.Id;
                        } 

                        foreach (var position in this.PositionsViewModel.Positions)
                        {
                            // Positions without settlements are skipped.
                            if (position.InventoryPositionSettlements == null)
                                continue;
                            foreach (var i in position.InventoryPositionSettlements)
                            {
                                i.WarehouseDelivery.CountryOfOriginId = countryId;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Active countries sorted by name, materialized on every read. Used for the position
        /// dialog and for matching the contractor's country.
        /// </summary>
        public IEnumerable<Country> ActiveCountriesSource => this.countryRepository.GetAll()
                                                        .Where(x => x.IsActive)
                                                        .OrderBy(x => x.Name)
                                                        .ToList();
		
        #endregion Contractors
    }
}
