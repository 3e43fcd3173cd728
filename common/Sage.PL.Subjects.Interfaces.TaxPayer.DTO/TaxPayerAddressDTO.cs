namespace Sage.PL.Subjects.Interfaces.TaxPayer.DTO
{
    /// <summary>
    /// An address a registry returned: split into fields when it could be matched, else only as
    /// the free text Address.
    /// </summary>
    public class TaxPayerAddressDTO
    {
        public bool IsAddressMatched { get; set; }

        public string Address { get; set; }

        public string Street { get; set; }

        public string HouseNumber { get; set; }

        public string ApartmentNumber { get; set; }

        public string PostalCode { get; set; }

        public string City { get; set; }

        public string Province { get; set; }

        public string CountryCode { get; set; }
    }
}
