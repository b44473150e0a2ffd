namespace be.cyladex.nbtfile.userControls
{
    partial class InterfaceDefinition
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InterfaceDefinition));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.txbIpPort = new System.Windows.Forms.TextBox();
            this.txbIpAddress = new be.cyladex.nbtfile.usercontrols.InfoTextBox();
            this.txbBusAddress = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblName = new System.Windows.Forms.Label();
            this.cmbBus = new System.Windows.Forms.ComboBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lblCentralUnit = new System.Windows.Forms.Label();
            this.cmbCentralUnit = new System.Windows.Forms.ComboBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.lblBusAddress = new System.Windows.Forms.Label();
            this.txbName = new System.Windows.Forms.TextBox();
            this.panelIP = new System.Windows.Forms.Panel();
            this.lblIpAddress = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panelIP.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.txbIpPort, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.txbIpAddress, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.txbBusAddress, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.cmbBus, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.cmbCentralUnit, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel3, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.txbName, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.panelIP, 0, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // txbIpPort
            // 
            resources.ApplyResources(this.txbIpPort, "txbIpPort");
            this.txbIpPort.Name = "txbIpPort";
            // 
            // txbIpAddress
            // 
            resources.ApplyResources(this.txbIpAddress, "txbIpAddress");
            this.txbIpAddress.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.txbIpAddress.InfoText = "IP address of AV device";
            this.txbIpAddress.Name = "txbIpAddress";
            this.txbIpAddress.UsePasswordChar = false;
            // 
            // txbBusAddress
            // 
            resources.ApplyResources(this.txbBusAddress, "txbBusAddress");
            this.txbBusAddress.Name = "txbBusAddress";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.lblName);
            this.panel1.Name = "panel1";
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.Name = "lblName";
            // 
            // cmbBus
            // 
            resources.ApplyResources(this.cmbBus, "cmbBus");
            this.cmbBus.FormattingEnabled = true;
            this.cmbBus.Name = "cmbBus";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.lblCentralUnit);
            this.panel2.Name = "panel2";
            // 
            // lblCentralUnit
            // 
            resources.ApplyResources(this.lblCentralUnit, "lblCentralUnit");
            this.lblCentralUnit.Name = "lblCentralUnit";
            // 
            // cmbCentralUnit
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.cmbCentralUnit, 2);
            resources.ApplyResources(this.cmbCentralUnit, "cmbCentralUnit");
            this.cmbCentralUnit.FormattingEnabled = true;
            this.cmbCentralUnit.Name = "cmbCentralUnit";
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Controls.Add(this.lblBusAddress);
            this.panel3.Name = "panel3";
            // 
            // lblBusAddress
            // 
            resources.ApplyResources(this.lblBusAddress, "lblBusAddress");
            this.lblBusAddress.Name = "lblBusAddress";
            // 
            // txbName
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.txbName, 2);
            resources.ApplyResources(this.txbName, "txbName");
            this.txbName.Name = "txbName";
            this.txbName.TextChanged += new System.EventHandler(this.txbName_TextChanged);
            // 
            // panelIP
            // 
            resources.ApplyResources(this.panelIP, "panelIP");
            this.panelIP.Controls.Add(this.lblIpAddress);
            this.panelIP.Name = "panelIP";
            // 
            // lblIpAddress
            // 
            resources.ApplyResources(this.lblIpAddress, "lblIpAddress");
            this.lblIpAddress.Name = "lblIpAddress";
            // 
            // InterfaceDefinition
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "InterfaceDefinition";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panelIP.ResumeLayout(false);
            this.panelIP.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TextBox txbBusAddress;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.ComboBox cmbBus;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label lblCentralUnit;
        private System.Windows.Forms.ComboBox cmbCentralUnit;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label lblBusAddress;
        private System.Windows.Forms.TextBox txbName;
        private System.Windows.Forms.Panel panelIP;
        private System.Windows.Forms.Label lblIpAddress;
        private System.Windows.Forms.TextBox txbIpPort;
        private be.cyladex.nbtfile.usercontrols.InfoTextBox txbIpAddress;
    }
}
