/*
 * Two bindable view models for a selection list: one for a function, and one for a room that holds
 * its functions. Each notifying setter returns early when the new value equals the stored one,
 * otherwise stores it and raises PropertyChanged with the property's name, so bindings refresh
 * only on real changes. Model and the room's function list are plain auto-properties that raise no
 * notification, so a bound UI does not see them being reassigned.
 */
using System;
using System.ComponentModel;

namespace be.cyladex.prosoft.Classes
{
    /// <summary>
    /// Bindable entry for one function with visibility, read-only and passcode flags, display
    /// strings and a sort position.
    /// </summary>
    public class ItemSelectionFunctionItemViewModel : INotifyPropertyChanged
    {
        private bool _isVisible;
        private string _categoryType;
        private string _functioName;
        private bool _isPasscodeProtected;
        private bool _isReadOnly;
        private int _orderIndex;
        private string _functionDescription;

        public bool IsVisible
        {
            get { return this._isVisible; }
            set {
                // The early return keeps repeated assignments of the same value from raising
                // events.
                if (this._isVisible == value) return;
                this._isVisible = value;
                FirePropertyChanged("IsVisible");
            }
        }

        public bool IsReadOnly
        {
            get { return this._isReadOnly; }
            set {
                if (this._isReadOnly == value) return;
                this._isReadOnly = value;
                FirePropertyChanged("IsReadOnly");
            }
        }

        public bool IsPasscodeProtected
        {
            get { return this._isPasscodeProtected; }
            set {
                if (this._isPasscodeProtected == value) return;
                this._isPasscodeProtected = value;
                FirePropertyChanged("IsPasscodeProtected");
            }
        }

        public string FunctionName
        {
            get { return this._functioName; }
            set {
                // String == compares contents, so assigning an equal string from another source
                // raises nothing.
                if (this._functioName == value) return;
                this._functioName = value;
                FirePropertyChanged("FunctionName");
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

        public string FunctionDescription
        {
            get { return this._functionDescription; }
            set {
                if (this._functionDescription == value) return;
                this._functionDescription = value;
                FirePropertyChanged("FunctionDescription");
            }
        }

        /// <summary>
        /// Untyped link back to the underlying object; bindings are not told when it changes.
        /// </summary>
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
        /// Does nothing when nobody has subscribed. The name is passed as a literal string and must
        /// match the property name exactly, or bound controls will not refresh.
        /// </summary>
        void FirePropertyChanged(string propertyName)
        {
            if (PropertyChanged == null)
                return;

            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }

    /// <summary>
    /// Bindable entry for one room, with its own copy of the same notification pattern.
    /// </summary>
    public class ItemSelectionRoomItemViewModel : INotifyPropertyChanged
    {
        private bool _isVisible;
        private string _roomName;
        private int _orderIndex;

        public bool IsVisible
        {
            get { return this._isVisible; }
            set
            {
                if (this._isVisible == value) return;
                this._isVisible = value;
                FirePropertyChanged("IsVisible");
            }
        }

        public string RoomName
        {
            get { return this._roomName; }
            set
            {
                if (this._roomName == value) return;
                this._roomName = value;
                FirePropertyChanged("RoomName");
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
        /// Neither reassigning this list nor adding to it raises PropertyChanged, since a
        /// List&lt;T&gt; reports no changes of its own.
        /// </summary>
        public System.Collections.Generic.List<ItemSelectionFunctionItemViewModel> FuntionsForRooms { get; set; }

        /// <summary>
        /// Same helper as on the function view model; each class raises its own event.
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
