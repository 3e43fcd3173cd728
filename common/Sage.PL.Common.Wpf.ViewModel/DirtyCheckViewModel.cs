/*
 * Sets IsDirty when a tracked property changes, when a tracked collection changes, or when an item
 * of such a collection raises IsDirtyChanged with true; suspending the check stops all three. The
 * set of tracked property names is built once per runtime type and shared by all its instances.
 * Collections must be tracked through TrackIsObservableCollectionDirty, which hooks their existing
 * items, and their later items are hooked as collection events add them.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using Sage.PL.Common.Wpf.Attributes;

namespace Sage.PL.Common.Wpf.ViewModel
{
    /// <summary>
    /// View model that knows whether its data changed. A change of a property marked
    /// <see cref="DirtyCheckAttribute"/> (or of any property, when the class marks none), a change of
    /// a tracked collection, or a tracked item or child becoming dirty sets <see cref="IsDirty"/>.
    /// </summary>
    public abstract class DirtyCheckViewModel : ViewModelBase
    {
        /// <summary>
        /// Per runtime type, the names of the properties carrying DirtyCheckAttribute; an empty set
        /// means every property counts.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, HashSet<string>> dirtyCheckProperties = new ConcurrentDictionary<Type, HashSet<string>>();

        /// <summary>
        /// Tracked collections are kept so that a collection is hooked at most once and can be
        /// unhooked later.
        /// </summary>
        private readonly List<INotifyCollectionChanged> trackedCollections = new List<INotifyCollectionChanged>();
        private bool isDirty;

        /// <summary>Raised with the new value whenever <see cref="IsDirty"/> changes.</summary>
        public event Action<object, bool> IsDirtyChanged;

        public bool IsDirty
        {
            get { return isDirty; }
            set
            {
                // Only a real change notifies, so repeated edits after the first raise
                // IsDirtyChanged once.
                if (isDirty != value)
                {
                    isDirty = value;
                    base.OnPropertyChanged(nameof(IsDirty));
                    IsDirtyChanged?.Invoke(this, value);
                }
            }
        }

        /// <summary>While true, property changes do not make the view model dirty (used when loading).</summary>
        protected bool SuspendDirtyCheck { get; set; }

        /// <summary>Whether changes make the view model dirty; the opposite of <see cref="SuspendDirtyCheck"/>.</summary>
        public bool DirtyCheck
        {
            get { return !SuspendDirtyCheck; }
            set { SuspendDirtyCheck = !value; }
        }

        public override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            // IsDirty is excluded so that its own notification never feeds back; e.g. with Name
            // and Price marked, a change of Name sets IsDirty and a change of Status does not.
            if (!SuspendDirtyCheck && !string.IsNullOrEmpty(propertyName) && propertyName != nameof(IsDirty) && IsDirtyCheckedProperty(propertyName))
            {
                IsDirty = true;
            }
        }

        private bool IsDirtyCheckedProperty(string propertyName)
        {
            var marked = dirtyCheckProperties.GetOrAdd(GetType(), type => new HashSet<string>(
                type.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                    .Where(p => p.IsDefined(typeof(DirtyCheckAttribute), true))
                    .Select(p => p.Name)));
            return marked.Count == 0 || marked.Contains(propertyName);
        }

        /// <summary>Adding, removing or replacing items, or an item becoming dirty, makes this dirty.</summary>
        public void TrackIsObservableCollectionDirty<T>(ObservableCollection<T> collection)
        {
            if (collection == null || trackedCollections.Contains(collection))
            {
                return;
            }
            trackedCollections.Add(collection);
            collection.CollectionChanged += TrackedCollection_CollectionChanged;
            foreach (var item in collection.OfType<DirtyCheckViewModel>())
            {
                item.IsDirtyChanged += TrackedItem_IsDirtyChanged;
            }
        }

        public void UntrackIsObservableCollectionDirty<T>(ObservableCollection<T> collection)
        {
            // Remove both tests for the collection and drops its entry, so untracking a collection
            // that isn't tracked does nothing.
            if (collection == null || !trackedCollections.Remove(collection))
            {
                return;
            }
            collection.CollectionChanged -= TrackedCollection_CollectionChanged;
            foreach (var item in collection.OfType<DirtyCheckViewModel>())
            {
                item.IsDirtyChanged -= TrackedItem_IsDirtyChanged;
            }
        }

        private void TrackedCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Old items are unhooked before new ones are hooked, so an item that is moved or
            // replaced ends up hooked at most once.
            Hook(e.OldItems, false);
            Hook(e.NewItems, true);
            if (!SuspendDirtyCheck)
            {
                IsDirty = true;
            }
        }

        private void Hook(IList items, bool attach)
        {
            if (items == null)
            {
                return;
            }
            foreach (var item in items.OfType<DirtyCheckViewModel>())
            {
                // Removing first keeps a re-added item from getting a second handler.
                item.IsDirtyChanged -= TrackedItem_IsDirtyChanged;
                if (attach)
                {
                    item.IsDirtyChanged += TrackedItem_IsDirtyChanged;
                }
            }
        }

        private void TrackedItem_IsDirtyChanged(object sender, bool dirty)
        {
            // Only a child turning dirty counts; a child being reset to clean leaves this view
            // model as it is.
            if (dirty && !SuspendDirtyCheck)
            {
                IsDirty = true;
            }
        }

        protected override void UnregisterEventHandlers()
        {
            base.UnregisterEventHandlers();
            // Each tracked collection's CollectionChanged handler is removed, then the list is
            // emptied so the collections can be tracked again.
            foreach (var collection in trackedCollections.ToList())
            {
                collection.CollectionChanged -= TrackedCollection_CollectionChanged;
            }
            trackedCollections.Clear();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Drops every subscriber, so view models tracking this one stop receiving its
                // changes.
                IsDirtyChanged = null;
            }
            base.Dispose(disposing);
        }
    }
}
