namespace Sage.PL.Handel.Interfaces.HmfInterop
{
    /// <summary>
    /// Opens the native application's forms and runs its actions.
    /// </summary>
    public interface IHmfNavigator
    {
        /// <summary>Opens the sale document with the given id.</summary>
        void OpenSalesDocument(int documentId, bool edit);

        /// <summary>Whether the user may change the VAT rate on a document line.</summary>
        bool CanEditVatRate();

        /// <summary>Opens the cloud connector's connection state.</summary>
        void OnSageDriveConnection();

        /// <summary>Opens the cloud connector's running process.</summary>
        void OnSageDriveProcess();

        /// <summary>Opens the cloud connector's documents waiting.</summary>
        void OnSageDriveCounter();

        /// <summary>Opens the product card index to choose products; the choice is handed to the action.</summary>
        void ChooseProducts(Sage.PL.App.Interfaces.Links.ILinkClient client, System.Action<Sage.PL.App.Interfaces.DTO.UseLinkData> action);

        /// <summary>Opens the product form.</summary>
        void OpenProduct(int productId, bool edit);

        /// <summary>Opens the contractor card index to choose a contractor; the choice comes back through the action.</summary>
        void ChooseContractor(Sage.PL.App.Interfaces.Links.ILinkClient client, System.Action<Sage.PL.App.Interfaces.DTO.UseLinkData> action);

        /// <summary>Opens a new contractor form; the saved contractor comes back through the action.</summary>
        void NewContractor(Sage.PL.App.Interfaces.Links.ILinkClient client, System.Action<Sage.PL.App.Interfaces.DTO.UseLinkData> action);

        /// <summary>Opens the contractor with the given id.</summary>
        void OpenContractor(int contractorId, bool edit);

        /// <summary>Opens the product card index to choose one product; the choice comes back through the action.</summary>
        void ChooseProduct(Sage.PL.App.Interfaces.Links.ILinkClient client, System.Action<Sage.PL.App.Interfaces.DTO.UseLinkData> action);

        /// <summary>Opens the form of the price list.</summary>
        void OpenPricesList(int priceListId, bool edit);

        /// <summary>Opens the form of a new price list.</summary>
        void NewPricesList();

        /// <summary>Opens the form of the product kind.</summary>
        void OpenProductKind(int kindId);

        /// <summary>Opens the form of a new product kind.</summary>
        void NewProductKind();

        /// <summary>Opens the foreign (received) order.</summary>
        void OpenForeignOrder(int orderId, bool edit);

        /// <summary>Opens the own order.</summary>
        void OpenOwnOrder(int orderId, bool edit);

        /// <summary>Opens the form of the foreign orders kind.</summary>
        void OpenForeignOrdersKind(int kindId);

        /// <summary>Opens the form of a new foreign orders kind.</summary>
        void NewForeignOrdersKind();

        /// <summary>Opens the form of the own orders kind.</summary>
        void OpenOwnOrdersKind(int kindId);

        /// <summary>Opens the form of a new own orders kind.</summary>
        void NewOwnOrdersKind();

        void OpenOldInventoryDocument(int documentId);

        /// <summary>
        /// Offers the contractor's documents to relate; a negative result asks to save and relate this
        /// document, a positive one is the id of the chosen document, 0 means nothing chosen.
        /// </summary>
        int OpenRelatedDocuments(int contractorId, int tableId, int inventoryId, bool isReceipt, int documentId);

        void CreateFormRelated(int documentId, int tableId);
    }
}
