using Sage.PL.Handel.Interfaces.DTO.Contractors;

namespace Sage.PL.Handel.ApplicationLayer.ViewModels
{
    /// <summary>
    /// The contractor chosen on a document changed from <see cref="OldContractorInfo"/> to
    /// <see cref="NewContractorInfo"/> (not the contractor-data change notification of the registry).
    /// </summary>
    public class ContractorChangedEventArgs
    {
        public ContractorChangedEventArgs(IDocumentContractorInfoDTO oldContractorInfo, IDocumentContractorInfoDTO newContractorInfo)
        {
            OldContractorInfo = oldContractorInfo;
            NewContractorInfo = newContractorInfo;
        }

        public IDocumentContractorInfoDTO OldContractorInfo { get; }

        public IDocumentContractorInfoDTO NewContractorInfo { get; }
    }
}
