/*
 * Prism module whose Initialize does four things in turn. It merges a dictionary of cell templates
 * into the running WPF application. It registers the view layer's dialog services, card index
 * sources and navigators with Unity. It maps each document base type by name to its line
 * dimensioning view. Only when a native view registry is present, it adds seven KSeF settings
 * pages under one tree node. The dialog services and navigators are container-controlled
 * singletons, while the queryable sources and dimensioning views get a new instance on each
 * resolve.
 */
using Microsoft.Practices.Prism.Modularity;
using Sage.PL.Common.Application;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Handel.ApplicationLayer.Interfaces;
using Sage.PL.Handel.Dal.Sources;
using Sage.PL.Handel.Interfaces.DTO.CardIndex;
using Sage.PL.Handel.Interfaces.HmfInterop;
using Sage.PL.Handel.Interfaces.Services;
using Sage.PL.Handel.Interfaces.Views;
using Sage.PL.Handel.ViewLayer.Services;
using Sage.PL.Handel.ViewLayer.Views;
using Sage.PL.Handel.ViewLayer.Views.Dimensioning;
using Sage.PL.HandelBusinessLayer.Enums;
using Unity;
using Unity.Lifetime;

namespace Sage.PL.Handel.ViewLayer
{
    /// <summary>
    /// Joins the view layer to the program: the extra-field cell templates, its dialog services, the two card index screens, the
    /// line dimensioning views by document base type, and the KSeF settings pages in the settings
    /// tree of the native application.
    /// </summary>
    public class ViewLayerModule : IModule
    {
        private readonly IUnityContainer container;

        public ViewLayerModule(IUnityContainer container)
        {
            this.container = container;
        }

        public void Initialize()
        {
            // The dictionary cell templates AdditionalFieldGridColumnMapper looks up in the application's resources.
            System.Windows.Application.Current?.Resources.MergedDictionaries.Add(new System.Windows.ResourceDictionary
            {
                Source = new System.Uri("pack://application:,,,/Enterprise;component/002_SagePLHandelViewLayer/src/Resources/AdditionalFieldTemplates.xaml")
            });
            // Container-controlled lifetime: one instance per container, handed to every resolver
            // of these dialog services.
            container.RegisterType<IKsefFileService, KsefFileService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IUserSettingsViewer, UserSettingsViewer>(new ContainerControlledLifetimeManager());
            container.RegisterType<IAttachmentsListViewer, AttachmentsListViewer>(new ContainerControlledLifetimeManager());
            container.RegisterType<IProductSetCountViewNavigator, ProductSetCountViewNavigator>(new ContainerControlledLifetimeManager());

            // A source has no lifetime manager, so each resolve builds a new source; the navigator
            // of the matching view is one shared instance.
            container.RegisterType<ICardIndexQueryableSource<ChangeHistoryCardIndexDTO>, ChangeHistoryCardIndexQueryableSource>();
            container.RegisterType<ICardIndexNavigator<ChangeHistoryCardIndexView>, CardIndexNavigator<ChangeHistoryCardIndexView>>(new ContainerControlledLifetimeManager());
            container.RegisterType<ICardIndexQueryableSource<KSeFDepartmentCardIndexDTO>, KSeFDepartmentsCardIndexQueryableSource>();
            container.RegisterType<ICardIndexNavigator<KSeFDepartmentsCardIndexView>, CardIndexNavigator<KSeFDepartmentsCardIndexView>>(new ContainerControlledLifetimeManager());

            // These are named registrations whose name is the enum member's text, for example
            // "Sales". A caller must resolve IPositionsDimensioningView with the document base
            // type's ToString() as the name. A base type without a line here has no registered
            // view.
            container.RegisterType<IPositionsDimensioningView, SaleDocumentPositionsDimensioningView>(DocumentBaseTypeEnum.Sales.ToString());
            container.RegisterType<IPositionsDimensioningView, PurchaseDocumentPositionsDimensioningView>(DocumentBaseTypeEnum.Purchase.ToString());
            container.RegisterType<IPositionsDimensioningView, ForeignOrderPositionsDimensioningView>(DocumentBaseTypeEnum.Order.ToString());
            container.RegisterType<IPositionsDimensioningView, OfferDocumentPositionsDimensioningView>(DocumentBaseTypeEnum.Offer.ToString());
            container.RegisterType<IPositionsDimensioningView, InventoryDocumentPositionsDimensioningView>(DocumentBaseTypeEnum.Inventory.ToString());

            // Without a registered IHmfViewRegistry the settings pages are skipped, while the
            // registrations above still take effect.
            if (container.IsRegistered<IHmfViewRegistry>())
            {
                var viewRegistry = container.Resolve<IHmfViewRegistry>();
                // This one node is passed as the parent of each page, so all seven pages sit under
                // a single KSeF node in the settings tree; the texts are the captions shown there.
                var ksef = new TreeNode("KSeF");
                viewRegistry.AddSettingsView(typeof(KsefAdditionalSettingsFA3StartDateControl), new TreeNode("Data rozpoczęcia FA(3)"), ksef);
                viewRegistry.AddSettingsView(typeof(KsefAdditionalSettingsTaxpayerStatusControl), new TreeNode("Status podatnika"), ksef);
                viewRegistry.AddSettingsView(typeof(KsefAdditionalSettingSellerBuyerGlnEoriControl), new TreeNode("GLN i EORI sprzedawcy i nabywcy"), ksef);
                viewRegistry.AddSettingsView(typeof(KsefAdditionalSettingsAdditionalInformationControl), new TreeNode("Informacje dodatkowe"), ksef);
                viewRegistry.AddSettingsView(typeof(KsefAdditionalSettingsDocumentDescriptionControl), new TreeNode("Opis dokumentu"), ksef);
                viewRegistry.AddSettingsView(typeof(KsefAdditionalSettingsDocumentOwnInvoicingFooterControl), new TreeNode("Stopka samofakturowania"), ksef);
                viewRegistry.AddSettingsView(typeof(KsefAdditionalSettingsDocumentSupplierTypeControl), new TreeNode("Rodzaj dostawcy"), ksef);
            }
        }
    }
}
