using Sage.PL.Handel.Interfaces.DTO.InventoryDocuments;

namespace Sage.PL.Handel.Interfaces.Services.InventoryDocuments
{
    /// <summary>An extension called around saving and issuing an inventory document.</summary>
    public interface IInventoryDocumentServicePlugin
    {
        void BeforeSave(IInventoryDocumentDTO inventoryDocumentDTO);

        void Save(IInventoryDocumentDTO inventoryDocumentDTO);

        void BeforeIssue(int inventoryDocumentId);

        void AfterIssue(int inventoryDocumentId);
    }
}
