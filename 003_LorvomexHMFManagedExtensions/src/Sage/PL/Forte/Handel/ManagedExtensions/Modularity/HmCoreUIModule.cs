/*
 * Adds status-bar components to the shared status items registry once modules are set up. The
 * constructor keeps the Unity container and the registry, and registers the module with the
 * modules container. PostInitialize then resolves five components from the container and hands
 * each one to the registry.
 */
using Microsoft.Practices.Prism.Modularity;
using Unity;
using Sage.PL.Navigation.Interfaces;
using Sage.PL.Common.Interfaces;
using Lorvomex.HMF.ManagedExtensions.HmfInterop.Components;

namespace Sage.PL.Forte.Handel.ManagedExtensions.Modularity
{
  /// <summary>
  /// Initialize is left empty, so no status items are added until PostInitialize runs.
  /// </summary>
  public class HmCoreUIModule : IModule, IPostInitializableModule
  {
    private IUnityContainer container;
    private IStatusItemsRegistry statusItemsRegistry;

    public HmCoreUIModule(IUnityContainer container,
                               IStatusItemsRegistry statusItemsRegistry,
                               IModulesContainer modulesContainer)
    {
      this.container = container;
      this.statusItemsRegistry = statusItemsRegistry;
      // Passing this during construction hands the module to the modules container before either
      // initialization method has run.
      modulesContainer.Register(this);
    }

    public void Initialize()
    {
    }

    public void PostInitialize()
    {
      // Wstrzyknięcie kontrolki statusu bieżącego użytkownika HM
      CurrentUserStatusItemComponent currentHMFUserStatusItem = container.Resolve<CurrentUserStatusItemComponent>();
      // If any Resolve call throws, the exception ends PostInitialize and the later items are
      // never added.
      statusItemsRegistry.AddStatusItem(currentHMFUserStatusItem);

      // Wstrzyknięcie kontrolki zmaiany aktywnego magazynu
      ChangeInventoryComponent changeInventoryComponent = container.Resolve<ChangeInventoryComponent>();
      statusItemsRegistry.AddStatusItem(changeInventoryComponent);

      // Wstrzyknięcie kontrolki zmiany aktywnego działu
      ChangeDepartmentComponent changeDepartmentComponent = container.Resolve<ChangeDepartmentComponent>();
      statusItemsRegistry.AddStatusItem(changeDepartmentComponent);

      // Wstrzyknięcie Alert Status
      OverdueStatusItemComponent overdueHMFStatusItem = container.Resolve<OverdueStatusItemComponent>();
      statusItemsRegistry.AddStatusItem(overdueHMFStatusItem);

      // Wstrzyknięcie kontrolki Sage Connect
      SageConnectStateItemComponent SageConnectItem = container.Resolve<SageConnectStateItemComponent>();
      statusItemsRegistry.AddStatusItem(SageConnectItem);
    }
  }
}
