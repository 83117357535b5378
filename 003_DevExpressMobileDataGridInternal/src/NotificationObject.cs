/*
 * Base class that raises PropertyChanged with the given property name and does nothing when no
 * handler is subscribed.
 */
using System.ComponentModel;

namespace DevExpress.Mobile.DataGrid.Internal {
    public class NotificationObject : INotifyPropertyChanged {
        public NotificationObject() { }
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName) {
            if(PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
