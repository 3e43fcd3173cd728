using Microsoft.Practices.Prism.Modularity;
using Sage.PL.App.ApplicationLayer.DynamicDataAccess;
using Sage.PL.App.ApplicationLayer.Repository;
using Sage.PL.App.ApplicationLayer.Services;
using Sage.PL.App.Interfaces;
using Sage.PL.App.Interfaces.DynamicDataAccess;
using Sage.PL.App.Interfaces.Repositories;
using Sage.PL.Common.Application;
using Sage.PL.Common.Controls.Services;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Common.Metadata.API.Services;
using Sage.PL.Common.SQL.DAL;
using Sage.PL.Handel.Core.Interfaces.Repositories.Inventories;
using Sage.PL.Handel.Core.Interfaces.Repositories.Products;
using Sage.PL.Handel.Dal.Repositories;
using Sage.PL.Handel.Interfaces.HmfInterop;
using Unity;
using Unity.Lifetime;

namespace Sage.PL.Forte.Handel.Core.Module
{
    /// <summary>
    /// The trade core module the card-index modules (products, orders) depend on: registers the
    /// card-index services and the trade repositories they resolve, and hands the record forms no
    /// module opens on to the native application.
    /// </summary>
    [Module(ModuleName = "HandelCoreModule", OnDemand = false)]
    public class HandelCoreModule : IModule
    {
        private readonly IUnityContainer container;

        public HandelCoreModule(IUnityContainer container)
        {
            this.container = container;
        }

        public void Initialize()
        {
            container.RegisterType<ICardIndexMenuOperationsRegister, CardIndexMenuOperationsRegister>(new ContainerControlledLifetimeManager());
            container.RegisterType<ICardIndexFormsNavigator, CardIndexFormsNavigator>(new ContainerControlledLifetimeManager());
            container.RegisterType<ICardIndexLastViewedItemsRepository, CardIndexLastViewedItemsRepository>(new ContainerControlledLifetimeManager());
            container.RegisterType<IDynamicDataRepository, DynamicDataRepository>();
            container.RegisterType<IColumnDescriptionNavigator, ColumnDescriptionNavigator>(new ContainerControlledLifetimeManager());
            container.RegisterType<IClassificationsDependentSqlViewsRefresher, ClassificationsDependentSqlViewsRefresher>(new ContainerControlledLifetimeManager());
            container.RegisterType<IUoMRepository, UoMRepository>(new ContainerControlledLifetimeManager());
            container.RegisterType<IProductKindsRepository, ProductKindsRepository>(new ContainerControlledLifetimeManager());
            container.RegisterType<IInventoryStateRepository, InventoryStateRepository>(new ContainerControlledLifetimeManager());
            container.RegisterType<IOperationProgressService, OperationProgressService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IValidationInfoUIService, ValidationInfoUIService>(new ContainerControlledLifetimeManager());

            container.Resolve<ICardIndexFormsNavigator>().RegisterHandler(OpenNativeForm, 0);
        }

        /// <summary>
        /// Last handler of the forms navigator: the record forms no module opened are the native
        /// application's, opened for the record through its navigator (products, orders, price
        /// lists); a new record of these has no native form to hand on to.
        /// </summary>
        private CardIndexViewOpenResult OpenNativeForm(OpenEditFormArgs args)
        {
            var navigator = container.Resolve<IHmfNavigator>();
            bool edit = args.FormState == FormState.Edit;
            if (args.FormState == FormState.New || args.ItemId <= 0)
                return false;
            switch (args.FormName)
            {
                case "Towar":
                    navigator.OpenProduct(args.ItemId, edit);
                    return true;
                case "Zamówienie własne":
                    navigator.OpenOwnOrder(args.ItemId, edit);
                    return true;
                case "Zamówienie obce":
                    navigator.OpenForeignOrder(args.ItemId, edit);
                    return true;
                case "Cennik":
                    navigator.OpenPricesList(args.ItemId, edit);
                    return true;
                default:
                    return false;
            }
        }
    }
}
