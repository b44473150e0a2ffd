/*
 * Bindable view model for one function entry with an enabled flag, a friendly name, category and
 * function type, a sort position, a room and a default name. Most setters raise PropertyChanged
 * only when the value changes, but IsEnabled raises it on every assignment. DefaultName, RoomName
 * and Model raise nothing.
 */
using System;
using System.ComponentModel;

namespace be.cyladex.prosoft.Classes
{
    public class ItemVoiceSelectionFunctionItemViewModel : INotifyPropertyChanged
    {
        private bool _isEnabled;
        private string _categoryType;

        private int _orderIndex;

        private string _voiceFriendlyName;

        /// <summary>
        /// This will be the identifier of the model.
        /// This will not be used as friendly name, that is the DefaultName property
        /// </summary>
        private string _functionType;

        /// <summary>
        /// Plain auto-property, so changing it after binding does not refresh the UI.
        /// </summary>
        public string DefaultName { get; set; }

        public string RoomName { get; set; }

        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            // There is no equality check here, unlike the other setters, so bindings are notified
            // on every set, including a repeated value.
            set
            {
                _isEnabled = value;
                FirePropertyChanged("IsEnabled");
            }
        }

        public string VoiceFriendlyName
        {
            get { return this._voiceFriendlyName; }
            set {
                if (this._voiceFriendlyName == value) return;
                this._voiceFriendlyName = value;
                FirePropertyChanged("VoiceFriendlyName");
            }
        }

        public string CategoryType
        {
            get { return this._categoryType; }
            set {
                if (this._categoryType == value) return;
                this._categoryType = value;
                FirePropertyChanged("CategoryType");
            }
        }

        public string FunctionType
        {
            get { return this._functionType; }
            set {
                if (this._functionType == value) return;
                this._functionType = value;
                FirePropertyChanged("FunctionType");
            }
        }

        public Object Model { get; set; }

        public int OrderIndex
        {
            get { return _orderIndex; }
            set {
                if (this._orderIndex == value) return;
                this._orderIndex = value;
                FirePropertyChanged("OrderIndex");
            }
        }

        /// <summary>
        /// Does nothing without subscribers; the name string must match the property name for
        /// bindings to react.
        /// </summary>
        void FirePropertyChanged(string propertyName)
        {
            if (PropertyChanged == null)
                return;

            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
