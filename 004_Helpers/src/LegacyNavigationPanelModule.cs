/*
 * Prism module that attaches legacy navigation pieces to the native main frame on initialization.
 * It hands the frame to Module1.wzd with the left panel and to Module1.wzc with the status bar. It
 * then wraps the frame's menu in a newly allocated 24-byte wrapper and gives that wrapper to the
 * frame.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Prism.Ioc;
using Prism.Modularity;
using Unity;

internal class LegacyNavigationPanelModule : IModule, IDisposable
{
	private IUnityContainer _container;

	private unsafe LegacyLeftNavigationPanel* _leftNavigationPanel;

	private unsafe LegacyStatusBar* _statusBar;

	private unsafe IMenuBarWrapper* _legacyMenuBarWrapper;

	private void ReleaseResources()
	{
	}

	public virtual void RegisterTypes(IContainerRegistry containerRegistry)
	{
	}

	public virtual unsafe void OnInitialized(IContainerProvider containerProvider)
	{
		CMainFrame* mainFrame = _container.Resolve<IMainWindowProviderNative>().GetMainWindow();
		Module1.wzd(_leftNavigationPanel, mainFrame);
		Module1.wzc(_statusBar, mainFrame);
		// Reads the menu handle stored 136 bytes into the main frame object.
		HMENU__* menu = *(HMENU__**)((byte*)mainFrame + 136);

		LegacyMenuBarWrapper* wrapperMemory = (LegacyMenuBarWrapper*)Module1.@new(24u);
		LegacyMenuBarWrapper* menuBarWrapper;
		bool wrapperConstructed = false;
		try
		{
			menuBarWrapper = wrapperMemory != null ? Module1.wzb(wrapperMemory, menu) : null;
			wrapperConstructed = true;
		}
		finally
		{
			// Frees the 24 bytes only if construction threw; on success the block stays allocated
			// and is referenced from _legacyMenuBarWrapper.
			if (!wrapperConstructed)
			{
				Module1.delete(wrapperMemory, 24u);
			}
		}

		_legacyMenuBarWrapper = (IMenuBarWrapper*)menuBarWrapper;
		Module1.wza(mainFrame, (IMenuBarWrapper*)menuBarWrapper);
		Module1.wyz(mainFrame, true);
	}

	[HandleProcessCorruptedStateExceptions]
	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		ReleaseResources();
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}
