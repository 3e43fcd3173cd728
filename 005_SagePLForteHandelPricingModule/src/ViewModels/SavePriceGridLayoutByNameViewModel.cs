/*
 * Drives a dialog in which the user names a price grid layout to save. The save command is enabled
 * only while the name is neither null nor empty. Running it closes the dialog through the
 * CloseDialog callback and then publishes a SavePricesGridLayoutEvent carrying the name through
 * the Prism event aggregator. CloseDialog must be assigned by the opener before Save can run.
 */
using System;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Sage.PL.Common.Wpf.ViewModel;
using Sage.PL.Forte.Handel.Pricing.Module.Events;

namespace Sage.PL.Forte.Handel.Pricing.Module.ViewModels {
    public class SavePriceGridLayoutByNameViewModel : ViewModelBase {
        readonly IEventAggregator eventAggregator;
        public Action<bool> CloseDialog;
        ICommand saveCommand;
        string priceGridLayoutName;

        public SavePriceGridLayoutByNameViewModel(IEventAggregator eventAggregator) {
            this.eventAggregator = eventAggregator;
            saveCommand = new DelegateCommand(Save, CanSave);
        }

        bool CanSave() {
            if (string.IsNullOrEmpty(PriceGridLayoutName))
                return false;
            return true;
        }

        void Save() {
            // The dialog is closed with a true result before the event goes out, so subscribers
            // handle the save after the dialog has been dismissed.
            CloseDialog(true);
            eventAggregator.GetEvent<CompositePresentationEvent<SavePricesGridLayoutEvent>>().Publish(new SavePricesGridLayoutEvent(PriceGridLayoutName));
        }

        public ICommand SaveCommand {
            get { return saveCommand; }
        }
        public string PriceGridLayoutName {
            get { return priceGridLayoutName; }
            set {
                if (priceGridLayoutName != value) {
                    priceGridLayoutName = value;
                    // Raising CanExecuteChanged makes bound controls call CanSave again. Clearing
                    // the name therefore disables saving, and typing one enables it.
                    OnPropertyChanged(nameof(PriceGridLayoutName));
                    ((DelegateCommand)SaveCommand).RaiseCanExecuteChanged();
                }
                priceGridLayoutName = value;
            }
        }


    }
}
