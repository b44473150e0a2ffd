/*
 * The caller sets TwGroup and FrmList; Init and OK both use FrmList. OnLoad lists the named
 * tunable white functions, tags each row with its function object and then applies the group.
 * Setting TwGroup before load only stores it, and setting it after load ticks its members at once.
 * OK replaces the group's TcDimmers with the objects of the ticked rows, hands the group to the
 * table manager and refreshes the list form.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.groups;
using be.cyladex.prosoft.usercontrols;

namespace be.cyladex.prosoft.forms
{
    /// <summary>
    /// Edits a tunable white group (TwGroup, a new one or a copy): name, room and icon, and which
    /// of the project's named tunable white functions belong to it, ticked in a list ordered by
    /// room and name. OK rebuilds the members from the ticked rows and puts the group into the
    /// project.
    /// </summary>
    public class FormTWGroup : Form
    {
        private static readonly System.Resources.ResourceManager RsmText = new System.Resources.ResourceManager("be.cyladex.resources.Resources.MainForm", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
        private static readonly System.Resources.ResourceManager RsmInt = new System.Resources.ResourceManager("be.cyladex.resources.Resources.InputDefForm", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
        private readonly FullFunctionDefinition fctDefinition1 = new FullFunctionDefinition { Dock = DockStyle.Top };
        private readonly DataGridView dgrMembers = new DataGridView
        {
            Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, SelectionMode = DataGridViewSelectionMode.FullRowSelect
        };
        private readonly OKCancelPanel okCancelPanel1 = new OKCancelPanel { Dock = DockStyle.Bottom };
        /// <summary>
        /// Written only through TwGroup, so every change goes through OnTwGroupChanged.
        /// </summary>
        private TTTCDimmerGroup _twGroup;
        /// <summary>
        /// Becomes true at the end of OnLoad. Until then there are no rows to tick, so
        /// OnTwGroupChanged does nothing.
        /// </summary>
        private bool _initialized;

        public FormList FrmList { get; set; }

        public TTTCDimmerGroup TwGroup
        {
            get { return _twGroup; }
            set
            {
                // Assigning the same group again reapplies nothing.
                if (_twGroup == value) return;
                _twGroup = value;
                OnTwGroupChanged();
            }
        }

        public FormTWGroup()
        {
            Text = RsmText.GetString("TunableWhiteGroup");
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(520, 420);
            dgrMembers.Columns.Add(new DataGridViewCheckBoxColumn { HeaderText = RsmText.GetString("InGroup"), FillWeight = 25 });
            dgrMembers.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = RsmInt.GetString("Function"), ReadOnly = true });
            dgrMembers.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = be.cyladex.prosoft.Classes.Resources.ListFormRsm.GetString("Room"), ReadOnly = true });
            GroupBox grbMembers = new GroupBox { Text = RsmText.GetString("Members"), Dock = DockStyle.Fill };
            grbMembers.Controls.Add(dgrMembers);
            // Controls added last are docked first: the panel takes the bottom, the definition
            // takes the top, and the group box fills what is left.
            Controls.Add(grbMembers);
            Controls.Add(fctDefinition1);
            Controls.Add(okCancelPanel1);

            AcceptButton = okCancelPanel1.OKButton;
            CancelButton = okCancelPanel1.CancelButton;
            okCancelPanel1.OKButton.Click += OKButton_Click;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            var rooms = WorkspaceContext.Current.DoipTableManager.DoipTable.rooms;
            foreach (TTCDimmerBase dimmer in WorkspaceContext.Current.DoipTableManager.GetTunableWhiteFunctions()
                         .Where(x => !string.IsNullOrWhiteSpace(x.Name)).OrderBy(x => x.Room).ThenBy(x => x.Name))
            {
                // The Room column shows the room's name when Room is a key of rooms, and is empty
                // otherwise. The sort above orders by the Room key itself, not by that name.
                int row = dgrMembers.Rows.Add(false, dimmer.Name, rooms.ContainsKey(dimmer.Room) ? rooms[dimmer.Room].Name : "");
                dgrMembers.Rows[row].Tag = dimmer;
            }
            // The group set before the form was shown is applied once the list exists.
            _initialized = true;
            OnTwGroupChanged();
        }

        private void OnTwGroupChanged()
        {
            // Runs only once both the group and the rows exist.
            if (TwGroup == null || !_initialized) return;
            fctDefinition1.Init(FrmList, TwGroup);
            // A row is ticked when its function equals a set of the group in Centrale, Load and
            // Fnc. The match is by these values, not by object. Rows are only ever ticked here,
            // never cleared. A member function without a name has no row, so it is not shown and
            // is left out when OK rebuilds the members.
            foreach (TTFncSet set in TwGroup.GetAllFunctionSets())
                foreach (DataGridViewRow row in dgrMembers.Rows)
                {
                    TTCDimmerBase dimmer = (TTCDimmerBase) row.Tag;
                    if (dimmer.Centrale == set.Centrale && dimmer.Load == set.Load && dimmer.Fnc == set.mFnc)
                        row.Cells[0].Value = true;
                }
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            okCancelPanel1.OKButton.Focus();
            // EndEdit commits a checkbox just clicked, so its new value is read below.
            dgrMembers.EndEdit();
            // Membership is rebuilt from nothing, in row order, which is by room and then by name.
            TwGroup.TcDimmers.Clear();
            foreach (DataGridViewRow row in dgrMembers.Rows)
                if (Convert.ToBoolean(row.Cells[0].Value))
                    TwGroup.TcDimmers.Add((TTCDimmerBase) row.Tag);
            WorkspaceContext.Current.DoipTableManager.AddTwGroupToProject(TwGroup);
            FrmList.FillDataGrid(TwGroup.GetHashCode());
            FrmList.FrmMain.SetSaved(false);
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
