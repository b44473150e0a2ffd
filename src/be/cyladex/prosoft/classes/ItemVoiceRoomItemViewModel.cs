/*
 * Bindable row model for a room in a voice-selection list. RoomName and OrderIndex raise
 * PropertyChanged only when the value actually changes, while FuntionsForRooms raises it on every
 * assignment, even of the same list. Model holds the underlying object untyped and raises no
 * notification.
 */
using System;
using System.ComponentModel;

namespace be.cyladex.prosoft.Classes
{
    public class ItemVoiceRoomItemViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private String _roomName;
        private int _orderIndex;
        private BindingList<ItemVoiceSelectionFunctionItemViewModel> _funtionsForRooms;

        public string RoomName
        {
            get { return _roomName; }
            set
            {
                if (_roomName == value) return;
                _roomName = value;
                FirePropertyChanged("RoomName");
            }
        }

        public Object Model { get; set; }

        public int OrderIndex
        {
            get { return _orderIndex; }
            set
            {
                if (_orderIndex == value) return;
                _orderIndex = value;
                FirePropertyChanged("OrderIndex");
            }
        }

        public BindingList<ItemVoiceSelectionFunctionItemViewModel> FuntionsForRooms
        {
            get { return _funtionsForRooms; }
            set
            {
                _funtionsForRooms = value;
                FirePropertyChanged("FuntionsForRooms");
            }
        }

        /// <summary>
        /// Returns quietly when no handler is subscribed; otherwise each handler receives this
        /// instance and the property name.
        /// </summary>
        private void FirePropertyChanged(string propertyName)
        {
            if (PropertyChanged == null)
                return;
            PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
