/*
 * Prism module that keeps the container passed at construction, a static Application reference
 * shared by every instance, and a check that reads native company data.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Windows;
using Prism.Ioc;
using Prism.Modularity;
using Unity;

internal class MainWindowModule : IModule, IDisposable
{
	private unsafe CompanyStateChangeHandler* _companyStateChangeHandler;

	private unsafe SageConnectStateChangedHandler* _sageConnectStateChangedHandler;

	private IUnityContainer _container;

	/// <summary>
	/// Static, so one value is shared process-wide; setting App replaces it for every reader.
	/// </summary>
	private static Application _app;

	public static Application App
	{
		get
		{
			return _app;
		}
		set
		{
			_app = value;
		}
	}

	public MainWindowModule(IUnityContainer container)
	{
		_container = container;
	}

	private void ReleaseResources()
	{
	}

	public unsafe bool IsHmfWithGUI()
	{
		// Reads the int 108 bytes into the object from GetAmFirma, passes it to Module1.wze and
		// reports true for any nonzero result.
		return Module1.wze(*(int*)((byte*)Module1.GetAmFirma() + 108)) != 0;
	}

	public virtual void RegisterTypes(IContainerRegistry containerRegistry)
	{
	}

	public virtual void OnInitialized(IContainerProvider containerProvider)
	{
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
