/*
 * Hosts an editable dimensioning table for one document's positions and broadcasts its lifecycle
 * through the Prism event aggregator. Derived views supply the document type, the view model, the
 * header text and the lock and unlock operations by overriding the virtual members. Open must run
 * first to build the content. After that, Loaded and Unloaded publish Opened and Closed, and the
 * view model's start and stop editing events take and release the lock around BeginUpdate and
 * EndUpdate publications. The held lock in _appLock is shared by those handlers and Dispose, which
 * releases any lock still held. CanClose offers to save pending changes.
 */
using DevExpress.Xpf.Grid;
using Prism.Events;
using Sage.PL.App.Interfaces;
using Sage.PL.Common.Application;
using Sage.PL.Common.Controls.Helpers;
using Sage.PL.Common.Interfaces;
using Sage.PL.Dimensioning.UI;
using Sage.PL.Dimensioning.UI.ViewModels;
using Sage.PL.Dimensioning.UI.Views;
using Sage.PL.Handel.Interfaces.DTO.DbLocks;
using Sage.PL.Handel.Interfaces.Events;
using Sage.PL.Handel.Interfaces.Views;
using Sage.PL.HandelBusinessLayer.Enums;
using System;
using System.ComponentModel;
using System.Windows;

namespace Sage.PL.Handel.ViewLayer.Views.Dimensioning
{
    public partial class DocumentPositionsDimensioningBaseView : System.Windows.Controls.UserControl, IDisposable, IAskBeforeClose, INotifyPropertyChanged, IPositionsDimensioningView
    {
        protected readonly IShowMessage _showMessage;
        private readonly IEventAggregator _eventAggregator;
        private IDimensioningViewModel _dimensioningViewModel;
        protected readonly WorkingContext _workingContext;
        protected virtual DocumentBaseTypeEnum DocumentBaseType { get; }
        /// <summary>
        /// The base returns null, but Open subscribes to the returned object's events without a
        /// check, so a derived view must return a real view model.
        /// </summary>
        protected virtual IDimensioningViewModel CreateViewModel(int documentId) => null;
        protected virtual string GetHeaderInfo(int documentId) => null;
        /// <summary>
        /// A null result from Lock counts as a failed lock and cancels editing; UnLock's result
        /// decides whether the held lock reference is cleared.
        /// </summary>
        protected virtual IAppLock Lock(int documentId) => null;
        protected virtual bool UnLock(IAppLock ob) => false;

        /// <summary>
        /// Holds the lock taken for the current edit; null means no lock is held.
        /// </summary>
        private IAppLock _appLock;
        /// <summary>
        /// Copied from Open; when false, no lock is ever requested, and the value is sent with
        /// every published event.
        /// </summary>
        private bool _openWithLock;
        private bool disposedValue;
        private string _headerInfo = "Wymiarowanie pozycji";
        public DocumentPositionsDimensioningBaseView(IShowMessage showMessage, IEventAggregator eventAggregator)
        {
            // The context is owned by this view: derived repository calls use it, and
            // Dispose(true) disposes it.
            _workingContext = new Sage.PL.Common.Application.WorkingContext();
            _showMessage = showMessage;
            _eventAggregator = eventAggregator;
            InitializeComponent();
            // Binding to itself lets the XAML show HeaderInfo, which raises PropertyChanged when
            // its value changes.
            this.DataContext = this;
        }

        public string HeaderInfo
        {
            get { return _headerInfo; }
            set
            {
                if (_headerInfo != value)
                {
                    _headerInfo = value;
                    OnPropertyChanged(nameof(HeaderInfo));
                }
            }
        }

        public void Open(int id, bool lockObject = true)
        {
            _openWithLock = lockObject;
            // Each Open starts without a lock, and the handlers below capture id so Opened and
            // Closed carry this document's id.
            _appLock = null;
            this.Loaded += (sender, e) => PublishDocumentDimensionChangeState(DocumentDimensionChangeState.Opened, id);
            this.Unloaded += (sender, e) => PublishDocumentDimensionChangeState(DocumentDimensionChangeState.Closed, id);
            HeaderInfo = GetHeaderInfo(id);
            var dimensioningTableControl = new DimensioningTableControl(true);
            _dimensioningViewModel = CreateViewModel(id);
            _dimensioningViewModel.StartEditingDocument += ViewModel_StartEditingDocument;
            _dimensioningViewModel.StopEditingDocument += ViewModel_StopEditingDocument;
            dimensioningTableControl.ViewModel = _dimensioningViewModel;
            dimensioningTableControl.DataContext = _dimensioningViewModel;
            // The new table control replaces whatever Content this control had before.
            this.Content = dimensioningTableControl;
        }

        private void ViewModel_StartEditingDocument(object sender, StartEditingDocumentEventArgs e)
        {
            // A lock already held is reused. If Lock fails, e.Cancel asks the view model not to
            // start editing, but BeginUpdate is still published.
            if (_openWithLock && _appLock == null)
            {
                _appLock = Lock(e.DocumentId);
                if (_appLock == null)
                    e.Cancel = true;
            }
            PublishDocumentDimensionChangeState(DocumentDimensionChangeState.BeginUpdate, e.DocumentId);
        }

        private void ViewModel_StopEditingDocument(object sender, StopEditingDocumentEventArgs e)
        {
            // When UnLock reports failure, the reference is kept so that Dispose tries to release
            // it again.
            if (_appLock != null && UnLock(_appLock))
                _appLock = null;
            PublishDocumentDimensionChangeState(DocumentDimensionChangeState.EndUpdate, e.DocumentId);
        }

        private void PublishDocumentDimensionChangeState(DocumentDimensionChangeState state, int documentId)
        {
            _eventAggregator.GetEvent<DocumentDimensionEditingEvent>().Publish(
                new DocumentDimensionEditingData(state, documentId, DocumentBaseType, _openWithLock));
        }

        /// <summary>
        /// The question is asked only when there are changes, and any answer other than Yes closes
        /// without saving. A save that throws returns false so the view stays open.
        /// </summary>
        public bool CanClose()
        {
            if (_dimensioningViewModel.HasChanges && _showMessage.ShowQuestion("Dodatkowa informacja analityczna dokumentu została zmieniona. Czy chcesz zapisać zmiany?") == MessageResult.Yes)
            {
                try
                {
                    // The save command receives the grid's TableView, found by the name
                    // "masterView" in this control's visual tree.
                    var masterView = VisualTreeHelpers.FindChild<TableView>(this, "masterView");
                    _dimensioningViewModel.SaveDocumentItemsCommand.Execute(masterView);
                }
                catch { return false; }
            }
            return true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (_appLock != null)
                    {
                        UnLock(_appLock);
                        _appLock = null;
                    }
                    _workingContext.Dispose();
                }
                // Handlers are dropped and disposedValue is set, so a second Dispose call does
                // nothing.
                PropertyChanged = null;
                disposedValue = true;
            }
        }
        public void Dispose()
        {
            Dispose(true);
        }
    }
}
