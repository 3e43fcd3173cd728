// Stand-in for the grid library's MVVM behaviors: the behaviors of one element.
using System.Collections.ObjectModel;
using System.Windows;

namespace DevExpress.Mvvm.UI.Interactivity
{
    public class BehaviorCollection : Collection<Behavior>
    {
        private readonly DependencyObject owner;

        public BehaviorCollection(DependencyObject owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, Behavior item)
        {
            base.InsertItem(index, item);
            item.Attach(owner);
        }
    }
}
