using System.ComponentModel;

namespace Sage.PL.HandelBusinessLayer.Entities
{
    /// <summary>Base of entities shown in views: raises property change notifications.</summary>
    public abstract class EntityBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
