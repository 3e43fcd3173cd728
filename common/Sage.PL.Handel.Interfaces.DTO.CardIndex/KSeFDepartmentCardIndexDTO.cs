namespace Sage.PL.Handel.Interfaces.DTO.CardIndex
{
    /// <summary>A row of the KSeF departments card index: a department and its KSeF identifier.</summary>
    public class KSeFDepartmentCardIndexDTO
    {
        public int Id { get; set; }

        public string Shortcut { get; set; }

        public string Name { get; set; }

        public string KsefIdentifier { get; set; }
    }
}
