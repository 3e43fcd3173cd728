/*
 * Holds one contractor row of a price list and takes the contractor's shortcut from the parent's
 * ContractorsSource. Setting a new id first rejects a contractor already listed in the parent's
 * Contractors, then rejects an id missing from the source. It then caches the shortcut, stores the
 * id and raises a change notification. Without a Parent, the id is stored with no checks.
 */
using Sage.PL.Common.Wpf.Attributes;
using Sage.PL.Common.Wpf.ViewModel;
using Sage.PL.Handel.Core.Interfaces.DTO.Contractors;
using System;
using System.Linq;

namespace Sage.PL.Forte.Handel.Pricing.Module.ViewModels.PriceLists {
    /// <summary>
    /// Reprezentuje wiersz w liście <see cref="PriceListMasterViewModel.Contractors"/>.
    /// </summary>
    public class PriceListContractorViewModel : DirtyCheckViewModel {
        int contractorId;
        string _shortcut;

        /// <summary>
        /// Pobiera identyfikator kontrahenta wskazanego w wierszu listy <see cref="PriceListMasterViewModel.Contractors"/>.
        /// </summary>
        [DirtyCheck]
        public int ContractorId {
            get { return contractorId; }
            set {
                if(contractorId != value) {
                    VerifyContractorBeforSet(value);
                    if(Parent != null) {
                        var cv = Parent.ContractorsSource.FirstOrDefault(p => p.Id == value);
                        if(cv == null)
                            throw new Exception(string.Format("Wskazany towar został usunięty z kartoteki"));
                        // ContractorShortcut is assigned only here, so it stays null on rows whose
                        // id was set while Parent was null. Shortcut can still find the value
                        // later through its lookup.
                        ContractorShortcut = cv.Shortcut;
                        _shortcut = cv.Shortcut;
                    }
                    contractorId = value;
                    OnPropertyChanged(nameof(ContractorId));
                }
            }
        }
        public string ContractorShortcut { get; private set; }
        public string Shortcut {
            // When no shortcut is cached, a read looks it up by ContractorId. A null result is not
            // kept, so the next read looks it up again.
            get { return _shortcut ?? (_shortcut = Parent?.ContractorsSource.FirstOrDefault(x => x.Id == ContractorId)?.Shortcut); }
            set {
                if(_shortcut != value) {
                    _shortcut = value;
                    OnPropertyChanged(nameof(Shortcut));
                }
            }
        }
        public PriceListMasterViewModel Parent { get; set; }


        void VerifyContractorBeforSet(int contractorId) {
            // The row's own id is still the old one, so only another row with this contractor
            // triggers the exception.
            if(Parent != null && Parent.Contractors.Where(c => c.ContractorId == contractorId).Count() > 0)
                throw new Exception(string.Format("Wskazany kontrahent istnieje już na liście."));
        }
    }
}
