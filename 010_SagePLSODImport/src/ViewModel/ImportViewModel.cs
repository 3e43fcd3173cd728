/*
 * Drives a screen that lists purchase documents fetched from the SOD API, reconciles them into
 * local purchase documents and issues the selected ones. LoadDocumentsAsync fills
 * PurchaseInvoiceItems on a background task, and when settings ask for it, fetches details and
 * prepares a reconciled document for every row. Selecting a row fills the shared
 * PurchaseInvoiceDocument preview, reconciling the row first if it is not yet prepared.
 * ImportDocumentsAsync issues each importable selected row, adds its attachments, link and account
 * data, writes the number and status back to SOD, and drops finished rows from the list.
 * IsLoadingData is set around each background run and disables every command in Commands while
 * true.
 */
using Prism.Events;
using Sage.PL.App.Interfaces.Commands;
using Sage.PL.Common.Controls.Commands;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Interfaces.Validation;
using Sage.PL.SODImport.DTO;
using Sage.PL.SODImport.Model;
using Sage.PL.SODImport.Services;
using ISettingsService = Sage.PL.SODImport.Services.ISettingsService;
using Sage.PL.Users.Interfaces.Services;
using Lorvomex.Common.Defs;
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Unity;
using MessageResult = Sage.PL.Common.Interfaces.MessageResult;

namespace Sage.PL.SODImport.ViewModel
{
    public class ImportViewModel : DevExpress.Mvvm.ViewModelBase
    {
        /// <summary>
        /// Has no change notification of its own. LoadDocumentsAsync replaces the whole collection
        /// and raises PropertyChanged by hand, and ImportDocumentsAsync removes rows that were
        /// fully imported.
        /// </summary>
        public ObservableCollection<ImportItemViewModel> PurchaseInvoiceItems { get; set; }

        private ObservableCollection<ImportItemViewModel> _selectedPurchaseInvoiceItems;
        /// <summary>
        /// Multi-selection that AutoReconcileDocuments and ImportDocumentsAsync act on.
        /// LoadDocumentsAsync resets it to an empty collection before each reload.
        /// </summary>
        public ObservableCollection<ImportItemViewModel> SelectedPurchaseInvoiceItems
        {
            get { return _selectedPurchaseInvoiceItems; }
            set
            {
                _selectedPurchaseInvoiceItems = value;
                RaisePropertyChanged(nameof(SelectedPurchaseInvoiceItems));
            }
        }

        private ImportItemViewModel _selectedPurchaseInvoiceItem;
        /// <summary>
        /// Single current row whose documents are shown through PurchaseInvoiceDocument.
        /// </summary>
        public ImportItemViewModel SelectedPurchaseInvoiceItem
        {
            get { return _selectedPurchaseInvoiceItem; }
            set
            {
                _selectedPurchaseInvoiceItem = value;
                RaisePropertyChanged("SelectedPurchaseInvoiceItem");

                // A null item gives null here, not false, so it takes the else branch and clears
                // both documents of the preview.
                if (_selectedPurchaseInvoiceItem?.IsPrepared == false)
                {
                    // Reconciliation calls the API and the reconciliation service, so it runs off
                    // the UI thread. autoReconcileSingleDocument pushes the result into the
                    // preview itself once done.
                    Task.Run(() =>
                    {
                        try
                        {
                            IsLoadingData = true;
                            autoReconcileSingleDocument(_selectedPurchaseInvoiceItem);
                        }
                        finally
                        {
                            IsLoadingData = false;
                        }
                    });
                }
                else
                {
                    PurchaseInvoiceDocument.PurchaseDocument = SelectedPurchaseInvoiceItem?.ReconciledDocument;
                    PurchaseInvoiceDocument.SODDocument = SelectedPurchaseInvoiceItem?.SODDocument;
                }
                // This notification fires before a background reconciliation finishes;
                // autoReconcileSingleDocument raises it again afterwards.
                RaisePropertyChanged("PurchaseInvoiceDocument");
            }
        }

        public PurchaseDocumentViewModel PurchaseInvoiceDocument
        {
            get { return GetValue<PurchaseDocumentViewModel>(); }
            // Assigning a new preview object immediately binds it to whatever row is selected at
            // that moment.
            set
            {
                SetValue(value);
                PurchaseInvoiceDocument.PurchaseDocument = SelectedPurchaseInvoiceItem?.ReconciledDocument;
                PurchaseInvoiceDocument.SODDocument = SelectedPurchaseInvoiceItem?.SODDocument;
            }
        }

        /// <summary>
        /// Text for the wait indicator; each long operation sets it before switching IsLoadingData
        /// on.
        /// </summary>
        public string WaitIndicatorText
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Read by the can-execute check of every toolbar command, so toggling it enables or
        /// disables the toolbar.
        /// </summary>
        public bool IsLoadingData
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }

        readonly IUnityContainer _container;
        public readonly IShowMessage showMessage;
        private readonly ISODApiService _sodApi;
        private readonly IPurchaseDocumentService _reconcilationDocumentService;
        private readonly ISettingsService _settingsService;
        private readonly IDocumentIssueService _documentIssueService;
        private readonly IDecreeService _decreeService;
        private readonly IEventAggregator eventAggregator;
        public readonly ICommonLayoutSettingsService commonLayoutSettingsService;
        public readonly ILoginService loginService;
        private readonly IPermissionsManager permissionsManager;

        public ImportViewModel(IUnityContainer container,
            IShowMessage showMessage,
            ISODApiService sodApi,
            IPurchaseDocumentService reconcilationDocumentService,
            ISettingsService settingsService,
            IDocumentIssueService documentIssueService,
            ILoginService loginService,
            IEventAggregator eventAggregator,
            ICommonLayoutSettingsService commonLayoutSettingsService,
            IDecreeService decreeService,
            IPermissionsManager permissionsManager)
        {
            this._container = container;
            this.showMessage = showMessage;
            this._sodApi = sodApi;
            this._reconcilationDocumentService = reconcilationDocumentService;
            this._settingsService = settingsService;
            this._documentIssueService = documentIssueService;
            this._decreeService = decreeService;
            this.loginService = loginService;
            this.commonLayoutSettingsService = commonLayoutSettingsService;
            this.eventAggregator = eventAggregator;
            this.permissionsManager = permissionsManager;
            // Four toolbar entries: auto-reconcile, import, export and reload, each unavailable
            // while IsLoadingData is true.
            Commands = new List<ICommandPlugin<SODDocument>>
            {
                new GesturedCommandWrapperPlugin<SODDocument>(new DelegateCommand(AutoReconcileDocuments, () => !IsLoadingData), ()=>true, ()=>false)
                {
                    HeaderInfo = "Uzgodnij automatycznie",
                    ImageSourceName = "GenerateIcon",
                    ToolbarTipContent = "Automatyczne uzgodnienie zaznaczonych dokumentów."
                },
                new GesturedCommandWrapperPlugin<SODDocument>(new DelegateCommand(async () => await ImportDocumentsAsync(), () => !IsLoadingData), ()=>true, ()=>false)
                {
                    HeaderInfo = "Wystaw dokumenty",
                    ImageSourceName = "PublishDocumentIcon",
                    ToolbarTipContent = "Import zaznaczonych dokumentów zakupu."
                },
                 new GesturedCommandWrapperPlugin<SODDocument>(new DelegateCommand(OnExportOperationsExecute, () => !IsLoadingData), ()=>true, ()=>false)
                 {
                    HeaderInfo = "Eksport danych",
                    ImageSourceName = "ExportIcon",
                    ToolbarTipContent = "Eksport danych do arkusza Excel."
                },
                 new GesturedCommandWrapperPlugin<SODDocument>(new DelegateCommand(async () => await LoadDocumentsAsync(), () => !IsLoadingData), ()=>true, ()=>false)
                 {
                    HeaderInfo = "Odśwież arkusz",
                    ImageSourceName = "RefreshIcon",
                    ToolbarTipContent = "Ponowne załadowanie danych z API."
                }
            };

            // Row preview, handled by documentPreviewExecuted; unlike the toolbar commands it has
            // no loading check.
            DocumentPreviewCommand = new DelegateCommand<ImportItemViewModel>(documentPreviewExecuted);

            PurchaseInvoiceItems = new ObservableCollection<ImportItemViewModel>();
            IsLoadingData = false;
        }

        public event EventHandler ExportOperationsExecute;
        /// <summary>
        /// Export is not performed here; the command only raises ExportOperationsExecute for its
        /// subscribers.
        /// </summary>
        protected virtual void OnExportOperationsExecute()
        {
            ExportOperationsExecute(this, new EventArgs());
        }

        public List<ICommandPlugin<SODDocument>> Commands { get; set; }
        public DelegateCommand<ImportItemViewModel> DocumentPreviewCommand { get; set; }

        /// <summary>
        /// Settings are read on every call, so changes to domain or tenant take effect at once. The
        /// link is built from domain, tenant and the SOD document id and opened by Process.Start.
        /// </summary>
        private void documentPreviewExecuted(ImportItemViewModel document)
        {
            Settings settings = _settingsService.ReadSettings();

            // Rows that hold only the short record, with no details fetched yet, open nothing.
            if (document.SODDocument != null)
            {
                Process.Start(_sodApi.GetDocumentLink(settings.UrlDomain, settings.TenantID, document.SODDocument.doc_id.Value));
            }
        }

        /// <summary>
        /// Reconciling rebuilds each document and discards manual edits, so the user must confirm
        /// first. With an empty selection no question is asked and the loop below does nothing.
        /// </summary>
        private void AutoReconcileDocuments()
        {
            if (SelectedPurchaseInvoiceItems.Any() && showMessage.ShowQuestion("Uzgodnienie spowoduje utratę ręcznie wprowadzonych danych na dokumentach.\nCzy kontynuować?", this) != MessageResult.Yes)
            {
                return;
            }

            // Selected rows are reconciled one after another on a single background task.
            Task.Run(() =>
            {
                try
                {
                    IsLoadingData = true;
                    foreach (var item in SelectedPurchaseInvoiceItems)
                    {
                        autoReconcileSingleDocument(item);
                    }
                }
                finally
                {
                    IsLoadingData = false;
                }
            });
        }

        /// <summary>
        /// Fetches details only on the first call for a row, using the id from the short record. It
        /// rebuilds ReconciledDocument on every call, which overwrites manual edits.
        /// </summary>
        private void autoReconcileSingleDocument(ImportItemViewModel purchaseDocument)
        {
            if (purchaseDocument == null)
            {
                return;
            }

            if (purchaseDocument.SODDocument == null)
            {
                WaitIndicatorText = "Pobieranie szczegółów dokumentu i uzgadnianie...";
                purchaseDocument.SODDocument = _sodApi.GetInvoiceDetails(purchaseDocument.SODDocumentShort.doc_id.Value);
            }

            purchaseDocument.ReconciledDocument = _reconcilationDocumentService.PreparePurchaseDocument(purchaseDocument.SODDocument);
            // The preview is refreshed from the selected row, not from the row just processed.
            // During a batch it therefore keeps showing the selected row, now reconciled if it was
            // in the batch.
            PurchaseInvoiceDocument.PurchaseDocument = SelectedPurchaseInvoiceItem?.ReconciledDocument;
            PurchaseInvoiceDocument.SODDocument = SelectedPurchaseInvoiceItem?.SODDocument;
            RaisePropertyChanged("PurchaseInvoiceDocument");
        }

        /// <summary>
        /// Confirmation is asked only when rows already exist, because reloading replaces them and
        /// their edits.
        /// </summary>
        public async Task LoadDocumentsAsync()
        {
            if (PurchaseInvoiceItems.Any() && showMessage.ShowQuestion("Odświeżenie arkusza spowoduje utratę ręcznie wprowadzonych danych na dokumentach.\nCzy kontynuować?", this) != MessageResult.Yes)
            {
                return;
            }

            WaitIndicatorText = "Pobieranie danych z SOD...";
            IsLoadingData = true;
            Settings settings = _settingsService.ReadSettings();

            // The selection and list are emptied before the fetch, so old rows vanish while
            // loading runs.
            SelectedPurchaseInvoiceItems = new ObservableCollection<ImportItemViewModel>();
            List<ImportItemViewModel> invoiceList = new List<ImportItemViewModel>();
            PurchaseInvoiceItems.Clear();
            try
            {
                await Task.Run(() =>
                {
                    // Only states with a non-empty tpguid are passed as filters to the invoice
                    // list query.
                    var activeDocumentTypes = _sodApi.GetDocumentStates()
                        .Where(x => !String.IsNullOrEmpty(x.tpguid))
                        .Select(x => x.tpguid)
                        .ToList();

                    // Newest first: ids 7, 12 and 9 come out as 12, 9, 7. Rows whose iscorc is
                    // true are skipped, while null and false are kept.
                    foreach (SODVatNoteShortDTO shortDoc in _sodApi.GetPurchaseInvoiceList(activeDocumentTypes).OrderByDescending(x => x.doc_id).ToList())
                    {
                        if (shortDoc.iscorc != true)
                        {
                            ImportItemViewModel doc = new ImportItemViewModel { SODDocumentShort = shortDoc };

                            // With AutoPrepare every row gets details and a reconciled document
                            // here, one API call per row. Otherwise rows hold only the short
                            // record until they are selected or auto-reconciled.
                            if (settings.AutoPrepare)
                            {
                                doc.SODDocument = _sodApi.GetInvoiceDetails(shortDoc.doc_id.Value);
                                doc.ReconciledDocument = _reconcilationDocumentService.PreparePurchaseDocument(doc.SODDocument);
                            }
                            invoiceList.Add(doc);
                        }
                    }

                    // The collection is replaced in one step instead of being filled row by row,
                    // then the change is announced.
                    PurchaseInvoiceItems = new ObservableCollection<ImportItemViewModel>(invoiceList);
                    RaisePropertyChanged("PurchaseInvoiceItems");

                    // The preview object is created on the first load only; later loads reuse it.
                    if (PurchaseInvoiceDocument == null)
                    {
                        PurchaseInvoiceDocument = new PurchaseDocumentViewModel(_container);
                    }
                });

                // Runs after the background task, so selecting the first (newest) row goes through
                // the setter and reconciles it if needed.
                if (PurchaseInvoiceItems.Any()) { SelectedPurchaseInvoiceItem = PurchaseInvoiceItems[0]; }
            }
            catch (HttpRequestException e)
            {
                // Only a 403 produces a message. Other HttpRequestExceptions end the load with no
                // message, and other exception types propagate after the finally block.
                if (e.Message.Contains("403"))
                {
                    showMessage.ShowError("Błąd autoryzacji w API SOD. Sprawdź ustawienia połączenia w konfiguracji.", null);
                }
            }
            finally
            {
                IsLoadingData = false;
            }
        }

        public async Task ImportDocumentsAsync()
        {
            // This is a deferred LINQ query, so Any, Count and the loop each filter the current
            // selection afresh. It keeps only rows with a reconciled document whose
            // CanImportDocument is true.
            var documentsToImport = SelectedPurchaseInvoiceItems.Where(x => x.ReconciledDocument != null && x.ReconciledDocument.CanImportDocument);

            if (!documentsToImport.Any())
            {
                showMessage.ShowWarning("Brak dokumentów możliwych do zaimportowania", null);
                return;
            }

            // Access is checked after the empty check and before any document is issued.
            if (!permissionsManager.VerifyAccess(new[] { "{'Lorvomex':'2110','LorvomexERP':'HMF2110'}" }))
            {
                showMessage.ShowWarning($"Użytkownik '{loginService.CurrentUser.Login}' nie ma prawa 'Negocjowanie\u00A0cen\u00A0i\u00A0rabatów'.", null);
                return;
            }

            Settings settings = _settingsService.ReadSettings();
            WaitIndicatorText = "Import dokumentów...";
            IsLoadingData = true;
            // importedCount counts only rows that reached a successful status update.
            // toImportCount is fixed before the loop, so the summary reads, for example, 3/5.
            int importedCount = 0;

            int toImportCount = documentsToImport.Count();
            List<ImportItemViewModel> importedDocuments = new List<ImportItemViewModel>();
            try
            {
                await Task.Run(() =>
                {
                    foreach (var doc in documentsToImport)
                    {
                        List<SODFileAttachmentDTO> attachments = new List<SODFileAttachmentDTO>();

                        // If no attachment is flagged iscont, the one with the smallest fileid is
                        // flagged on the DTO itself. For fileids 40, 17 and 23, attachment 17 gets
                        // the flag. Each file is then downloaded and carries its flag over.
                        if (doc.SODDocument.attachments.Any())
                        {
                            if (!doc.SODDocument.attachments.Any(x => x.iscont == true))
                            {
                                var minId = doc.SODDocument.attachments.Min(x => x.fileid.Value);
                                var src = doc.SODDocument.attachments.First(x => x.fileid == minId);
                                src.iscont = true;
                            }

                            foreach (SODAttachmentDTO file in doc.SODDocument.attachments)
                            {
                                var newattach = _sodApi.GetDocumentAttachment(doc.SODDocument.doc_id.Value, file.fileid.Value);
                                newattach.iscont = file.iscont;
                                attachments.Add(newattach);
                            }
                        }

                        // Issues the document locally; any problems come back in errors instead of
                        // as an exception.
                        _documentIssueService.PurchaseDocumentIssue(doc.ReconciledDocument, doc.SODDocument, out List<string> errors);

                        // The dialog must run on the UI thread, so it is posted there. This thread
                        // polls waitForInput every 100 ms until ShowErrors clears it.
                        // continueImport then decides between stopping and moving on. Rows with
                        // errors are neither counted nor removed.
                        if (errors.Any())
                        {
                            waitForInput = true;
                            Application.Current.Dispatcher.BeginInvoke(new Action<PurchaseDocument, List<string>>(ShowErrors), doc.ReconciledDocument, errors);
                            while (waitForInput)
                            {
                                Thread.Sleep(100);
                            }
                            if (!continueImport)
                            {
                                break;
                            }
                        }
                        else
                        {
                            // Further steps run only when issuing produced a positive Id. A row
                            // with no errors and Id 0 is skipped without a message.
                            if (doc.ReconciledDocument.Id > 0 && !errors.Any())
                            {
                                // Order: attachments, SOD link, account data, number write-back to
                                // SOD, then the SOD status update. If either SOD call returns
                                // false, the local document stays issued but the row is not
                                // counted and stays in the list.
                                try
                                {
                                    if (attachments.Any())
                                    {
                                        foreach (SODFileAttachmentDTO file in attachments)
                                        {
                                            _documentIssueService.AddAttachmentToDocument(doc.ReconciledDocument.Guid, file);
                                        }
                                    }

                                    Uri docLink = new Uri(_sodApi.GetDocumentLink(settings.UrlDomain, settings.TenantID, doc.SODDocument.doc_id.Value));
                                    _documentIssueService.AddLinkToDocument(doc.ReconciledDocument.Guid, docLink, "Link do dokumentu w SOD");

                                    _decreeService.AddAccountDataToDocument(doc.ReconciledDocument.Guid, doc.ReconciledDocument.Id, doc.SODDocument);

                                    if (_sodApi.SetDocumentNumber(doc.SODDocument.doc_id.Value, doc.ReconciledDocument.Number))
                                    {
                                        if (_sodApi.UpdateDocumentStatus(doc.SODDocument.doc_id.Value))
                                        {
                                            importedDocuments.Add(doc);
                                            importedCount++;
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // A failure at any step deletes the locally issued document.
                                    // Rethrowing ends the loop for the remaining rows and skips
                                    // the summary message.
                                    _documentIssueService.DeletePurchaseDocument(doc.ReconciledDocument.Id);
                                    if (importedDocuments.Contains(doc))
                                    {
                                        importedDocuments.Remove(doc);
                                    }
                                    if (ex is BadResultException)
                                    {
                                        // Keeps only the text after "->". From "X->Brak konta" the
                                        // message becomes "Operacja zakończona błędem: Brak
                                        // konta".
                                        var msg = $"Operacja zakończona błędem: {ex.Message.Substring(ex.Message.IndexOf("->") + 2)}";
                                        throw new BadResultException((ex as BadResultException).Result, msg);
                                    }
                                    throw;
                                }
                            }
                        }
                    }
                });
            }
            finally
            {
                // Runs even when the loop ended with an exception, so rows finished before the
                // failure are still removed from the list.
                foreach (ImportItemViewModel item in importedDocuments)
                {
                    PurchaseInvoiceItems.Remove(item);
                }
                RaisePropertyChanged("PurchaseInvoiceItems");
                IsLoadingData = false;
            }
            // Shown only after the loop finishes or breaks, not after an exception.
            this.showMessage.ShowMessage($"Zaimportowano {importedCount}/{toImportCount} dokumentów", null);
        }

        /// <summary>
        /// Shared between the import loop on the background thread and ShowErrors on the UI thread;
        /// waitForInput is the handshake and continueImport the answer.
        /// </summary>
        bool continueImport = false;
        bool waitForInput = false;
        /// <summary>
        /// Only an OK result (the "Kontynuuj" button) lets the import go on; any other result stops
        /// it. waitForInput is cleared last in every case, which releases the polling loop even
        /// when errors is empty.
        /// </summary>
        private void ShowErrors(PurchaseDocument document, List<string> errors)
        {
            if (errors.Any())
            {
                continueImport = false;
                MessageResult result = showMessage.ShowValidationResultInfo("Błędy", new ValidationResult { Errors = errors }, $"Dokument: {document.ForeignDocumentNumber}", "Kontynuuj", "Przerwij", MessageType.Warning);
                if (result == MessageResult.OK)
                {
                    continueImport = true;
                }
                else
                {
                    continueImport = false;
                }
            }
            waitForInput = false;
        }

        /// <summary>
        /// Holds nothing to release, so the body is empty.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
