namespace Sage.PL.Handel.BusinessLayer.DTO
{
    /// <summary>
    /// A row of a documents list, as its HTML preview reads it.
    /// </summary>
    public class SaleDocumentListDto
    {
        public int Id { get; set; }
    }
}
