/*
 * Integer counter passed into the discovery methods that tells bound listeners when it changes.
 * Setting an equal value does nothing. Any change raises PropertyChanged with "Counter", and with
 * no subscribers the raise is skipped.
 */
using System.ComponentModel;

namespace be.cyladex.dalitable.prototcol.Service
{
    public class StatusCounter : INotifyPropertyChanged
    {
        private int _counter;

        public int Counter
        {
            get => _counter;
            set
            {
                if (_counter == value)
                    return;
                _counter = value;
                OnPropertyChanged("Counter");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged == null)
                return;
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
