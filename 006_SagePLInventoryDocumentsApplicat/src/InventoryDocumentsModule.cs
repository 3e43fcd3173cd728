using System;
using AutoMapper;
using Microsoft.Practices.Prism.Modularity;
using Sage.PL.Handel.ApplicationLayer.Interfaces.Reports;
using Sage.PL.Handel.ApplicationLayer.Services.Reports;
using Sage.PL.Handel.ApplicationLayer.ViewModels;
using Sage.PL.Handel.BusinessLayer.DTO.Report;
using Sage.PL.Handel.Interfaces.DBO.Documents;
using Sage.PL.Handel.Interfaces.Services.InventoryDocuments;
using Sage.PL.InventoryDocuments.ApplicationLayer.Services;
using Sage.PL.InventoryDocuments.ApplicationLayer.Services.Reports;
using Sage.PL.InventoryDocuments.ApplicationLayer.ViewModels.Documents;
using Unity;
using Unity.Lifetime;

namespace Sage.PL.InventoryDocuments.ApplicationLayer
{
    /// <summary>
    /// Registers the inventory documents (006), the product lookup source (013) and the
    /// foreign-order line properties dialog (014): their services, view models and dialog
    /// navigators, and the maps of the inventory document printout.
    /// </summary>
    [Module(ModuleName = "InventoryDocumentsModule")]
    [ModuleDependency("HandelCoreModule")]
    public class InventoryDocumentsModule : IModule
    {
        private readonly IUnityContainer container;

        public InventoryDocumentsModule(IUnityContainer container)
        {
            this.container = container;
        }

        public void Initialize()
        {
            container.RegisterType<IInventoryDocumentsService, InventoryDocumentsIORecService>();
            container.RegisterType<IInventoryDocumentDataSourceService, InventoryDocumentDataSourceService>();
            container.RegisterType(typeof(IPrintReportObjectsGenerator<,>), typeof(PrintReportObjectsGenerator<,>));
            container.RegisterType(typeof(IDocumentAdditionalFieldsViewModel<>), typeof(DocumentAdditionalFieldsViewModel<>));

            // Plug-ins are named registrations (none by default): Unity 5 resolves each IEnumerable<>
            // of them as every one registered by itself; it does not support mapping it to an array.

            container.RegisterType<InventoryDocumentMasterViewModel>();
            container.RegisterType<InventoryDocumentPositionsViewModel>();
            container.RegisterType<InventoryDocumentPositionPropertiesMasterViewModel>();
            container.RegisterType<InventoryDocumentPositionPropertiesPositionsViewModel>();

            container.RegisterType<IInventoryDocumentPositionPropertiesDialogNavigator, InventoryDocumentPositionPropertiesDialogNavigator>(new ContainerControlledLifetimeManager());

            // Parts 013 and 014 are registered by type name, as the program's modules are: a part
            // that is not built is skipped.
            var assembly = typeof(InventoryDocumentsModule).Assembly;
            Type foreignOrderNavigator = assembly.GetType("Sage.PL.Forte.Handel.Sale.Services.ForeignOrderDocumentPositionPropertiesDialogNavigator");
            if (foreignOrderNavigator != null)
            {
                container.RegisterType(assembly.GetType("Sage.PL.Forte.Handel.Sale.Services.IForeignOrderDocumentPositionPropertiesDialogNavigator"), foreignOrderNavigator, null, new ContainerControlledLifetimeManager());
            }

            // The product lookup source follows the user's logon for the program's lifetime, so one
            // instance is created here, at the start, before anyone logs on.
            Type productsLookUpEditSource = assembly.GetType("Sage.PL.Forte.Handel.Core.Module.LookUpEditSources.ProductsLookUpEditSource");
            if (productsLookUpEditSource != null)
            {
                container.RegisterType(productsLookUpEditSource, new ContainerControlledLifetimeManager());
                container.Resolve(productsLookUpEditSource);
            }

            // The inventory document printout maps the stored document and its contractor address
            // by property names.
            Mapper.Initialize(cfg =>
            {
                cfg.CreateMap<InventoryDocumentDBO, InventoryDocumentDtoForReport>();
                cfg.CreateMap<DocumentContractorAddressInfoDBO, ContractorDtoForReport>();
            });
        }
    }
}
