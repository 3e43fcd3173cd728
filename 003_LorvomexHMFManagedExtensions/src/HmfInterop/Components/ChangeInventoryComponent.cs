/*
 * Exposes the current user's active inventories to WPF bindings, both in repository order and
 * sorted by Shortcut, and keeps the selected inventory id in step with the HMF context. Company
 * state changes drive everything: the handler enables or disables the lists and raises change
 * notices for both list properties so bindings read them again. When a company is open, it also
 * pushes the user's default inventory through InventoryId, which passes it on to
 * hmfContextManager. Inventory holds a selected entity and copies its Id into the same backing
 * field that InventoryId uses.
 */
using Unity;
using Sage.PL.Common.Wpf.ViewModel;
using Sage.PL.Handel.Core.Interfaces.Repositories.Inventories;
using Sage.PL.Handel.Interfaces.HmfInterop;
using Sage.PL.HandelBusinessLayer.Entities;
using Sage.PL.Users.Interfaces.Services;
using Lorvomex.HMF.ManagedExtensions.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lorvomex.HMF.ManagedExtensions.HmfInterop.Components
{
  public class ChangeInventoryComponent : ViewModelBase
  {
    #region private fields

    private readonly IUnityContainer _container;

    private IInventoryRepository inventoryRepository;
    private IHmfContextManager hmfContextManager;
    private ICompanyStateProvider companyStateProvider;

    private Int32 inventoryId;
    private Sage.PL.HandelBusinessLayer.Entities.Inventory inventory;
    private Boolean isInventoriesFilled;
    #endregion private fields

    #region construction

    public ChangeInventoryComponent(IUnityContainer container, IInventoryRepository inventoryRepository, IHmfContextManager hmfContextManager, ICompanyStateProvider companyStateProvider)
    {
      _container = container;
      this.inventoryRepository = inventoryRepository;
      this.hmfContextManager = hmfContextManager;
      this.companyStateProvider = companyStateProvider;
      this.companyStateProvider.CompanyStateChanged += this.companyStateProvider_CompanyStateChanged;
    }

    #endregion

    #region public properties
    protected string dockSide = "Right";
    /// <summary>
    /// Queried again on every read, with the user resolved from the container at that moment. Only
    /// active entries are kept, in the order the repository returns them, and an empty list is
    /// returned while no company is open.
    /// </summary>
    public List<Sage.PL.HandelBusinessLayer.Entities.Inventory> Inventories
    {
      get
      {
        if (IsInventoriesFilled)
        {
          ILoginService loginService = _container.Resolve<ILoginService>();
          return this.inventoryRepository.GetAllUserInventories(loginService.CurrentUser.Id).Where(i=>i.IsActive).ToList<Sage.PL.HandelBusinessLayer.Entities.Inventory>();
        }
        else
          return new List<Sage.PL.HandelBusinessLayer.Entities.Inventory>();
      }
    }
    public List<Sage.PL.HandelBusinessLayer.Entities.Inventory> InventoriesSorted
    {
      get
      {
        // Inventories builds a new list on each read, so sorting it in place with
        // Shortcut.CompareTo does not reorder any list handed out earlier.
        List<Sage.PL.HandelBusinessLayer.Entities.Inventory> result = Inventories;
        result.Sort((elem1, elem2) => elem1.Shortcut.CompareTo(elem2.Shortcut));
        return result;
      }
    }
    public int InventoryId
    {
      get { return inventoryId; }
      set
      {
        inventoryId = value;
        hmfContextManager.SetInventory(value);
        OnPropertyChanged("InventoryId");
      }
    }
    public Sage.PL.HandelBusinessLayer.Entities.Inventory Inventory
    {
      get { return inventory; }
      // Copies the entity's Id straight into the backing field and bypasses the InventoryId
      // setter, so SetInventory is not called and no change is raised here.
      set
      {
        inventory = value;
        inventoryId = inventory.Id;
      }
    }
    public string DockSide
    {
      get { return this.dockSide; }
      set
      {
        this.dockSide = value;
        this.OnPropertyChanged("DockSide");
      }
    }
    public Boolean IsInventoriesFilled
    {
      get { return isInventoriesFilled; }
      set
      {
        if (isInventoriesFilled != value)
        {
          isInventoriesFilled = value;
          OnPropertyChanged("IsInventoriesFilled");
        }
      }
    }
    #endregion public properties
    void companyStateProvider_CompanyStateChanged(bool hasCompany, SqlServerType sqlServerType)
    {
      IsInventoriesFilled = hasCompany;
      // Both list properties are notified because InventoriesSorted is built from Inventories, and
      // bindings to either must read again after the flag changes.
      OnPropertyChanged("Inventories");
      OnPropertyChanged("InventoriesSorted");

      if (hasCompany)
      {
        int currentInventoryId = hmfContextManager.GetDefaultInventoryForCurrentUser();
        InventoryId = currentInventoryId;
      }
    }
  }
}
