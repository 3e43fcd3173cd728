// Stand-in for the grid library's MVVM behaviors: a behavior attached to an element of type T.
using System.Windows;

namespace DevExpress.Mvvm.UI.Interactivity
{
    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        /// <summary>The element the behavior is attached to.</summary>
        public new T AssociatedObject => (T)base.AssociatedObject;
    }
}
