using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Sage.PL.App.Interfaces;
using Sage.PL.App.Interfaces.Enums;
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
            T view = viewBuilder();
            var window = view as Window ?? new Window { Content = view };
            if (openViewParams != null && openViewParams.Title != null)
                window.Title = openViewParams.Title;
            if (openViewParams != null && openViewParams.OpenFullScreen)
                window.WindowState = WindowState.Maximized;
            window.Show();
            return Task.FromResult(view);
        }

    private readonly Dictionary<string, ItemsControl> menus = new Dictionary<string, ItemsControl>();
        private readonly Dictionary<Type, Window> views = new Dictionary<Type, Window>();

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

        public void ShowView<T>(Func<T> createView, bool isClosable = false, object parameter = null) where T : FrameworkElement
        {
            Window window;
            if (views.TryGetValue(typeof(T), out window))
            {
                window.Activate();
                return;
            }
            window = new Window { Content = createView(), Title = typeof(T).Name };
            views[typeof(T)] = window;
            window.Closed += (sender, e) => views.Remove(typeof(T));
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
