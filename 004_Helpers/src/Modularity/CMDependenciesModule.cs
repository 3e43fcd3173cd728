/*
 * Prism module that puts the bridge's service implementations into the Unity container given to
 * its constructor, inside RegisterTypes. In OnInitialized it attaches three Module1 handlers to
 * static events of the common libraries. The registrations go straight into that container, so
 * they exist before any module resolves these interfaces from it.
 */
using CLRHMF;
using Helpers;
using Prism.Ioc;
using Prism.Modularity;
using Sage.PL.Common.Business.Interfaces.RemoteAssist;
using Sage.PL.Forte.Handel.ManagedExtensions.Interfaces;
using Sage.PL.Handel.Interfaces.HmfInterop;
using Unity;

namespace Lorvomex.HMF.ManagedExtensions.Modularity
{
	/// <summary>
	/// Registers the bridge's own services under their interfaces, and the stand-ins of what the
	/// native application provides (stubs/Host), before the modules that use them are created.
	/// Every registration is one shared instance.
	/// </summary>
	internal class CMDependenciesModule : IModule
	{
		private IUnityContainer _container;

		public CMDependenciesModule(IUnityContainer container)
		{
			_container = container;
		}

		public virtual void RegisterTypes(IContainerRegistry containerRegistry)
		{
			// RegisterSingleton: the first resolve creates the instance, and every later resolve
			// from this container gets that same one.
			UnityContainerExtensions.RegisterSingleton<IHmfInternalInvoiceService, HmfInternalInvoiceService>(_container);
			UnityContainerExtensions.RegisterSingleton<IHmfHtmlHelpManager, HmfHtmlHelpManager>(_container);
			UnityContainerExtensions.RegisterSingleton<IHmfPrintSettings, HmfPrintSettings>(_container);
			UnityContainerExtensions.RegisterSingleton<IHmfAmountToWordsConverter, HmfAmountToWordsConverter>(_container);
			UnityContainerExtensions.RegisterSingleton<ICalculateVat, HmfCalculateVatManager>(_container);
			// One FormStateInfo for the whole program, so the form state one part stores is the
			// state every other reader sees.
			UnityContainerExtensions.RegisterSingleton<IFormStateInfo, FormStateInfo>(_container);
			UnityContainerExtensions.RegisterSingleton<IHmfContextManager, HmfContextManager>(_container);
			UnityContainerExtensions.RegisterSingleton<IHmfCurrencyManager, HmfCurrencyManager>(_container);
			UnityContainerExtensions.RegisterSingleton<IHmfNavigator, HmfNavigator>(_container);
			UnityContainerExtensions.RegisterSingleton<IXFactoryResolver, XFactoryResolver>(_container);
			UnityContainerExtensions.RegisterSingleton<ISageConnectStateProvider, SageConnectStateProvider>(_container);
			UnityContainerExtensions.RegisterSingleton<IRemoteAssistProvider, RemoteAssistProvider>(_container);
			UnityContainerExtensions.RegisterSingleton<IHmfDocumentCalculator, Lorvomex.HMF.ManagedExtensions.HmfInterop.DocumentCalculator>(_container);
			UnityContainerExtensions.RegisterSingleton<IHmfSaleDocFactory, Lorvomex.HMF.ManagedExtensions.Implementations.SaleDocFactory>(_container);
			UnityContainerExtensions.RegisterSingleton<Sage.PL.Handel.Interfaces.HmfInterop.IHmfInventoryDocumentFactory, HmfInventoryDocumentFactory>(_container);
			UnityContainerExtensions.RegisterSingleton<Sage.PL.Handel.Interfaces.HmfInterop.IHmfPositionManager, HmfPositionManager>(_container);
			// Registered without a lifetime manager, so each resolve builds a new
			// BasUpdateSubscription.
			UnityContainerExtensions.RegisterType<Sage.PL.App.Interfaces.BasUpdate.IBasUpdateSubscription, BasUpdateSubscription>(_container);
		}

		/// <summary>
		/// Subscribes the bridge's handlers of the common libraries' events, once, as the bridge starts.
		/// </summary>
		public virtual void OnInitialized(IContainerProvider containerProvider)
		{
			// These are static events: the handlers stay attached for the rest of the process, and
			// each call of OnInitialized attaches them again, so it must run only once.
			Lorvomex.Common.StructTree.Struct.FElements.ElementChanging += Module1.phn;
			Lorvomex.Common.StructTree.Struct.FElements.ElementChanged += Module1.php;
			Lorvomex.Common.DAL.FCommonServer.StartingUpgrade += Module1.phx;
		}
	}
}
