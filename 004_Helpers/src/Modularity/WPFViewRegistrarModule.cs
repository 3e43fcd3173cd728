using Prism.Ioc;
using Prism.Modularity;
using Sage.PL.Handel.Interfaces.HmfInterop;
using Unity;

namespace Lorvomex.HMF.ManagedExtensions.Modularity
{
	/// <summary>
	/// Registers the one view registrar under <see cref="IHmfViewRegistry"/>; the native entry
	/// points of Module1 resolve it there and expect a <see cref="WPFViewRegistrar"/>.
	/// </summary>
	internal class WPFViewRegistrarModule : IModule
	{
		private IUnityContainer _container;

		public WPFViewRegistrarModule(IUnityContainer container)
		{
			_container = container;
		}

		public virtual void RegisterTypes(IContainerRegistry containerRegistry)
		{
			UnityContainerExtensions.RegisterSingleton<IHmfViewRegistry, WPFViewRegistrar>(_container);
		}

		public virtual void OnInitialized(IContainerProvider containerProvider)
		{
		}
	}
}
