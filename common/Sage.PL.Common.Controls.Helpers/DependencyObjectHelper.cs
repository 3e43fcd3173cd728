using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Sage.PL.Common.Controls.Helpers
{
    /// <summary>Helpers over the visual tree of a view.</summary>
    public static class DependencyObjectHelper
    {
        /// <summary>Clears the data bindings of the object and of every element under it.</summary>
        public static void ClearBindings(DependencyObject root)
        {
            if (root == null)
            {
                return;
            }
            BindingOperations.ClearAllBindings(root);
            if (root is Visual)
            {
                for (var i = 0; i < VisualTreeHelper.GetChildrenCount(root); i++)
                {
                    ClearBindings(VisualTreeHelper.GetChild(root, i));
                }
            }
        }
    }
}
