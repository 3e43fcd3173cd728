using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Sage.PL.App.Interfaces;
using Sage.PL.App.Interfaces.Enums;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Styles.Generic.Behaviors;
using Sage.PL.Navigation.Interfaces;

namespace Sage.PL.MFCApplication.ShellNavigator
{
    /// <summary>
    /// The shell as the bridge shows it over the native frame: the main menu (a WPF menu that the
    /// native menu bar hosts), the links of the navigation panel, views in windows of their own,
    /// titled as asked, and modal dialogs. One instance serves as <see cref="IAppNavigator"/> and
    /// <see cref="IShellNavigator"/>.
    /// </summary>
    public class MfcMdiAppNavigator : IAppNavigator, IShellNavigator
    {
        public Task<T> ShowViewAsync<T>(Func<T> viewBuilder, OpenViewParams openViewParams) where T : class
        {
            string key = openViewParams?.ViewType;
            Window window;
            if (key != null && !openViewParams.OpenNewIfExists && views.TryGetValue(key, out window))
            {
                window.Activate();
                return Task.FromResult(window.Content as T ?? window as T);
            }
            T view = viewBuilder();
            window = view as Window ?? new Window { Content = view };
            if (openViewParams != null && openViewParams.Title != null)
                window.Title = openViewParams.Title;
            if (openViewParams != null && openViewParams.OpenFullScreen)
                window.WindowState = WindowState.Maximized;
            Show(window, view, key);
            return Task.FromResult(view);
        }

        private readonly Dictionary<string, ItemsControl> menus = new Dictionary<string, ItemsControl>();
        private readonly Dictionary<string, Window> views = new Dictionary<string, Window>();

        public MfcMdiAppNavigator()
        {
            menus[RegionNames.MenuRegion] = MainMenu;
        }

        /// <summary>The main menu bar.</summary>
        public Menu MainMenu { get; } = new Menu();

        /// <summary>The links of the navigation panel, by category and order.</summary>
        public ObservableCollection<NavigationLink> NavigationLinks { get; } = new ObservableCollection<NavigationLink>();

        public void AddMenuItem(string parentName, MenuItem menuItem)
        {
            AddMenuItem(parentName, menuItem, null);
        }

        public void AddMenuItem(string parentName, MenuItem menuItem, string menuItemName)
        {
            ItemsControl parent;
            if (!menus.TryGetValue(parentName, out parent))
                throw new InvalidOperationException("Nie znaleziono menu " + parentName + ".");
            parent.Items.Add(menuItem);
            if (menuItemName != null)
                menus[menuItemName] = menuItem;
        }

        /// <summary>
        /// Shows the view, or brings forward the open one with the same key: the view type the caller set
        /// (<see cref="ViewHelper.SetViewType"/>), else its C# type.
        /// </summary>
        public void ShowView<T>(Func<T> createView, bool isClosable = false, object parameter = null) where T : FrameworkElement
        {
            T view = createView();
            string key = ViewHelper.GetViewType(view) ?? typeof(T).FullName;
            Window window;
            if (views.TryGetValue(key, out window))
            {
                (view as IDisposable)?.Dispose();
                window.Activate();
                return;
            }
            Show(new Window { Content = view, Title = typeof(T).Name }, view, key);
        }

        /// <summary>
        /// Shows the window of a view, kept under its key while open. Closing it asks an
        /// <see cref="IAskBeforeClose"/> view (unless <see cref="ViewHelper.CloseView"/> decided it already) and
        /// stays open on false; an <see cref="IClosingAware"/> view is told when it closes.
        /// </summary>
        private void Show(Window window, object view, string key)
        {
            if (key != null)
            {
                views[key] = window;
                window.Closed += (sender, e) => views.Remove(key);
            }
            window.Closing += (sender, e) => e.Cancel = view is IAskBeforeClose ask
                && !(view is DependencyObject d && ViewHelper.GetCloseDecided(d)) && !ask.CanClose();
            window.Closed += (sender, e) => (view as IClosingAware)?.ClosingFrame();
            window.Show();
        }

        public bool? ShowDialog(object view, string title, WindowLayoutType layoutType)
        {
            var window = new Window
            {
                Content = view,
                Title = title,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                SizeToContent = layoutType == WindowLayoutType.Window600 ? SizeToContent.Height : SizeToContent.WidthAndHeight,
                ResizeMode = layoutType == WindowLayoutType.Message ? ResizeMode.NoResize : ResizeMode.CanResize
            };
            if (layoutType == WindowLayoutType.Window600)
                window.Width = 600;
            return window.ShowDialog();
        }

        public void AddNavigationItem(string name, string category, string linkText, ICommand command, Func<bool> canExecute, int order)
        {
            var link = new NavigationLink(name, category, linkText, command, canExecute, order);
            int index = 0;
            while (index < NavigationLinks.Count
                && (string.CompareOrdinal(NavigationLinks[index].Category, category) < 0
                    || (NavigationLinks[index].Category == category && NavigationLinks[index].Order <= order)))
                index++;
            NavigationLinks.Insert(index, link);
        }

        public void RegisterCommand(ICommand command, ExecutedRoutedEventHandler executed, CanExecuteRoutedEventHandler canExecute)
        {
            CommandManager.RegisterClassCommandBinding(typeof(Window), new CommandBinding(command, executed, canExecute));
        }

        /// <summary>A link of the navigation panel.</summary>
        public class NavigationLink
        {
            public NavigationLink(string name, string category, string linkText, ICommand command, Func<bool> canExecute, int order)
            {
                Name = name;
                Category = category;
                LinkText = linkText;
                Command = command;
                CanExecute = canExecute;
                Order = order;
            }

            public string Name { get; }

            public string Category { get; }

            public string LinkText { get; }

            public ICommand Command { get; }

            public Func<bool> CanExecute { get; }

            public int Order { get; }
        }
    }
}
