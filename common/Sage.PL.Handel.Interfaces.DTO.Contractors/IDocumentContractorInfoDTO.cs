namespace Sage.PL.Handel.Interfaces.DTO.Contractors
{
    /// <summary>
    /// The contractor's code, title and address as the document shows them.
    /// </summary>
    public interface IDocumentContractorInfoDTO
    {

        int Id { get; }
        /// <summary>Code of the contractor.</summary>
        string Code { get; }
        string ContactPerson { get; }
        /// <summary>Country symbol of the contractor's address.</summary>
        string CountryName { get; }
    }
}
