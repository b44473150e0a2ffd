namespace be.cyladex.prosoft.forms
{
    partial class FormDrawImage
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDrawImage));
            this.grbOffState = new System.Windows.Forms.GroupBox();
            this.pnlForOffState = new System.Windows.Forms.Panel();
            this.iplOffState = new be.cyladex.prosoft.oled.ImagePanel();
            this.cplOffState = new be.cyladex.prosoft.oled.ColorPanel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.grbOnState = new System.Windows.Forms.GroupBox();
            this.pnlForOnState = new System.Windows.Forms.Panel();
            this.iplOnState = new be.cyladex.prosoft.oled.ImagePanel();
            this.cplOnState = new be.cyladex.prosoft.oled.ColorPanel();
            this.txbName = new System.Windows.Forms.TextBox();
            this.lblIconName = new System.Windows.Forms.Label();
            this.rdbAutoOffState = new System.Windows.Forms.RadioButton();
            this.rdbCustomOffState = new System.Windows.Forms.RadioButton();
            this.grbProperties = new System.Windows.Forms.GroupBox();
            this.grbPreview = new System.Windows.Forms.GroupBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.pbxOff = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pbxOn = new System.Windows.Forms.PictureBox();
            this.lblOff = new System.Windows.Forms.Label();
            this.lblOn = new System.Windows.Forms.Label();
            this.grbOffState.SuspendLayout();
            this.pnlForOffState.SuspendLayout();
            this.grbOnState.SuspendLayout();
            this.pnlForOnState.SuspendLayout();
            this.grbProperties.SuspendLayout();
            this.grbPreview.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbxOff)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbxOn)).BeginInit();
            this.SuspendLayout();
            // 
            // grbOffState
            // 
            this.grbOffState.AccessibleDescription = null;
            this.grbOffState.AccessibleName = null;
            resources.ApplyResources(this.grbOffState, "grbOffState");
            this.grbOffState.BackgroundImage = null;
            this.grbOffState.Controls.Add(this.pnlForOffState);
            this.grbOffState.Controls.Add(this.cplOffState);
            this.grbOffState.Font = null;
            this.grbOffState.Name = "grbOffState";
            this.grbOffState.TabStop = false;
            // 
            // pnlForOffState
            // 
            this.pnlForOffState.AccessibleDescription = null;
            this.pnlForOffState.AccessibleName = null;
            resources.ApplyResources(this.pnlForOffState, "pnlForOffState");
            this.pnlForOffState.BackgroundImage = null;
            this.pnlForOffState.Controls.Add(this.iplOffState);
            this.pnlForOffState.Font = null;
            this.pnlForOffState.Name = "pnlForOffState";
            // 
            // iplOffState
            // 
            this.iplOffState.AccessibleDescription = null;
            this.iplOffState.AccessibleName = null;
            resources.ApplyResources(this.iplOffState, "iplOffState");
            this.iplOffState.BackgroundImage = null;
            this.iplOffState.Font = null;
            this.iplOffState.Name = "iplOffState";
            // 
            // cplOffState
            // 
            this.cplOffState.AccessibleDescription = null;
            this.cplOffState.AccessibleName = null;
            resources.ApplyResources(this.cplOffState, "cplOffState");
            this.cplOffState.BackgroundImage = null;
            this.cplOffState.Font = null;
            this.cplOffState.MinimumSize = new System.Drawing.Size(47, 0);
            this.cplOffState.Name = "cplOffState";
            this.cplOffState.mColorChanged += new be.cyladex.prosoft.oled.SelectedColorChanged(this.cplOffState_mColorChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.AccessibleDescription = null;
            this.btnCancel.AccessibleName = null;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.BackgroundImage = null;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Font = null;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.AccessibleDescription = null;
            this.btnOK.AccessibleName = null;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.BackgroundImage = null;
            this.btnOK.Font = null;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // grbOnState
            // 
            this.grbOnState.AccessibleDescription = null;
            this.grbOnState.AccessibleName = null;
            resources.ApplyResources(this.grbOnState, "grbOnState");
            this.grbOnState.BackgroundImage = null;
            this.grbOnState.Controls.Add(this.pnlForOnState);
            this.grbOnState.Controls.Add(this.cplOnState);
            this.grbOnState.Font = null;
            this.grbOnState.Name = "grbOnState";
            this.grbOnState.TabStop = false;
            // 
            // pnlForOnState
            // 
            this.pnlForOnState.AccessibleDescription = null;
            this.pnlForOnState.AccessibleName = null;
            resources.ApplyResources(this.pnlForOnState, "pnlForOnState");
            this.pnlForOnState.BackgroundImage = null;
            this.pnlForOnState.Controls.Add(this.iplOnState);
            this.pnlForOnState.Font = null;
            this.pnlForOnState.Name = "pnlForOnState";
            // 
            // iplOnState
            // 
            this.iplOnState.AccessibleDescription = null;
            this.iplOnState.AccessibleName = null;
            resources.ApplyResources(this.iplOnState, "iplOnState");
            this.iplOnState.BackgroundImage = null;
            this.iplOnState.Font = null;
            this.iplOnState.Name = "iplOnState";
            // 
            // cplOnState
            // 
            this.cplOnState.AccessibleDescription = null;
            this.cplOnState.AccessibleName = null;
            resources.ApplyResources(this.cplOnState, "cplOnState");
            this.cplOnState.BackgroundImage = null;
            this.cplOnState.Font = null;
            this.cplOnState.MinimumSize = new System.Drawing.Size(47, 0);
            this.cplOnState.Name = "cplOnState";
            this.cplOnState.mColorChanged += new be.cyladex.prosoft.oled.SelectedColorChanged(this.cplOnState_mColorChanged);
            // 
            // txbName
            // 
            this.txbName.AccessibleDescription = null;
            this.txbName.AccessibleName = null;
            resources.ApplyResources(this.txbName, "txbName");
            this.txbName.BackgroundImage = null;
            this.txbName.Font = null;
            this.txbName.Name = "txbName";
            // 
            // lblIconName
            // 
            this.lblIconName.AccessibleDescription = null;
            this.lblIconName.AccessibleName = null;
            resources.ApplyResources(this.lblIconName, "lblIconName");
            this.lblIconName.Font = null;
            this.lblIconName.Name = "lblIconName";
            // 
            // rdbAutoOffState
            // 
            this.rdbAutoOffState.AccessibleDescription = null;
            this.rdbAutoOffState.AccessibleName = null;
            resources.ApplyResources(this.rdbAutoOffState, "rdbAutoOffState");
            this.rdbAutoOffState.BackgroundImage = null;
            this.rdbAutoOffState.Font = null;
            this.rdbAutoOffState.Name = "rdbAutoOffState";
            this.rdbAutoOffState.TabStop = true;
            this.rdbAutoOffState.UseVisualStyleBackColor = true;
            this.rdbAutoOffState.CheckedChanged += new System.EventHandler(this.rdbAutoOffState_CheckedChanged);
            // 
            // rdbCustomOffState
            // 
            this.rdbCustomOffState.AccessibleDescription = null;
            this.rdbCustomOffState.AccessibleName = null;
            resources.ApplyResources(this.rdbCustomOffState, "rdbCustomOffState");
            this.rdbCustomOffState.BackgroundImage = null;
            this.rdbCustomOffState.Font = null;
            this.rdbCustomOffState.Name = "rdbCustomOffState";
            this.rdbCustomOffState.TabStop = true;
            this.rdbCustomOffState.UseVisualStyleBackColor = true;
            // 
            // grbProperties
            // 
            this.grbProperties.AccessibleDescription = null;
            this.grbProperties.AccessibleName = null;
            resources.ApplyResources(this.grbProperties, "grbProperties");
            this.grbProperties.BackgroundImage = null;
            this.grbProperties.Controls.Add(this.lblIconName);
            this.grbProperties.Controls.Add(this.rdbCustomOffState);
            this.grbProperties.Controls.Add(this.txbName);
            this.grbProperties.Controls.Add(this.rdbAutoOffState);
            this.grbProperties.Font = null;
            this.grbProperties.Name = "grbProperties";
            this.grbProperties.TabStop = false;
            // 
            // grbPreview
            // 
            this.grbPreview.AccessibleDescription = null;
            this.grbPreview.AccessibleName = null;
            resources.ApplyResources(this.grbPreview, "grbPreview");
            this.grbPreview.BackgroundImage = null;
            this.grbPreview.Controls.Add(this.panel2);
            this.grbPreview.Controls.Add(this.panel1);
            this.grbPreview.Controls.Add(this.lblOff);
            this.grbPreview.Controls.Add(this.lblOn);
            this.grbPreview.Font = null;
            this.grbPreview.Name = "grbPreview";
            this.grbPreview.TabStop = false;
            // 
            // panel2
            // 
            this.panel2.AccessibleDescription = null;
            this.panel2.AccessibleName = null;
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackColor = System.Drawing.Color.Black;
            this.panel2.BackgroundImage = null;
            this.panel2.Controls.Add(this.pbxOff);
            this.panel2.Font = null;
            this.panel2.Name = "panel2";
            // 
            // pbxOff
            // 
            this.pbxOff.AccessibleDescription = null;
            this.pbxOff.AccessibleName = null;
            resources.ApplyResources(this.pbxOff, "pbxOff");
            this.pbxOff.BackgroundImage = null;
            this.pbxOff.Font = null;
            this.pbxOff.ImageLocation = null;
            this.pbxOff.Name = "pbxOff";
            this.pbxOff.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.AccessibleDescription = null;
            this.panel1.AccessibleName = null;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.Color.Black;
            this.panel1.BackgroundImage = null;
            this.panel1.Controls.Add(this.pbxOn);
            this.panel1.Font = null;
            this.panel1.Name = "panel1";
            // 
            // pbxOn
            // 
            this.pbxOn.AccessibleDescription = null;
            this.pbxOn.AccessibleName = null;
            resources.ApplyResources(this.pbxOn, "pbxOn");
            this.pbxOn.BackgroundImage = null;
            this.pbxOn.Font = null;
            this.pbxOn.ImageLocation = null;
            this.pbxOn.Name = "pbxOn";
            this.pbxOn.TabStop = false;
            // 
            // lblOff
            // 
            this.lblOff.AccessibleDescription = null;
            this.lblOff.AccessibleName = null;
            resources.ApplyResources(this.lblOff, "lblOff");
            this.lblOff.Font = null;
            this.lblOff.Name = "lblOff";
            // 
            // lblOn
            // 
            this.lblOn.AccessibleDescription = null;
            this.lblOn.AccessibleName = null;
            resources.ApplyResources(this.lblOn, "lblOn");
            this.lblOn.Font = null;
            this.lblOn.Name = "lblOn";
            // 
            // FormDrawImage
            // 
            this.AcceptButton = this.btnOK;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackgroundImage = null;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.grbPreview);
            this.Controls.Add(this.grbProperties);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.grbOffState);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.grbOnState);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormDrawImage";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.grbOffState.ResumeLayout(false);
            this.grbOffState.PerformLayout();
            this.pnlForOffState.ResumeLayout(false);
            this.grbOnState.ResumeLayout(false);
            this.grbOnState.PerformLayout();
            this.pnlForOnState.ResumeLayout(false);
            this.grbProperties.ResumeLayout(false);
            this.grbProperties.PerformLayout();
            this.grbPreview.ResumeLayout(false);
            this.grbPreview.PerformLayout();
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbxOff)).EndInit();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbxOn)).EndInit();
            this.ResumeLayout(false);
        }

        private be.cyladex.prosoft.oled.ColorPanel cplOnState;
        private be.cyladex.prosoft.oled.ImagePanel iplOnState;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.GroupBox grbOffState;
        private be.cyladex.prosoft.oled.ImagePanel iplOffState;
        private System.Windows.Forms.GroupBox grbOnState;
        private System.Windows.Forms.TextBox txbName;
        private System.Windows.Forms.Label lblIconName;
        private System.Windows.Forms.Panel pnlForOnState;
        private System.Windows.Forms.Panel pnlForOffState;
        private be.cyladex.prosoft.oled.ColorPanel cplOffState;
        private System.Windows.Forms.RadioButton rdbAutoOffState;
        private System.Windows.Forms.RadioButton rdbCustomOffState;
        private System.Windows.Forms.GroupBox grbProperties;
        private System.Windows.Forms.GroupBox grbPreview;
        private System.Windows.Forms.PictureBox pbxOn;
        private System.Windows.Forms.Label lblOff;
        private System.Windows.Forms.Label lblOn;
        private System.Windows.Forms.PictureBox pbxOff;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel1;
    }
}
