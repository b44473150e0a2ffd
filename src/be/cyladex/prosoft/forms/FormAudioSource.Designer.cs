namespace be.cyladex.prosoft.forms
{
    partial class FormAudioSource
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAudioSource));
            this.grbPresets = new System.Windows.Forms.GroupBox();
            this.txbPreset8 = new System.Windows.Forms.TextBox();
            this.lblPreset0 = new System.Windows.Forms.Label();
            this.lblPreset9 = new System.Windows.Forms.Label();
            this.lblPreset8 = new System.Windows.Forms.Label();
            this.txbPreset9 = new System.Windows.Forms.TextBox();
            this.txbPreset0 = new System.Windows.Forms.TextBox();
            this.txbPreset7 = new System.Windows.Forms.TextBox();
            this.lblPreset7 = new System.Windows.Forms.Label();
            this.txbPreset6 = new System.Windows.Forms.TextBox();
            this.lblPreset6 = new System.Windows.Forms.Label();
            this.txbPreset5 = new System.Windows.Forms.TextBox();
            this.lblPreset5 = new System.Windows.Forms.Label();
            this.txbPreset3 = new System.Windows.Forms.TextBox();
            this.lblPreset3 = new System.Windows.Forms.Label();
            this.txbPreset4 = new System.Windows.Forms.TextBox();
            this.lblPreset4 = new System.Windows.Forms.Label();
            this.txbPreset2 = new System.Windows.Forms.TextBox();
            this.lblPreset2 = new System.Windows.Forms.Label();
            this.txbPreset1 = new System.Windows.Forms.TextBox();
            this.lblPreset1 = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.grbPresets.SuspendLayout();
            this.SuspendLayout();
            // 
            // grbPresets
            // 
            resources.ApplyResources(this.grbPresets, "grbPresets");
            this.grbPresets.Controls.Add(this.txbPreset8);
            this.grbPresets.Controls.Add(this.lblPreset0);
            this.grbPresets.Controls.Add(this.lblPreset9);
            this.grbPresets.Controls.Add(this.lblPreset8);
            this.grbPresets.Controls.Add(this.txbPreset9);
            this.grbPresets.Controls.Add(this.txbPreset0);
            this.grbPresets.Controls.Add(this.txbPreset7);
            this.grbPresets.Controls.Add(this.lblPreset7);
            this.grbPresets.Controls.Add(this.txbPreset6);
            this.grbPresets.Controls.Add(this.lblPreset6);
            this.grbPresets.Controls.Add(this.txbPreset5);
            this.grbPresets.Controls.Add(this.lblPreset5);
            this.grbPresets.Controls.Add(this.txbPreset3);
            this.grbPresets.Controls.Add(this.lblPreset3);
            this.grbPresets.Controls.Add(this.txbPreset4);
            this.grbPresets.Controls.Add(this.lblPreset4);
            this.grbPresets.Controls.Add(this.txbPreset2);
            this.grbPresets.Controls.Add(this.lblPreset2);
            this.grbPresets.Controls.Add(this.txbPreset1);
            this.grbPresets.Controls.Add(this.lblPreset1);
            this.grbPresets.Name = "grbPresets";
            this.grbPresets.TabStop = false;
            // 
            // txbPreset8
            // 
            resources.ApplyResources(this.txbPreset8, "txbPreset8");
            this.txbPreset8.Name = "txbPreset8";
            this.txbPreset8.Tag = "8";
            // 
            // lblPreset0
            // 
            resources.ApplyResources(this.lblPreset0, "lblPreset0");
            this.lblPreset0.Name = "lblPreset0";
            // 
            // lblPreset9
            // 
            resources.ApplyResources(this.lblPreset9, "lblPreset9");
            this.lblPreset9.Name = "lblPreset9";
            // 
            // lblPreset8
            // 
            resources.ApplyResources(this.lblPreset8, "lblPreset8");
            this.lblPreset8.Name = "lblPreset8";
            // 
            // txbPreset9
            // 
            resources.ApplyResources(this.txbPreset9, "txbPreset9");
            this.txbPreset9.Name = "txbPreset9";
            this.txbPreset9.Tag = "9";
            // 
            // txbPreset0
            // 
            resources.ApplyResources(this.txbPreset0, "txbPreset0");
            this.txbPreset0.Name = "txbPreset0";
            this.txbPreset0.Tag = "0";
            // 
            // txbPreset7
            // 
            resources.ApplyResources(this.txbPreset7, "txbPreset7");
            this.txbPreset7.Name = "txbPreset7";
            this.txbPreset7.Tag = "7";
            // 
            // lblPreset7
            // 
            resources.ApplyResources(this.lblPreset7, "lblPreset7");
            this.lblPreset7.Name = "lblPreset7";
            // 
            // txbPreset6
            // 
            resources.ApplyResources(this.txbPreset6, "txbPreset6");
            this.txbPreset6.Name = "txbPreset6";
            this.txbPreset6.Tag = "6";
            // 
            // lblPreset6
            // 
            resources.ApplyResources(this.lblPreset6, "lblPreset6");
            this.lblPreset6.Name = "lblPreset6";
            // 
            // txbPreset5
            // 
            resources.ApplyResources(this.txbPreset5, "txbPreset5");
            this.txbPreset5.Name = "txbPreset5";
            this.txbPreset5.Tag = "5";
            // 
            // lblPreset5
            // 
            resources.ApplyResources(this.lblPreset5, "lblPreset5");
            this.lblPreset5.Name = "lblPreset5";
            // 
            // txbPreset3
            // 
            resources.ApplyResources(this.txbPreset3, "txbPreset3");
            this.txbPreset3.Name = "txbPreset3";
            this.txbPreset3.Tag = "3";
            // 
            // lblPreset3
            // 
            resources.ApplyResources(this.lblPreset3, "lblPreset3");
            this.lblPreset3.Name = "lblPreset3";
            // 
            // txbPreset4
            // 
            resources.ApplyResources(this.txbPreset4, "txbPreset4");
            this.txbPreset4.Name = "txbPreset4";
            this.txbPreset4.Tag = "4";
            // 
            // lblPreset4
            // 
            resources.ApplyResources(this.lblPreset4, "lblPreset4");
            this.lblPreset4.Name = "lblPreset4";
            // 
            // txbPreset2
            // 
            resources.ApplyResources(this.txbPreset2, "txbPreset2");
            this.txbPreset2.Name = "txbPreset2";
            this.txbPreset2.Tag = "2";
            // 
            // lblPreset2
            // 
            resources.ApplyResources(this.lblPreset2, "lblPreset2");
            this.lblPreset2.Name = "lblPreset2";
            // 
            // txbPreset1
            // 
            resources.ApplyResources(this.txbPreset1, "txbPreset1");
            this.txbPreset1.Name = "txbPreset1";
            this.txbPreset1.Tag = "1";
            // 
            // lblPreset1
            // 
            resources.ApplyResources(this.lblPreset1, "lblPreset1");
            this.lblPreset1.Name = "lblPreset1";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // FormAudioSource
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.grbPresets);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAudioSource";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.grbPresets.ResumeLayout(false);
            this.grbPresets.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox grbPresets;
        private System.Windows.Forms.TextBox txbPreset1;
        private System.Windows.Forms.Label lblPreset1;
        private System.Windows.Forms.TextBox txbPreset8;
        private System.Windows.Forms.Label lblPreset8;
        private System.Windows.Forms.TextBox txbPreset7;
        private System.Windows.Forms.Label lblPreset7;
        private System.Windows.Forms.TextBox txbPreset6;
        private System.Windows.Forms.Label lblPreset6;
        private System.Windows.Forms.TextBox txbPreset5;
        private System.Windows.Forms.Label lblPreset5;
        private System.Windows.Forms.TextBox txbPreset3;
        private System.Windows.Forms.Label lblPreset3;
        private System.Windows.Forms.TextBox txbPreset4;
        private System.Windows.Forms.Label lblPreset4;
        private System.Windows.Forms.TextBox txbPreset2;
        private System.Windows.Forms.Label lblPreset2;
        private System.Windows.Forms.TextBox txbPreset0;
        private System.Windows.Forms.Label lblPreset0;
        private System.Windows.Forms.TextBox txbPreset9;
        private System.Windows.Forms.Label lblPreset9;
        private System.Windows.Forms.Button btnOK;
    }
}
