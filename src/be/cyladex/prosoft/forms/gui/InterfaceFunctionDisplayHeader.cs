/*
 * A header control that shows and edits one screen device's name, icon and room. Assigning
 * ScreenDevice refills the icon list and pushes the device's values into the three inputs, and
 * user edits in the combo boxes and name box write back to the device. The room list mirrors the
 * workspace's shared rooms collection through its change notifications, which the constructor
 * subscribes to when a workspace exists. Entering the control raises PropertyChanged with
 * "Activated", and the first focus on the room box after entry is redirected to the name box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtbase.classes;
using NBTTABLE;
using System.Linq;
using System.Collections.Specialized;

namespace be.cyladex.prosoft.forms.gui
{
    public partial class InterfaceFunctionDisplayHeader : UserControl, IDisposable, INotifyPropertyChanged
    {
        #region Fields
        /// <summary>
        /// Re-armed on each entry into the control and cleared on the room box's first Enter, so
        /// only that first Enter is redirected.
        /// </summary>
        private bool _gotoTextField = true;
        /// <summary>
        /// Set when the mouse enters the room box and cleared only when focus leaves it, so a mouse
        /// click into the box keeps focus there.
        /// </summary>
        private bool _mouseEnter = false;
        /// <summary>
        /// True only while btnNew0_Click runs, so a room added during the new-room dialog becomes
        /// the selection.
        /// </summary>
        private bool _selectedLastAddedItem = false;

        private TTScreenDevice _screenDevice;
        public TTScreenDevice ScreenDevice
        {
            get { return _screenDevice; }
            set
            {
                // An assignment equal to the current device returns early, so the inputs are not
                // rebuilt and their change handlers do not rerun.
                if (_screenDevice == value) return;
                _screenDevice = value;
                OnScreenDeviceChanged();
            }
        }
        #endregion Fields

        #region Events
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Constructor
        public InterfaceFunctionDisplayHeader()
        {
            InitializeComponent();

            txbName0.LostFocus += new EventHandler(txbName0_Lostfocus);

            // Stays disabled until cmbRoom0_SelectedValueChanged selects a room that is not a
            // dummy room.
            btnEdit0.Enabled = false;

            // Without a current workspace the room box stays empty and no subscription is made.
            if (WorkspaceContext.Current != null)
            {
                var rooms = WorkspaceContext.Current.DoipTableManager.DoipTable.rooms;
                rooms.CollectionChanged += Rooms_CollectionChanged;
                // The lambda captures this collection instance, so it detaches from the same
                // object it attached to.
                Disposed += (s, ev) => rooms.CollectionChanged -= Rooms_CollectionChanged;
                // A synthetic Reset fills the room box through the same rebuild path as a real
                // reset.
                Rooms_CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        /// <summary>
        /// Runs only when disposed through the IDisposable interface; base.Dispose also raises
        /// Disposed, which runs the constructor's detach lambda.
        /// </summary>
        void IDisposable.Dispose()
        {
            WorkspaceContext.Current.DoipTableManager.DoipTable.rooms.CollectionChanged -= Rooms_CollectionChanged;
            base.Dispose();
        }
        #endregion

        #region Functions
        private void FillIcons()
        {
            cmbIcon0.Items.Clear();
            if (ScreenDevice == null) return;
            // Only TTCLCFunction devices get entries: index 0 for none and 2 for light, with
            // translated names; other types keep an empty list, so SetIcon clears the selection.
            if (this.ScreenDevice is TTCLCFunction)
            {
                cmbIcon0.Items.Add(new CmbObject(0, WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.ProsoftNames").GetString("ICON_None")));
                cmbIcon0.Items.Add(new CmbObject(2, WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.ProsoftNames").GetString("ICON_Light")));
            }
            else
                SetIcon();
        }

        public void HighLightControl()
        {
            txbName0.BackColor = Color.Yellow;
        }

        public void ResetHightLightControl()
        {
            txbName0.BackColor = SystemColors.Window;
        }

        private void SetName()
        {
            if (ScreenDevice == null) txbName0.Text = null;
            else txbName0.Text = ScreenDevice.Name;
        }

        private void SetIcon()
        {
            // Picks the entry whose Index equals the device's Icon, e.g. Icon 2 selects the light
            // entry; with no match the selection becomes null.
            if (ScreenDevice == null) cmbIcon0.SelectedItem = null;
            else cmbIcon0.SelectedItem = cmbIcon0.Items.OfType<be.cyladex.nbtbase.classes.CmbObject>().FirstOrDefault(x => x.Index == ScreenDevice.Icon);
        }

        private void SetRoom()
        {
            // Matches the entry's Id against the device's Room; no match leaves nothing selected.
            if (ScreenDevice == null) cmbRoom0.SelectedItem = null;
            else cmbRoom0.SelectedItem = cmbRoom0.Items.OfType<CmbObjectIdT<int, Room>>().FirstOrDefault(x => x.Id == ScreenDevice.Room);
        }

        private void OnScreenDeviceChanged()
        {
            // FillIcons must run before SetIcon, because SetIcon searches the refilled list.
            FillIcons();
            SetName();
            SetRoom();
            SetIcon();
        }
        #endregion Functions

        #region Event Handler
        private void cmbIcon0_SelectedValueChanged(object sender, EventArgs e)
        {
            be.cyladex.nbtbase.classes.CmbObject icons = (be.cyladex.nbtbase.classes.CmbObject)cmbIcon0.SelectedItem;
            // A null selection comes from a cleared list or an unmatched value, and nothing is
            // written then.
            if (icons == null || this.ScreenDevice == null) return;
            this.ScreenDevice.Icon = icons.Index;
        }

        private void cmbRoom0_SelectedValueChanged(object sender, EventArgs e)
        {
            CmbObjectIdT<int, Room> room = (CmbObjectIdT<int, Room>)cmbRoom0.SelectedItem;
            if (room == null || this.ScreenDevice == null) return;
            this.ScreenDevice.Room = room.Id;

            // Edit follows the selection because dummy rooms cannot be edited.
            btnEdit0.Enabled = !room.DataObject.IsDummyRoom;
        }

        private void btnNew0_Click(object sender, EventArgs e)
        {
            try
            {
                // Set before the dialog opens so rooms added while it is shown get selected; the
                // finally clears it even if the dialog throws.
                _selectedLastAddedItem = true;
                int index = WorkspaceContext.Current.DoipTableManager.DoipTable.RoomFree();
                FormRoom newForm = new FormRoom(null, be.cyladex.prosoft.Classes.Resources.ShortNames, be.cyladex.prosoft.Classes.Resources.ListFormRsm, be.cyladex.prosoft.Classes.Resources.ProSoftRsm, -1);
                newForm.ShowDialog();
            }
            finally
            {
                _selectedLastAddedItem = false;
            }
        }

        private void btnEdit0_Click(object sender, EventArgs e)
        {
            if (cmbRoom0.SelectedItem == null) return;
            CmbObjectIdT<int, Room> cmb = (CmbObjectIdT<int, Room>)cmbRoom0.SelectedItem;
            if (cmb.DataObject.IsDummyRoom) return;
            FormRoom newForm = new FormRoom(null, be.cyladex.prosoft.Classes.Resources.ShortNames, be.cyladex.prosoft.Classes.Resources.ListFormRsm, be.cyladex.prosoft.Classes.Resources.ProSoftRsm, cmb.Id);
            newForm.ShowDialog();
        }

        private void Rooms_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Reset and Replace rebuild the whole list from the shared collection, then reselect
            // the device's room in the new entries.
            if (e.Action == NotifyCollectionChangedAction.Reset || e.Action == NotifyCollectionChangedAction.Replace)
            {
                cmbRoom0.Items.Clear();
                cmbRoom0.Items.AddRange(WorkspaceContext.Current.DoipTableManager.DoipTable.rooms.Select(x => new CmbObjectIdT<int, Room>(x.Key, x.Value.Name, x.Key, x.Value)).ToArray());
                SetRoom();
            }
            else if (e.Action == NotifyCollectionChangedAction.Add)
            {
                // Each entry uses the key as id and the room's Name as text, and keeps the Room
                // for dummy checks and removal matching.
                var dataItems = e.NewItems.OfType<KeyValuePair<int, Room>>().Select(x => new CmbObjectIdT<int, Room>(x.Key, x.Value.Name, x.Key, x.Value)).ToArray();
                cmbRoom0.Items.AddRange(dataItems);
                // Selecting the last added entry triggers cmbRoom0_SelectedValueChanged, which
                // assigns that room to the device.
                if (_selectedLastAddedItem) cmbRoom0.SelectedItem = dataItems.Last();
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                var castedList = e.OldItems.OfType<KeyValuePair<int, Room>>();
                // Entries are matched with == on their Room objects, not by key; ToList
                // materialises them so Items is not changed while it is being enumerated.
                var itemsToRemove = cmbRoom0.Items.OfType<CmbObjectIdT<int, Room>>().Where(x => castedList.Any(y => y.Value == x.DataObject)).ToList();
                foreach (var itemToRemove in itemsToRemove)
                    cmbRoom0.Items.Remove(itemToRemove);
            }
        }

        private void OutputLoadItem_Enter(object sender, EventArgs e)
        {
            // "Activated" is not a property of this control; it serves as an entry signal to
            // listeners.
            FirePropertyChanged("Activated");
        }

        private void txbName0_Lostfocus(object sender, EventArgs e)
        {
            if (ScreenDevice == null) return;
            // An unchanged name writes nothing; an emptied box is reverted to the device's current
            // name instead of being saved.
            if (ScreenDevice.Name == txbName0.Text) return;
            if (String.IsNullOrEmpty(txbName0.Text))
                txbName0.Text = ScreenDevice.Name;
            else
                ScreenDevice.Name = txbName0.Text;
        }
        #endregion Event Handler

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);

            // Every child input follows the control's Enabled state, btnEdit0 included, whatever
            // room is selected.
            cmbRoom0.Enabled = this.Enabled;
            cmbIcon0.Enabled = this.Enabled;
            btnEdit0.Enabled = this.Enabled;
            btnNew0.Enabled = this.Enabled;
            txbName0.Enabled = this.Enabled;
        }

        protected override void OnEnter(EventArgs e)
        {
            _gotoTextField = true;
            base.OnEnter(e);
        }

        private void cmbRoom0_Enter(object sender, EventArgs e)
        {
            // When focus enters the room box first after entry and the mouse has not entered it,
            // focus moves to the name box; later Enters keep focus in the room box.
            if (_gotoTextField && !_mouseEnter) txbName0.Focus();
            _gotoTextField = false;
        }

        private void cmbRoom0_MouseEnter(object sender, EventArgs e)
        {
            _mouseEnter = true;
        }

        private void cmbRoom0_Leave(object sender, EventArgs e)
        {
            _mouseEnter = false;
        }

        private void FirePropertyChanged(string propertyName)
        {
            if (PropertyChanged == null) return;
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
