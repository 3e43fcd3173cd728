/*
 * Base of a document screen that owns the header fields, a list of child parts and the document's
 * life cycle. Initialize ties each registered part to this document once. NewDocument and
 * LoadDocument fill the header and parts while IsLoadingData is set, so child dirtiness is
 * ignored, and both end with the document clean. Save and Issue validate the document and all
 * parts, collect a fresh DTO from CreateDTO through every part, and pass it to the subclass's
 * Save; a successful Issue also makes the screen read-only. The WorkingContext is owned here and
 * disposed with the view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Prism.Commands;
using Sage.PL.App.Interfaces.BasUpdate;
using Sage.PL.App.Interfaces.DTO;
using Sage.PL.App.Interfaces.Links;
using Sage.PL.Common.Application;
using Sage.PL.Common.Application.ViewModels;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Wpf.Attributes;
using Sage.PL.Common.Wpf.ViewModel;
using Sage.PL.Handel.ApplicationLayer.ViewModels.Documents;
using Sage.PL.Handel.Core.Interfaces.Repositories.Orders;
using Sage.PL.Handel.Interfaces.Services.Documents;
using Sage.PL.Handel.Interfaces.ViewModels.Documents;
using Sage.PL.HandelBusinessLayer.Entities;
using Sage.PL.HandelBusinessLayer.Enums;
using Unity;

namespace Sage.PL.Handel.ApplicationLayer.ViewModels
{
    /// <summary>
    /// A document screen: its header data, its parts (lines, contractor, attachments, ...) and the
    /// flow new / load / edit / save / issue / cancel. Subclasses supply the DTO and its storage.
    /// </summary>
    public abstract class DocumentBaseViewModel<T> : DocumentPartViewModel<T>, IDocumentBaseViewModel<T>
        where T : class
    {
        /// <summary>
        /// Kept in step with DocumentType and DocumentNumeration by their setters; subclasses can
        /// also set them directly.
        /// </summary>
        protected string documentTypeShortcut;
        protected string documentNumerationCode;
        protected DocumentNumeration documentNumeration;
        protected int? documentNumerationId;

        /// <summary>
        /// Parts in the order they were added, which is also the order of their initialization,
        /// loading, validation and collection.
        /// </summary>
        private readonly List<object> childViewModels = new List<object>();
        /// <summary>
        /// Owned by this view model and disposed in Dispose; OnNewDocument uses it to look up a
        /// document type by id.
        /// </summary>
        private WorkingContext workingContext = new WorkingContext();
        /// <summary>
        /// Set once by Initialize; a part added before then is initialized in OnInitialize, one
        /// added after is initialized at once in AddChildViewModel.
        /// </summary>
        private bool isInitialized;
        private int? id;
        private string documentNumber;
        private DocumentType documentType;
        private bool isIssued;
        /// <summary>
        /// The screen starts read-only and becomes editable only through NewDocument or an allowed
        /// Edit.
        /// </summary>
        private bool isReadOnly = true;
        private bool? dialogResult;
        private bool inProgress;
        private string progressStatus;
        private int? kindId;
        private int? catalogId;

        protected DocumentBaseViewModel(IBasUpdateSubscription basUpdateSubscription)
        {
            BasUpdate = basUpdateSubscription;
            // The command is enabled only when CanAddManyItems allows it, which by default means
            // the document is not read-only.
            AddManyItemsCommand = new DelegateCommand(AddManyItems, CanAddManyItems);
        }

        #region Services

        public IBasUpdateSubscription BasUpdate { get; private set; }

        /// <summary>
        /// When this repository is null, OnNewDocument skips the type lookup and leaves
        /// DocumentType unchanged.
        /// </summary>
        [Dependency]
        public IDocumentTypeRepository DocumentTypeRepository { get; set; }

        [Dependency]
        public IDocumentRelatedDataInfoService RelatedDataInfoService { get; set; }

        [Dependency]
        public IShowMessage ShowMessageService { get; set; }

        /// <summary>Picker through which products and contractors are chosen for the document.</summary>
        public ILinkClient LinkClient { get; set; }

        public WorkingContext WorkingContext => workingContext;

        public LayoutManagerViewModel LayoutManagerViewModel { get; set; }

        public string LayoutTypeName { get; set; }

        #endregion

        #region Header

        public int? Id
        {
            get { return id; }
            set
            {
                if (id != value)
                {
                    id = value;
                    OnPropertyChanged(nameof(Id));
                }
            }
        }

        public Guid Guid { get; set; }

        public DocumentBaseTypeEnum DocumentBaseType { get; protected set; }

        public DocumentType DocumentType
        {
            get { return documentType; }
            set
            {
                // References are compared, so assigning an equal but different DocumentType
                // instance still raises the change and refreshes the shortcut.
                if (!ReferenceEquals(documentType, value))
                {
                    documentType = value;
                    // The shortcut follows the type's Code and becomes null when the type is
                    // cleared.
                    documentTypeShortcut = value?.Code;
                    OnPropertyChanged(nameof(DocumentType));
                }
            }
        }

        public int? DocumentTypeId => DocumentType?.Id;

        public string DocumentTypeShortcut => documentTypeShortcut;

        /// <summary>Numbering series of the document type.</summary>
        public IEnumerable<DocumentNumeration> DocumentNumerationsSource => DocumentType?.DocumentNumerations;

        public DocumentNumeration DocumentNumeration
        {
            get { return documentNumeration; }
            set
            {
                if (!ReferenceEquals(documentNumeration, value))
                {
                    documentNumeration = value;
                    // Id and shortcut are copied from the series; clearing the series sets both to
                    // null.
                    documentNumerationId = value?.Id;
                    documentNumerationCode = value?.Shortcut;
                    OnPropertyChanged(nameof(DocumentNumeration));
                }
            }
        }

        public int? DocumentNumerationId => documentNumerationId;

        public string DocumentNumerationCode => documentNumerationCode;

        [DirtyCheck]
        public string DocumentNumber
        {
            get { return documentNumber; }
            set
            {
                if (documentNumber != value)
                {
                    documentNumber = value;
                    OnPropertyChanged(nameof(DocumentNumber));
                }
            }
        }

        [DirtyCheck]
        public int? KindId
        {
            get { return kindId; }
            set
            {
                if (kindId != value)
                {
                    kindId = value;
                    OnPropertyChanged(nameof(KindId));
                }
            }
        }

        [DirtyCheck]
        public int? CatalogId
        {
            get { return catalogId; }
            set
            {
                if (catalogId != value)
                {
                    catalogId = value;
                    OnPropertyChanged(nameof(CatalogId));
                }
            }
        }

        /// <summary>The issue date of the subclass's IssueDate property, when it has one.</summary>
        DateTime? IDocumentBaseViewModel<T>.IssueDate => GetType().GetProperty("IssueDate")?.GetValue(this, null) as DateTime?;

        #endregion

        #region State

        public bool IsIssued
        {
            get { return isIssued; }
            set
            {
                if (isIssued != value)
                {
                    isIssued = value;
                    OnPropertyChanged(nameof(IsIssued));
                }
            }
        }

        public bool IsReadOnly
        {
            get { return isReadOnly; }
            protected set
            {
                if (isReadOnly != value)
                {
                    isReadOnly = value;
                    OnPropertyChanged(nameof(IsReadOnly));
                }
            }
        }

        /// <summary>True while the document is validated and issued.</summary>
        public bool IsGoingIssue { get; protected set; }

        /// <summary>True while the issue runs.</summary>
        public bool IsBeingIssued { get; set; }

        /// <summary>
        /// True only while NewDocument or LoadDocument fill the screen; during that time a child
        /// turning dirty does not make the document dirty.
        /// </summary>
        public bool IsLoadingData { get; private set; }

        public bool IsIORecUsed { get; set; }

        public bool RefreshPositionSettlements { get; set; }

        public bool HmImported { get; set; }

        public bool IsArchived { get; set; }

        public bool InProgress
        {
            get { return inProgress; }
            set
            {
                if (inProgress != value)
                {
                    inProgress = value;
                    OnPropertyChanged(nameof(InProgress));
                }
            }
        }

        public string ProgressStatus
        {
            get { return progressStatus; }
            set
            {
                if (progressStatus != value)
                {
                    progressStatus = value;
                    OnPropertyChanged(nameof(ProgressStatus));
                }
            }
        }

        /// <summary>Set to close the window with this result.</summary>
        public bool? DialogResult
        {
            get { return dialogResult; }
            set
            {
                // There is no equality check, so setting the same result again still notifies the
                // window.
                dialogResult = value;
                OnPropertyChanged(nameof(DialogResult));
            }
        }

        /// <summary>Whether the window hands a result back when it closes.</summary>
        public bool SetDialogResult { get; set; }

        public ICommand AddManyItemsCommand { get; }

        #endregion

        #region Parts

        /// <summary>A part of the screen: initialized, loaded and collected with the document; its dirtiness makes the document dirty.</summary>
        protected void AddChildViewModel(object child)
        {
            // Null and an already added part are ignored, so a part is never subscribed twice.
            if (child == null || childViewModels.Contains(child))
            {
                return;
            }
            childViewModels.Add(child);
            var dirtyCheck = child as DirtyCheckViewModel;
            if (dirtyCheck != null)
            {
                // This subscription is removed in UnregisterEventHandlers.
                dirtyCheck.IsDirtyChanged += Child_IsDirtyChanged;
            }
            var part = child as DocumentPartViewModel<T>;
            // A part added after Initialize is tied to the document at once; one added before
            // waits for OnInitialize.
            if (part != null && isInitialized)
            {
                part.Initialize(this);
            }
        }

        private void Child_IsDirtyChanged(object sender, bool dirty)
        {
            // Only a change to dirty outside loading counts; a child becoming clean never makes
            // the document clean again.
            if (dirty && !IsLoadingData)
            {
                IsDirty = true;
            }
        }

        /// <summary>
        /// The document can be in its own child list; it is excluded here so that loading,
        /// collecting and validating do not call back into themselves.
        /// </summary>
        private IEnumerable<DocumentPartViewModel<T>> Parts => childViewModels.OfType<DocumentPartViewModel<T>>().Where(p => !ReferenceEquals(p, this));

        /// <summary>Ties the parts to the document; done once, before the first new or load.</summary>
        public void Initialize()
        {
            // Repeated calls do nothing, since NewDocument and LoadDocument call this every time.
            if (!isInitialized)
            {
                isInitialized = true;
                // Sets MasterViewModel to this document, then runs OnInitialize, which initializes
                // the parts.
                Initialize(this);
            }
        }

        protected override void OnInitialize(IDocumentBaseViewModel<T> masterViewModel)
        {
            base.OnInitialize(masterViewModel);
            // ToList takes a snapshot, so a part that adds another part while initializing does
            // not break the loop; the new part is initialized by AddChildViewModel because
            // isInitialized is already true.
            foreach (var part in Parts.ToList())
            {
                part.Initialize(this);
            }
        }

        #endregion

        #region New, load, edit

        public void NewDocument(NewDocumentParameters parameters)
        {
            Initialize();
            // Set before the subclass fills data so that dirty changes in the parts are ignored;
            // the finally clears it even when OnNewDocument throws.
            IsLoadingData = true;
            try
            {
                // A new document is editable from the start.
                IsReadOnly = false;
                OnNewDocument(parameters);
            }
            finally
            {
                IsLoadingData = false;
            }
            // Whatever the filling changed, a new document starts clean.
            IsDirty = false;
        }

        /// <summary>Takes the document type (by id or code) and its first numbering series.</summary>
        protected virtual void OnNewDocument(NewDocumentParameters parameters)
        {
            if (parameters != null && DocumentTypeRepository != null)
            {
                // A type code wins over a type id when both are given.
                if (!string.IsNullOrEmpty(parameters.DocumentTypeCode))
                {
                    DocumentType = DocumentTypeRepository.GetByDocumentCode(parameters.DocumentTypeCode);
                }
                else if (parameters.DocumentTypeId.HasValue)
                {
                    // When no type has the id, FirstOrDefault gives null and DocumentType is
                    // cleared.
                    DocumentType = DocumentTypeRepository.GetQueryable(WorkingContext).FirstOrDefault(t => t.Id == parameters.DocumentTypeId.Value);
                }
            }
            // An existing series is kept; otherwise the type's first series is taken, and with no
            // type or no series it stays null.
            if (DocumentNumeration == null)
            {
                DocumentNumeration = DocumentNumerationsSource?.FirstOrDefault();
            }
        }

        /// <summary>Loads the stored document; it stays read-only unless <paramref name="edit"/> is set and editing is allowed.</summary>
        public void LoadDocument(int documentId, bool edit)
        {
            Initialize();
            // Id is set before Load so the subclass's Load can read which document to fetch.
            Id = documentId;
            // Load runs before IsLoadingData is set; only the filling of the parts is covered by
            // it.
            var dto = Load();
            IsLoadingData = true;
            try
            {
                // A loaded document starts read-only; only Edit below can open it.
                IsReadOnly = true;
                // LoadData suspends this document's own dirty check and calls OnLoadData, which
                // loads every part.
                LoadData(dto);
            }
            finally
            {
                IsLoadingData = false;
            }
            IsDirty = false;
            if (edit)
            {
                // Id already equals documentId here, so Edit does not load again and only asks
                // OnBeforeEdit.
                Edit(documentId);
            }
        }

        /// <summary>Fills the parts from the DTO.</summary>
        protected override void OnLoadData(T dto)
        {
            base.OnLoadData(dto);
            foreach (var part in Parts.ToList())
            {
                part.LoadData(dto);
            }
        }

        /// <summary>Opens the document for editing when <see cref="OnBeforeEdit"/> allows it.</summary>
        public void Edit(int documentId)
        {
            if (Id != documentId)
            {
                // Another document is loaded read-only first; LoadDocument with edit false cannot
                // call back into Edit.
                LoadDocument(documentId, false);
            }
            var canEdit = true;
            // canEdit starts true; an override that sets it false keeps the screen read-only, and
            // one that leaves it true makes it editable.
            OnBeforeEdit(ref canEdit);
            IsReadOnly = !canEdit;
        }

        protected virtual void OnBeforeEdit(ref bool canEdit)
        {
        }

        protected abstract T Load();

        #endregion

        #region Save, issue, cancel

        protected abstract T CreateDTO();

        protected abstract bool Save(T dto);

        /// <summary>Header data and the parts written into the DTO.</summary>
        protected override void OnCollectData(T dto)
        {
            base.OnCollectData(dto);
            foreach (var part in Parts.ToList())
            {
                // Parts write into the same DTO in the order they were added, so a later part
                // writing the same member overwrites an earlier one.
                part.CollectData(dto);
            }
        }

        private T CollectDocument()
        {
            // A new DTO every time, so nothing from an earlier save or issue is carried over.
            var dto = CreateDTO();
            CollectData(dto);
            return dto;
        }

        /// <summary>True when the document and its parts hold no blocking error.</summary>
        protected bool ValidateDocument()
        {
            var valid = Validate();
            foreach (var part in Parts.ToList())
            {
                // &= is used instead of &&, so each part's Validate still runs after an earlier
                // one has failed.
                valid &= part.Validate();
            }
            return valid;
        }

        /// <summary>Validates and saves the document; the document is clean after a successful save.</summary>
        public bool Save()
        {
            // A read-only document is never saved, and because || stops at IsReadOnly, validation
            // runs only for an editable one.
            if (IsReadOnly || !ValidateDocument())
            {
                return false;
            }
            // When the subclass's Save fails, the document stays dirty.
            var saved = Save(CollectDocument());
            if (saved)
            {
                IsDirty = false;
            }
            return saved;
        }

        /// <summary>Saves the document so that a related document can refer to it.</summary>
        protected bool SaveRelated()
        {
            // The same checks as Save apply, so a read-only or invalid document gives false.
            return Save();
        }

        /// <summary>Issues the document when <see cref="OnBeforeIssue"/> allows it.</summary>
        public bool Issue()
        {
            // Stays true through the checks and the issue, and is cleared in finally, also after
            // an early return or an exception.
            IsGoingIssue = true;
            try
            {
                var canIssue = true;
                OnBeforeIssue(ref canIssue);
                if (!canIssue)
                {
                    return false;
                }
                // The DTO is collected after the checks, so it holds the data that was just
                // validated.
                var issued = Issue(CollectDocument());
                if (issued)
                {
                    IsDirty = false;
                    // A successful issue leaves the document clean and read-only.
                    IsReadOnly = true;
                }
                return issued;
            }
            finally
            {
                IsGoingIssue = false;
            }
        }

        /// <summary>Not for a read-only document, nor one holding a blocking error.</summary>
        protected virtual void OnBeforeIssue(ref bool canIssue)
        {
            // The && chain keeps a refusal already made, and ValidateDocument runs only when
            // nothing refused earlier and the document is editable.
            canIssue = canIssue && !IsReadOnly && ValidateDocument();
        }

        /// <summary>The document is saved before it is issued.</summary>
        protected virtual bool Issue(T dto)
        {
            // By default issuing is just Save(dto), so Issue returns the subclass's save result.
            return Save(dto);
        }

        public bool Cancel()
        {
            return OnCancel();
        }

        protected virtual bool OnCancel()
        {
            // By default there is nothing to cancel, so CanClose lets the window close.
            return true;
        }

        /// <summary>Whether the window may close now.</summary>
        public virtual bool CanClose()
        {
            // Closing goes through Cancel; an OnCancel override returning false keeps the window
            // open.
            return Cancel();
        }

        /// <summary>Commits the edit of the field that has the focus; the view does it.</summary>
        public virtual void TryToLeaveField()
        {
        }

        protected virtual bool CanAddManyItems()
        {
            // Adding many items is refused for a read-only document.
            return !IsReadOnly;
        }

        protected virtual void AddManyItems()
        {
        }

        #endregion

        #region Serialized forms

        /// <summary>
        /// The defaults below give no serialized form (null), save nothing for the related-document
        /// JSON (null), and store no XML (false).
        /// </summary>
        protected virtual string CreateJsonFromDTO(object obj)
        {
            return null;
        }

        protected virtual string CreateSerializedDTO(object obj)
        {
            return null;
        }

        protected virtual object[] SaveJsonForRI(string xml, DocumentBaseTypeEnum documentBaseTypeEnum)
        {
            return null;
        }

        protected virtual bool SaveXMLToSQL(string xml, int? id, DocumentBaseTypeEnum documentBaseTypeEnum, T dto, DocumentTypeEnum documentType)
        {
            return false;
        }

        #endregion

        protected override void UnregisterEventHandlers()
        {
            base.UnregisterEventHandlers();
            // Undoes the subscriptions made in AddChildViewModel, so a child's later dirty change
            // no longer reaches this document.
            foreach (var child in childViewModels.OfType<DirtyCheckViewModel>())
            {
                child.IsDirtyChanged -= Child_IsDirtyChanged;
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                // The null check covers a second Dispose, since the context is already null after
                // the first one.
                workingContext?.Dispose();
                // Clearing the list drops the parts; their event handlers are removed in
                // UnregisterEventHandlers, not here.
                childViewModels.Clear();
            }
            // Set to null whether or not disposing is true, so a later Dispose(true) does not
            // dispose the context again.
            workingContext = null;
            BasUpdate = null;
        }
    }
}
