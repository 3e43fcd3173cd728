namespace Sage.PL.Handel.Interfaces.DTO
{
    /// <summary>
    /// The contractor of a document with its address data.
    /// </summary>
    public interface IContractorData
    {
        int? ContractorId { get; set; }
        /// <summary>Code of the contractor.</summary>
        string ContractorCode { get; set; }
        Sage.PL.Handel.Interfaces.DTO.Contractors.IContractorAddressDataDTO ContractorAddressData { get; set; }
    }
}
