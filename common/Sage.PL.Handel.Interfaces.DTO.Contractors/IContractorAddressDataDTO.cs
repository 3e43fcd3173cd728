namespace Sage.PL.Handel.Interfaces.DTO.Contractors
{
    /// <summary>
    /// Name, tax number and address of a contractor or receiver on a document.
    /// </summary>
    public interface IContractorAddressDataDTO
    {
        string Name { get; set; }
        string AddressName { get; set; }
        string Street { get; set; }
        string HouseNumber { get; set; }
        string FlatNumber { get; set; }
        string NIP { get; set; }
        string PostalCode { get; set; }
        string City { get; set; }
        string CountrySymbol { get; set; }
    }
}
