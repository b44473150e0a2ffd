namespace be.cyladex.prosoft.usercontrols
{
    partial class InterfaceUpgradePart
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InterfaceUpgradePart));
            this.lblPartNumber = new System.Windows.Forms.Label();
            this.pgbProgress = new System.Windows.Forms.ProgressBar();
            this.chbInclude = new System.Windows.Forms.CheckBox();
            this.tlpLayoutRoot = new System.Windows.Forms.TableLayoutPanel();
            this.pnlProgress = new System.Windows.Forms.Panel();
            this.tlpInclude = new System.Windows.Forms.TableLayoutPanel();
            this.tlpName = new System.Windows.Forms.TableLayoutPanel();
            this.lblPackets = new System.Windows.Forms.Label();
            this.tlpLayoutRoot.SuspendLayout();
            this.pnlProgress.SuspendLayout();
            this.tlpInclude.SuspendLayout();
            this.tlpName.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblPartNumber
            // 
            resources.ApplyResources(this.lblPartNumber, "lblPartNumber");
            this.lblPartNumber.Name = "lblPartNumber";
            // 
            // pgbProgress
            // 
            resources.ApplyResources(this.pgbProgress, "pgbProgress");
            this.pgbProgress.Name = "pgbProgress";
            this.pgbProgress.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            // 
            // chbInclude
            // 
            resources.ApplyResources(this.chbInclude, "chbInclude");
            this.chbInclude.Name = "chbInclude";
            this.chbInclude.UseVisualStyleBackColor = true;
            // 
            // tlpLayoutRoot
            // 
            resources.ApplyResources(this.tlpLayoutRoot, "tlpLayoutRoot");
            this.tlpLayoutRoot.Controls.Add(this.pnlProgress, 1, 0);
            this.tlpLayoutRoot.Controls.Add(this.tlpName, 0, 0);
            this.tlpLayoutRoot.Name = "tlpLayoutRoot";
            // 
            // pnlProgress
            // 
            resources.ApplyResources(this.pnlProgress, "pnlProgress");
            this.pnlProgress.Controls.Add(this.tlpInclude);
            this.pnlProgress.Controls.Add(this.pgbProgress);
            this.pnlProgress.Name = "pnlProgress";
            // 
            // tlpInclude
            // 
            resources.ApplyResources(this.tlpInclude, "tlpInclude");
            this.tlpInclude.Controls.Add(this.chbInclude, 1, 0);
            this.tlpInclude.Name = "tlpInclude";
            // 
            // tlpName
            // 
            resources.ApplyResources(this.tlpName, "tlpName");
            this.tlpName.Controls.Add(this.lblPackets, 2, 0);
            this.tlpName.Controls.Add(this.lblPartNumber, 0, 0);
            this.tlpName.Name = "tlpName";
            // 
            // lblPackets
            // 
            resources.ApplyResources(this.lblPackets, "lblPackets");
            this.lblPackets.Name = "lblPackets";
            // 
            // InterfaceUpgradePart
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tlpLayoutRoot);
            this.Name = "InterfaceUpgradePart";
            this.tlpLayoutRoot.ResumeLayout(false);
            this.tlpLayoutRoot.PerformLayout();
            this.pnlProgress.ResumeLayout(false);
            this.pnlProgress.PerformLayout();
            this.tlpInclude.ResumeLayout(false);
            this.tlpInclude.PerformLayout();
            this.tlpName.ResumeLayout(false);
            this.tlpName.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private System.Windows.Forms.Label lblPartNumber;
        private System.Windows.Forms.ProgressBar pgbProgress;
        private System.Windows.Forms.CheckBox chbInclude;
        private System.Windows.Forms.TableLayoutPanel tlpLayoutRoot;
        private System.Windows.Forms.Panel pnlProgress;
        private System.Windows.Forms.TableLayoutPanel tlpName;
        private System.Windows.Forms.TableLayoutPanel tlpInclude;
        private System.Windows.Forms.Label lblPackets;
    }
}
