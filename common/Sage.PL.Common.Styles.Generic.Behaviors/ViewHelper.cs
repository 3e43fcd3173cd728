using System.Windows;
using System.Windows.Controls;

namespace Sage.PL.Common.Styles.Generic.Behaviors
{
    /// <summary>
    /// Frame operations on a view shown by the shell: its view type key, and bringing forward, sending
    /// back, minimizing and closing the window or tab that holds it.
    /// </summary>
    public static class ViewHelper
    {
        /// <summary>The key under which the shell keeps one view of a type.</summary>
        public static readonly DependencyProperty ViewTypeProperty = DependencyProperty.RegisterAttached(
            "ViewType", typeof(string), typeof(ViewHelper), new PropertyMetadata(null));

        public static void SetViewType(DependencyObject view, string viewType) => view.SetValue(ViewTypeProperty, viewType);

        public static string GetViewType(DependencyObject view) => (string)view.GetValue(ViewTypeProperty);

        /// <summary>Set by <see cref="CloseView"/> once closing is decided, so the window holding the view doesn't ask again.</summary>
        public static readonly DependencyProperty CloseDecidedProperty = DependencyProperty.RegisterAttached(
            "CloseDecided", typeof(bool), typeof(ViewHelper), new PropertyMetadata(false));

        public static bool GetCloseDecided(DependencyObject view) => (bool)view.GetValue(CloseDecidedProperty);

        public static void ActivateView(FrameworkElement view)
        {
            var window = Window.GetWindow(view);
            if (window != null)
            {
                if (window.WindowState == WindowState.Minimized)
                {
                    window.WindowState = WindowState.Normal;
                }
                window.Activate();
            }
            SelectTab(view);
        }

        public static void BuryView(FrameworkElement view)
        {
            var window = Window.GetWindow(view);
            if (window != null && window.IsActive && window.Owner != null)
            {
                window.Owner.Activate();
            }
        }

        public static void MinimizeView(FrameworkElement view)
        {
            var window = Window.GetWindow(view);
            if (window != null)
            {
                window.WindowState = WindowState.Minimized;
            }
        }

        /// <summary>Closes the tab or window holding the view; a forced close skips the view's CanClose question.</summary>
        public static void CloseView(FrameworkElement view, bool force)
        {
            if (!force && view is Sage.PL.Common.Interfaces.IAskBeforeClose ask && !ask.CanClose())
            {
                return;
            }
            if (view.Parent is TabItem tab && tab.Parent is TabControl tabs)
            {
                tabs.Items.Remove(tab);
            }
            else
            {
                view.SetValue(CloseDecidedProperty, true);
                Window.GetWindow(view)?.Close();
            }
            (view as System.IDisposable)?.Dispose();
        }

        private static void SelectTab(FrameworkElement view)
        {
            if (view.Parent is TabItem tab)
            {
                tab.IsSelected = true;
            }
        }
    }
}
