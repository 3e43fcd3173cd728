namespace Sage.PL.Handel.BusinessLayer.DTO.Report
{
    /// <summary>
    /// The issuing company as a printout shows it.
    /// </summary>
    public class CompanyDtoForReport
    {

        public string Name { get; set; }
        public string Nip { get; set; }
        public string Street { get; set; }
        public string HouseNo { get; set; }
        public string ApartmentNo { get; set; }
        public string PostalCode { get; set; }
        public string City { get; set; }
    }
}
