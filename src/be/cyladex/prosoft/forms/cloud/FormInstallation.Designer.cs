namespace be.cyladex.prosoft.forms.cloud
{
    partial class FormInstallation
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormInstallation));
            this.label1 = new System.Windows.Forms.Label();
            this.okCancelPanel1 = new be.cyladex.nbtbase.usercontrols.OKCancelPanel();
            this.pnlNotConnected = new System.Windows.Forms.Panel();
            this.txbInstallationNameNotConnected = new System.Windows.Forms.TextBox();
            this.btnAddToCloud = new System.Windows.Forms.Button();
            this.btnLoginAs = new System.Windows.Forms.Button();
            this.txbUserNameNotConnected = new System.Windows.Forms.TextBox();
            this.lblSystemIntegrator = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.pnlConnected = new System.Windows.Forms.Panel();
            this.btnDelete = new System.Windows.Forms.Button();
            this.txbInstallationNameConnected = new System.Windows.Forms.TextBox();
            this.txbUserNameConnected = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.pnlVerifyCloud = new System.Windows.Forms.Panel();
            this.lblVerifyCloud = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lblMessage = new System.Windows.Forms.Label();
            this.pnlNotConnected.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.pnlConnected.SuspendLayout();
            this.pnlVerifyCloud.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // okCancelPanel1
            // 
            resources.ApplyResources(this.okCancelPanel1, "okCancelPanel1");
            this.okCancelPanel1.CancelVisible = false;
            this.okCancelPanel1.Name = "okCancelPanel1";
            this.okCancelPanel1.OKButtonText = "Close";
            // 
            // pnlNotConnected
            // 
            resources.ApplyResources(this.pnlNotConnected, "pnlNotConnected");
            this.pnlNotConnected.Controls.Add(this.txbInstallationNameNotConnected);
            this.pnlNotConnected.Controls.Add(this.btnAddToCloud);
            this.pnlNotConnected.Controls.Add(this.btnLoginAs);
            this.pnlNotConnected.Controls.Add(this.txbUserNameNotConnected);
            this.pnlNotConnected.Controls.Add(this.lblSystemIntegrator);
            this.pnlNotConnected.Controls.Add(this.label1);
            this.pnlNotConnected.Name = "pnlNotConnected";
            // 
            // txbInstallationNameNotConnected
            // 
            resources.ApplyResources(this.txbInstallationNameNotConnected, "txbInstallationNameNotConnected");
            this.txbInstallationNameNotConnected.Name = "txbInstallationNameNotConnected";
            // 
            // btnAddToCloud
            // 
            resources.ApplyResources(this.btnAddToCloud, "btnAddToCloud");
            this.btnAddToCloud.Name = "btnAddToCloud";
            this.btnAddToCloud.UseVisualStyleBackColor = true;
            this.btnAddToCloud.Click += new System.EventHandler(this.btnAddToCloud_Click);
            // 
            // btnLoginAs
            // 
            resources.ApplyResources(this.btnLoginAs, "btnLoginAs");
            this.btnLoginAs.Name = "btnLoginAs";
            this.btnLoginAs.UseVisualStyleBackColor = true;
            this.btnLoginAs.Click += new System.EventHandler(this.btnLoginAs_Click);
            // 
            // txbUserNameNotConnected
            // 
            resources.ApplyResources(this.txbUserNameNotConnected, "txbUserNameNotConnected");
            this.txbUserNameNotConnected.Name = "txbUserNameNotConnected";
            this.txbUserNameNotConnected.ReadOnly = true;
            // 
            // lblSystemIntegrator
            // 
            resources.ApplyResources(this.lblSystemIntegrator, "lblSystemIntegrator");
            this.lblSystemIntegrator.Name = "lblSystemIntegrator";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.pnlConnected, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.pnlVerifyCloud, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.pnlNotConnected, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblMessage, 0, 4);
            this.tableLayoutPanel1.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // pnlConnected
            // 
            resources.ApplyResources(this.pnlConnected, "pnlConnected");
            this.pnlConnected.Controls.Add(this.btnDelete);
            this.pnlConnected.Controls.Add(this.txbInstallationNameConnected);
            this.pnlConnected.Controls.Add(this.txbUserNameConnected);
            this.pnlConnected.Controls.Add(this.label2);
            this.pnlConnected.Controls.Add(this.label3);
            this.pnlConnected.Name = "pnlConnected";
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // txbInstallationNameConnected
            // 
            resources.ApplyResources(this.txbInstallationNameConnected, "txbInstallationNameConnected");
            this.txbInstallationNameConnected.Name = "txbInstallationNameConnected";
            this.txbInstallationNameConnected.ReadOnly = true;
            // 
            // txbUserNameConnected
            // 
            resources.ApplyResources(this.txbUserNameConnected, "txbUserNameConnected");
            this.txbUserNameConnected.Name = "txbUserNameConnected";
            this.txbUserNameConnected.ReadOnly = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // pnlVerifyCloud
            // 
            resources.ApplyResources(this.pnlVerifyCloud, "pnlVerifyCloud");
            this.pnlVerifyCloud.Controls.Add(this.lblVerifyCloud);
            this.pnlVerifyCloud.Controls.Add(this.progressBar1);
            this.pnlVerifyCloud.Name = "pnlVerifyCloud";
            // 
            // lblVerifyCloud
            // 
            resources.ApplyResources(this.lblVerifyCloud, "lblVerifyCloud");
            this.lblVerifyCloud.Name = "lblVerifyCloud";
            // 
            // progressBar1
            // 
            resources.ApplyResources(this.progressBar1, "progressBar1");
            this.progressBar1.Name = "progressBar1";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Name = "panel1";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // lblMessage
            // 
            resources.ApplyResources(this.lblMessage, "lblMessage");
            this.lblMessage.Name = "lblMessage";
            // 
            // FormInstallation
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.okCancelPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormInstallation";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.pnlNotConnected.ResumeLayout(false);
            this.pnlNotConnected.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.pnlConnected.ResumeLayout(false);
            this.pnlConnected.PerformLayout();
            this.pnlVerifyCloud.ResumeLayout(false);
            this.pnlVerifyCloud.PerformLayout();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private be.cyladex.nbtbase.usercontrols.OKCancelPanel okCancelPanel1;
        private System.Windows.Forms.Panel pnlNotConnected;
        private System.Windows.Forms.Button btnLoginAs;
        private System.Windows.Forms.TextBox txbUserNameNotConnected;
        private System.Windows.Forms.Label lblSystemIntegrator;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel pnlVerifyCloud;
        private System.Windows.Forms.Label lblVerifyCloud;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Panel pnlConnected;
        private System.Windows.Forms.TextBox txbUserNameConnected;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txbInstallationNameNotConnected;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button btnAddToCloud;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.TextBox txbInstallationNameConnected;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblMessage;
    }
}
