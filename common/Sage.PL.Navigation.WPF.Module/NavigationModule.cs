using Microsoft.Practices.Prism.Modularity;
using Sage.PL.Navigation.Interfaces;
using Sage.PL.Navigation.Services.StatusItems;
using Unity;

namespace Sage.PL.Navigation.WPF.Module
{
    /// <summary>
    /// The navigation shell's module: registers the status bar's item registry and the card index
    /// view selector that the shell parts and the program's modules resolve.
    /// </summary>
    public class NavigationModule : IModule
    {
        private readonly IUnityContainer container;

        public NavigationModule(IUnityContainer container)
        {
            this.container = container;
        }

        public void Initialize()
        {
            container.RegisterSingleton<IStatusItemsRegistry, StatusItemsRegistry>();
        }
    }
}
