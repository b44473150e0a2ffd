using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.groups;

namespace be.cyladex.prosoft.forms
{
    /// <summary>
    /// Edits a tunable white group the way FormRgbGroup edits an RGB group: its name, room, icon
    /// and the named tunable white functions it drives. OK rebuilds the member list from the
    /// ticked functions, adds the group to the project and refreshes the list form.
    /// </summary>
    public class FormTWGroup : Form
    {
        private TTTCDimmerGroup _twGroup;
        private bool _initialized;

        private readonly TextBox txbName = new TextBox();
        private readonly ComboBox cmbRooms = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ComboBox cmbIcon = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly CheckedListBox clbTcDimmers = new CheckedListBox { CheckOnClick = true };

        public FormList FrmList { get; set; }

        public TTTCDimmerGroup TwGroup
        {
            get { return _twGroup; }
            set
            {
                if (_twGroup == value)
                    return;
                _twGroup = value;
                OnTwGroupChanged();
            }
        }

        public FormTWGroup()
        {
            Text = "Tunable white group";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(400, 380);

            var lblName = new Label { Text = "Name:", Location = new Point(10, 13), AutoSize = true };
            var lblRoom = new Label { Text = "Room:", Location = new Point(10, 43), AutoSize = true };
            var lblIcon = new Label { Text = "Icon:", Location = new Point(10, 73), AutoSize = true };
            var lblTcDimmers = new Label { Text = "Tunable white functions:", Location = new Point(10, 103), AutoSize = true };
            txbName.SetBounds(90, 10, 300, 20);
            cmbRooms.SetBounds(90, 40, 300, 21);
            cmbIcon.SetBounds(90, 70, 300, 21);
            clbTcDimmers.SetBounds(10, 123, 380, 210);
            var btnOK = new Button { Text = "OK", Location = new Point(230, 345) };
            var btnCancel = new Button { Text = "Cancel", Location = new Point(315, 345), DialogResult = DialogResult.Cancel };
            btnOK.Click += btnOK_Click;
            Controls.AddRange(new Control[] { lblName, txbName, lblRoom, cmbRooms, lblIcon, cmbIcon, lblTcDimmers, clbTcDimmers, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        private void FillTcDimmers()
        {
            var rooms = WorkspaceContext.Current.DoipTableManager.DoipTable.rooms;
            // Only named functions are offered, ordered by room and then by name.
            foreach (TTCDimmerBase tc in WorkspaceContext.Current.DoipTableManager.GetTunableWhiteFunctions()
                         .Where(x => !string.IsNullOrWhiteSpace(x.Name)).OrderBy(x => x.Room).ThenBy(x => x.Name))
                clbTcDimmers.Items.Add(new TcDimmerItem(tc, rooms != null && rooms.ContainsKey(tc.Room) ? rooms[tc.Room].Name : ""));
        }

        private void FillRooms()
        {
            cmbRooms.Items.Clear();
            var rooms = WorkspaceContext.Current.DoipTableManager.DoipTable.rooms;
            if (rooms == null) return;
            for (int i = 0; i < rooms.Count; i++)
                cmbRooms.Items.Add(new CmbObject(rooms.Keys[i], rooms.Values[i].Name));
        }

        private void FillIcons()
        {
            var names = WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.ProsoftNames");
            cmbIcon.Items.Clear();
            cmbIcon.Items.Add(new CmbObject(0, names.GetString("ICON_None")));
            cmbIcon.Items.Add(new CmbObject(2, names.GetString("ICON_Light")));
        }

        private void OnTwGroupChanged()
        {
            // The lists are filled in OnLoad; a group set before that is applied from there.
            if (TwGroup == null || !_initialized) return;

            for (int i = 0; i < clbTcDimmers.Items.Count; i++)
            {
                TTCDimmerBase tc = ((TcDimmerItem)clbTcDimmers.Items[i]).TcDimmer;
                clbTcDimmers.SetItemChecked(i, TwGroup.TcDimmers.Any(x => x.Centrale == tc.Centrale && x.Load == tc.Load && x.Fnc == tc.Fnc));
            }
            txbName.Text = TwGroup.Name;
            cmbRooms.SelectedItem = cmbRooms.Items.OfType<CmbObject>().FirstOrDefault(x => x.Index == TwGroup.Room);
            cmbIcon.SelectedItem = cmbIcon.Items.OfType<CmbObject>().FirstOrDefault(x => x.Index == TwGroup.Icon);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The members are rebuilt from the ticked functions.
            TwGroup.TcDimmers.Clear();
            foreach (TcDimmerItem item in clbTcDimmers.CheckedItems)
                TwGroup.TcDimmers.Add(item.TcDimmer);

            TwGroup.Name = txbName.Text;
            if (cmbRooms.SelectedItem != null) TwGroup.Room = ((CmbObject)cmbRooms.SelectedItem).Index;
            if (cmbIcon.SelectedItem != null) TwGroup.Icon = ((CmbObject)cmbIcon.SelectedItem).Index;

            WorkspaceContext.Current.DoipTableManager.AddTwGroupToProject(TwGroup);

            FrmList.FillDataGrid(TwGroup.GetHashCode());
            FrmList.FrmMain.SetSaved(false);

            DialogResult = DialogResult.OK;
            Close();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            FillTcDimmers();
            FillRooms();
            FillIcons();
            _initialized = true;
            OnTwGroupChanged();
        }

        /// <summary>One row of the function list: "room - name".</summary>
        private class TcDimmerItem
        {
            public readonly TTCDimmerBase TcDimmer;
            private readonly string mRoom;

            public TcDimmerItem(TTCDimmerBase tcDimmer, string room)
            {
                TcDimmer = tcDimmer;
                mRoom = room;
            }

            public override string ToString()
            {
                return string.IsNullOrEmpty(mRoom) ? TcDimmer.Name : mRoom + " - " + TcDimmer.Name;
            }
        }
    }
}
