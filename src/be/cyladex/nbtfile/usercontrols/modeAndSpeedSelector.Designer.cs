namespace be.cyladex.nbtfile.userControls
{
    partial class ModeAndSpeedSelector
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModeAndSpeedSelector));
            this.chbModes = new System.Windows.Forms.CheckedListBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.chbAutoSpeed = new System.Windows.Forms.CheckBox();
            this.lblSpeedMode = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.cmbSpeedCount = new be.cyladex.nbtbase.usercontrols.TTComboBox();
            this.panel4 = new System.Windows.Forms.Panel();
            this.chbSwing = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // chbModes
            // 
            this.chbModes.CheckOnClick = true;
            resources.ApplyResources(this.chbModes, "chbModes");
            this.chbModes.FormattingEnabled = true;
            this.chbModes.Name = "chbModes";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.chbModes, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel3, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel4, 0, 2);
            this.tableLayoutPanel1.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.chbAutoSpeed);
            this.panel2.Controls.Add(this.lblSpeedMode);
            this.panel2.Name = "panel2";
            // 
            // chbAutoSpeed
            // 
            resources.ApplyResources(this.chbAutoSpeed, "chbAutoSpeed");
            this.chbAutoSpeed.Name = "chbAutoSpeed";
            this.chbAutoSpeed.UseVisualStyleBackColor = true;
            // 
            // lblSpeedMode
            // 
            resources.ApplyResources(this.lblSpeedMode, "lblSpeedMode");
            this.lblSpeedMode.Name = "lblSpeedMode";
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Controls.Add(this.cmbSpeedCount);
            this.panel3.Name = "panel3";
            // 
            // cmbSpeedCount
            // 
            this.cmbSpeedCount.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSpeedCount.FormattingEnabled = true;
            resources.ApplyResources(this.cmbSpeedCount, "cmbSpeedCount");
            this.cmbSpeedCount.Name = "cmbSpeedCount";
            this.cmbSpeedCount.SelectedItem = null;
            this.cmbSpeedCount.SelectedKey = -1;
            this.cmbSpeedCount.SelectedIndexChanged += new System.EventHandler(this.cmbSpeedCount_SelectedIndexChanged);
            // 
            // panel4
            // 
            resources.ApplyResources(this.panel4, "panel4");
            this.tableLayoutPanel1.SetColumnSpan(this.panel4, 2);
            this.panel4.Controls.Add(this.chbSwing);
            this.panel4.Name = "panel4";
            // 
            // chbSwing
            // 
            resources.ApplyResources(this.chbSwing, "chbSwing");
            this.chbSwing.Name = "chbSwing";
            this.chbSwing.UseVisualStyleBackColor = true;
            // 
            // ModeAndSpeedSelector
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ModeAndSpeedSelector";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckedListBox chbModes;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private be.cyladex.nbtbase.usercontrols.TTComboBox cmbSpeedCount;
        private System.Windows.Forms.Label lblSpeedMode;
        private System.Windows.Forms.CheckBox chbAutoSpeed;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.CheckBox chbSwing;
    }
}
