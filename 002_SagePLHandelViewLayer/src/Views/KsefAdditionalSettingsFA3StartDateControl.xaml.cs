/*
 * Settings panel for the FA3 start date that binds to its view model and offers a save on close.
 */
using Sage.PL.Common.Interfaces;
using Sage.PL.Handel.ApplicationLayer.ViewModels;
using Sage.PL.Handel.Interfaces.HmfInterop;
using System.Windows.Controls;

namespace Sage.PL.Handel.ViewLayer.Views
{
    public partial class KsefAdditionalSettingsFA3StartDateControl : UserControl, IHmfSettings
    {
        private readonly KsefAdditionalSettingsFA3StartDateViewModel _viewModel;
        private readonly IShowMessage _showMessage;

        public KsefAdditionalSettingsFA3StartDateControl(KsefAdditionalSettingsFA3StartDateViewModel viewModel, IShowMessage showMessage)
        {
            InitializeComponent();
            DataContext = viewModel;
            _viewModel = viewModel;
            _showMessage = showMessage;
        }

        /// <summary>
        /// A read-only model returns true with no prompt. Otherwise only a Yes answer runs
        /// SaveCommand, and the result is IsReadOnly read after the save, so a save that leaves the
        /// model editable returns false. Any other answer returns true without saving.
        /// </summary>
        public bool OnCloseSettings()
        {
            if (!_viewModel.IsReadOnly && _showMessage.ShowQuestion("Czy zapisać ustawienia KSeF?", this) == MessageResult.Yes)
            {
                _viewModel.SaveCommand.Execute();

                return _viewModel.IsReadOnly;
            }

            return true;
        }
    }
}
