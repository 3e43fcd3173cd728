// Stand-in for the grid library's MVVM base class: property change notification and a per-property value store.
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DevExpress.Mvvm
{
    /// <summary>
    /// Raises <see cref="PropertyChanged"/> and keeps the values of properties written through
    /// <see cref="SetValue{T}"/>, keyed by the calling property's name.
    /// </summary>
    public abstract class BindableBase : INotifyPropertyChanged
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Returns the stored value of the calling property, or default(T) when none was set.</summary>
        protected T GetValue<T>([CallerMemberName] string propertyName = null)
        {
            lock (_values)
                return _values.TryGetValue(propertyName, out var value) ? (T)value : default(T);
        }

        /// <summary>Stores the value of the calling property; raises the change only when the value differs.</summary>
        protected bool SetValue<T>(T value, [CallerMemberName] string propertyName = null)
        {
            lock (_values)
            {
                if (_values.TryGetValue(propertyName, out var old) && EqualityComparer<T>.Default.Equals((T)old, value))
                    return false;
                _values[propertyName] = value;
            }
            RaisePropertyChanged(propertyName);
            return true;
        }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
