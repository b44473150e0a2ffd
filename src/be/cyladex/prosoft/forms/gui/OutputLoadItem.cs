/*
 * Edits one output load: a name text box, a room list and an icon list bound to a TTOutput, plus a
 * label showing the load number. Assigning Output pushes its name, room and icon into the
 * controls, and user edits write straight back into that same object. The room list mirrors the
 * workspace room table through its CollectionChanged event, while the icon list is rebuilt from a
 * per-interface table whenever TTInterface changes. Keyboard focus that first lands on the room
 * list is steered to the name box, and entering the control raises PropertyChanged with
 * "Activated".
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile.doip;
using be.cyladex.prosoft.Classes;
using NBTTABLE;

namespace be.cyladex.prosoft.forms.gui
{
    using Interfaces = global::be.cyladex.nbtbase.constants.Interfaces; // past the namespace be.cyladex.prosoft.Interfaces
    public partial class OutputLoadItem : UserControl, IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// True after the pointer enters the room list and cleared when that list loses focus; it
        /// tells cmbRoom0_Enter that the entry came from the mouse.
        /// </summary>
        private bool _mouseEnter;
        /// <summary>
        /// Set on every entry into this control and cleared by the first entry into the room list,
        /// so only that first entry can be redirected to the name box.
        /// </summary>
        private bool _gotoTextField = true;
        private global::be.cyladex.nbtbase.constants.Interfaces _ttInterface;
        private TTOutput _output;
        /// <summary>
        /// True only while the dialog opened by btnNew0_Click is showing; an Add notification
        /// arriving then selects the added room.
        /// </summary>
        private bool _selectedLastAddedItem;
        private int _loadNumber;

        /// <summary>
        /// Writes the same label as LoadNumber, so whichever is set last is shown.
        /// </summary>
        public string LoadLabel
        {
            get { return label0.Text;}
            set { label0.Text = value; }
        }

        /// <summary>
        /// Setting a different instance refreshes the name, room and icon controls; assigning the
        /// same reference does nothing.
        /// </summary>
        public TTOutput Output
        {
            get { return _output; }
            set
            {
                if (_output == value)
                    return;
                _output = value;
                OnOuptputChanged();
            }
        }

        /// <summary>
        /// A change rewrites the label with the number, e.g. 3 shows "3"; assigning the current
        /// value leaves the label as it is.
        /// </summary>
        public int LoadNumber
        {
            get { return _loadNumber; }
            set
            {
                if (_loadNumber == value)
                    return;
                _loadNumber = value;
                OnLoadNumberChanged();
            }
        }

        /// <summary>
        /// The icon list is rebuilt only when the value changes, so assigning the same interface
        /// keeps the current items.
        /// </summary>
        public global::be.cyladex.nbtbase.constants.Interfaces TTInterface
        {
            get { return _ttInterface; }
            set
            {
                if (_ttInterface == value)
                    return;
                _ttInterface = value;

                FillIcons();
            }
        }

        /// <summary>
        /// btnEdit0 starts disabled and is enabled only by selecting a room that is not a dummy
        /// room. When a workspace exists, the room list subscribes to the room table, unsubscribes
        /// on Disposed, and is filled once by a simulated Reset. Without a workspace the room list
        /// stays empty.
        /// </summary>
        public OutputLoadItem()
        {
            InitializeComponent();
            btnEdit0.Enabled = false;

            if (WorkspaceContext.Current != null)
            {
                var rooms = WorkspaceContext.Current.DoipTableManager.DoipTable.rooms;
                rooms.CollectionChanged += Rooms_CollectionChanged;
                Disposed += (s, a) => rooms.CollectionChanged -= Rooms_CollectionChanged;
                Rooms_CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        /// <summary>
        /// Sends focus to the name box instead of the control itself; this hides the base Focus, so
        /// it runs only through an OutputLoadItem reference.
        /// </summary>
        public void Focus()
        {
            txbName0.Focus();
        }

        /// <summary>
        /// Runs only when called through an IDisposable reference; it removes the room handler and
        /// then disposes normally. Removing the handler again in the Disposed handler has no
        /// effect.
        /// </summary>
        void IDisposable.Dispose()
        {
            WorkspaceContext.Current.DoipTableManager.DoipTable.rooms.CollectionChanged -= Rooms_CollectionChanged;

            base.Dispose();
        }

        private void FillIcons()
        {
            // Zero means no interface has been set, and the current items are then kept untouched.
            if (_ttInterface == 0)
                return;

            cmbIcon0.Items.Clear();

            // Icon ids are stored in Output.Icon and differ per module family: Heat is 3 for most
            // families but 11 for tINT_OPUS. OLED ends with an empty list; any interface not
            // listed (no kind of this tree is one) gets the first list.
            switch (_ttInterface)
            {
                default:
                case Interfaces.tINT_PMNETDASHBOARD:
                case Interfaces.tINT_PMNETD_GEN4:
                case Interfaces.tINT_LOCAMNETD18_GEN4:
                case Interfaces.tINT_PDMNETSTEP_GEN4:
                case Interfaces.tINT_UM1000_GEN4:
                case Interfaces.tINT_TTPCONFIG:
                case Interfaces.tINT_PMNETDASHBOARD_GEN4:
                case Interfaces.tINT_PMNET6CB500_GEN4:
                case Interfaces.tINT_PMNET8LCB1000_GEN4:
                case Interfaces.tINT_PMLNET10_GEN4:
                case Interfaces.tINT_UDINIM_GEN4:
                case Interfaces.tINT_PMNETDASHBOARD5_GEN4:
                case Interfaces.tINT_PMNETDASHBOARD6_GEN4:
                case Interfaces.tINT_PMNET6H_GEN4:
                case Interfaces.tINT_UMINIMALDIPSWITCH:
                case Interfaces.tINT_AURUS2:
                case Interfaces.tINT_AURUSTFT:
                case Interfaces.tINT_AURUS2TFT:
                    // Each entry pairs the id stored in Output.Icon with its translated caption
                    // from the ProsoftNames resources.
                    cmbIcon0.Items.Add(new CmbObject(0, WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.ProsoftNames").GetString("ICON_None")));
                    cmbIcon0.Items.Add(new CmbObject(1, WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.ProsoftNames").GetString("ICON_Device")));
                    cmbIcon0.Items.Add(new CmbObject(2, WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.ProsoftNames").GetString("ICON_Light")));
                    cmbIcon0.Items.Add(new CmbObject(3, WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.ProsoftNames").GetString("ICON_Heat")));
                    cmbIcon0.Items.Add(new CmbObject(4, WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.ProsoftNames").GetString("ICON_MotorP")));
                    cmbIcon0.Items.Add(new CmbObject(5, WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.ProsoftNames").GetString("ICON_MotorD")));

                    break;
                case Interfaces.tINT_PMNET6CB500:
                case Interfaces.tINT_PMNET8LCB1000:
                case Interfaces.tINT_PMLNET10:
                case Interfaces.tINT_UDINIM_MKII:
                case Interfaces.tINT_PMNET6H:
                case Interfaces.tINT_UMINIMAL:
                case Interfaces.tINT_PMLNET10_REV2:
                case Interfaces.tINT_PMNET6H_FPTR:
                case Interfaces.tINT_PMNET8LEDICB1000:
                case Interfaces.tINT_OPUS_BG:
                case Interfaces.tINT_DIMMINGMODULE:
                case Interfaces.tINT_PMBS:
                case Interfaces.tINT_BLINDSMODULE:
                    cmbIcon0.Items.Add(new CmbObject(0, WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.ProsoftNames").GetString("ICON_None")));
                    cmbIcon0.Items.Add(new CmbObject(1, WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.ProsoftNames").GetString("ICON_Device")));
                    cmbIcon0.Items.Add(new CmbObject(2, WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.ProsoftNames").GetString("ICON_Light")));
                    cmbIcon0.Items.Add(new CmbObject(3, WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.ProsoftNames").GetString("ICON_Heat")));
                    break;
                case Interfaces.tINT_MOTORMOODS:
                case Interfaces.tINT_MOTORMOODS_FPTR:
                case Interfaces.tINT_AURUS_GEN4:
                    cmbIcon0.Items.Add(new CmbObject(0, WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.ProsoftNames").GetString("ICON_None")));
                    cmbIcon0.Items.Add(new CmbObject(6, WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.ProsoftNames").GetString("ICON_Motor")));
                    break;
                case Interfaces.tINT_LOCAMNET18:
                    cmbIcon0.Items.Add(new CmbObject(0, WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.ProsoftNames").GetString("ICON_None")));
                    cmbIcon0.Items.Add(new CmbObject(1, WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.ProsoftNames").GetString("ICON_Device")));
                    cmbIcon0.Items.Add(new CmbObject(2, WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.ProsoftNames").GetString("ICON_Light")));
                    break;
                case Interfaces.tINT_OPUS:
                    cmbIcon0.Items.Add(new CmbObject(0, WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.ProsoftNames").GetString("ICON_None")));
                    cmbIcon0.Items.Add(new CmbObject(1, WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.ProsoftNames").GetString("ICON_Device")));
                    cmbIcon0.Items.Add(new CmbObject(2, WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.ProsoftNames").GetString("ICON_Light")));
                    cmbIcon0.Items.Add(new CmbObject(6, WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.ProsoftNames").GetString("ICON_Motor")));
                    cmbIcon0.Items.Add(new CmbObject(11, WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.ProsoftNames").GetString("ICON_Heat")));
                    cmbIcon0.Items.Add(new CmbObject(7, WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.ProsoftNames").GetString("ICON_Mood")));

                    break;
                case Interfaces.tINT_OLED:
                    break;
            }

            // Clearing the items dropped the selection, so the output's stored icon is selected
            // again from the new list.
            SetIcon();
        }

        public void HighLightControl()
        {
            txbName0.BackColor = Color.Yellow;
        }

        public void ResetHightLightControl()
        {
            txbName0.BackColor = System.Drawing.SystemColors.Window;
        }

        /// <summary>
        /// Setting Text raises txbName0_TextChanged, which writes the same name back into Output.
        /// </summary>
        private void SetName()
        {
            if (Output == null)
                txbName0.Text = null;
            else
                txbName0.Text = Output.Name;
        }

        /// <summary>
        /// Selects the entry whose id equals Output.Icon. Under tINT_OPUS an Icon of 11 selects
        /// Heat, but under a four-item family no entry has 11 and the selection becomes empty.
        /// cmbIcon0_SelectedValueChanged ignores an empty selection, so Output.Icon keeps its
        /// value.
        /// </summary>
        private void SetIcon()
        {
            if (Output == null)
                cmbIcon0.SelectedItem = null;
            else
                cmbIcon0.SelectedItem = cmbIcon0.Items.OfType<CmbObject>().FirstOrDefault(x => x.Index == Output.Icon);
        }

        /// <summary>
        /// Matches Output.Room against each item's Id; a room missing from the list leaves nothing
        /// selected and Output.Room unchanged.
        /// </summary>
        private void SetRoom()
        {
            if (Output == null)
                cmbRoom0.SelectedItem = null;
            else
                cmbRoom0.SelectedItem = cmbRoom0.Items.OfType<CmbObjectIdT<int, Room>>().FirstOrDefault(x => x.Id == Output.Room);
        }

        private void OnLoadNumberChanged()
        {
            label0.Text = LoadNumber.ToString();
        }

        /// <summary>
        /// Each of these setters can raise the matching change handler, which writes the value it
        /// finds back into the new Output.
        /// </summary>
        private void OnOuptputChanged()
        {
            SetName();
            SetRoom();
            SetIcon();
        }

        private void cmbIcon0_SelectedValueChanged(object sender, EventArgs e)
        {
            // The cast holds because FillIcons adds only CmbObject items.
            CmbObject icon = (CmbObject)cmbIcon0.SelectedItem;
            if (icon == null || Output == null)
                return;
            Output.Icon = icon.Index;
        }

        private void cmbRoom0_SelectedValueChanged(object sender, EventArgs e)
        {
            CmbObjectIdT<int, Room> room = (CmbObjectIdT<int, Room>) cmbRoom0.SelectedItem;
            if (room == null || Output == null)
                return;
            Output.Room = room.Id;
            // Selecting a dummy room still stores its id in Output but keeps the edit button
            // disabled.
            btnEdit0.Enabled = !room.DataObject.IsDummyRoom;
        }

        private void btnNew0_Click(object sender, EventArgs e)
        {
            try
            {
                // Set before the modal dialog opens, so a room added while it is shown is selected
                // by Rooms_CollectionChanged. The finally block clears the flag even if the dialog
                // throws. The dialog gets -1 where btnEdit0_Click passes the selected room id.
                _selectedLastAddedItem = true;

                int addres = WorkspaceContext.Current.DoipTableManager.DoipTable.RoomFree();
                FormRoom dlg = new FormRoom(null, be.cyladex.prosoft.Classes.Resources.ShortNames, be.cyladex.prosoft.Classes.Resources.ListFormRsm,
                    be.cyladex.prosoft.Classes.Resources.ProSoftRsm, -1);
                dlg.ShowDialog();
            }
            finally
            {
                _selectedLastAddedItem = false;
            }
        }

        private void btnEdit0_Click(object sender, EventArgs e)
        {
            // With nothing selected, or with a dummy room selected, no dialog opens.
            if (cmbRoom0.SelectedItem == null)
                return;
            CmbObjectIdT<int, Room> room = (CmbObjectIdT<int, Room>)cmbRoom0.SelectedItem;
            if (room.DataObject.IsDummyRoom)
                return;
            FormRoom dlg = new FormRoom(null, be.cyladex.prosoft.Classes.Resources.ShortNames, be.cyladex.prosoft.Classes.Resources.ListFormRsm, be.cyladex.prosoft.Classes.Resources.ProSoftRsm, room.Id);
            dlg.ShowDialog();
        }

        /// <summary>
        /// Reset and Replace rebuild the whole list from the table and reselect Output.Room, and
        /// Add appends only the new entries. Remove drops items whose DataObject matches a removed
        /// Room, comparing the Room objects rather than keys. Move leaves the list as it is.
        /// </summary>
        private void Rooms_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset || e.Action == NotifyCollectionChangedAction.Replace)
            {
                cmbRoom0.Items.Clear();
                cmbRoom0.Items.AddRange(
                    WorkspaceContext.Current.DoipTableManager.DoipTable.rooms.Select(
                        x => new CmbObjectIdT<int, Room>(x.Key, x.Value.Name, x.Key, x.Value)).ToArray());
                SetRoom();
            }
            else if (e.Action == NotifyCollectionChangedAction.Add)
            {
                // Only KeyValuePair<int, Room> entries are used; each item is built from the room
                // key, its name and the Room object.
                var newObjects = e.NewItems.OfType<KeyValuePair<int, Room>>().Select(
                    x => new CmbObjectIdT<int, Room>(x.Key, x.Value.Name, x.Key, x.Value)).ToArray();

                cmbRoom0.Items.AddRange(newObjects);
                // When several rooms arrive in one notification, the last of them is selected.
                if (_selectedLastAddedItem)
                    cmbRoom0.SelectedItem = newObjects.Last();
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                var castedList = e.OldItems.OfType<KeyValuePair<int, Room>>();
                // ToList runs the query before any removal, so cmbRoom0.Items is not changed while
                // the query is still enumerating it.
                var legacyRooms =
                    cmbRoom0.Items.OfType<CmbObjectIdT<int, Room>>().Where(
                        x => castedList.Any(y => y.Value == x.DataObject)).ToList();
                foreach (var legacySSCS in legacyRooms)
                    cmbRoom0.Items.Remove(legacySSCS);
            }
        }

        private void OutputLoadItem_Enter(object sender, EventArgs e)
        {
            // Entering the whole control is reported to listeners as a change of the name
            // "Activated".
            FirePropertyChanged("Activated");
        }

        private void txbName0_TextChanged(object sender, EventArgs e)
        {
            if (Output == null)
                return;
            // Every keystroke updates Output.Name immediately; with no Output the text stays only
            // in the box.
            Output.Name = txbName0.Text;
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            // All five children follow the control's Enabled state, so re-enabling turns btnEdit0
            // on whatever room is selected. The dummy-room check applies again on the next room
            // selection.
            cmbRoom0.Enabled = Enabled;
            cmbIcon0.Enabled = Enabled;
            btnEdit0.Enabled = Enabled;
            btnNew0.Enabled = Enabled;
            txbName0.Enabled = Enabled;
        }

        protected override void OnEnter(EventArgs e)
        {
            // Set before base.OnEnter raises Enter, which re-arms the redirect for this visit.
            _gotoTextField = true;
            base.OnEnter(e);
        }

        private void cmbRoom0_Enter(object sender, EventArgs e)
        {
            // On a keyboard arrival that makes the room list the first stop of a visit, focus
            // moves to the name box. After the pointer has entered the list, focus stays there.
            // Later entries in the same visit are never redirected.
            if (_gotoTextField && !_mouseEnter)
                txbName0.Focus();
            _gotoTextField = false;
        }

        private void cmbRoom0_MouseEnter(object sender, EventArgs e)
        {
            _mouseEnter = true;
        }

        private void cmbRoom0_Leave(object sender, EventArgs e)
        {
            // Cleared when the list loses focus rather than on mouse leave, so the flag lasts
            // until focus leaves the list.
            _mouseEnter = false;
        }

        private void FirePropertyChanged(string propertyName)
        {
            // With no subscribers there is nothing to raise.
            if (PropertyChanged == null)
                return;
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
