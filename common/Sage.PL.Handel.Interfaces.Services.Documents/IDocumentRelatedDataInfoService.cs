using Sage.PL.Handel.Interfaces.DTO.Products;

namespace Sage.PL.Handel.Interfaces.Services.Documents
{
    /// <summary>Data of the records a document refers to (products, ...).</summary>
    public interface IDocumentRelatedDataInfoService
    {
        IDocumentProductInfoDTO GetDocumentProductInfoDTO(int productId);
    }
}
