/*
 * Edits the room, icon and name of one TTScreenDevice and writes each change straight into that
 * object. Init must run before any user interaction, because every handler dereferences the device
 * it stores. Rooms come from the DOIP table. The New and Edit buttons open a FormRoom dialog, then
 * reload the room list and restore or move the selection. Icons are limited to those the device
 * supports that also have a display name here.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.Resources;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.doip;
using NBTTABLE;
using be.cyladex.prosoft.forms;

namespace be.cyladex.prosoft.usercontrols
{
    public partial class FullFunctionDefinition : UserControl
    {
        #region Fields en constanten
        /// <summary>
        /// Supplies the localized icon display names.
        /// </summary>
        private ResourceManager mRsmName;
        private FormList mParent;
        private TTScreenDevice mFunction;
        /// <summary>
        /// Maps every icon that has a display name to that name; supported icons missing here are
        /// not offered.
        /// </summary>
        private SortedList<Icons, string> mAllIcons = new SortedList<Icons, string>();

        #endregion

        #region Constructor

        public FullFunctionDefinition()
        {
            mRsmName = new ResourceManager("be.cyladex.resources.Resources.ProsoftNames", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);

            InitializeComponent();

            mAllIcons.Add(Icons.None, mRsmName.GetString("ICON_None"));
            mAllIcons.Add(Icons.Device, mRsmName.GetString("ICON_Device"));
            mAllIcons.Add(Icons.Light, mRsmName.GetString("ICON_Light"));
            mAllIcons.Add(Icons.Motor, mRsmName.GetString("ICON_Motor"));
            mAllIcons.Add(Icons.Heat, mRsmName.GetString("ICON_Heat"));
            mAllIcons.Add(Icons.Mood, mRsmName.GetString("ICON_Mood"));
        }

        /// <summary>
        /// Rooms are filled before icons. Setting each combo's SelectedIndex fires its handler,
        /// which writes the same Room or Icon value back to the device.
        /// </summary>
        public void Init(FormList parent, TTScreenDevice function)
        {
            mParent = parent;
            mFunction = function;
            FillCmbRooms();
            FillCmbIcons();
            txbName.Text = mFunction.Name;
            txbName.ForeColor = Color.Black;
        }

        #endregion

        #region Fill methods

        private void FillCmbRooms()
        {
            cmbRooms.Items.Clear();
            TTSortedList<int, Room> rooms = WorkspaceContext.Current.DoipTableManager.DoipTable.rooms;

            // A missing room table is treated as an empty one.
            if (rooms == null)
                rooms = new TTSortedList<int, Room>();

            for (int i = 0; i < rooms.Count; i++)
            {
                cmbRooms.Items.Add(new CmbObject(
                    rooms.Keys[i],
                    rooms.Values[i].Name));
            }

            // The room whose key equals the device's Room is selected; if none matches, the combo
            // has no selection.
            for (int i = 0; i < cmbRooms.Items.Count; i++)
            {
                if (((CmbObject)cmbRooms.Items[i]).Index == mFunction.Room)
                {
                    cmbRooms.SelectedIndex = i;
                    return;
                }
            }
        }

        private void FillCmbIcons()
        {
            List<Icons> supported_icons = mFunction.GetSupportedIcons();

            // The list is not cleared first, so it only reflects the device when filled once.
            foreach (Icons ic in supported_icons)
            {
                if (mAllIcons.ContainsKey(ic))
                {
                    cmbIcons.Items.Add(new CmbObject((int)ic, mAllIcons[ic]));
                }
            }

            for (int i = 0; i < cmbIcons.Items.Count; i++)
            {
                if (((CmbObject)cmbIcons.Items[i]).Index == mFunction.Icon)
                    cmbIcons.SelectedIndex = i;
            }
        }

        #endregion

        #region Events

        private void btnNew_Click(object sender, EventArgs e)
        {
            int oldIndex = cmbRooms.SelectedIndex;
            int oldCount = cmbRooms.Items.Count;
            // The free room key is read before the dialog opens, so it can be searched for
            // afterwards as the key of the newly added room.
            int freeIndex = WorkspaceContext.Current.DoipTableManager.DoipTable.RoomFree();

            FormRoom frmLocal = new FormRoom(this.mParent, this.mParent.FrmMain.ShortNames, mParent.Rsm, mParent.RsmPS, -1);
            frmLocal.ShowDialog();

            FillCmbRooms();

            // A longer list means a room was added, so the item with that free key is selected.
            // Otherwise the previous position is restored.
            if (cmbRooms.Items.Count > oldCount)
            {
                for (int i = 0; i < cmbRooms.Items.Count; i++)
                {
                    if (((CmbObject)cmbRooms.Items[i]).Index == freeIndex)
                    {
                        cmbRooms.SelectedIndex = i;
                        break;
                    }
                }
            }
            else
                cmbRooms.SelectedIndex = oldIndex;
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            int oldIndex = cmbRooms.SelectedIndex;

            // Key 0 (no selection or the zero room) cannot be edited.
            if (cmbRooms.SelectedItem != null && ((CmbObject)cmbRooms.SelectedItem).Index != 0)
            {
                FormRoom frmLocal = new FormRoom(mParent, mParent.FrmMain.ShortNames, mParent.Rsm, mParent.RsmPS, ((CmbObject)cmbRooms.SelectedItem).Index);
                frmLocal.ShowDialog();

                FillCmbRooms();
            }

            // Restores the position by index, not by key.
            cmbRooms.SelectedIndex = oldIndex;
        }

        private void cmbRooms_SelectedIndexChanged(object sender, EventArgs e)
        {
            mFunction.Room = ((CmbObject)cmbRooms.SelectedItem).Index;

            // Edit is enabled only for positive room keys, which matches the key-0 check in
            // btnEdit_Click.
            if (mFunction.Room > 0)
                btnEdit.Enabled = true;
            else
                btnEdit.Enabled = false;
        }

        private void cmbIcons_SelectedIndexChanged(object sender, EventArgs e)
        {
            mFunction.Icon = ((CmbObject)cmbIcons.SelectedItem).Index;
        }

        private void txbName_Leave(object sender, EventArgs e)
        {
            // An empty or whitespace-only name restores the stored name. Any other text is stored
            // as typed, without trimming.
            if (txbName.Text.Trim().Equals(""))
                txbName.Text = mFunction.Name;
            else
                mFunction.Name = txbName.Text;
        }

        #endregion
    }
}
