/*
 * Opens the user settings window with the injected settings service. The call waits for ShowDialog
 * to return and discards its result.
 */
using Sage.PL.Common.Interfaces.UserSettings;
using Sage.PL.Handel.Interfaces.Services;
using Sage.PL.Handel.ViewLayer.Views;

namespace Sage.PL.Handel.ViewLayer.Services;

public class UserSettingsViewer: IUserSettingsViewer
{
    private readonly IUserSettingsService userSettingsService;

    public UserSettingsViewer(IUserSettingsService userSettingsService)
    {
        this.userSettingsService = userSettingsService;
    }

    public void ShowUserSettings()
    {
        var view = new HmUserSettingsWindow(userSettingsService);
        view.ShowDialog();


    }
}
