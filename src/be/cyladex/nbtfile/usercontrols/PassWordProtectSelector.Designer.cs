namespace be.cyladex.nbtfile.userControls
{
    partial class PassWordProtectSelector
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PassWordProtectSelector));
            this.grbBorder = new System.Windows.Forms.GroupBox();
            this.pnlBasic = new System.Windows.Forms.Panel();
            this.chbPassWordProtect = new System.Windows.Forms.CheckBox();
            this.pnlAdvanced = new System.Windows.Forms.TableLayoutPanel();
            this.panel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.lblGroup = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.cmbGroup = new System.Windows.Forms.ComboBox();
            this.grbBorder.SuspendLayout();
            this.pnlBasic.SuspendLayout();
            this.pnlAdvanced.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // grbBorder
            // 
            resources.ApplyResources(this.grbBorder, "grbBorder");
            this.grbBorder.Controls.Add(this.pnlBasic);
            this.grbBorder.Controls.Add(this.pnlAdvanced);
            this.grbBorder.Name = "grbBorder";
            this.grbBorder.TabStop = false;
            // 
            // pnlBasic
            // 
            resources.ApplyResources(this.pnlBasic, "pnlBasic");
            this.pnlBasic.BackColor = System.Drawing.SystemColors.Control;
            this.pnlBasic.Controls.Add(this.chbPassWordProtect);
            this.pnlBasic.Name = "pnlBasic";
            // 
            // chbPassWordProtect
            // 
            resources.ApplyResources(this.chbPassWordProtect, "chbPassWordProtect");
            this.chbPassWordProtect.Name = "chbPassWordProtect";
            this.chbPassWordProtect.UseVisualStyleBackColor = true;
            this.chbPassWordProtect.CheckedChanged += new System.EventHandler(this.chbPassWordProtect_CheckedChanged);
            // 
            // pnlAdvanced
            // 
            resources.ApplyResources(this.pnlAdvanced, "pnlAdvanced");
            this.pnlAdvanced.Controls.Add(this.panel2);
            this.pnlAdvanced.Controls.Add(this.cmbGroup);
            this.pnlAdvanced.Name = "pnlAdvanced";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.panel3);
            this.panel2.Controls.Add(this.lblGroup);
            this.panel2.Controls.Add(this.panel4);
            this.panel2.Name = "panel2";
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // lblGroup
            // 
            resources.ApplyResources(this.lblGroup, "lblGroup");
            this.lblGroup.Name = "lblGroup";
            // 
            // panel4
            // 
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // cmbGroup
            // 
            resources.ApplyResources(this.cmbGroup, "cmbGroup");
            this.cmbGroup.FormattingEnabled = true;
            this.cmbGroup.Name = "cmbGroup";
            // 
            // PassWordProtectSelector
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grbBorder);
            this.Name = "PassWordProtectSelector";
            this.grbBorder.ResumeLayout(false);
            this.grbBorder.PerformLayout();
            this.pnlBasic.ResumeLayout(false);
            this.pnlBasic.PerformLayout();
            this.pnlAdvanced.ResumeLayout(false);
            this.pnlAdvanced.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox grbBorder;
        private System.Windows.Forms.Panel pnlBasic;
        private System.Windows.Forms.CheckBox chbPassWordProtect;
        private System.Windows.Forms.TableLayoutPanel pnlAdvanced;
        private System.Windows.Forms.ComboBox cmbGroup;
        private System.Windows.Forms.Label lblGroup;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.FlowLayoutPanel panel2;
    }
}
