namespace be.cyladex.prosoft.avsoft
{
    partial class FormDuplicateSerialType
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDuplicateSerialType));
            this.label1 = new System.Windows.Forms.Label();
            this.grbLibrary = new System.Windows.Forms.GroupBox();
            this.txbLibrary = new System.Windows.Forms.TextBox();
            this.chbKeepCopy = new System.Windows.Forms.CheckBox();
            this.rdbKeepFile = new System.Windows.Forms.RadioButton();
            this.rdbKeepLibrary = new System.Windows.Forms.RadioButton();
            this.grbFile = new System.Windows.Forms.GroupBox();
            this.txbFile = new System.Windows.Forms.TextBox();
            this.okCancelPanel1 = new be.cyladex.nbtbase.usercontrols.OKCancelPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.grbLibrary.SuspendLayout();
            this.grbFile.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // grbLibrary
            // 
            resources.ApplyResources(this.grbLibrary, "grbLibrary");
            this.grbLibrary.Controls.Add(this.txbLibrary);
            this.grbLibrary.Name = "grbLibrary";
            this.grbLibrary.TabStop = false;
            // 
            // txbLibrary
            // 
            resources.ApplyResources(this.txbLibrary, "txbLibrary");
            this.txbLibrary.Name = "txbLibrary";
            this.txbLibrary.ReadOnly = true;
            // 
            // chbKeepCopy
            // 
            resources.ApplyResources(this.chbKeepCopy, "chbKeepCopy");
            this.chbKeepCopy.Checked = true;
            this.chbKeepCopy.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbKeepCopy.Name = "chbKeepCopy";
            this.chbKeepCopy.UseVisualStyleBackColor = true;
            // 
            // rdbKeepFile
            // 
            resources.ApplyResources(this.rdbKeepFile, "rdbKeepFile");
            this.rdbKeepFile.Name = "rdbKeepFile";
            this.rdbKeepFile.TabStop = true;
            this.rdbKeepFile.UseVisualStyleBackColor = true;
            this.rdbKeepFile.CheckedChanged += new System.EventHandler(this.rdbKeepFile_CheckedChanged);
            // 
            // rdbKeepLibrary
            // 
            resources.ApplyResources(this.rdbKeepLibrary, "rdbKeepLibrary");
            this.rdbKeepLibrary.Checked = true;
            this.rdbKeepLibrary.Name = "rdbKeepLibrary";
            this.rdbKeepLibrary.TabStop = true;
            this.rdbKeepLibrary.UseVisualStyleBackColor = true;
            this.rdbKeepLibrary.CheckedChanged += new System.EventHandler(this.rdbKeepLibrary_CheckedChanged);
            // 
            // grbFile
            // 
            this.grbFile.Controls.Add(this.txbFile);
            resources.ApplyResources(this.grbFile, "grbFile");
            this.grbFile.Name = "grbFile";
            this.grbFile.TabStop = false;
            // 
            // txbFile
            // 
            resources.ApplyResources(this.txbFile, "txbFile");
            this.txbFile.Name = "txbFile";
            this.txbFile.ReadOnly = true;
            // 
            // okCancelPanel1
            // 
            resources.ApplyResources(this.okCancelPanel1, "okCancelPanel1");
            this.okCancelPanel1.CancelVisible = false;
            this.okCancelPanel1.Name = "okCancelPanel1";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.grbFile, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.grbLibrary, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel1.SetColumnSpan(this.tableLayoutPanel2, 2);
            this.tableLayoutPanel2.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.panel1, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.panel2, 0, 1);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.chbKeepCopy);
            this.panel1.Controls.Add(this.rdbKeepFile);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.rdbKeepLibrary);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // FormDuplicateSerialType
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.okCancelPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormDuplicateSerialType";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.grbLibrary.ResumeLayout(false);
            this.grbLibrary.PerformLayout();
            this.grbFile.ResumeLayout(false);
            this.grbFile.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox grbLibrary;
        private System.Windows.Forms.GroupBox grbFile;
        private System.Windows.Forms.TextBox txbLibrary;
        private System.Windows.Forms.TextBox txbFile;
        private System.Windows.Forms.RadioButton rdbKeepFile;
        private System.Windows.Forms.RadioButton rdbKeepLibrary;
        private System.Windows.Forms.CheckBox chbKeepCopy;
        private be.cyladex.nbtbase.usercontrols.OKCancelPanel okCancelPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
    }
}
