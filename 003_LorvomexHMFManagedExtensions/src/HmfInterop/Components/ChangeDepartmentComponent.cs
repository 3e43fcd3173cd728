/*
 * Exposes the current user's active departments to WPF bindings and keeps the selected department
 * in step with the HMF context. The constructor subscribes to company state changes, and the
 * handler drives the rest. When a company opens, it enables the list, tells bindings to read
 * Departments again, and applies the user's default department through DepartmentId, whose setter
 * passes each id on to hmfContextManager. While no company is open the list reads as empty and the
 * selected id stays as it was.
 */
using Unity;
using Sage.PL.Common.Wpf.ViewModel;
using Sage.PL.Handel.BusinessLayer.Entities;
using Sage.PL.Handel.Interfaces.HmfInterop;
using Sage.PL.Handel.Interfaces.Repositories.Departments;
using Sage.PL.Users.Interfaces.Services;
using Lorvomex.HMF.ManagedExtensions.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lorvomex.HMF.ManagedExtensions.HmfInterop.Components
{
  public class ChangeDepartmentComponent : ViewModelBase
  {
    #region private fields

    private readonly IUnityContainer _container;

    private IDepartmentRepository departmentRepository;
    private IHmfContextManager hmfContextManager;
    private ICompanyStateProvider companyStateProvider;

    private Int32 departmentId;
    private Boolean isDepartmentsFilled;
    #endregion private fields

    #region construction

    public ChangeDepartmentComponent(IUnityContainer container, IDepartmentRepository departmentRepository, IHmfContextManager hmfContextManager, ICompanyStateProvider companyStateProvider)
    {
      _container = container;
      this.departmentRepository = departmentRepository;
      this.hmfContextManager = hmfContextManager;
      this.companyStateProvider = companyStateProvider;
      this.companyStateProvider.CompanyStateChanged += this.companyStateProvider_CompanyStateChanged;
    }

    #endregion

    #region public properties
    protected string dockSide = "Right";
    /// <summary>
    /// Queries the repository on every read and resolves ILoginService from the container each
    /// time, so the id of whoever is logged on at that moment is used. The result keeps only active
    /// departments and is ordered by Shortcut; while no company is open it is an empty list.
    /// </summary>
    public List<Department> Departments
    {
      get
      {
        if (IsDepartmentsFilled)
        {
          ILoginService loginService = _container.Resolve<ILoginService>();
          return this.departmentRepository.GetAllUserDepartments(loginService.CurrentUser.Id).Where(d => d.IsActive).OrderBy(d => d.Shortcut).ToList<Department>();
        }
        else
          return new List<Department>();
      }
    }
    public int DepartmentId
    {
      get { return departmentId; }
      // There is no equality check, so assigning the same id again still calls SetDepartment and
      // raises the change.
      set
      {
        departmentId = value;
        hmfContextManager.SetDepartment(value);
        OnPropertyChanged("DepartmentId");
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
    public Boolean IsDepartmentsFilled
    {
      get { return isDepartmentsFilled; }
      set
      {
        if (isDepartmentsFilled != value)
        {
          isDepartmentsFilled = value;
          OnPropertyChanged("IsDepartmentsFilled");
        }
      }
    }
    #endregion public properties
    void companyStateProvider_CompanyStateChanged(bool hasCompany, SqlServerType sqlServerType)
    {
      // Set before raising Departments, because the getter reads this flag to choose between the
      // repository query and an empty list.
      IsDepartmentsFilled = hasCompany;
      OnPropertyChanged("Departments");

      if (hasCompany)
      {
        int currentDepartmentId = hmfContextManager.GetDefaultDepartmentForCurrentUser();
        DepartmentId = currentDepartmentId;
      }
    }
  }
}
