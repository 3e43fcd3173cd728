/*
 * Declares two routed commands and registers class-level bindings for them on every Window in the
 * static constructor, which runs when a static member of the class is first used. Executing either
 * command from any element in any window shows or hides one shared, topmost tool window that holds
 * the command parameter as its text.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Sage.PL.Common.Controls
{
    /// <summary>
    /// Commands of the program's host window. The loading window commands show and hide one small
    /// window with the text given as the command parameter; they work from any window.
    /// </summary>
    public static class CommonHostControl
    {
        public static readonly RoutedUICommand ShowLoadingWindowCommand = new RoutedUICommand("Pokaż okno ładowania", "ShowLoadingWindow", typeof(CommonHostControl));

        public static readonly RoutedUICommand HideLoadingWindowCommand = new RoutedUICommand("Ukryj okno ładowania", "HideLoadingWindow", typeof(CommonHostControl));

        /// <summary>
        /// Holds the one loading window shared by all windows; it is null while none is shown.
        /// </summary>
        private static Window loadingWindow;

        static CommonHostControl()
        {
            // A parameter that is not a string gives a null text, so the window shows no text.
            CommandManager.RegisterClassCommandBinding(typeof(Window), new CommandBinding(ShowLoadingWindowCommand, (s, e) => ShowLoadingWindow(e.Parameter as string)));
            CommandManager.RegisterClassCommandBinding(typeof(Window), new CommandBinding(HideLoadingWindowCommand, (s, e) => HideLoadingWindow()));
        }

        private static void ShowLoadingWindow(string text)
        {
            // Closing the previous window first means repeated show commands replace it instead of
            // stacking windows.
            HideLoadingWindow();
            loadingWindow = new Window
            {
                Content = new TextBlock { Text = text, Margin = new Thickness(24) },
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStyle = WindowStyle.ToolWindow,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                ShowInTaskbar = false,
                Topmost = true
            };
            loadingWindow.Show();
        }

        private static void HideLoadingWindow()
        {
            loadingWindow?.Close();
            // Clearing the field makes a second hide, or a hide with no window shown, do nothing.
            loadingWindow = null;
        }
    }
}
