namespace Sage.PL.Handel.BusinessLayer.DTO.Report
{
    /// <summary>
    /// A contractor (buyer, seller, receiver) as a printout shows it.
    /// </summary>
    public class ContractorDtoForReport
    {

        public string Name { get; set; }
        public string Shortcut { get; set; }
        public string Note { get; set; }
        public string Street { get; set; }
        public string HouseNumber { get; set; }
        public string FlatNumber { get; set; }
        public string PostalCode { get; set; }
        public string City { get; set; }
        public string CountryCode { get; set; }
        public string Nip { get; set; }
    }
}
