/*
 * Settings panel for seller and buyer GLN/EORI values that binds to its view model and offers a
 * save when the settings are closed.
 */
using System.Windows.Controls;
using Sage.PL.Common.Interfaces;
using Sage.PL.Handel.ApplicationLayer.ViewModels;
using Sage.PL.Handel.Interfaces.HmfInterop;

namespace Sage.PL.Handel.ViewLayer.Views
{
    public partial class KsefAdditionalSettingSellerBuyerGlnEoriControl : UserControl, IHmfSettings
    {
        private readonly KsefAdditionalSettingsSellerBuyerGlnEoriViewModel _viewModel;
        private readonly IShowMessage _showMessage;

        public KsefAdditionalSettingSellerBuyerGlnEoriControl(KsefAdditionalSettingsSellerBuyerGlnEoriViewModel viewModel, IShowMessage showMessage)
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
