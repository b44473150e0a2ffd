namespace be.cyladex.prosoft.cardsoft
{
    partial class AccessRuleListVisual
    {
        private System.ComponentModel.IContainer components;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AccessRuleListVisual));
            this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this.pnlUserNameLabel = new System.Windows.Forms.Panel();
            this.lblUserName = new System.Windows.Forms.Label();
            this.txbUserName = new System.Windows.Forms.TextBox();
            this.pnlUserHasAccessOn = new System.Windows.Forms.Panel();
            this.lblUserHasAccessOn = new System.Windows.Forms.Label();
            this.cmbReader = new be.cyladex.nbtbase.usercontrols.TTLineSeparatedComboBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblDefinedOnGroup = new System.Windows.Forms.TextBox();
            this.btnEdit = new System.Windows.Forms.Button();
            this.readerVisual1 = new be.cyladex.prosoft.cardsoft.ReaderVisual();
            this.pnlDataGrid = new System.Windows.Forms.Panel();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.readerNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.accessDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.hasConditionDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.hasUserFunctionDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.accessRuleModelBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.tlpMain.SuspendLayout();
            this.pnlUserNameLabel.SuspendLayout();
            this.pnlUserHasAccessOn.SuspendLayout();
            this.panel1.SuspendLayout();
            this.pnlDataGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.accessRuleModelBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // tlpMain
            // 
            resources.ApplyResources(this.tlpMain, "tlpMain");
            this.tlpMain.Controls.Add(this.pnlUserNameLabel, 0, 0);
            this.tlpMain.Controls.Add(this.txbUserName, 1, 0);
            this.tlpMain.Controls.Add(this.pnlUserHasAccessOn, 0, 2);
            this.tlpMain.Controls.Add(this.cmbReader, 1, 2);
            this.tlpMain.Controls.Add(this.panel1, 1, 1);
            this.tlpMain.Controls.Add(this.readerVisual1, 0, 4);
            this.tlpMain.Controls.Add(this.pnlDataGrid, 0, 3);
            this.tlpMain.Name = "tlpMain";
            // 
            // pnlUserNameLabel
            // 
            resources.ApplyResources(this.pnlUserNameLabel, "pnlUserNameLabel");
            this.pnlUserNameLabel.Controls.Add(this.lblUserName);
            this.pnlUserNameLabel.Name = "pnlUserNameLabel";
            // 
            // lblUserName
            // 
            resources.ApplyResources(this.lblUserName, "lblUserName");
            this.lblUserName.Name = "lblUserName";
            // 
            // txbUserName
            // 
            resources.ApplyResources(this.txbUserName, "txbUserName");
            this.txbUserName.Name = "txbUserName";
            this.txbUserName.ReadOnly = true;
            // 
            // pnlUserHasAccessOn
            // 
            resources.ApplyResources(this.pnlUserHasAccessOn, "pnlUserHasAccessOn");
            this.pnlUserHasAccessOn.Controls.Add(this.lblUserHasAccessOn);
            this.pnlUserHasAccessOn.Name = "pnlUserHasAccessOn";
            // 
            // lblUserHasAccessOn
            // 
            resources.ApplyResources(this.lblUserHasAccessOn, "lblUserHasAccessOn");
            this.lblUserHasAccessOn.Name = "lblUserHasAccessOn";
            // 
            // cmbReader
            // 
            resources.ApplyResources(this.cmbReader, "cmbReader");
            this.cmbReader.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cmbReader.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbReader.FormattingEnabled = true;
            this.cmbReader.Name = "cmbReader";
            this.cmbReader.SelectedItem = null;
            this.cmbReader.SelectedKey = -1;
            this.cmbReader.SelectedIndexChanged += new System.EventHandler(this.cmbReader_SelectedIndexChanged);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.lblDefinedOnGroup);
            this.panel1.Controls.Add(this.btnEdit);
            this.panel1.Name = "panel1";
            // 
            // lblDefinedOnGroup
            // 
            resources.ApplyResources(this.lblDefinedOnGroup, "lblDefinedOnGroup");
            this.lblDefinedOnGroup.Name = "lblDefinedOnGroup";
            this.lblDefinedOnGroup.ReadOnly = true;
            // 
            // btnEdit
            // 
            resources.ApplyResources(this.btnEdit, "btnEdit");
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // readerVisual1
            // 
            resources.ApplyResources(this.readerVisual1, "readerVisual1");
            this.tlpMain.SetColumnSpan(this.readerVisual1, 2);
            this.readerVisual1.Name = "readerVisual1";
            // 
            // pnlDataGrid
            // 
            resources.ApplyResources(this.pnlDataGrid, "pnlDataGrid");
            this.tlpMain.SetColumnSpan(this.pnlDataGrid, 2);
            this.pnlDataGrid.Controls.Add(this.dataGridView1);
            this.pnlDataGrid.Name = "pnlDataGrid";
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToResizeColumns = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.AutoGenerateColumns = false;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.readerNameDataGridViewTextBoxColumn,
            this.accessDataGridViewCheckBoxColumn,
            this.hasConditionDataGridViewCheckBoxColumn,
            this.hasUserFunctionDataGridViewCheckBoxColumn});
            this.dataGridView1.DataSource = this.accessRuleModelBindingSource;
            resources.ApplyResources(this.dataGridView1, "dataGridView1");
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.SelectionChanged += new System.EventHandler(this.dataGridView1_SelectionChanged);
            // 
            // readerNameDataGridViewTextBoxColumn
            // 
            this.readerNameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.readerNameDataGridViewTextBoxColumn.DataPropertyName = "ReaderName";
            resources.ApplyResources(this.readerNameDataGridViewTextBoxColumn, "readerNameDataGridViewTextBoxColumn");
            this.readerNameDataGridViewTextBoxColumn.Name = "readerNameDataGridViewTextBoxColumn";
            this.readerNameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // accessDataGridViewCheckBoxColumn
            // 
            this.accessDataGridViewCheckBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.accessDataGridViewCheckBoxColumn.DataPropertyName = "Access";
            resources.ApplyResources(this.accessDataGridViewCheckBoxColumn, "accessDataGridViewCheckBoxColumn");
            this.accessDataGridViewCheckBoxColumn.Name = "accessDataGridViewCheckBoxColumn";
            this.accessDataGridViewCheckBoxColumn.ReadOnly = true;
            // 
            // hasConditionDataGridViewCheckBoxColumn
            // 
            this.hasConditionDataGridViewCheckBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.hasConditionDataGridViewCheckBoxColumn.DataPropertyName = "HasCondition";
            resources.ApplyResources(this.hasConditionDataGridViewCheckBoxColumn, "hasConditionDataGridViewCheckBoxColumn");
            this.hasConditionDataGridViewCheckBoxColumn.Name = "hasConditionDataGridViewCheckBoxColumn";
            this.hasConditionDataGridViewCheckBoxColumn.ReadOnly = true;
            // 
            // hasUserFunctionDataGridViewCheckBoxColumn
            // 
            this.hasUserFunctionDataGridViewCheckBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.hasUserFunctionDataGridViewCheckBoxColumn.DataPropertyName = "HasUserFunction";
            resources.ApplyResources(this.hasUserFunctionDataGridViewCheckBoxColumn, "hasUserFunctionDataGridViewCheckBoxColumn");
            this.hasUserFunctionDataGridViewCheckBoxColumn.Name = "hasUserFunctionDataGridViewCheckBoxColumn";
            this.hasUserFunctionDataGridViewCheckBoxColumn.ReadOnly = true;
            // 
            // accessRuleModelBindingSource
            // 
            this.accessRuleModelBindingSource.DataSource = typeof(be.cyladex.nbtfile.users.AccessRuleModel);
            // 
            // AccessRuleListVisual
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tlpMain);
            this.Name = "AccessRuleListVisual";
            this.tlpMain.ResumeLayout(false);
            this.tlpMain.PerformLayout();
            this.pnlUserNameLabel.ResumeLayout(false);
            this.pnlUserNameLabel.PerformLayout();
            this.pnlUserHasAccessOn.ResumeLayout(false);
            this.pnlUserHasAccessOn.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.pnlDataGrid.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.accessRuleModelBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.TableLayoutPanel tlpMain;
        private System.Windows.Forms.Panel pnlUserNameLabel;
        private System.Windows.Forms.Label lblUserName;
        private System.Windows.Forms.TextBox txbUserName;
        private System.Windows.Forms.Panel pnlUserHasAccessOn;
        private System.Windows.Forms.Label lblUserHasAccessOn;
        private be.cyladex.nbtbase.usercontrols.TTLineSeparatedComboBox cmbReader;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox lblDefinedOnGroup;
        private System.Windows.Forms.Button btnEdit;
        private System.Windows.Forms.DataGridView dataGridView1;
        private ReaderVisual readerVisual1;
        private System.Windows.Forms.Panel pnlDataGrid;
        private System.Windows.Forms.DataGridViewTextBoxColumn readerNameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn accessDataGridViewCheckBoxColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn hasConditionDataGridViewCheckBoxColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn hasUserFunctionDataGridViewCheckBoxColumn;
        private System.Windows.Forms.BindingSource accessRuleModelBindingSource;
    }
}
