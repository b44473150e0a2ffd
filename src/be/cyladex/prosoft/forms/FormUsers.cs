using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using be.cyladex.nbtbase;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.csv;
using be.cyladex.nbtbase.exceptions;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.nbtfile.csv;
using be.cyladex.nbtfile.csv.extensions;
using be.cyladex.nbtfile.exceptions;
using be.cyladex.nbtfile.users;
using be.cyladex.nbtfile.users.cloud;
using Timer = System.Threading.Timer;

namespace be.cyladex.prosoft.forms
{
	public partial class FormUsers : Form
	{
		private const int COL_NAME = 0;
		public UserTable mUsers { get; set; }
		private FormMain mFrmMain;
		private bool bInit = true;
		private UserTableModel mTableViewModel;
		OpenFileDialog dlgOpen;
		SaveFileDialog dlgSave;

		private bool mInvalidData = false;
		private bool mClosingOnOK = false;

		public FormUsers(FormMain parent)
		{
			InitializeComponent();
			mFrmMain = parent;
			mUsers = WorkspaceContext.Current.DoipTableManager.DoipTable.users;
			// A value of 1 means basic mode. Any other value opens in advanced mode.
			if (mUsers.PassWordManagement == 1)
			{
				rdbBasic.Checked = true;
				txbPassword.Text = @"11111";
			}
			else rdbAdvanced.Checked = true;

			mTableViewModel = mUsers.getModel();
			dtgUsers.DataSource = mTableViewModel.Users;
			dtgUsers.SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
			dtgUsers.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
			((DataGridViewComboBoxColumn)dtgUsers.Columns["Group"]).DataSource = mTableViewModel.GroupsWithNone;
			((DataGridViewComboBoxColumn)dtgUsers.Columns["CloudRole"]).DataSource = mTableViewModel.AllCloudRoles;
			dtgUsers.DataBindingComplete += DtgUsers_DataBindingComplete;
			dtgGroups.DataSource = mTableViewModel.Groups;
			dtgGroups.SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
			dtgGroups.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;

			dtgUsers.Sort(dtgUsers.Columns[0], ListSortDirection.Ascending);
			dtgGroups.Sort(dtgGroups.Columns[0], ListSortDirection.Ascending);



			// The CheckedChanged handlers test bInit, so checking a radio button in the
			// constructor does not write PassWordManagement back. rdbAdvanced's handler still
			// shows the tabs and selects per-group mode during init.
			bInit = false;

			initializeDialogs();
		}


		private void AddDataGridViewRow(string name)
		{
			var row = new DataGridViewRow();
			var cell = new DataGridViewTextBoxCell { Value = name };
			row.Cells.Add(cell);
			row.Tag = name;
			dtgUsers.Rows.Add(row);
		}

		private void AddGroupsToCell(DataGridViewComboBoxCell cellGroup, string group)
		{
			if (cellGroup == dtgUsers.CurrentCell)                            //eerst de celwaarde van de huidige cell verwijderen
				cellGroup.Value = null;
			cellGroup.Items.Clear();
			foreach (string s in mUsers.GetGroups())
			{
				cellGroup.Items.Add(s);
			}
			SelectGroupForCell(cellGroup, group);
		}

		private void SelectGroupForCell(DataGridViewComboBoxCell cellGroup, string group)
		{
			// A group not among the items leaves the previous value in place.
			if (group == null)
			{
				cellGroup.Value = null;
			}
			else
			{
				foreach (string g in cellGroup.Items)
				{
					if (g.Equals(group))
					{
						cellGroup.Value = g;
						break;
					}
				}
			}
		}

		/// <summary>
		/// The stored index is the level itself, 1 to 10. Level 1 is labelled owner and 10 guest.
		/// </summary>
		private void AddLevelsToCell(DataGridViewComboBoxCell cellLevel, int lvl)
		{
			cellLevel.Items.Clear();
			cellLevel.Items.Add(new CmbObject(1, " " + 1 + " (owner)"));
			for (int i = 2; i <= 9; i++)
			{
				cellLevel.Items.Add(new CmbObject(i, " " + i));
			}
			cellLevel.Items.Add(new CmbObject(10, 10 + " (guest)"));
			SelectLevelForCell(cellLevel, lvl);
		}

		private void SelectLevelForCell(DataGridViewComboBoxCell cellLevel, int lvl)
		{
			// An unknown level leaves the cell's value unchanged.
			foreach (CmbObject c in cellLevel.Items)
			{
				if (c.Index == lvl)
				{
					cellLevel.Value = c;
					break;
				}
			}
		}

		private delegate void StartEditCellDelegate(int c, int r);
		private void StartEditCell(int col, int row)
		{
			dtgUsers.CurrentCell = dtgUsers.Rows[row].Cells[col];
			dtgUsers.BeginEdit(false);
		}

		private delegate void RemoveRowDelegate(DataGridViewRow row);
		private void RemoveRow(DataGridViewRow row)
		{
			dtgUsers.Rows.Remove(row);
		}

		private void dataGridView1_UserAddedRow(object sender, DataGridViewRowEventArgs e)
		{
			// The grid is bound to the users model, whose new user already has its defaults (group 1);
			// the grid has no level or password column. Nothing is set on the cells here: under Mono
			// e.Row.Index - 1 is the last existing user's row, not the new one.
		}

		private void dataGridView_CurrentCellChanged(object sender, EventArgs e)
		{
			// Entering the new-row placeholder gives it a new model item to type into. A grid that has
			// not added the item itself by now (Mono) would remove the placeholder under its current
			// cell and add two items, so the placeholder is taken away while the item is added, and the
			// item's row becomes the current one.
			var dgv = (DataGridView)sender;
			if (dgv.CurrentRow == null || !dgv.CurrentRow.IsNewRow || dgv.CurrentRow.DataBoundItem != null) return;
			int column = dgv.CurrentCell.ColumnIndex;
			var list = (IBindingList)dgv.DataSource;
			dgv.AllowUserToAddRows = false;
			int row = list.IndexOf(list.AddNew());
			dgv.AllowUserToAddRows = true;
			dgv.CurrentCell = dgv[column, row];
		}

		private void GroupField_TextChanged(object sender, EventArgs e)
		{

		}

		private void PwdField_KeyPress(object sender, KeyPressEventArgs e)
		{
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// Moving focus off the password box fires its Leave handler, which validates the
			// password and sets mInvalidData before Close runs. mClosingOnOK must be set before
			// DialogResult, whose setter can raise FormClosing, so FormClosing takes the commit branch.
			btnOK.Focus();
			mClosingOnOK = true;
			DialogResult = DialogResult.OK;
			Close();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			btnCancel.Focus();
		}

		private void rdbBasic_CheckedChanged(object sender, EventArgs e)
		{
			if (!rdbBasic.Checked) return;
			if (bInit) return;
			mUsers.PassWordManagement = 1;
		}

		private void rdbAdvanced_CheckedChanged(object sender, EventArgs e)
		{
			if (!rdbAdvanced.Checked) return;
			tabControl1.Visible = true;
			rdbPwdPerGroup.Checked = true;
			if (bInit) return;
			mUsers.PassWordManagement = 2;
		}


		private void txbPassword_Leave(object sender, EventArgs e)
		{
			// Validation is skipped when focus went to Cancel, so an invalid password never blocks
			// cancelling.
			if (!btnCancel.Focused)
			{
				mInvalidData = false;
				try
				{
					mUsers.SetPassWordForGroupOne(txbPassword.Text);
				}
				catch (InvalidPassWordException ex)
				{
					MessageBox.Show(ex.Message);
					mInvalidData = true;
					txbPassword.Focus();
				}
			}
		}

		private void FormUsers_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Focusing btnOK fires txbPassword's Leave if the box still holds focus, so
			// mInvalidData is current before it is checked below.
			btnOK.Focus();

			if (mInvalidData)
			{
				// The dialog stays open on every close path while the password is invalid.
				e.Cancel = true;
				mClosingOnOK = false;

			}
			else if (mClosingOnOK)
			{
				mFrmMain.SetSaved(false);
				// The grids let go of their current rows first: a bound grid that moves its current cell
				// off a row being removed (Mono) fails on that row.
				dtgUsers.CurrentCell = null;
				dtgGroups.CurrentCell = null;
				mTableViewModel.VerifyDataValid();
			}
			else
			{
				// The grids edit the model directly, so any way of closing other than OK restores
				// the model's saved state.
				mTableViewModel.RestoreModelState();
			}
		}

		private void dataGridView_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			DataGridView dgv = (DataGridView)sender;
			if (dgv.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection == SortOrder.Ascending)
				dgv.Sort(dgv.Columns[e.ColumnIndex], ListSortDirection.Ascending);
			else
				dgv.Sort(dgv.Columns[e.ColumnIndex], ListSortDirection.Descending);


			// Scenario : when removing a user and then pressing the user column the following exception is raised
			// System.InvalidOperationException: Cannot complete operation because DataGridView is being edited.
			// This method fixes it.
			// https://stackoverflow.com/questions/8163832/cannot-complete-operation-because-datagridview-is-being-edited
			dgv.ClearSelection();
		}


		private void dtgUsers_MouseClick(object sender, MouseEventArgs e)
		{
			dataGridView_MouseClick(dtgUsers, e, cmsUser);
		}


		private void dtgGroups_MouseClick(object sender, MouseEventArgs e)
		{
			dataGridView_MouseClick(dtgGroups, e, cmsGroups);
		}


		private void dataGridView_MouseClick(DataGridView dgv, MouseEventArgs e, ContextMenuStrip cms)
		{
			var hitTest = dgv.HitTest(e.X, e.Y);


			// Header clicks and right-clicks end any edit and require a keystroke or F2 to edit. A
			// plain cell click switches to EditOnEnter so one click starts editing.
			if (hitTest.Type == DataGridViewHitTestType.RowHeader || hitTest.Type == DataGridViewHitTestType.ColumnHeader
				|| e.Button == MouseButtons.Right) // Check for mouse right click (show menu)
			{
				dgv.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
				dgv.EndEdit();
				if (e.Button == MouseButtons.Right)
					ShowPopUpMenu(dgv, hitTest.RowIndex, e, cms);
			}
			else
			{
				dgv.EditMode = DataGridViewEditMode.EditOnEnter;
			}

		}


		private void dtgUsers_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
		{
			// The editing control gets the grid's menu so a right-click inside an edited cell
			// still offers delete.
			e.Control.ContextMenuStrip = cmsUser;
		}


		private void dtgGroups_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
		{
			e.Control.ContextMenuStrip = cmsGroups;
		}



		private void ShowPopUpMenu(DataGridView dgv, int rowindex, MouseEventArgs e, ContextMenuStrip cms)
		{

			// A click outside any row, or on the new-row placeholder, opens no menu.
			if (rowindex < 0) return;
			if (dgv.Rows[rowindex].IsNewRow) return;

			// Only the clicked row is left selected, so the menu acts on one row.
			foreach (DataGridViewCell dgvc in dgv.SelectedCells)
			{
				if (dgvc.RowIndex != rowindex) dgvc.Selected = false;
			}
			foreach (DataGridViewRow dgvr in dgv.SelectedRows)
			{
				if (dgvr.Index != rowindex) dgvr.Selected = false;
			}

			dgv.Rows[rowindex].Selected = true;
			cms.Show(dgv, e.Location);
		}


		private void tsmDeleteGroup_Click(object sender, EventArgs e)
		{
			// The menu's screen position is hit-tested again to find the row it was opened on.
			DeleteGroupGroupBase(dtgGroups, cmsGroups.Left, cmsGroups.Top);
		}


		private void tsmDeleteUser_Click(object sender, EventArgs e)
		{
			DeleteUserGroupBase(dtgUsers, cmsUser.Left, cmsUser.Top);
		}

		private void DeleteGroupGroupBase(DataGridView dgv, int x, int y)
		{
			try
			{
				Point clientPoint = dgv.PointToClient(new Point(x, y));
				DataGridView.HitTestInfo htitnfo = dgv.HitTest(clientPoint.X, clientPoint.Y);

				// A miss gives RowIndex -1, the indexer throws, and the catch below makes the
				// click a no-op.
				if (dgv.Rows[htitnfo.RowIndex].IsNewRow) return;

				var dbs = (SortableBindingList<GroupModel>)dgv.DataSource;

				GroupModel o = dbs[htitnfo.RowIndex];

				// A group that is still assigned to any user cannot be deleted. The user's Group
				// is compared as a string with the group ID.
				if (mUsers.Users.Any(u => u.Group.ToString() == o.ID))
				{
					TTMessageBox.Show(string.Format(translationResources.GetString("msbText01"),
						o.Name, MessageBoxButtons.OK, MessageBoxIcon.Asterisk));
					return;
				}


				dgv.Rows.RemoveAt(htitnfo.RowIndex);
			}
			catch (Exception)
			{
				// ignored
			}
		}

		private void DeleteUserGroupBase(DataGridView dgv, int x, int y)
		{
			try
			{
				Point clientPoint = dgv.PointToClient(new Point(x, y));
				DataGridView.HitTestInfo htitnfo = dgv.HitTest(clientPoint.X, clientPoint.Y);

				if (dgv.Rows[htitnfo.RowIndex].IsNewRow) return;
				DataGridViewRow row = dgv.Rows[htitnfo.RowIndex];
				UserModel userData = (UserModel)row.DataBoundItem;
				var dbs = (SortableBindingList<UserModel>)dgv.DataSource;
				// The last remaining system integrator cannot be deleted, and the row stays
				// without a message.
				if (userData.IsSystemIntegrator && !dbs.ToList().Where(e => e != userData).Any(e => e.IsSystemIntegrator))
				{
					return;
				}
				dgv.Rows.RemoveAt(htitnfo.RowIndex);
			}
			catch (Exception)
			{
				// ignored
			}
		}

		private void dataGridView1_CurrentCellDirtyStateChanged(object sender, EventArgs e)
		{
			// A checkbox change is committed at once instead of when the cell is left.
			if (((DataGridView)sender).CurrentCell is DataGridViewCheckBoxCell)
			{
				((DataGridView)sender).EndEdit();
			}
		}

		private void dtgUsers_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
		}

		private void DtgUsers_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
		{
			foreach (DataGridViewRow row in dtgUsers.Rows)
			{
				// The new-row placeholder has no bound item, so its cloud role stays read-only.
				// Otherwise a cloud role can be chosen only with a valid e-mail address.
				var user = (UserModel)row.DataBoundItem;
				if (user != null)
					row.Cells["CloudRole"].ReadOnly = !user.HasValidEmailAddress();
				else
					row.Cells["CloudRole"].ReadOnly = true;
			}
		}



		private void dtgUsers_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{

		}

		private void initializeDialogs()
		{
			dlgOpen = new OpenFileDialog();
			dlgSave = new SaveFileDialog();

			dlgOpen.Filter = @"CSV UTF-8 (separator: semicolon) (*.csv)|*.csv|All files (*.*)|*.*";
			dlgOpen.CheckFileExists = true;
			dlgOpen.CheckPathExists = true;

			dlgSave.Filter = @"CSV UTF-8 (separator: semicolon) (*.csv)|*.csv|All files (*.*)|*.*";
		}

		private void btnImport_Click(object sender, EventArgs e)
		{

			if (dlgOpen.ShowDialog() == DialogResult.OK)
			{
				// Open CSV file
				string filePath = dlgOpen.FileName;
				var importCsv = new ImportCsv();

				try
				{
					// Read table rows
					List<UserCsv> userCsvs = importCsv.ImportFromCsv(filePath)
						.Skip(1) // Skip header
						.Select(user => user.FromCsvToUserCsv()) // Parse row values
						.ToList();

					// Validate user table
					var userTableImportChecker = new UserTableImportChecker(mUsers, userCsvs);
					List<User> users = userTableImportChecker.RetrieveValidUsers();
					List<string> logs = userTableImportChecker.Logs;

					// Show errors
					DisplayLogResults(logs);

					// Add Users
					AddImportedUsersToTable(users);
				}
				catch (ArgumentException ex)
				{
					const string title = "Import User Table Error";
					string message = $"{ex.Message}\nImporting user table aborted.";
					const MessageBoxButtons buttons = MessageBoxButtons.OK;
					DialogResult warningResult = MessageBox.Show(message, title, buttons, MessageBoxIcon.Hand);
				}
			}
		}

		private void DisplayLogResults(List<string> logs)
		{

			string details = "";

			foreach (var log in logs)
			{
				// Entries are joined with no separator, so each log entry must carry its own line
				// break. An empty log list shows nothing.
				details += log;
			}

			if (details != "")
			{
				const string title = "Import warnings from CSV-file";
				const string message = "Some users have invalid properties, click on details to get more information.";

				const string gridErrorDlgName = "System.Windows.Forms.PropertyGridInternal.GridErrorDlg";
				// GridErrorDlg is internal to System.Windows.Forms, so it is reached by name
				// through reflection. It shows a message with expandable details and takes a
				// PropertyGrid in its constructor. Where it is missing (Mono), a message box shows
				// the message with the details below it.
				Type type = typeof(Form).Assembly.GetType(gridErrorDlgName);
				if (type == null)
				{
					MessageBox.Show(message + Environment.NewLine + Environment.NewLine + details, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}
				var dialog = (Form)Activator.CreateInstance(type,
					new object[] { new PropertyGrid() });

				dialog.Text = title;
				type.GetProperty("Details").SetValue(dialog, details, null);
				type.GetProperty("Message").SetValue(dialog, message, null);
				dialog.ShowDialog();
			}
		}

		private void AddImportedUsersToTable(List<User> users)
		{
			// Without the new-row placeholder, a grid that moves its current cell onto the added
			// row (Mono) cannot take it for a row the user started.
			dtgUsers.AllowUserToAddRows = false;
			foreach (var user in users)
			{
				var userModel = new UserModel(user);
				// New models go into the bound list, so imported users appear in the grid at once.
				mTableViewModel.Users.Add(userModel);
			}
			dtgUsers.AllowUserToAddRows = true;
		}

		private void btnExport_Click(object sender, EventArgs e)
		{
			if (dlgSave.ShowDialog() == DialogResult.OK)
			{
				string filePath = dlgSave.FileName;
				var exportCsv = new ExportCsv();
				var csvUsers = mUsers.Users.Select(x => x.ToUserCsv())
					.ToList();
				// The checked list replaces the exported rows.
				csvUsers = UserTableExportChecker.ValidateUserData(csvUsers);
				exportCsv.ExportToCsv(csvUsers, filePath);
			}
		}

		private void userModelBindingSource_CurrentChanged(object sender, EventArgs e)
		{

		}
	}
}
