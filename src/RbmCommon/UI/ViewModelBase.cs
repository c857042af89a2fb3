/*
 * Base for view models: a derived class passes a property's name to OnPropertyChanged; with no
 * subscribers nothing happens.
 */
using System.ComponentModel;

namespace RbmCommon.UI
{
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
