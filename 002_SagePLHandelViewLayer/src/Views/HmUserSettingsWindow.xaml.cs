/*
 * WPF window whose data context is the user settings service itself, so its bindings read and
 * write that service.
 */
using System.Windows;
using Sage.PL.Common.Interfaces.UserSettings;

namespace Sage.PL.Handel.ViewLayer.Views
{
    /// <summary>The user settings window.</summary>
    public partial class HmUserSettingsWindow : Window
    {
        public HmUserSettingsWindow(IUserSettingsService userSettingsService)
        {
            InitializeComponent();
            DataContext = userSettingsService;
        }
    }
}
