/*
 * Code-behind for an attachments panel that forwards routed command bindings to a view model taken
 * from DataContext. OnLoaded caches that view model. Each CanExecute handler enables its command
 * only once the cache is set and the view model's flag allows it, and each Execute handler calls
 * the matching view model command. Dispose tears down bindings, grid state and the view model
 * itself, and a guard makes it run only once.
 */
using Sage.PL.Common.Controls.Helpers;
using Sage.PL.Handel.ApplicationLayer.Interfaces;
using Sage.PL.Handel.Interfaces.DTO;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Sage.PL.Handel.ViewLayer.Views
{
    public partial class DocumentDetailsAttachmentsView : UserControl, IDisposable
    {
        /// <summary>
        /// Null until Loaded fires and again after Dispose. It is also null if DataContext does not
        /// implement the interface, because the cast uses as.
        /// </summary>
        private IDocumentDetailsAttachmentsViewModel viewModel;
        private bool disposedValue;

        public DocumentDetailsAttachmentsView()
        {
            InitializeComponent();
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            viewModel = DataContext as IDocumentDetailsAttachmentsViewModel;
        }

        private void AddNewFileCommandBinding_OnExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            viewModel.AddNewFileCommand.Execute(null);
        }

        private void AddNewFileCommandBinding_OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// CanExecute starts false, so leaving it unset disables removal while viewModel is null or
        /// CanDeleteFile is false.
        /// </summary>
        private void RemoveFileCommandBinding_OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (viewModel != null && viewModel.CanDeleteFile)
            {
                e.CanExecute = true;
            }
        }

        private void RemoveFileCommandBinding_OnExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            viewModel.RemoveFileCommand.Execute(new DocumentAttachment());
        }

        private void SaveFileCommandBinding_OnExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            viewModel.SaveFileCommand.Execute(null);
        }

        private void SaveFileCommandBinding_OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (viewModel != null && viewModel.CanDeleteFile)
            {
                e.CanExecute = true;
            }
        }

        private void OpenFileCommandBinding_OnExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            viewModel.OpenFileCommand.Execute(null);
        }

        private void OpenFileCommandBinding_OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (viewModel != null && viewModel.CanOpenFile)
            {
                e.CanExecute = true;
            }
        }

        /// <summary>
        /// Marking the event handled stops the mouse-down from bubbling to the elements that
        /// contain the grid.
        /// </summary>
        private void AttachmentsGrid_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// disposedValue makes repeat calls do nothing. Binding and grid cleanup runs only when
        /// disposing is true, while the field, Style and Template resets run in both cases.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    CleanupHelper.ClearInputBindings(InputBindings);
                    DependencyObjectHelper.ClearBindings(this);

                    // The view disposes the view model it took from DataContext, so that object
                    // must not be shared with a view that outlives this one.
                    if (viewModel is IDisposable vmDisposable) vmDisposable.Dispose();

                    AttachmentsGrid?.Columns?.Clear();
                    if (AttachmentsGrid != null) GridCleanupHelper.OnDispose((Control)AttachmentsGrid);
                    if (AttachmentsGridView != null) GridCleanupHelper.OnDispose(AttachmentsGridView);
                    GridCleanupHelper.OnDispose((Control)this);
                }

                viewModel = null;
                Style = null;
                Template = null;

                disposedValue = true;
            }
        }

        /// <summary>
        /// Dispose.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

    }
}
