/*
 * Starts the application through a base bootstrapper. Before the module catalog is configured, it
 * adds six module types to the external-module list. It also binds four service interfaces to
 * local types, each as the default (unnamed) registration with one shared instance per container.
 */
using System.Runtime.InteropServices;
using Prism.Modularity;
using Lorvomex.HMF.ManagedExtensions.Modularity;
using Unity;
using Unity.Injection;
using Unity.Lifetime;

internal class HMBootstrapper : Sage.PL.Forte.Handel.ManagedExtensions.Application.HMBootstrapperBase
{
	/// <summary>
	/// Read only when an instance is constructed, so it must be set before the constructor runs to
	/// affect that instance.
	/// </summary>
	public static bool versionRegisteringModulesLoaded = false;

	public HMBootstrapper() : base(versionRegisteringModulesLoaded)
	{
	}

	/// <summary>
	/// Hands startup to the base class's parameterless Run.
	/// </summary>
	public override void Run([MarshalAs(UnmanagedType.U1)] bool runWithDefaultConfiguration)
	{
		base.Run();
	}

	public void InitConversion()
	{
		base.InitConversion();
	}

	protected override void ConfigureModuleCatalog(IModuleCatalog moduleCatalog)
	{
		// The list is filled first, so it already holds the six module types when the base
		// configuration runs; each call appends them again.
		FillExternalModules();
		base.ConfigureModuleCatalog(moduleCatalog);
	}

	protected override void RegisterHMeArchiveImportService(IUnityContainer container)
	{
		// ContainerControlledLifetimeManager makes the container return one shared
		// HMeArchiveImportService for every resolve.
		container.RegisterType(typeof(Lorvomex.PL.Common.eArchive.API.Interfaces.IInvoiceImportService), typeof(HMeArchiveImportService), null,
			new ContainerControlledLifetimeManager(),
			new InjectionMember[0]);
	}

	protected override void RegisterHMTaxPayerSettingsRepository(IUnityContainer container)
	{
		container.RegisterType(typeof(Sage.PL.Common.Business.Interfaces.Settings.Repositories.ITaxPayerSettingsRepository), typeof(HMTaxPayerSettingsRepository), null,
			new ContainerControlledLifetimeManager(),
			new InjectionMember[0]);
	}

	protected override void RegisterCompanyStateProvider(IUnityContainer container)
	{
		container.RegisterType(typeof(Lorvomex.HMF.ManagedExtensions.Interfaces.ICompanyStateProvider), typeof(CompanyStateProvider), null,
			new ContainerControlledLifetimeManager(),
			new InjectionMember[0]);
	}

	protected override void RegisterBasUpdateLegacyService(IUnityContainer container)
	{
		container.RegisterType(typeof(Sage.PL.App.Interfaces.BasUpdate.IBasUpdateLegacyService), typeof(BasUpdateLegacyService), null,
			new ContainerControlledLifetimeManager(),
			new InjectionMember[0]);
	}

	protected void FillExternalModules()
	{
		_externalModules.Add(typeof(MainWindowModule));
		_externalModules.Add(typeof(Sage.PL.Navigation.WPF.Module.NavigationModule));
		_externalModules.Add(typeof(WPFNavigationUIModule));
		_externalModules.Add(typeof(CMDependenciesModule));
		_externalModules.Add(typeof(Sage.PL.Forte.Handel.ManagedExtensions.Modularity.HmCoreUIModule));
		_externalModules.Add(typeof(WPFViewRegistrarModule));
	}
}
