/*
 * Backs a settings screen that switches between a read-only view and an edit mode, tests the SOD
 * API connection and saves settings. Every change of IsReadOnly reloads Settings from the settings
 * service, so entering edit mode or cancelling discards unsaved edits. Saving first runs the
 * connection check with the edited values and persists them only if it succeeds.
 */
using Prism.Commands;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Wpf.ViewModel;
using Sage.PL.SODImport.Model;
using Sage.PL.SODImport.Services;
using ISettingsService = Sage.PL.SODImport.Services.ISettingsService;
using System;
using System.Net.Http;

namespace Sage.PL.SODImport.ViewModel
{
	public class SettingsViewModel: ViewModelBase
	{
		private readonly ISettingsService _settingsService;
		private readonly IShowMessage _showMessage;
		private readonly ISODApiService _apiService;
		private bool _isReadOnly;

		public SettingsViewModel(ISettingsService settingsService, IShowMessage showMessage, ISODApiService apiService)
		{
			_settingsService = settingsService;
			_showMessage = showMessage;
			_apiService = apiService;

			EditCommand = new DelegateCommand(() => IsReadOnly = false);
			SaveCommand = new DelegateCommand(Save, () => !IsReadOnly);
			CancelCommand = new DelegateCommand(() => IsReadOnly = true);
			ConnectCommand = new DelegateCommand(() =>
			{
				if (CheckConnect())
					_showMessage.ShowMessage("Poprawne połączenie z API SOD.");
			});
			// This runs after the commands are created because the setter calls
			// SaveCommand.RaiseCanExecuteChanged. It also performs the first load of Settings.
			IsReadOnly = true;
		} 

		public bool IsReadOnly
		{
			get => _isReadOnly;
			set
			{
				_isReadOnly = value;
				OnPropertyChanged();
				Settings = _settingsService.ReadSettings();
				OnPropertyChanged(nameof(Settings));
				OnPropertyChanged(nameof(PreferredDecreeIndex));
				// Save can run only while editing.
				SaveCommand.RaiseCanExecuteChanged();
			}
		}

		public Settings Settings { get; set; }

		/// <summary>
		/// Maps the decree flag to a selection index: 1 when disabled, 0 otherwise.
		/// </summary>
		public int PreferredDecreeIndex
		{
			get
			{
				if (Settings.DecreeDisabled)
					return 1;
				else
					return 0;
			}
			set
			{
				Settings.DecreeDisabled = value == 1;
				OnPropertyChanged();
			}
		}

		public bool CheckConnect()
		{
			try
			{
				// In edit mode the API service must use the unsaved values, so they are written
				// temporarily. The previous settings are restored in finally, even when the call
				// throws.
				if (!IsReadOnly)
				{
					var current = _settingsService.ReadSettings();
					_settingsService.SaveSettings(Settings);
					try
					{
						_apiService.GetAccountingUnits();
					}
					finally
					{
						_settingsService.SaveSettings(current);
					}
				}
				else
				_apiService.GetAccountingUnits();

				// A call that returns without throwing counts as a working connection.
				return true;
			}
			catch (HttpRequestException)
			{
				_showMessage.ShowError("Błąd połączenia z API SOD.");
			}
			catch (Exception ex)
			{
				_showMessage.ShowError(ex.Message);
			}
			return false;
		}

		public void Save()
		{
			if (CheckConnect())
			{
				// Switching back to read-only reloads the settings that were just written.
				if (_settingsService.SaveSettings(Settings))
					IsReadOnly = true;
				else
					_showMessage.ShowError("Błąd podczas zapisu ustawień.");
			}
		}

		public DelegateCommand EditCommand { get; private set; }
		public DelegateCommand SaveCommand { get; private set; }
		public DelegateCommand CancelCommand { get; private set; }
		public DelegateCommand ConnectCommand { get; private set; }
	}
}
