// Stand-in for the native application's navigator: its forms and actions exist only in the native
// application, so nothing is opened here and the VAT rate may not be edited. The price-list form is this
// program's own and is opened through its pricing navigator.
using Sage.PL.Handel.Interfaces.HmfInterop;
using Sage.PL.Handel.Interfaces.Navigation.Pricing;
using Unity;

public class HmfNavigator : IHmfNavigator
{
    private readonly IUnityContainer container;

    public HmfNavigator(IUnityContainer container)
    {
        this.container = container;
    }

    public void OpenSalesDocument(int documentId, bool edit)
    {
    }

    public bool CanEditVatRate()
    {
        return false;
    }

    public void OnSageDriveConnection()
    {
    }

    public void OnSageDriveProcess()
    {
    }

    public void OnSageDriveCounter()
    {
    }

    /// <summary>The product card index is the native application's: nothing is chosen, the action is not called.</summary>
    public void ChooseProducts(Sage.PL.App.Interfaces.Links.ILinkClient client, System.Action<Sage.PL.App.Interfaces.DTO.UseLinkData> action)
    {
    }

    public void OpenProduct(int productId, bool edit)
    {
    }

    /// <summary>The contractor card index is the native application's: nothing is chosen, the action is not called.</summary>
    public void ChooseContractor(Sage.PL.App.Interfaces.Links.ILinkClient client, System.Action<Sage.PL.App.Interfaces.DTO.UseLinkData> action)
    {
    }

    /// <summary>The contractor form is the native application's: nothing is created, the action is not called.</summary>
    public void NewContractor(Sage.PL.App.Interfaces.Links.ILinkClient client, System.Action<Sage.PL.App.Interfaces.DTO.UseLinkData> action)
    {
    }

    public void OpenContractor(int contractorId, bool edit)
    {
    }

    /// <summary>The product card index is the native application's: nothing is chosen, the action is not called.</summary>
    public void ChooseProduct(Sage.PL.App.Interfaces.Links.ILinkClient client, System.Action<Sage.PL.App.Interfaces.DTO.UseLinkData> action)
    {
    }

    /// <summary>Opens the program's own price-list form (<see cref="IPricingNavigator"/>).</summary>
    public void OpenPricesList(int priceListId, bool edit)
    {
        container.Resolve<IPricingNavigator>().OpenPriceList(priceListId, edit);
    }

    /// <summary>Opens the program's own price-list form for a new price list (<see cref="IPricingNavigator"/>).</summary>
    public void NewPricesList()
    {
        container.Resolve<IPricingNavigator>().NewPriceList();
    }

    /// <summary>The form is the native application's: nothing is opened.</summary>
    public void OpenProductKind(int kindId)
    {
    }

    /// <summary>The form is the native application's: nothing is opened.</summary>
    public void NewProductKind()
    {
    }

    /// <summary>The form is the native application's: nothing is opened.</summary>
    public void OpenForeignOrder(int orderId, bool edit)
    {
    }

    /// <summary>The form is the native application's: nothing is opened.</summary>
    public void OpenOwnOrder(int orderId, bool edit)
    {
    }

    /// <summary>The form is the native application's: nothing is opened.</summary>
    public void OpenForeignOrdersKind(int kindId)
    {
    }

    /// <summary>The form is the native application's: nothing is opened.</summary>
    public void NewForeignOrdersKind()
    {
    }

    /// <summary>The form is the native application's: nothing is opened.</summary>
    public void OpenOwnOrdersKind(int kindId)
    {
    }

    /// <summary>The form is the native application's: nothing is opened.</summary>
    public void NewOwnOrdersKind()
    {
    }

    /// <summary>The classic inventory document window is the native application's; nothing opens here.</summary>
    public void OpenOldInventoryDocument(int documentId)
    {
    }

    /// <summary>The related-documents picker is the native application's: nothing chosen (0).</summary>
    public int OpenRelatedDocuments(int contractorId, int tableId, int inventoryId, bool isReceipt, int documentId)
    {
        return 0;
    }

    /// <summary>Relating forms is done by the native application; nothing is done here.</summary>
    public void CreateFormRelated(int documentId, int tableId)
    {
    }
}
