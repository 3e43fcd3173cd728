using Sage.PL.Common.Wpf.ViewModel;
using Sage.PL.Users.Interfaces.Services;
using System;

namespace Lorvomex.HMF.ManagedExtensions.HmfInterop.Components
{
  /// <summary>
  /// Status-bar item showing the login of the user logged on to the program; empty while nobody is.
  /// </summary>
  public class CurrentUserStatusItemComponent : ViewModelBase
  {
    private readonly ILoginService loginService;
    protected string dockSide = "Right";

    public CurrentUserStatusItemComponent(ILoginService loginService)
    {
      this.loginService = loginService;
      this.loginService.UserLoggedOn += this.LoginService_UserChanged;
      this.loginService.UserLoggedOff += this.LoginService_UserChanged;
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

    /// <summary>Login of the current user, or an empty text.</summary>
    public string UserName
    {
      get { return loginService.CurrentUser?.Login ?? string.Empty; }
    }

    private void LoginService_UserChanged(object sender, EventArgs e)
    {
      OnPropertyChanged("UserName");
    }
  }
}
