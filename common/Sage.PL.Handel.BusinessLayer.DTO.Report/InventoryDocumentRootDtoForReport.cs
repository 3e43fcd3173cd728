namespace Sage.PL.Handel.BusinessLayer.DTO.Report
{
    /// <summary>Root of the data of an inventory document printout.</summary>
    public class InventoryDocumentRootDtoForReport
    {
        public InventoryDocumentDtoForReport InventoryDocumentDtoForReport { get; set; }
        public CompanyDtoForReport CompanyDtoForReport { get; set; }
        public ContractorDtoForReport Buyer { get; set; }
    }
}
