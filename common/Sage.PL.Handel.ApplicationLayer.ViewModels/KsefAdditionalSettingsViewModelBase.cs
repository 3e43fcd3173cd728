/*
 * Backs a settings page bound to one stored value. The constructor reads the value once, a view
 * edits Value, and SaveCommand writes it back and locks the page. Subclasses pass only a key, so
 * every page shares the app "KSeF" and differs only by key.
 */
using System.Linq;
using Prism.Commands;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Interfaces.Entities;
using Sage.PL.Common.Wpf.ViewModel;

namespace Sage.PL.Handel.ApplicationLayer.ViewModels
{
    /// <summary>
    /// A KSeF settings page: one company-wide setting (Common.UserSettings, App "KSeF", no user),
    /// editable until saved; saving stores it and makes the page read-only.
    /// </summary>
    public abstract class KsefAdditionalSettingsViewModelBase : ViewModelBase
    {
        private const string App = "KSeF";
        private readonly ICommonLayoutSettingsService settingsService;
        private readonly string settingKey;
        private bool isReadOnly;

        protected KsefAdditionalSettingsViewModelBase(ICommonLayoutSettingsService settingsService, string settingKey)
        {
            this.settingsService = settingsService;
            this.settingKey = settingKey;
            // Takes the first stored row for the key; when there is no row, Value starts as null.
            Value = settingsService.ReadPredefineLayoutSettings(App, settingKey).FirstOrDefault()?.Value;
            SaveCommand = new DelegateCommand(Save);
        }

        public string Value { get; set; }

        public bool IsReadOnly
        {
            get { return isReadOnly; }
            set
            {
                isReadOnly = value;
                OnPropertyChanged(nameof(IsReadOnly));
            }
        }

        public DelegateCommand SaveCommand { get; }

        private void Save()
        {
            // Writes the key as both SettingKey and SettingName, together with the current Value,
            // even if that is null.
            settingsService.SaveLayoutSetting(new CommonUserSetting { App = App, SettingKey = settingKey, SettingName = settingKey, Value = Value });
            // Goes through the property so that the change notification fires and the view locks
            // the field after saving.
            IsReadOnly = true;
        }
    }
}
