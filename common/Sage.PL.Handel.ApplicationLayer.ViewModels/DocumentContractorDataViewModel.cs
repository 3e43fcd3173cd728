/*
 * Holds the contractor part of a document: its id, code, info object and address. OnLoadData fills
 * these from the DTO, SetContractor replaces them when another contractor is chosen and then
 * raises ContractorChanged with the previous and the new info, and OnCollectData writes id, code
 * and address back. The validation policy registered in the constructor reports an empty
 * ContractorId. Both load and SetContractor fall back to an empty ContractorAddressDataDTO, so the
 * address they leave behind is never null.
 */
using System;
using System.Collections.Generic;
using Sage.PL.Common.Wpf.Attributes;
using Sage.PL.Common.Wpf.Validation.ErrorInformation;
using Sage.PL.Common.Wpf.ViewModel;
using Sage.PL.Handel.ApplicationLayer.ViewModels.Documents;
using Sage.PL.Handel.Interfaces.DTO;
using Sage.PL.Handel.Interfaces.DTO.Contractors;

namespace Sage.PL.Handel.ApplicationLayer.ViewModels
{
    /// <summary>
    /// The contractor of a document: loaded from and collected into the DTO; choosing another
    /// contractor raises <see cref="ContractorChanged"/>. A document without a contractor gets a
    /// message of <see cref="MissingContractorSeverity"/> on ContractorId.
    /// </summary>
    public class DocumentContractorDataViewModel<T> : DocumentPartViewModel<T> where T : IContractorData
    {
        private int? contractorId;
        private string contractorCode;
        /// <summary>
        /// Only SetContractor fills this; OnLoadData clears it, so the first ContractorChanged
        /// after a load reports null as the old contractor.
        /// </summary>
        private IDocumentContractorInfoDTO contractorInfo;
        /// <summary>
        /// Starts as an empty DTO so that ContractorCountry and OnCollectData have an address
        /// object before any load.
        /// </summary>
        private IContractorAddressDataDTO addressData = new ContractorAddressDataDTO();

        public DocumentContractorDataViewModel()
        {
            // The policy is asked per property name and only answers for ContractorId.
            RegisterValidationPolicy(MissingContractorPolicy);
        }

        public event Action<ContractorChangedEventArgs> ContractorChanged;

        /// <summary>
        /// Warning unless a caller changes it; the policy copies it into each message it creates.
        /// </summary>
        public ErrorSeverity MissingContractorSeverity { get; set; } = ErrorSeverity.Warning;

        [DirtyCheck]
        public int? ContractorId
        {
            get { return contractorId; }
            // Private, so the id changes only through SetContractor or OnLoadData; assigning the
            // same value twice, e.g. 5 then 5, raises PropertyChanged once.
            private set
            {
                if (contractorId != value)
                {
                    contractorId = value;
                    OnPropertyChanged(nameof(ContractorId));
                }
            }
        }

        /// <summary>Country symbol of the contractor's address; empty when none.</summary>
        public string ContractorCountry => addressData?.CountrySymbol ?? string.Empty;

        public IContractorAddressDataDTO ContractorAddressData => addressData;

        /// <summary>Sets the chosen contractor and its address and tells the document.</summary>
        public void SetContractor(IDocumentContractorInfoDTO newContractorInfo, IContractorAddressDataDTO newAddressData)
        {
            // The previous info is kept before it is overwritten, because the event carries both.
            var old = contractorInfo;
            contractorInfo = newContractorInfo;
            addressData = newAddressData ?? new ContractorAddressDataDTO();
            // A null contractor clears the id and the code, after which the missing-contractor
            // policy reports on ContractorId.
            ContractorId = newContractorInfo?.Id;
            contractorCode = newContractorInfo?.Code;
            // ContractorCountry is computed from addressData, so its change must be announced by
            // hand once the address is replaced.
            OnPropertyChanged(nameof(ContractorCountry));
            // Raised last, so handlers already see the new id, code and address.
            ContractorChanged?.Invoke(new ContractorChangedEventArgs(old, newContractorInfo));
        }

        private List<ValidationErrorInfo> MissingContractorPolicy(ViewModelBase viewModel, string propertyName)
        {
            var errors = new List<ValidationErrorInfo>();
            // Any other property, or a set id, yields an empty list.
            if (propertyName == nameof(ContractorId) && !ContractorId.HasValue)
            {
                errors.Add(new ValidationErrorInfo { PropertyName = nameof(ContractorId), Message = "Nie wybrano kontrahenta.", Severity = MissingContractorSeverity });
            }
            return errors;
        }

        protected override void OnLoadData(T dto)
        {
            base.OnLoadData(dto);
            // The DTO carries no info object, only id, code and address.
            contractorInfo = null;
            addressData = dto.ContractorAddressData ?? new ContractorAddressDataDTO();
            ContractorId = dto.ContractorId;
            contractorCode = dto.ContractorCode;
            OnPropertyChanged(nameof(ContractorCountry));
        }

        protected override void OnCollectData(T dto)
        {
            base.OnCollectData(dto);
            dto.ContractorId = ContractorId;
            // The code is the one from the last load or SetContractor; it is not looked up from
            // ContractorId.
            dto.ContractorCode = contractorCode;
            dto.ContractorAddressData = addressData;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Drops every subscriber, so the disposed view model holds no references to their
            // handlers.
            ContractorChanged = null;
        }
    }
}
