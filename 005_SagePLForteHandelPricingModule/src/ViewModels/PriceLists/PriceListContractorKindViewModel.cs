/*
 * Holds one contractor-kind row of a price list and takes the kind's name and shortcut from the
 * parent's ContractorKindsSource. Setting a new id first rejects an id already used by a row in
 * the parent's ContractorKinds, then rejects an id missing from the source. It then copies the
 * name and shortcut, stores the id and raises a change notification. Without a Parent, the id is
 * stored with no checks and the name stays unset.
 */
using Sage.PL.Common.Wpf.Attributes;
using Sage.PL.Common.Wpf.ViewModel;
using Sage.PL.Handel.Core.Interfaces.DTO.Contractors;
using System;
using System.Linq;

namespace Sage.PL.Forte.Handel.Pricing.Module.ViewModels.PriceLists {
    /// <summary>
    /// Reprezentuje wiersz w liście <see cref="PriceListMasterViewModel.ContractorKinds"/>.
    /// </summary>
    public class PriceListContractorKindViewModel : DirtyCheckViewModel {
        int contractorKindId;
        string _shortcut;

        /// <summary>
        /// Pobiera identyfikator rodzaju kontrahenta wskazanego w wierszu listy <see cref="PriceListMasterViewModel.ContractorKinds"/>.
        /// </summary>
        [DirtyCheck]
        public int ContractorKindId {
            get { return contractorKindId; }
            set {
                if (contractorKindId != value) {
                    // Both checks throw before any field changes, so a rejected id leaves the old
                    // id, name and shortcut as they were.
                    VerifyContractorKindBeforSet(value);
                    if(Parent != null) {
                        var cv = Parent.ContractorKindsSource.FirstOrDefault(p => p.Id == value);
                        if(cv == null)
                            throw new Exception(string.Format("Wskazany towar został usunięty z kartoteki"));
                        ContractorKindName = cv.Name;
                        _shortcut = cv.Shortcut;
                    }
                    contractorKindId = value;
                    OnPropertyChanged(nameof(ContractorKindId));
                }
            }
        }

        public string ContractorKindName { get; private set; }
        public string Shortcut {
            // A missing shortcut is looked up from the parent's source on read. A null result is
            // not cached, so later reads try the lookup again.
            get { return _shortcut ?? (_shortcut = Parent?.ContractorKindsSource.FirstOrDefault(x => x.Id == ContractorKindId)?.Shortcut); }
            set {
                if (_shortcut != value) {
                    _shortcut = value;
                    OnPropertyChanged(nameof(Shortcut));
                }
            }
        }
        public PriceListMasterViewModel Parent { get; set; }

        void VerifyContractorKindBeforSet(int contractorKindId) {
            // This row still holds its old id, which differs from the new value, so only other
            // rows can match.
            if(Parent != null && Parent.ContractorKinds.Where(c => c.ContractorKindId == contractorKindId).Count() > 0)
                throw new Exception(string.Format("Wskazany rodzaj kontrahenta istnieje już na liście."));
        }
    }
}
