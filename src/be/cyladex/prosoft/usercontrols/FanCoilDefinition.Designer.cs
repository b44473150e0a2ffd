namespace be.cyladex.prosoft.usercontrols
{
    partial class FanCoilDefinition
    {
        /// <summary> 
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FanCoilDefinition));
            this.lblName = new System.Windows.Forms.Label();
            this.txbName = new System.Windows.Forms.TextBox();
            this.lblType = new System.Windows.Forms.Label();
            this.lblSpeeds = new System.Windows.Forms.Label();
            this.lblOnDelay = new System.Windows.Forms.Label();
            this.lblOffDelay = new System.Windows.Forms.Label();
            this.dtpOnDelay = new System.Windows.Forms.DateTimePicker();
            this.dtpOffDelay = new System.Windows.Forms.DateTimePicker();
            this.chbEnableValveProtection = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.cmbSpeeds = new be.cyladex.nbtbase.usercontrols.TTComboBox();
            this.cmbType = new be.cyladex.nbtbase.usercontrols.TTComboBox();
            this.lblModes = new System.Windows.Forms.Label();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.modeEnabledDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.nameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.modeModelBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.chkFanHeatingAlwaysOn = new System.Windows.Forms.CheckBox();
            this.chkFanCoolingAlwaysOn = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.modeModelBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.Name = "lblName";
            // 
            // txbName
            // 
            resources.ApplyResources(this.txbName, "txbName");
            this.txbName.Name = "txbName";
            this.toolTip1.SetToolTip(this.txbName, resources.GetString("txbName.ToolTip"));
            // 
            // lblType
            // 
            resources.ApplyResources(this.lblType, "lblType");
            this.lblType.Name = "lblType";
            // 
            // lblSpeeds
            // 
            resources.ApplyResources(this.lblSpeeds, "lblSpeeds");
            this.lblSpeeds.Name = "lblSpeeds";
            // 
            // lblOnDelay
            // 
            resources.ApplyResources(this.lblOnDelay, "lblOnDelay");
            this.lblOnDelay.Name = "lblOnDelay";
            // 
            // lblOffDelay
            // 
            resources.ApplyResources(this.lblOffDelay, "lblOffDelay");
            this.lblOffDelay.Name = "lblOffDelay";
            // 
            // dtpOnDelay
            // 
            resources.ApplyResources(this.dtpOnDelay, "dtpOnDelay");
            this.dtpOnDelay.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpOnDelay.MaxDate = new System.DateTime(2000, 1, 1, 1, 0, 0, 0);
            this.dtpOnDelay.MinDate = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
            this.dtpOnDelay.Name = "dtpOnDelay";
            this.dtpOnDelay.ShowUpDown = true;
            this.toolTip1.SetToolTip(this.dtpOnDelay, resources.GetString("dtpOnDelay.ToolTip"));
            this.dtpOnDelay.Value = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
            // 
            // dtpOffDelay
            // 
            resources.ApplyResources(this.dtpOffDelay, "dtpOffDelay");
            this.dtpOffDelay.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpOffDelay.MaxDate = new System.DateTime(2000, 1, 1, 1, 0, 0, 0);
            this.dtpOffDelay.MinDate = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
            this.dtpOffDelay.Name = "dtpOffDelay";
            this.dtpOffDelay.ShowUpDown = true;
            this.toolTip1.SetToolTip(this.dtpOffDelay, resources.GetString("dtpOffDelay.ToolTip"));
            this.dtpOffDelay.Value = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
            // 
            // chbEnableValveProtection
            // 
            resources.ApplyResources(this.chbEnableValveProtection, "chbEnableValveProtection");
            this.chbEnableValveProtection.Name = "chbEnableValveProtection";
            this.toolTip1.SetToolTip(this.chbEnableValveProtection, resources.GetString("chbEnableValveProtection.ToolTip"));
            this.chbEnableValveProtection.UseVisualStyleBackColor = true;
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 15000;
            this.toolTip1.InitialDelay = 500;
            this.toolTip1.ReshowDelay = 100;
            // 
            // cmbSpeeds
            // 
            this.cmbSpeeds.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSpeeds.FormattingEnabled = true;
            resources.ApplyResources(this.cmbSpeeds, "cmbSpeeds");
            this.cmbSpeeds.Name = "cmbSpeeds";
            this.cmbSpeeds.SelectedItem = null;
            this.cmbSpeeds.SelectedKey = -1;
            this.toolTip1.SetToolTip(this.cmbSpeeds, resources.GetString("cmbSpeeds.ToolTip"));
            // 
            // cmbType
            // 
            this.cmbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbType.FormattingEnabled = true;
            resources.ApplyResources(this.cmbType, "cmbType");
            this.cmbType.Name = "cmbType";
            this.cmbType.SelectedItem = null;
            this.cmbType.SelectedKey = -1;
            this.toolTip1.SetToolTip(this.cmbType, resources.GetString("cmbType.ToolTip"));
            // 
            // lblModes
            // 
            resources.ApplyResources(this.lblModes, "lblModes");
            this.lblModes.Name = "lblModes";
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToResizeColumns = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.AutoGenerateColumns = false;
            this.dataGridView1.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridView1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dataGridView1.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.ColumnHeadersVisible = false;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.modeEnabledDataGridViewCheckBoxColumn,
            this.nameDataGridViewTextBoxColumn});
            this.dataGridView1.DataSource = this.modeModelBindingSource;
            resources.ApplyResources(this.dataGridView1, "dataGridView1");
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.RowTemplate.Height = 18; // Mono draws no cell text in a row lower than 18 px at this font
            this.dataGridView1.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // modeEnabledDataGridViewCheckBoxColumn
            // 
            this.modeEnabledDataGridViewCheckBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.modeEnabledDataGridViewCheckBoxColumn.DataPropertyName = "ModeEnabled";
            resources.ApplyResources(this.modeEnabledDataGridViewCheckBoxColumn, "modeEnabledDataGridViewCheckBoxColumn");
            this.modeEnabledDataGridViewCheckBoxColumn.Name = "modeEnabledDataGridViewCheckBoxColumn";
            // 
            // nameDataGridViewTextBoxColumn
            // 
            this.nameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
            resources.ApplyResources(this.nameDataGridViewTextBoxColumn, "nameDataGridViewTextBoxColumn");
            this.nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
            this.nameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // modeModelBindingSource
            // 
            this.modeModelBindingSource.DataSource = typeof(be.cyladex.nbtfile.doip.viewModels.ModeModel);
            // 
            // chkFanHeatingAlwaysOn
            // 
            resources.ApplyResources(this.chkFanHeatingAlwaysOn, "chkFanHeatingAlwaysOn");
            this.chkFanHeatingAlwaysOn.Name = "chkFanHeatingAlwaysOn";
            this.chkFanHeatingAlwaysOn.UseVisualStyleBackColor = true;
            // 
            // chkFanCoolingAlwaysOn
            // 
            resources.ApplyResources(this.chkFanCoolingAlwaysOn, "chkFanCoolingAlwaysOn");
            this.chkFanCoolingAlwaysOn.Name = "chkFanCoolingAlwaysOn";
            this.chkFanCoolingAlwaysOn.UseVisualStyleBackColor = true;
            // 
            // FanCoilDefinition
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkFanCoolingAlwaysOn);
            this.Controls.Add(this.chkFanHeatingAlwaysOn);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.lblModes);
            this.Controls.Add(this.chbEnableValveProtection);
            this.Controls.Add(this.dtpOffDelay);
            this.Controls.Add(this.dtpOnDelay);
            this.Controls.Add(this.lblOffDelay);
            this.Controls.Add(this.lblOnDelay);
            this.Controls.Add(this.cmbSpeeds);
            this.Controls.Add(this.lblSpeeds);
            this.Controls.Add(this.lblType);
            this.Controls.Add(this.cmbType);
            this.Controls.Add(this.txbName);
            this.Controls.Add(this.lblName);
            this.Name = "FanCoilDefinition";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.modeModelBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.TextBox txbName;
        private be.cyladex.nbtbase.usercontrols.TTComboBox cmbType;
        private System.Windows.Forms.Label lblType;
        private System.Windows.Forms.Label lblSpeeds;
        private be.cyladex.nbtbase.usercontrols.TTComboBox cmbSpeeds;
        private System.Windows.Forms.Label lblOnDelay;
        private System.Windows.Forms.Label lblOffDelay;
        private System.Windows.Forms.DateTimePicker dtpOnDelay;
        private System.Windows.Forms.DateTimePicker dtpOffDelay;
        private System.Windows.Forms.CheckBox chbEnableValveProtection;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label lblModes;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.DataGridViewCheckBoxColumn modeEnabledDataGridViewCheckBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
        private System.Windows.Forms.BindingSource modeModelBindingSource;
        private System.Windows.Forms.CheckBox chkFanHeatingAlwaysOn;
        private System.Windows.Forms.CheckBox chkFanCoolingAlwaysOn;
    }
}
