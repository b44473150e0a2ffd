/*
 * Holds the address, type and version of one driver on the DALI bus. It raises PropertyChanged
 * when any of them takes a new value, so bound views can refresh. Each setter compares the new
 * value with the stored one before assigning.
 */
using be.cyladex.dalitable.prototcol.Service;
using System;
using System.ComponentModel;

namespace be.cyladex.dalitable.prototcol
{
    /// <summary>
    /// A 'live' representation of a DALI driver on the connected DALI bus
    /// </summary>
    public class DaliDriverInfo : INotifyPropertyChanged
    {
        private byte _adress;
        private int _type;
        private byte _version;

        //Dali Driver Properties
        public byte Adress
        {
            get { return _adress; }
            set
            {
                // Assigning the value already held returns early. For example, setting Adress to 5
                // when it is already 5 raises no event.
                if (_adress == value)
                {
                    return;
                }
                _adress = value;
                // Listeners receive this string in PropertyChangedEventArgs, and it matches the
                // property's name. Renaming the property without changing this string would leave
                // name-based bindings without updates.
                FirePropertyChanged("Adress");
            }
        }

        public int Type
        {
            get { return _type; }
            set
            {
                if (_type == value)
                {
                    return;
                }
                _type = value;
                FirePropertyChanged("Type");
            }
        }

        public byte Version
        {
            get { return _version; }
            set
            {
                if (_version == value)
                {
                    return;
                }
                _version = value;
                FirePropertyChanged("Version");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void FirePropertyChanged(string name)
        {
            // With no subscribers the event field is null. Invoking it without this check would
            // throw NullReferenceException.
            if (PropertyChanged == null)
            {
                return;
            }
            PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }
}
