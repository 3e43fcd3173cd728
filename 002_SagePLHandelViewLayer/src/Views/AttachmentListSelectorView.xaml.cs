using System.Windows;
using System.Windows.Controls;
using Sage.PL.Common.Interfaces;
using Sage.PL.Handel.ApplicationLayer.ViewModels;

namespace Sage.PL.Handel.ViewLayer.Views
{
    /// <summary>The attachments dialog: choose the attachments, the PIN lock and the link expiry; OK closes the dialog with true.</summary>
    public partial class AttachmentListSelectorView : UserControl
    {
        private readonly ILayoutSettingsService layoutSettingsService;

        public AttachmentListSelectorView(AttachmentListViewModel viewModel, ILayoutSettingsService layoutSettingsService)
        {
            InitializeComponent();
            DataContext = viewModel;
            this.layoutSettingsService = layoutSettingsService;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            Window.GetWindow(this).DialogResult = true;
        }
    }
}
