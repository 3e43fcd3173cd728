namespace Sage.PL.Handel.Interfaces.DTO.Documents
{
    /// <summary>Id and number of a trade document (HM.DK).</summary>
    public class DocumentHeader
    {
        public int Id { get; set; }

        public string DocumentNumber { get; set; }
    }
}
