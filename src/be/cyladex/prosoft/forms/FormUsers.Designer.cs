namespace be.cyladex.prosoft.forms
{
	partial class FormUsers
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormUsers));
			this.dtgUsers = new System.Windows.Forms.DataGridView();
			this.nameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.EmailAddress = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.CloudRole = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.cloudRoleBaseBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.columnSI = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.AllowLogging = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.Group = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.groupModelBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.userModelBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.cmsUser = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.tsmDeleteUser = new System.Windows.Forms.ToolStripMenuItem();
			this.pnlTop = new System.Windows.Forms.Panel();
			this.grbPassWordManagement = new System.Windows.Forms.GroupBox();
			this.rdbPwdPerUser = new System.Windows.Forms.RadioButton();
			this.lblPassword = new System.Windows.Forms.Label();
			this.rdbPwdPerGroup = new System.Windows.Forms.RadioButton();
			this.rdbAdvanced = new System.Windows.Forms.RadioButton();
			this.txbPassword = new System.Windows.Forms.TextBox();
			this.rdbBasic = new System.Windows.Forms.RadioButton();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabUsers = new System.Windows.Forms.TabPage();
			this.tabGroups = new System.Windows.Forms.TabPage();
			this.dtgGroups = new System.Windows.Forms.DataGridView();
			this.nameDataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.cmsGroups = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.tsmDeleteGroup = new System.Windows.Forms.ToolStripMenuItem();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.btnImport = new System.Windows.Forms.Button();
			this.btnExport = new System.Windows.Forms.Button();
			this.grbCardSoft = new System.Windows.Forms.GroupBox();
			this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewComboBoxColumn1 = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewCheckBoxColumn1 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.dataGridViewCheckBoxColumn2 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			((System.ComponentModel.ISupportInitialize)(this.dtgUsers)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cloudRoleBaseBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupModelBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.userModelBindingSource)).BeginInit();
			this.cmsUser.SuspendLayout();
			this.pnlTop.SuspendLayout();
			this.grbPassWordManagement.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.tabUsers.SuspendLayout();
			this.tabGroups.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dtgGroups)).BeginInit();
			this.cmsGroups.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.grbCardSoft.SuspendLayout();
			this.SuspendLayout();
			// 
			// dtgUsers
			// 
			this.dtgUsers.AllowUserToResizeColumns = false;
			this.dtgUsers.AllowUserToResizeRows = false;
			this.dtgUsers.AutoGenerateColumns = false;
			this.dtgUsers.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dtgUsers.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.nameDataGridViewTextBoxColumn,
			this.EmailAddress,
			this.CloudRole,
			this.columnSI,
			this.dataGridViewTextBoxColumn3,
			this.dataGridViewTextBoxColumn4,
			this.AllowLogging,
			this.Group});
			this.dtgUsers.DataSource = this.userModelBindingSource;
			resources.ApplyResources(this.dtgUsers, "dtgUsers");
			this.dtgUsers.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
			this.dtgUsers.MultiSelect = false;
			this.dtgUsers.Name = "dtgUsers";
			this.dtgUsers.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtgUsers_CellContentClick);
			this.dtgUsers.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView_ColumnHeaderMouseClick);
			this.dtgUsers.CurrentCellDirtyStateChanged += new System.EventHandler(this.dataGridView1_CurrentCellDirtyStateChanged);
			this.dtgUsers.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dtgUsers_DataError);
			this.dtgUsers.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dtgUsers_EditingControlShowing);
			this.dtgUsers.UserAddedRow += new System.Windows.Forms.DataGridViewRowEventHandler(this.dataGridView1_UserAddedRow);
			this.dtgUsers.CurrentCellChanged += new System.EventHandler(this.dataGridView_CurrentCellChanged);
			this.dtgUsers.MouseClick += new System.Windows.Forms.MouseEventHandler(this.dtgUsers_MouseClick);
			// 
			// nameDataGridViewTextBoxColumn
			// 
			this.nameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
			resources.ApplyResources(this.nameDataGridViewTextBoxColumn, "nameDataGridViewTextBoxColumn");
			this.nameDataGridViewTextBoxColumn.MaxInputLength = 50;
			this.nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
			// 
			// EmailAddress
			// 
			this.EmailAddress.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.EmailAddress.DataPropertyName = "EmailAddress";
			resources.ApplyResources(this.EmailAddress, "EmailAddress");
			this.EmailAddress.Name = "EmailAddress";
			// 
			// CloudRole
			// 
			this.CloudRole.DataPropertyName = "CloudRole";
			this.CloudRole.DataSource = this.cloudRoleBaseBindingSource;
			this.CloudRole.DisplayMember = "DisplayName";
			this.CloudRole.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.Nothing;
			resources.ApplyResources(this.CloudRole, "CloudRole");
			this.CloudRole.Name = "CloudRole";
			this.CloudRole.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			// 
			// cloudRoleBaseBindingSource
			// 
			this.cloudRoleBaseBindingSource.DataSource = typeof(be.cyladex.nbtfile.users.cloud.CloudRoleBase);
			// 
			// columnSI
			// 
			this.columnSI.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.columnSI.DataPropertyName = "IsSystemIntegrator";
			resources.ApplyResources(this.columnSI, "columnSI");
			this.columnSI.Name = "columnSI";
			// 
			// dataGridViewTextBoxColumn3
			// 
			this.dataGridViewTextBoxColumn3.DataPropertyName = "ProximityTag";
			resources.ApplyResources(this.dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
			this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
			// 
			// dataGridViewTextBoxColumn4
			// 
			this.dataGridViewTextBoxColumn4.DataPropertyName = "ProximityCard";
			resources.ApplyResources(this.dataGridViewTextBoxColumn4, "dataGridViewTextBoxColumn4");
			this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
			// 
			// AllowLogging
			// 
			this.AllowLogging.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
			this.AllowLogging.DataPropertyName = "AllowLogging";
			resources.ApplyResources(this.AllowLogging, "AllowLogging");
			this.AllowLogging.Name = "AllowLogging";
			this.AllowLogging.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			// 
			// Group
			// 
			this.Group.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.Group.DataPropertyName = "Group";
			this.Group.DataSource = this.groupModelBindingSource;
			this.Group.DisplayMember = "Name";
			this.Group.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.Nothing;
			resources.ApplyResources(this.Group, "Group");
			this.Group.Name = "Group";
			this.Group.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			// 
			// groupModelBindingSource
			// 
			this.groupModelBindingSource.DataSource = typeof(be.cyladex.nbtfile.users.GroupModel);
			// 
			// userModelBindingSource
			// 
			this.userModelBindingSource.DataSource = typeof(be.cyladex.nbtfile.users.UserModel);
			this.userModelBindingSource.CurrentChanged += new System.EventHandler(this.userModelBindingSource_CurrentChanged);
			// 
			// cmsUser
			// 
			this.cmsUser.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsmDeleteUser});
			this.cmsUser.Name = "cmsUser";
			this.cmsUser.ShowImageMargin = false;
			resources.ApplyResources(this.cmsUser, "cmsUser");
			// 
			// tsmDeleteUser
			// 
			this.tsmDeleteUser.Name = "tsmDeleteUser";
			resources.ApplyResources(this.tsmDeleteUser, "tsmDeleteUser");
			this.tsmDeleteUser.Click += new System.EventHandler(this.tsmDeleteUser_Click);
			// 
			// pnlTop
			// 
			resources.ApplyResources(this.pnlTop, "pnlTop");
			this.pnlTop.Controls.Add(this.grbPassWordManagement);
			this.pnlTop.Name = "pnlTop";
			// 
			// grbPassWordManagement
			// 
			this.grbPassWordManagement.Controls.Add(this.rdbPwdPerUser);
			this.grbPassWordManagement.Controls.Add(this.lblPassword);
			this.grbPassWordManagement.Controls.Add(this.rdbPwdPerGroup);
			this.grbPassWordManagement.Controls.Add(this.rdbAdvanced);
			this.grbPassWordManagement.Controls.Add(this.txbPassword);
			this.grbPassWordManagement.Controls.Add(this.rdbBasic);
			resources.ApplyResources(this.grbPassWordManagement, "grbPassWordManagement");
			this.grbPassWordManagement.Name = "grbPassWordManagement";
			this.grbPassWordManagement.TabStop = false;
			// 
			// rdbPwdPerUser
			// 
			resources.ApplyResources(this.rdbPwdPerUser, "rdbPwdPerUser");
			this.rdbPwdPerUser.Name = "rdbPwdPerUser";
			this.rdbPwdPerUser.TabStop = true;
			this.rdbPwdPerUser.UseVisualStyleBackColor = true;
			// 
			// lblPassword
			// 
			resources.ApplyResources(this.lblPassword, "lblPassword");
			this.lblPassword.Name = "lblPassword";
			// 
			// rdbPwdPerGroup
			// 
			resources.ApplyResources(this.rdbPwdPerGroup, "rdbPwdPerGroup");
			this.rdbPwdPerGroup.Name = "rdbPwdPerGroup";
			this.rdbPwdPerGroup.TabStop = true;
			this.rdbPwdPerGroup.UseVisualStyleBackColor = true;
			// 
			// rdbAdvanced
			// 
			resources.ApplyResources(this.rdbAdvanced, "rdbAdvanced");
			this.rdbAdvanced.Name = "rdbAdvanced";
			this.rdbAdvanced.TabStop = true;
			this.toolTip1.SetToolTip(this.rdbAdvanced, resources.GetString("rdbAdvanced.ToolTip"));
			this.rdbAdvanced.UseVisualStyleBackColor = true;
			this.rdbAdvanced.CheckedChanged += new System.EventHandler(this.rdbAdvanced_CheckedChanged);
			// 
			// txbPassword
			// 
			resources.ApplyResources(this.txbPassword, "txbPassword");
			this.txbPassword.Name = "txbPassword";
			this.txbPassword.UseSystemPasswordChar = true;
			this.txbPassword.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.PwdField_KeyPress);
			this.txbPassword.Leave += new System.EventHandler(this.txbPassword_Leave);
			// 
			// rdbBasic
			// 
			resources.ApplyResources(this.rdbBasic, "rdbBasic");
			this.rdbBasic.Name = "rdbBasic";
			this.rdbBasic.TabStop = true;
			this.toolTip1.SetToolTip(this.rdbBasic, resources.GetString("rdbBasic.ToolTip"));
			this.rdbBasic.UseVisualStyleBackColor = true;
			this.rdbBasic.CheckedChanged += new System.EventHandler(this.rdbBasic_CheckedChanged);
			// 
			// toolTip1
			// 
			this.toolTip1.AutoPopDelay = 0;
			this.toolTip1.InitialDelay = 500;
			this.toolTip1.ReshowDelay = 100;
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabUsers);
			this.tabControl1.Controls.Add(this.tabGroups);
			resources.ApplyResources(this.tabControl1, "tabControl1");
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			// 
			// tabUsers
			// 
			this.tabUsers.Controls.Add(this.dtgUsers);
			resources.ApplyResources(this.tabUsers, "tabUsers");
			this.tabUsers.Name = "tabUsers";
			this.tabUsers.UseVisualStyleBackColor = true;
			// 
			// tabGroups
			// 
			this.tabGroups.Controls.Add(this.dtgGroups);
			resources.ApplyResources(this.tabGroups, "tabGroups");
			this.tabGroups.Name = "tabGroups";
			this.tabGroups.UseVisualStyleBackColor = true;
			// 
			// dtgGroups
			// 
			this.dtgGroups.AllowUserToResizeColumns = false;
			this.dtgGroups.AllowUserToResizeRows = false;
			this.dtgGroups.AutoGenerateColumns = false;
			this.dtgGroups.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dtgGroups.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.nameDataGridViewTextBoxColumn1});
			this.dtgGroups.DataSource = this.groupModelBindingSource;
			resources.ApplyResources(this.dtgGroups, "dtgGroups");
			this.dtgGroups.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
			this.dtgGroups.MultiSelect = false;
			this.dtgGroups.Name = "dtgGroups";
			this.dtgGroups.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView_ColumnHeaderMouseClick);
			this.dtgGroups.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dtgGroups_EditingControlShowing);
			this.dtgGroups.MouseClick += new System.Windows.Forms.MouseEventHandler(this.dtgGroups_MouseClick);
			this.dtgGroups.CurrentCellChanged += new System.EventHandler(this.dataGridView_CurrentCellChanged);
			// 
			// nameDataGridViewTextBoxColumn1
			// 
			this.nameDataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.nameDataGridViewTextBoxColumn1.DataPropertyName = "Name";
			resources.ApplyResources(this.nameDataGridViewTextBoxColumn1, "nameDataGridViewTextBoxColumn1");
			this.nameDataGridViewTextBoxColumn1.Name = "nameDataGridViewTextBoxColumn1";
			// 
			// cmsGroups
			// 
			this.cmsGroups.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsmDeleteGroup});
			this.cmsGroups.Name = "csmGroups";
			this.cmsGroups.ShowImageMargin = false;
			resources.ApplyResources(this.cmsGroups, "cmsGroups");
			// 
			// tsmDeleteGroup
			// 
			this.tsmDeleteGroup.Name = "tsmDeleteGroup";
			resources.ApplyResources(this.tsmDeleteGroup, "tsmDeleteGroup");
			this.tsmDeleteGroup.Click += new System.EventHandler(this.tsmDeleteGroup_Click);
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Name = "btnOK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.btnImport, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.btnCancel, 4, 0);
			this.tableLayoutPanel1.Controls.Add(this.btnOK, 3, 0);
			this.tableLayoutPanel1.Controls.Add(this.btnExport, 2, 0);
			this.tableLayoutPanel1.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// btnImport
			// 
			resources.ApplyResources(this.btnImport, "btnImport");
			this.btnImport.Name = "btnImport";
			this.btnImport.UseVisualStyleBackColor = true;
			this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
			// 
			// btnExport
			// 
			resources.ApplyResources(this.btnExport, "btnExport");
			this.btnExport.Name = "btnExport";
			this.btnExport.UseVisualStyleBackColor = true;
			this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
			// 
			// grbCardSoft
			// 
			this.grbCardSoft.Controls.Add(this.tabControl1);
			resources.ApplyResources(this.grbCardSoft, "grbCardSoft");
			this.grbCardSoft.Name = "grbCardSoft";
			this.grbCardSoft.TabStop = false;
			// 
			// dataGridViewTextBoxColumn1
			// 
			this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.dataGridViewTextBoxColumn1.DataPropertyName = "EmailAddress";
			resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
			this.dataGridViewTextBoxColumn1.MaxInputLength = 25;
			this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
			// 
			// dataGridViewComboBoxColumn1
			// 
			this.dataGridViewComboBoxColumn1.DataPropertyName = "CloudRole";
			this.dataGridViewComboBoxColumn1.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.Nothing;
			resources.ApplyResources(this.dataGridViewComboBoxColumn1, "dataGridViewComboBoxColumn1");
			this.dataGridViewComboBoxColumn1.Name = "dataGridViewComboBoxColumn1";
			// 
			// dataGridViewTextBoxColumn2
			// 
			this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
			this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
			this.dataGridViewTextBoxColumn2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// dataGridViewCheckBoxColumn1
			// 
			this.dataGridViewCheckBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
			this.dataGridViewCheckBoxColumn1.DataPropertyName = "AllowLogging";
			resources.ApplyResources(this.dataGridViewCheckBoxColumn1, "dataGridViewCheckBoxColumn1");
			this.dataGridViewCheckBoxColumn1.Name = "dataGridViewCheckBoxColumn1";
			// 
			// dataGridViewCheckBoxColumn2
			// 
			this.dataGridViewCheckBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
			this.dataGridViewCheckBoxColumn2.DataPropertyName = "AllowLogging";
			resources.ApplyResources(this.dataGridViewCheckBoxColumn2, "dataGridViewCheckBoxColumn2");
			this.dataGridViewCheckBoxColumn2.Name = "dataGridViewCheckBoxColumn2";
			this.dataGridViewCheckBoxColumn2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			// 
			// FormUsers
			// 
			this.AcceptButton = this.btnOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.grbCardSoft);
			this.Controls.Add(this.tableLayoutPanel1);
			this.Controls.Add(this.pnlTop);
			this.MinimizeBox = false;
			this.Name = "FormUsers";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormUsers_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this.dtgUsers)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cloudRoleBaseBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupModelBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.userModelBindingSource)).EndInit();
			this.cmsUser.ResumeLayout(false);
			this.pnlTop.ResumeLayout(false);
			this.grbPassWordManagement.ResumeLayout(false);
			this.grbPassWordManagement.PerformLayout();
			this.tabControl1.ResumeLayout(false);
			this.tabUsers.ResumeLayout(false);
			this.tabGroups.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dtgGroups)).EndInit();
			this.cmsGroups.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.grbCardSoft.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.DataGridView dtgUsers;
		private System.Windows.Forms.Panel pnlTop;
		private System.Windows.Forms.GroupBox grbPassWordManagement;
		private System.Windows.Forms.Label lblPassword;
		private System.Windows.Forms.RadioButton rdbPwdPerUser;
		private System.Windows.Forms.RadioButton rdbPwdPerGroup;
		private System.Windows.Forms.RadioButton rdbAdvanced;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.TextBox txbPassword;
		private System.Windows.Forms.RadioButton rdbBasic;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabUsers;
		private System.Windows.Forms.TabPage tabGroups;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
		private System.Windows.Forms.DataGridViewTextBoxColumn proximityCardDataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn proximityFobDataGridViewTextBoxColumn;
		private System.Windows.Forms.BindingSource userModelBindingSource;
		private System.Windows.Forms.DataGridView dtgGroups;
		private System.Windows.Forms.DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn1;
		private System.Windows.Forms.BindingSource groupModelBindingSource;
		private System.Windows.Forms.ContextMenuStrip cmsUser;
		private System.Windows.Forms.ToolStripMenuItem tsmDeleteUser;
		private System.Windows.Forms.ContextMenuStrip cmsGroups;
		private System.Windows.Forms.ToolStripMenuItem tsmDeleteGroup;
		private System.Windows.Forms.GroupBox grbCardSoft;
		private System.Windows.Forms.BindingSource cloudRoleBaseBindingSource;
		private System.Windows.Forms.DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn1;
		private System.Windows.Forms.DataGridViewComboBoxColumn dataGridViewComboBoxColumn1;
		private System.ComponentModel.ComponentResourceManager translationResources;
		private System.Windows.Forms.DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn2;
		private System.Windows.Forms.DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn EmailAddress;
		private System.Windows.Forms.DataGridViewComboBoxColumn CloudRole;
		private System.Windows.Forms.DataGridViewCheckBoxColumn columnSI;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
		private System.Windows.Forms.DataGridViewCheckBoxColumn AllowLogging;
		private System.Windows.Forms.DataGridViewComboBoxColumn Group;
		private System.Windows.Forms.Button btnImport;
		private System.Windows.Forms.Button btnExport;
	}
}
