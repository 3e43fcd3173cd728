namespace Sage.PL.App.Interfaces.DTO
{
    /// <summary>What a new document starts with.</summary>
    public class NewDocumentParameters
    {
        public int? DocumentTypeId { get; set; }

        public string DocumentTypeCode { get; set; }

        public int? ContractorId { get; set; }
    }
}
