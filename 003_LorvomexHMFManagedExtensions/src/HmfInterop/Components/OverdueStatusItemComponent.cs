/*
 * Status-bar view model whose IsVisible follows the company state. It subscribes to the provider's
 * change event in the constructor and raises PropertyChanged only when the flag flips. IsVisible
 * starts false, so the item stays hidden until an open company is first reported.
 */
using Sage.PL.Common.Wpf.ViewModel;
using Lorvomex.HMF.ManagedExtensions.Interfaces;

namespace Lorvomex.HMF.ManagedExtensions.HmfInterop.Components
{
  /// <summary>
  /// Status-bar alert item for overdue payments; shown only while a company is open.
  /// </summary>
  public class OverdueStatusItemComponent : ViewModelBase
  {
    private bool isVisible;
    protected string dockSide = "Right";

    public OverdueStatusItemComponent(ICompanyStateProvider companyStateProvider)
    {
      companyStateProvider.CompanyStateChanged += this.CompanyStateProvider_CompanyStateChanged;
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

    public bool IsVisible
    {
      get { return isVisible; }
    }

    private void CompanyStateProvider_CompanyStateChanged(bool hasCompany, SqlServerType sqlServerType)
    {
      // A repeated report of the same state raises no notification.
      if (isVisible != hasCompany)
      {
        isVisible = hasCompany;
        OnPropertyChanged("IsVisible");
      }
    }
  }
}
