/*
 * Shows the project's users and groups side by side, each with a column telling whether access
 * rules are defined for it. SetData keeps the table and main form and fills both lists from the
 * table's user model. SetLayout hides the users list, the groups list or neither, and resizes the
 * columns to match. The rules button, or a double click on a row, opens FormCardSoft for the
 * selected model, and the lists are filled again only after OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.users;
using be.cyladex.prosoft.forms;

namespace be.cyladex.prosoft.cardsoft
{
    /// <summary>
    /// The card module's overview: the project's users and groups, each with whether access
    /// rules are defined for it. Cards are managed by users, by groups or by both (SetLayout);
    /// only those lists show. "Access rules" (or a double click) edits the chosen user's or
    /// group's rules in FormCardSoft; the lists are read again after OK.
    /// </summary>
    public class UsersOverviewVisual : UserControl
    {
        /// <summary>
        /// Two resource tables are read at run time: MainForm for the general labels and
        /// CardSoftRes for the group-related ones.
        /// </summary>
        private static readonly System.Resources.ResourceManager RsmText = new System.Resources.ResourceManager("be.cyladex.resources.Resources.MainForm", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
        private static readonly System.Resources.ResourceManager RsmCard = new System.Resources.ResourceManager("be.cyladex.resources.Resources.CardSoftRes", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
        private readonly GroupBox grbUsers = new GroupBox { Text = RsmText.GetString("Users") };
        private readonly GroupBox grbGroups = new GroupBox { Text = RsmCard.GetString("Groups") };
        /// <summary>
        /// NewList is static and reads RsmText, which the static initializers set before any
        /// instance field exists.
        /// </summary>
        private readonly ListView lsvUsers = NewList();
        private readonly ListView lsvGroups = NewList();
        private readonly Button btnRules = new Button { Text = RsmText.GetString("AccessRulesButton"), AutoSize = true };
        private readonly Panel pnlButtons = new Panel { Dock = DockStyle.Bottom, Height = 36 };
        private readonly TableLayoutPanel tlpLists = new TableLayoutPanel { Dock = DockStyle.Fill, RowCount = 1, ColumnCount = 2 };
        private DoipTable mTable;
        private FormMain mFrmMain;
        private UserTableModel mModel;

        public UsersOverviewVisual()
        {
            grbUsers.Dock = DockStyle.Fill;
            grbGroups.Dock = DockStyle.Fill;
            grbUsers.Controls.Add(lsvUsers);
            grbGroups.Controls.Add(lsvGroups);
            // The columns start at 50/50; SetLayout later rewrites these same two column styles.
            tlpLists.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            tlpLists.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            tlpLists.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            tlpLists.Controls.Add(grbUsers, 0, 0);
            tlpLists.Controls.Add(grbGroups, 1, 0);
            btnRules.Location = new Point(6, 6);
            pnlButtons.Controls.Add(btnRules);
            Controls.Add(tlpLists);
            // The button panel, added last, is docked first, so the fill-docked table takes the
            // space above it.
            Controls.Add(pnlButtons);
            Size = new Size(600, 400);
            // The overview is the whole of the card module's panel.
            Dock = DockStyle.Fill;

            // The button goes through ActiveList, while a double click always edits the list that
            // was clicked.
            btnRules.Click += (s, e) => EditRules(ActiveList());
            lsvUsers.DoubleClick += (s, e) => EditRules(lsvUsers);
            lsvGroups.DoubleClick += (s, e) => EditRules(lsvGroups);
            // Enter records the last list that had focus; clicking the button later moves focus
            // away but leaves this field unchanged.
            lsvUsers.Enter += (s, e) => mLastList = lsvUsers;
            lsvGroups.Enter += (s, e) => mLastList = lsvGroups;
        }

        /// <summary>
        /// The last list that had focus; null until either list gets focus.
        /// </summary>
        private ListView mLastList;

        private static ListView NewList()
        {
            // Single selection, and the selection stays visible when focus moves to the button, so
            // EditRules always has at most one row to act on.
            ListView list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false };
            list.Columns.Add(be.cyladex.prosoft.Classes.Resources.ListFormRsm.GetString("Name"), 200);
            list.Columns.Add(RsmText.GetString("AccessRules"), 100);
            return list;
        }

        public void SetData(DoipTable table, FormMain frmMain)
        {
            mTable = table;
            mFrmMain = frmMain;
            Fill();
        }

        /// <summary>
        /// byUsers shows the users, byGroups the groups; a shown list takes the whole width when
        /// the other is hidden.
        /// </summary>
        public void SetLayout(bool byUsers, bool byGroups)
        {
            grbUsers.Visible = byUsers;
            grbGroups.Visible = byGroups;
            // Users only gives 100/0, groups only 0/100, both 50/50; with neither, both columns
            // are 0 and the button is disabled.
            tlpLists.ColumnStyles[0].Width = byUsers ? (byGroups ? 50 : 100) : 0;
            tlpLists.ColumnStyles[1].Width = byGroups ? (byUsers ? 50 : 100) : 0;
            btnRules.Enabled = byUsers || byGroups;
        }

        private void Fill()
        {
            lsvUsers.Items.Clear();
            lsvGroups.Items.Clear();
            // Without a table both lists stay empty and mModel keeps its previous value.
            if (mTable == null) return;
            mModel = mTable.users.getModel();
            foreach (UserModel user in mModel.Users) lsvUsers.Items.Add(NewItem(user));
            foreach (GroupModel group in mModel.Groups) lsvGroups.Items.Add(NewItem(group));
        }

        private static ListViewItem NewItem(UserGroupModelBase model)
        {
            // A null name shows as an empty cell instead of throwing.
            ListViewItem item = new ListViewItem(model.Name ?? "");
            item.SubItems.Add(model.AccesRules.HasAccessRules() ? RsmText.GetString("Defined") : RsmCard.GetString("None"));
            // The Tag carries the model, so EditRules can get it back from the selected row.
            item.Tag = model;
            return item;
        }

        private ListView ActiveList()
        {
            // The order of choice is: the last focused list, if its group box is visible and a row
            // is selected; else the users list, if visible with a selection; else the groups list,
            // which EditRules may still reject.
            if (mLastList != null && mLastList.Parent.Visible && mLastList.SelectedItems.Count > 0) return mLastList;
            if (grbUsers.Visible && lsvUsers.SelectedItems.Count > 0) return lsvUsers;
            return lsvGroups;
        }

        private void EditRules(ListView list)
        {
            // Does nothing for a hidden list or an empty selection; Parent is the group box that
            // SetLayout hides.
            if (list == null || !list.Parent.Visible || list.SelectedItems.Count == 0) return;
            UserGroupModelBase model = (UserGroupModelBase) list.SelectedItems[0].Tag;
            using (FormCardSoft form = new FormCardSoft(mFrmMain, model))
                if (form.ShowDialog(this) == DialogResult.OK) Fill();
        }
    }
}
