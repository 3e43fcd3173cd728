namespace Sage.PL.Handel.Core.Interfaces.DTO.Contractors
{
    /// <summary>A postal address of a contractor.</summary>
    public class ContractorPostOfficeAddresses
    {
        public int Id { get; set; }

        /// <summary>Id of the contractor.</summary>
        public int Khid { get; set; }

        public string Name { get; set; }
    }
}
