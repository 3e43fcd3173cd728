using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using Sage.PL.Navigation.Interfaces;

namespace Sage.PL.Navigation.WPF.Controls
{
    /// <summary>
    /// The status bar at the bottom of the main window: shows the items of the status items
    /// registry, each through its data template (the status bar components' templates).
    /// </summary>
    public class BottomStatusPanel : StatusBar
    {
        private const string ComponentsTemplates = "/Enterprise;component/003_LorvomexHMFManagedExtensions/src/HmfInterop/Components/ComponentsDataTemplates.xaml";

        public BottomStatusPanel(IStatusItemsRegistry statusItemsRegistry)
        {
            Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(ComponentsTemplates, UriKind.Relative) });
            ItemsSource = statusItemsRegistry.StatusItems;
        }
    }
}
