/*
 * Carries the progress of a log retrieval, a percentage and the name of the file being handled,
 * and notifies listeners on each real change; GetLogs and its helpers write both properties as
 * they go.
 */
using System.ComponentModel;

namespace be.cyladex.communication
{
    public class LogServiceStatusInfo: INotifyPropertyChanged
    {
        private double _procent;
        public double Procent
        {
            get { return _procent; }
            set
            {
                // Exact comparison, so any different double, even a tiny step, raises a
                // notification.
                if (_procent == value)
                    return;

                _procent = value;
                FirePropertyChanged("Procent");
            }
        }

        private string _fileName;
        public string FileName
        {
            get { return _fileName; }
            set
            {
                if (_fileName == value)
                    return;

                _fileName = value;
                FirePropertyChanged("FileName");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void FirePropertyChanged(string propertyName)
        {
            if (PropertyChanged == null)
                return;

            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
