/*
 * View model for a status item that shows the Sage Connect connection state, process state and
 * document count. It is visible only while a company is open and at least one of the three
 * indicators applies. The constructor wires three commands to hmfNavigator and subscribes to
 * login, company and connect-state events; login and logout go through the company handler as an
 * open or closed company. Connect-state events feed the three status setters. Each setter raises
 * change notices for its dependent properties and for IsVisible, which is computed on each read
 * rather than stored.
 */
using Microsoft.Practices.Prism.Commands;
using Sage.PL.Common.Wpf.ViewModel;
using Sage.PL.Forte.Handel.ManagedExtensions.Interfaces;
using Sage.PL.Handel.Interfaces.HmfInterop;
using Sage.PL.Users.Interfaces.Services;
using Lorvomex.HMF.ManagedExtensions.Interfaces;
using System;

namespace Lorvomex.HMF.ManagedExtensions.HmfInterop.Components
{
  internal class SageConnectStateItemComponent : ViewModelBase
  {
    #region private fields

    private IHmfNavigator hmfNavigator;
    private ILoginService loginService;
    private ICompanyStateProvider companyStateProvider;
    private ISageConnectStateProvider sageConnectStateProvider;

    private bool _IsOpenCompany;
    private Int32 _ConnectionStatus;
    private Int32 _ProcessStatus;
    private Int32 _DocumentsCounter;
    #endregion private fields

    #region public properties
    protected string dockSide = "Right";

    public Boolean IsVisible
    {
      // Example: with an open company, ConnectionStatus 0, ProcessStatus 0 and DocumentsCounter 3,
      // this is true. It is false whenever no company is open, whatever the indicators show.
      get { return _IsOpenCompany && (IsConnectionStatusVisible || IsProcessStatusVisible || IsDocumentsCounterVisible); }
    }
    //-----------------------------------------------------------------------------------
    public String DockSide
    {
      get { return this.dockSide; }
      set
      {
        this.dockSide = value;
        this.OnPropertyChanged("DockSide");
      }
    }

    //-----------------------------------------------------------------------------------
    public Int32 ConnectionStatus
    {
      get { return _ConnectionStatus; }
      set
      {
        // Also notifies ConnectionStatusInfo, IsConnectionStatusVisible and IsVisible, since all
        // three are derived from this value.
        if (_ConnectionStatus != value)
        {
          _ConnectionStatus = value;
          this.OnPropertyChanged("ConnectionStatus");
          this.OnPropertyChanged("ConnectionStatusInfo");
          this.OnPropertyChanged("IsConnectionStatusVisible");
          this.OnPropertyChanged("IsVisible");
        }
      }
    }

    public Boolean IsConnectionStatusVisible
    {
      // Any nonzero status shows the connection indicator, including the error values that fall to
      // the default case below.
      get { return _ConnectionStatus != 0; }
    }
    //-----------------------------------------------------------------------------------
    public string ConnectionStatusInfo
    {
      get
      {
        // 0 means no connection and 1 an active one, which is reported with the company and user
        // from sageConnectStateProvider. Any other value is reported as a connection error.
        switch (_ConnectionStatus)
        {
          case 0: return "Connect: brak połączenia";
          case 1: return "Connect: połączenie jest aktywne" + Environment.NewLine + "Firma: " + sageConnectStateProvider.sdCompany + Environment.NewLine + "Użytkownik: " + sageConnectStateProvider.sdUser;
          default: return "Connect: błąd połączenia";
        }
      }
    }
    #endregion public properties

    #region public commands
    public DelegateCommand ConnectionStatusCommand { get; private set; }
    private void OnConnectionStatus()
    {
      hmfNavigator.OnSageDriveConnection();
    }

    //-----------------------------------------------------------------------------------

    public Int32 ProcessStatus
    {
      get { return _ProcessStatus; }
      set
      {
        if (_ProcessStatus != value)
        {
          _ProcessStatus = value;
          this.OnPropertyChanged("ProcessStatus");
          this.OnPropertyChanged("IsProcessStatusVisible");
          this.OnPropertyChanged("IsVisible");
        }
      }
    }
    public Boolean IsProcessStatusVisible
    {
      get { return _ProcessStatus != 0; }
    }
    public DelegateCommand ProcessStatusCommand { get; private set; }
    private void OnProcessStatus()
    {
      hmfNavigator.OnSageDriveProcess();
    }
    //-----------------------------------------------------------------------------------

    public Int32 DocumentsCounter
    {
      get { return _DocumentsCounter; }
      set
      {
        if (_DocumentsCounter != value)
        {
          _DocumentsCounter = value;
          this.OnPropertyChanged("DocumentsCounter");
          this.OnPropertyChanged("IsDocumentsCounterVisible");
          this.OnPropertyChanged("IsVisible");
        }
      }
    }
    public Boolean IsDocumentsCounterVisible
    {
      // Only a positive count shows the counter; 0 hides it.
      get { return _DocumentsCounter > 0; }
    }
    public DelegateCommand DocumentsCounterCommand { get; private set; }
    private void OnDocumentsCounter()
    {
      hmfNavigator.OnSageDriveCounter();
    }


    #endregion public commands

    #region construction

    public SageConnectStateItemComponent(IHmfNavigator hmfNavigator, ILoginService loginService, ICompanyStateProvider companyStateProvider, ISageConnectStateProvider sageConnectStateProvider)
    {
      this.hmfNavigator = hmfNavigator;
      this.companyStateProvider = companyStateProvider;
      this.loginService = loginService;
      this.sageConnectStateProvider = sageConnectStateProvider;

      // Created without a can-execute check, so each command is always enabled and simply calls
      // its hmfNavigator method.
      ConnectionStatusCommand = new DelegateCommand(OnConnectionStatus);
      ProcessStatusCommand = new DelegateCommand(OnProcessStatus);
      DocumentsCounterCommand = new DelegateCommand(OnDocumentsCounter);
      // User events changes handling
      this.loginService.UserLoggedOn += new EventHandler<EventArgs>(this.LoginService_UserLoggedOn);
      this.loginService.UserLoggedOff += new EventHandler<EventArgs>(this.LoginService_UserLoggedOff);
      this.companyStateProvider.CompanyStateChanged += this.CompanyStateProvider_CompanyStateChanged;
      this.sageConnectStateProvider.SageConnectStateChanged += this.SageConnectStateProvider_SageConnectStateChanged;
    }

    #endregion

    #region event handlers

    private void LoginService_UserLoggedOn(object sender, EventArgs e)
    {
      // Logon is treated as an open company and logoff as a closed one. SqlServerType.Any only
      // fills the parameter, because the handler ignores its second argument.
      CompanyStateProvider_CompanyStateChanged(true, Lorvomex.HMF.ManagedExtensions.Interfaces.SqlServerType.Any);
    }
    private void LoginService_UserLoggedOff(object sender, EventArgs e)
    {
      CompanyStateProvider_CompanyStateChanged(false, Lorvomex.HMF.ManagedExtensions.Interfaces.SqlServerType.Any);
    }

    private void CompanyStateProvider_CompanyStateChanged(bool hasCompany, SqlServerType sqlType)
    {
      // Raises IsVisible only on an actual change, so a repeated state, such as a logon followed
      // by a company-open event, does nothing.
      if (_IsOpenCompany != hasCompany)
      {
        _IsOpenCompany = hasCompany;
        OnPropertyChanged("IsVisible");
      }
    }

    private void SageConnectStateProvider_SageConnectStateChanged(ushort connectionStatus, ushort processStatus, ushort documentCounter)
    {
      // ushort.MaxValue marks a value as unchanged. An event with (1, 65535, 4) sets
      // ConnectionStatus to 1 and DocumentsCounter to 4, and leaves ProcessStatus as it was.
      if (connectionStatus != ushort.MaxValue) ConnectionStatus = connectionStatus;
      if (processStatus != ushort.MaxValue) ProcessStatus = processStatus;
      if (documentCounter != ushort.MaxValue) DocumentsCounter = documentCounter;
    }

    #endregion event handlers
  }
}
