/*
 * Wraps a TTDevice with a selection flag for data binding. Setting Selected raises PropertyChanged
 * only when the value differs from the current one. DeviceName reads straight through to the
 * wrapped device and never raises its own notification.
 */
using System.ComponentModel;

using be.cyladex.nbtfile.doip;

namespace be.cyladex.nbtfile.classes
{
    public class DeviceSelectedDescription : INotifyPropertyChanged
    {
        public static string SELECTEDPROPERTY = "Selected";
        public static string DEVICENAMEPROPERTY = "DeviceName";
        private TTDevice mDevice;
        private bool mSelected = false;
        public string DeviceName
        {
            get
            {
                // A null device passed to the constructor makes this getter throw.
                return mDevice.Name;
            }
        }

        public bool Selected
        {
            get
            {
                return mSelected;
            }
            set
            {
                if (!(mSelected == value))
                {
                    mSelected = value;
                    NotifyPropertyChanged("Selected");
                }
            }
        }
        public DeviceSelectedDescription(TTDevice dev, bool selected)
        {
            this.mDevice = dev;
            // This goes through the setter, so a true value calls NotifyPropertyChanged, but no
            // handler can be attached yet, so no listener is told.
            this.Selected = selected;
        }

        public TTDevice getDevice()
        {
            return mDevice;
        }


        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string propertyname)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyname));
        }
    }
}
