/*
 * Edits one TTBasicTcDimmer. Assigning BasicTcDimmer fills every control from that object. Name,
 * room, icon and the daylight-curve checkbox write back to the dimmer as soon as they change. The
 * warm and cold function sets and the two kelvin values are copied back only in btnOK_Click, which
 * then adds the dimmer to the project, refreshes the owning FormList grid and marks the main form
 * unsaved. Cancel refreshes the grid and closes without copying the function sets or kelvin
 * values.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.usercontrols;
using be.cyladex.resources;
using NBTTABLE;



namespace be.cyladex.prosoft.forms
{
     public partial class FormTunableWhite : Form
    {
         /// <summary>
         /// Owning list form, used for the FormRoom constructor arguments, for FillDataGrid after
         /// OK or Cancel, and for reaching FrmMain.SetSaved.
         /// </summary>
         FormList _frmList;

        private TTBasicTcDimmer _basicTcDimmer;
        public TTBasicTcDimmer BasicTcDimmer
        {
            get { return _basicTcDimmer; }
            // Assigning the same reference again is ignored, so the controls are not refilled. A
            // new reference, null included, is stored; the change handler then returns early on
            // null.
            set
            {
                if (_basicTcDimmer == value)
                    return;
                _basicTcDimmer = value;
                OnBasicTcDimmerChanged();
            }
        }

        /// <summary>
        /// Holds the last kelvin value that parsed as a short. It is seeded from the dimmer and
        /// copied back to it only on OK.
        /// </summary>
        public short KelvinWarmWhite { get; private set; }

        public short KelvinColdWhite { get; private set; }

        /// <summary>
        /// Builds a fresh FormList for the main form with Functions.FUNCTIONS and delegates to the
        /// FormList constructor.
        /// </summary>
        public FormTunableWhite(FormMain parent) : this(new FormList(parent, (byte)Functions.FUNCTIONS))
        {

        }

        public FormTunableWhite(FormList parent)
        {
            _frmList = parent;


            
            // Must run before the Leave handlers below are attached, because the kelvin text boxes
            // are created here.
            InitializeComponent();

            txtWarmWhiteKelvin.Leave += TxtWarmWhiteKelvin_Leave;
            txtColdWhiteKelvin.Leave += TxtColdWhiteKelvin_Leave;

            // KeyUp event not always catched https://stackoverflow.com/questions/10835442/how-do-i-set-the-default-button-on-a-form-to-a-untextboxwpf-button-in-c-sharp
            // Use Enter as default button for OK button
            this.AcceptButton = btnOK;
            // Use ESC as default button for Cancel button
            this.CancelButton = btnCancel;
        }



        /// <summary>
        /// Fills the name, then both combos, then prepares each FncSelector with a parent key,
        /// tables and the TW parent function before handing it its function set. Each kelvin
        /// property is set before its text box so that a later failed parse can fall back to it.
        /// </summary>
        void OnBasicTcDimmerChanged()
        {
            if (_basicTcDimmer == null)
                return;

            txbName.Text = _basicTcDimmer.Name;

            FillcmbRooms();
            FillcmbIcons();

            // The parent key is the dimmer's hash code, the same value btnOK_Click passes to
            // FillDataGrid.
            fncSelectorWarmWhite.setParentFncKey(BasicTcDimmer.GetHashCode());
            fncSelectorWarmWhite.setTables(WorkspaceContext.Current.DoipTableManager.DoipTable);

            fncSelectorColdWhite.setParentFncKey(BasicTcDimmer.GetHashCode());
            fncSelectorColdWhite.setTables(WorkspaceContext.Current.DoipTableManager.DoipTable);

            fncSelectorWarmWhite.setParentFnc((int)Functions.TW); // set parent Fnc submenu context
            fncSelectorColdWhite.setParentFnc((int)Functions.TW); // set parent Fnc submenu context


            fncSelectorColdWhite.setFncSet(_basicTcDimmer.ColdWhite);
            fncSelectorWarmWhite.setFncSet(_basicTcDimmer.WarmWhite);

            KelvinWarmWhite = BasicTcDimmer.KelvinWarmWhite;
            txtWarmWhiteKelvin.Text = KelvinWarmWhite.ToString();
            KelvinColdWhite = BasicTcDimmer.KelvinColdWhite;
            txtColdWhiteKelvin.Text = KelvinColdWhite.ToString();

            chkCTCoption.Checked = BasicTcDimmer.IsDefaultUsedForDayLightCurve;

        }

        #region functions for ROOMS
        /// <summary>
        /// Rebuilds the room list from the DOIP table, treating a missing table as empty. Setting
        /// SelectedIndex fires cmbRooms_SelectedIndexChanged, which writes the room back and
        /// updates btnEdit. If no key matches the dimmer's room, nothing is selected.
        /// </summary>
        void FillcmbRooms()
        {
            cmbRooms.Items.Clear();

            TTSortedList<int, Room> rooms =
                WorkspaceContext.Current.DoipTableManager.DoipTable.rooms;
            if (rooms == null)
                rooms = new TTSortedList<int, Room>();

            for (int i = 0; i < rooms.Count; i++)
                cmbRooms.Items.Add(new CmbObject(rooms.Keys[i], rooms.Values[i].Name));

            for (int i = 0; i < cmbRooms.Items.Count; i++)
            {
                if (((CmbObject)cmbRooms.Items[i]).Index == _basicTcDimmer.Room)
                {
                    cmbRooms.SelectedIndex = i;
                    break;
                }
            }
        }
        #endregion functions for ROOMS

        #region fuctions for ICONS
        /// <summary>
        /// Adds four fixed icon entries with translated captions, then selects the one whose key
        /// equals the dimmer's icon.
        /// </summary>
        void FillcmbIcons()
        {
            cmbIcons.Items.Add(
                new CmbObject(
                    (int)Icons.None,
                    WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.ProsoftNames").GetString(
                        "ICON_None")));

            cmbIcons.Items.Add(new CmbObject((int)Icons.Light,
                                             WorkspaceContext.Current.TranslationResourceService.
                                                                      GetResourceManager(
                                                                          "be.cyladex.resources.Resources.ProsoftNames")
                                                                      .
                                                                      GetString("ICON_Light")));
            cmbIcons.Items.Add(new CmbObject((int)Icons.Device,
                                             WorkspaceContext.Current.TranslationResourceService.GetResourceManager(
                                                                          "be.cyladex.resources.Resources." +
                                                                          "ProsoftNames").
                                                                      GetString("ICON_Device")));

            cmbIcons.Items.Add(new CmbObject((int)Icons.Mood,
                                             WorkspaceContext.Current.TranslationResourceService.GetResourceManager(
                                                                          "be.cyladex.resources.Resources.ProsoftNames")
                                                                      . GetString("ICON_Mood")));
            // There is no break, so if several entries share a key, the last one is selected.
            for (int i = 0; i < cmbIcons.Items.Count; i++)
            {
                if (((CmbObject)cmbIcons.Items[i]).Index == _basicTcDimmer.Icon)
                    cmbIcons.SelectedIndex = i;
            }
        }
        #endregion functions for ICONS

        #region methods for txbName
        void txbName_Leave(object sender, System.EventArgs e)
        {
            // An empty or all-space name is rejected and the box is restored from the dimmer.
            // Otherwise the trimmed text is stored, so "  Hall " becomes "Hall".
            string newName = txbName.Text.Trim();
            if (newName.Equals(""))
                txbName.Text = _basicTcDimmer.Name;
            else
                _basicTcDimmer.Name = newName;
        }
        #endregion methods for txbName

        #region methods for cmbRooms
        void cmbRooms_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Room key 0 counts as no room, which is why editing is disabled for it.
            _basicTcDimmer.Room = ((CmbObject)cmbRooms.SelectedItem).Index;
            if (_basicTcDimmer.Room > 0)
                btnEdit.Enabled = true;
            else
                btnEdit.Enabled = false;
        }
        #endregion methods for cmbRooms

        #region methods for cmbIcons
        void cmbIcons_SelectedIndexChanged(object sender, EventArgs e)
        {
            _basicTcDimmer.Icon = ((CmbObject)cmbIcons.SelectedItem).Index;
        }
        #endregion methods for cmbIcons

        #region methods for buttons

        void btnNew_Click(object sender, System.EventArgs e)
        {
            // The selection, item count and free room number are taken before the dialog opens so
            // the result can be detected afterwards. For example, with 3 rooms and RoomFree
            // returning 4, a saved room makes 4 items and the entry with key 4 is selected. If the
            // count is unchanged, the old position is restored.
            int sel = cmbRooms.SelectedIndex;
            int c = cmbRooms.Items.Count;
            int freeRoom = WorkspaceContext.Current.DoipTableManager.DoipTable.RoomFree();
            FormRoom frmRoom = new FormRoom(
                _frmList,
                _frmList.FrmMain.ShortNames,
                _frmList.Rsm,
                _frmList.RsmPS,
                -1);
            frmRoom.ShowDialog();
            FillcmbRooms();
            if (cmbRooms.Items.Count > c)
            {
                for (int i = 0; i < cmbRooms.Items.Count; i++)
                    if (((CmbObject)cmbRooms.Items[i]).Index == freeRoom)
                    {
                        cmbRooms.SelectedIndex = i;
                        break;
                    }
            }
            else
            {
                cmbRooms.SelectedIndex = sel;
            }
        }

        void btnEdit_Click(object sender, System.EventArgs e)
        {
            int sel = cmbRooms.SelectedIndex;

            // Opens FormRoom only for a real room. Afterwards the list is rebuilt and the previous
            // selection is restored by position, not by key.
            if (cmbRooms.SelectedItem != null && ((CmbObject)cmbRooms.SelectedItem).Index != 0)
            {
                FormRoom frmRoom = new FormRoom(
                    _frmList,
                    _frmList.FrmMain.ShortNames,
                    _frmList.Rsm,
                    _frmList.RsmPS,
                    ((CmbObject)cmbRooms.SelectedItem).Index);
                frmRoom.ShowDialog();

                FillcmbRooms();
            }

            cmbRooms.SelectedIndex = sel;
        }

        void btnOK_Click(object sender, System.EventArgs e)
        {
            _basicTcDimmer.WarmWhite = fncSelectorWarmWhite.GetTTFncSet();
            _basicTcDimmer.ColdWhite = fncSelectorColdWhite.GetTTFncSet();

            // The Leave handlers are called directly because pressing Enter through AcceptButton
            // can close the form without the text box losing focus. Calling them here commits
            // typed kelvin values before they are copied.
            TxtWarmWhiteKelvin_Leave(txtWarmWhiteKelvin, EventArgs.Empty);
            TxtColdWhiteKelvin_Leave(txtColdWhiteKelvin, EventArgs.Empty);
            BasicTcDimmer.KelvinWarmWhite = KelvinWarmWhite;
            BasicTcDimmer.KelvinColdWhite = KelvinColdWhite;

            // The dimmer is added to the project before the grid is refilled, so FillDataGrid can
            // locate the row by the dimmer's hash code.
            WorkspaceContext.Current.DoipTableManager.AddBasicTcDimmerToProject(_basicTcDimmer);
            _frmList.FillDataGrid(_basicTcDimmer.GetHashCode());
            _frmList.FrmMain.SetSaved(false);

            Close();
        }

        void btnCancel_Click(object sender, System.EventArgs e)
        {
            // Only the grid is refreshed; changes already written by the name, room, icon and
            // checkbox handlers remain on the dimmer.
            _frmList.FillDataGrid();
            Close();
        }
        #endregion methods for buttons

        void TxtColdWhiteKelvin_Leave(object sender, EventArgs e)
        {
            short val = 0;
            // short.TryParse accepts only -32768 to 32767. For example, "70000" or "abc" fails,
            // and the box is reset to the last accepted value.
            var isOk = short.TryParse(txtColdWhiteKelvin.Text, out val);
            if (isOk)
                KelvinColdWhite = val;
            // Never set the txtColdWhiteKelvin in EndEdit event or have a catch on the txtColdWhiteKelvin value because the app will freeze or crash
            else
                txtColdWhiteKelvin.Text = KelvinColdWhite.ToString();
        }

        void TxtWarmWhiteKelvin_Leave(object sender, EventArgs e)
        {
            // Same rule as the cold-white handler. A failed parse restores the text from
            // KelvinWarmWhite rather than changing the property.
            short val = 0;
            var isOk = short.TryParse(txtWarmWhiteKelvin.Text, out val);
            if (isOk)
                KelvinWarmWhite = val;
            // Never set the txtWarmWhiteKelvin in EndEdit event or have a catch on the txtWarmWhiteKelvin value because the app will freeze or crash
            else
                txtWarmWhiteKelvin.Text = KelvinWarmWhite.ToString();

        }

        private void chkCTCoption_CheckedChanged(object sender, EventArgs e)
        {
            // Writes straight to the dimmer. This also runs when OnBasicTcDimmerChanged sets
            // Checked to a different value while loading.
            BasicTcDimmer.IsDefaultUsedForDayLightCurve=chkCTCoption.Checked;
        }
    }
}
