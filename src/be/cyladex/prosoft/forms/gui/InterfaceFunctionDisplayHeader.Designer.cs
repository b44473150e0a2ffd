namespace be.cyladex.prosoft.forms.gui
{
    partial class InterfaceFunctionDisplayHeader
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

        #region Component Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InterfaceFunctionDisplayHeader));
            this.cmbIcon0 = new System.Windows.Forms.ComboBox();
            this.btnEdit0 = new System.Windows.Forms.Button();
            this.btnNew0 = new System.Windows.Forms.Button();
            this.cmbRoom0 = new System.Windows.Forms.ComboBox();
            this.txbName0 = new System.Windows.Forms.TextBox();
            this.lblName = new System.Windows.Forms.Label();
            this.lblRoom = new System.Windows.Forms.Label();
            this.lblIcon = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // cmbIcon0
            // 
            this.cmbIcon0.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbIcon0.FormattingEnabled = true;
            resources.ApplyResources(this.cmbIcon0, "cmbIcon0");
            this.cmbIcon0.Name = "cmbIcon0";
            this.cmbIcon0.Tag = "0";
            this.cmbIcon0.SelectedValueChanged += new System.EventHandler(this.cmbIcon0_SelectedValueChanged);
            // 
            // btnEdit0
            // 
            resources.ApplyResources(this.btnEdit0, "btnEdit0");
            this.btnEdit0.Name = "btnEdit0";
            this.btnEdit0.TabStop = false;
            this.btnEdit0.Tag = "0";
            this.btnEdit0.Click += new System.EventHandler(this.btnEdit0_Click);
            // 
            // btnNew0
            // 
            resources.ApplyResources(this.btnNew0, "btnNew0");
            this.btnNew0.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.btnNew0.Name = "btnNew0";
            this.btnNew0.TabStop = false;
            this.btnNew0.Tag = "0";
            this.btnNew0.Click += new System.EventHandler(this.btnNew0_Click);
            // 
            // cmbRoom0
            // 
            this.cmbRoom0.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRoom0.FormattingEnabled = true;
            resources.ApplyResources(this.cmbRoom0, "cmbRoom0");
            this.cmbRoom0.Name = "cmbRoom0";
            this.cmbRoom0.Tag = "0";
            this.cmbRoom0.SelectedValueChanged += new System.EventHandler(this.cmbRoom0_SelectedValueChanged);
            this.cmbRoom0.Enter += new System.EventHandler(this.cmbRoom0_Enter);
            this.cmbRoom0.Leave += new System.EventHandler(this.cmbRoom0_Leave);
            this.cmbRoom0.MouseEnter += new System.EventHandler(this.cmbRoom0_MouseEnter);
            // 
            // txbName0
            // 
            resources.ApplyResources(this.txbName0, "txbName0");
            this.txbName0.Name = "txbName0";
            this.txbName0.Tag = "0";
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.Name = "lblName";
            // 
            // lblRoom
            // 
            resources.ApplyResources(this.lblRoom, "lblRoom");
            this.lblRoom.Name = "lblRoom";
            // 
            // lblIcon
            // 
            resources.ApplyResources(this.lblIcon, "lblIcon");
            this.lblIcon.Name = "lblIcon";
            // 
            // InterfaceFunctionDisplayHeader
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblIcon);
            this.Controls.Add(this.lblRoom);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.txbName0);
            this.Controls.Add(this.cmbIcon0);
            this.Controls.Add(this.btnEdit0);
            this.Controls.Add(this.btnNew0);
            this.Controls.Add(this.cmbRoom0);
            this.Name = "InterfaceFunctionDisplayHeader";
            this.Enter += new System.EventHandler(this.OutputLoadItem_Enter);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private System.Windows.Forms.ComboBox cmbIcon0;
        private System.Windows.Forms.Button btnEdit0;
        private System.Windows.Forms.Button btnNew0;
        private System.Windows.Forms.ComboBox cmbRoom0;
        private System.Windows.Forms.TextBox txbName0;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Label lblRoom;
        private System.Windows.Forms.Label lblIcon;
    }
}
