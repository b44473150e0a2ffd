using System;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.nbtfile.doip;
using NBTTABLE;

namespace be.cyladex.prosoft.forms
{
    /// <summary>
    /// Edits a room section (room group): its name, its place in the order of sections and the
    /// rooms in it, ticked in the list of the project's rooms. The key is the section's id in
    /// roomGroups, or -1 for a new section with the lowest free id. OK stores the section; a room
    /// taken out of it goes back to section 0 (all sections).
    /// </summary>
    public class FormRoomGroup : Form
    {
        private static readonly System.Resources.ResourceManager RsmText = new System.Resources.ResourceManager("be.cyladex.resources.Resources.MainForm", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
        private readonly FormList FrmList;
        private readonly int mKey;
        private readonly bool mNew;
        private readonly TTRoomGroup mRoomGroup;
        private readonly TextBox txbName = new TextBox { Location = new Point(100, 10), Width = 260 };
        private readonly NumericUpDown nudSortOrder = new NumericUpDown { Location = new Point(100, 40), Width = 80, Maximum = 1000 };
        private readonly CheckedListBox clbRooms = new CheckedListBox { Location = new Point(10, 96), Size = new Size(350, 200), CheckOnClick = true };
        private readonly OKCancelPanel okCancelPanel1 = new OKCancelPanel { Dock = DockStyle.Bottom };

        public FormRoomGroup(FormList parent, ShortNames shortNames, ResourceManager listFormResourceManager, ResourceManager prosoftResourceManager, int key)
        {
            FrmList = parent;
            DoipTable table = WorkspaceContext.Current.DoipTableManager.DoipTable;
            if (key == -1)
            {
                mNew = true;
                key = 1;
                while (table.roomGroups.ContainsKey(key)) key++;
                mRoomGroup = new TTRoomGroup(shortNames.FncShort[152] + key, key, table.roomGroups.Count);
            }
            else
            {
                TTRoomGroup stored = table.roomGroups[key];
                mRoomGroup = new TTRoomGroup(stored.Name, stored.Id, stored.SortOrder);
            }
            mKey = key;

            Text = RsmText.GetString("RoomSection");
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(370, 350);
            Controls.Add(new Label { Text = be.cyladex.prosoft.Classes.Resources.ListFormRsm.GetString("Name"), Location = new Point(10, 13), AutoSize = true });
            Controls.Add(txbName);
            Controls.Add(new Label { Text = RsmText.GetString("SortOrder"), Location = new Point(10, 42), AutoSize = true });
            Controls.Add(nudSortOrder);
            Controls.Add(new Label { Text = RsmText.GetString("RoomsInSection"), Location = new Point(10, 76), AutoSize = true });
            Controls.Add(clbRooms);
            Controls.Add(okCancelPanel1);

            txbName.Text = mRoomGroup.Name;
            nudSortOrder.Value = Math.Min(nudSortOrder.Maximum, Math.Max(0, mRoomGroup.SortOrder));
            // Room 0 is the project's default room and is not listed.
            for (int i = 0; i < table.rooms.Count; i++)
            {
                if (table.rooms.Keys[i] == 0) continue;
                clbRooms.Items.Add(new CmbObject(table.rooms.Keys[i], table.rooms.Values[i].Name), table.rooms.Values[i].mRoomGroup == mKey);
            }

            AcceptButton = okCancelPanel1.OKButton;
            CancelButton = okCancelPanel1.CancelButton;
            okCancelPanel1.OKButton.Click += OKButton_Click;
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            okCancelPanel1.OKButton.Focus();
            if (txbName.Text.Trim() == "")
            {
                txbName.Text = mRoomGroup.Name;
                return;
            }
            mRoomGroup.Name = txbName.Text.Trim();
            mRoomGroup.SortOrder = (int) nudSortOrder.Value;

            DoipTable table = WorkspaceContext.Current.DoipTableManager.DoipTable;
            if (mNew) table.roomGroups.Add(mKey, mRoomGroup);
            else table.roomGroups[mKey] = mRoomGroup;
            for (int i = 0; i < clbRooms.Items.Count; i++)
            {
                Room room = table.rooms[((CmbObject) clbRooms.Items[i]).Index];
                if (clbRooms.GetItemChecked(i)) room.mRoomGroup = mKey;
                else if (room.mRoomGroup == mKey) room.mRoomGroup = 0;
            }

            FrmList.FillDataGrid(mKey);
            FrmList.FrmMain.SetSaved(false);
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
