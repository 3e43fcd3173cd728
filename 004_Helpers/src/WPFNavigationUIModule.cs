/*
 * Prism module that builds the WPF navigation UI for the native application. Its constructor
 * registers the module with the modules container and builds a native left panel, menu bar and
 * status bar from 12 bytes each. It then registers eighteen service bindings as singletons in the
 * Unity container. PostInitialize later resolves the navigator and fills the menu through
 * singletons registered here, so construction must come before post-initialization.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Prism.Ioc;
using Prism.Modularity;
using Sage.PL.CMNLibs.Interfaces;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Handel.Interfaces.HmfInterop;
using Sage.PL.Navigation.Interfaces;
using Sage.PL.Users.Interfaces.Repositories;
using Sage.PL.Users.Interfaces.Services;
using Lorvomex.HMF.ManagedExtensions.Application;
using Lorvomex.HMF.ManagedExtensions.Implementations;
using Lorvomex.HMF.ManagedExtensions.Interfaces;
using Lorvomex.HMF.ManagedExtensions.Services;
using Unity;

internal class WPFNavigationUIModule : IModule, IPostInitializableModule, IDisposable
{
	private IUnityContainer _container;

	private unsafe WPFLeftNavigationPanel* _panel;

	private unsafe WPFMenuBar* _menuBar;

	private unsafe IMenuBarWrapper* _menuBarWrapper;

	private unsafe WPFStatusBar* _statusBar;

	private unsafe MDIChildCreationStateHandler* _MDIChildCreationStateHandler;

	private IHmfNavigator _hmfNavigator;

	public unsafe WPFNavigationUIModule(IUnityContainer container, IModulesContainer modulesContainer)
	{
		((IObjectsContainer)modulesContainer).Register((object)this);
		_container = container;

		// Each of the three parts follows the same pattern. The constructor allocates 12 bytes and
		// builds the part in place when the allocation is non-null. The finally block frees the
		// memory only if construction threw, so a failed constructor does not leak it.
		WPFLeftNavigationPanel* panelMemory = (WPFLeftNavigationPanel*)Module1.@new(12u);
		bool panelConstructed = false;
		try
		{
			// If the allocation returned null, the field is set to null and no construction runs.
			_panel = panelMemory != null ? Module1.nvz(panelMemory, container) : null;
			panelConstructed = true;
		}
		finally
		{
			if (!panelConstructed)
			{
				Module1.delete(panelMemory, 12u);
			}
		}

		WPFMenuBar* menuBarMemory = (WPFMenuBar*)Module1.@new(12u);
		bool menuBarConstructed = false;
		try
		{
			_menuBar = menuBarMemory != null ? Module1.nxv(menuBarMemory, container) : null;
			menuBarConstructed = true;
		}
		finally
		{
			if (!menuBarConstructed)
			{
				Module1.delete(menuBarMemory, 12u);
			}
		}

		WPFStatusBar* statusBarMemory = (WPFStatusBar*)Module1.@new(12u);
		bool statusBarConstructed = false;
		try
		{
			_statusBar = statusBarMemory != null ? Module1.onp(statusBarMemory, container) : null;
			statusBarConstructed = true;
		}
		finally
		{
			if (!statusBarConstructed)
			{
				Module1.delete(statusBarMemory, 12u);
			}
		}

		// Each RegisterSingleton binds an interface to one implementation, and the container
		// creates a single shared instance on first resolve. These registrations come after the
		// native parts are built, so a failure while building those parts means none of these
		// bindings is made.
		UnityContainerExtensions.RegisterSingleton<ICMNLibsRunParams, CMNLibsRunParams>(container);
		UnityContainerExtensions.RegisterSingleton<IPermissionsRepository, Sage.PL.Users.DAL.Repositories.PermissionsRepository>(container);
		UnityContainerExtensions.RegisterSingleton<IOperationsRepository, Sage.PL.Users.DAL.Repositories.OperationsRepository>(container);
		UnityContainerExtensions.RegisterSingleton<ILoginService, HMLoginService>(container);
		UnityContainerExtensions.RegisterSingleton<IPermissionsManager, Sage.PL.Users.ApplicationLayer.Services.PermissionsManager>(container);
		UnityContainerExtensions.RegisterSingleton<IOperationIdFromStringDecoder, Sage.PL.Users.ApplicationLayer.Interceptors.OperationIdFromStringDecoder>(container);
		UnityContainerExtensions.RegisterSingleton<IMdiWpfViewsManager, MdiWpfViewsManager>(container);
		UnityContainerExtensions.RegisterSingleton<IAppNavigator, Sage.PL.MFCApplication.ShellNavigator.MfcMdiAppNavigator>(container);
		UnityContainerExtensions.RegisterSingleton<IViewOpener, WPFViewOpenerAdapter>(container);
		UnityContainerExtensions.RegisterSingleton<INativeCommandNavigationItemsCreator, NativeCommandNavigationItemsCreator>(container);
		UnityContainerExtensions.RegisterSingleton<INativeCommandSender, NativeCommandSender>(container);
		UnityContainerExtensions.RegisterSingleton<IFunctionActivationChecker, FunctionActivationChecker>(container);
		UnityContainerExtensions.RegisterSingleton<ICardIndexViewSelector, Sage.PL.Handel.Dal.Repositories.CardIndexViewSelectorRepository>(container);
		UnityContainerExtensions.RegisterSingleton<INavigationItemsAdder, NavigationItemsAdder>(container);
		UnityContainerExtensions.RegisterSingleton<IMenuItemsAdder, MenuItemsAdder>(container);
		UnityContainerExtensions.RegisterSingleton<IMenuItemsCreator, MenuItemsCreator>(container);
		UnityContainerExtensions.RegisterSingleton<IOperationProgressIndicator, OperationProgressIndicator>(container);
		UnityContainerExtensions.RegisterSingleton<IProgressItemProvider, ProgressItemProvider>(container);
	}

	private void ReleaseResources()
	{
	}

	public virtual void RegisterTypes(IContainerRegistry containerRegistry)
	{
	}

	public virtual void OnInitialized(IContainerProvider containerProvider)
	{
	}

	/// <summary>
	/// Runs once every module has registered its types: takes the navigator and fills the main
	/// menu.
	/// </summary>
	public void PostInitialize()
	{
		_hmfNavigator = _container.Resolve<IHmfNavigator>();
		// Yields the MenuItemsAdder singleton registered in the constructor, created on this
		// resolve unless something resolved it earlier.
		_container.Resolve<IMenuItemsAdder>().InsertMenuItems();
	}

	[HandleProcessCorruptedStateExceptions]
	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		ReleaseResources();
	}

	/// <summary>
	/// Dispose(true) runs ReleaseResources, and SuppressFinalize stops the runtime from finalizing
	/// this object afterwards.
	/// </summary>
	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}
