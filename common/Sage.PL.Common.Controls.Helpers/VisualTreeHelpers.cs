using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Sage.PL.Common.Controls.Helpers
{
    /// <summary>
    /// Finds elements in the visual tree.
    /// </summary>
    public static class VisualTreeHelpers
    {
        /// <summary>
        /// The T the element leads to: the element itself or its nearest ancestor that is a T;
        /// for an element holding the keyboard focus within it (e.g. the window a command was
        /// handled by), the T around the focused element; else the first T inside it. Null when
        /// there is none.
        /// </summary>
        public static T Ensure<T>(this object element) where T : class
        {
            var found = Up<T>(element as DependencyObject);
            if (found != null || !(element is DependencyObject root))
                return found ?? element as T;
            if (Keyboard.FocusedElement is DependencyObject focused && IsInside(focused, root))
                found = Up<T>(focused);
            return found ?? Down<T>(root);
        }

        /// <summary>The first element inside the parent that is a T named childName; null when there is none.</summary>
        public static T FindChild<T>(DependencyObject parent, string childName) where T : DependencyObject
        {
            int count = parent is Visual ? VisualTreeHelper.GetChildrenCount(parent) : 0;
            for (int i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is T found && (child as FrameworkElement)?.Name == childName)
                    return found;
                var inner = FindChild<T>(child, childName);
                if (inner != null)
                    return inner;
            }
            return null;
        }

        private static T Up<T>(DependencyObject current) where T : class
        {
            while (current != null)
            {
                if (current is T found)
                    return found;
                current = Parent(current);
            }
            return null;
        }

        private static T Down<T>(DependencyObject parent) where T : class
        {
            int count = parent is Visual ? VisualTreeHelper.GetChildrenCount(parent) : 0;
            for (int i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                var found = child as T ?? Down<T>(child);
                if (found != null)
                    return found;
            }
            return null;
        }

        private static bool IsInside(DependencyObject element, DependencyObject root)
        {
            for (var current = element; current != null; current = Parent(current))
            {
                if (current == root)
                    return true;
            }
            return false;
        }

        private static DependencyObject Parent(DependencyObject element)
        {
            return element is Visual ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
        }
    }
}
