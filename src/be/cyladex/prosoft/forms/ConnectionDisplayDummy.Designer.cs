using System.Drawing;
using System.Windows.Forms;

namespace be.cyladex.prosoft.forms
{
	partial class ConnectionDisplayDummy
	{
		/// <summary>
		/// Vereist, zodat u met Windows-formulierontwerpen (Windows Form Designer) kunt werken.
		/// Variabelen van type private moeten hier worden gedeclareerd.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Start met het opruimen van alle gebruikte middelen.
		/// </summary>
		/// <param name="disposing">waar als beheerde middelen moeten worden verwijderd; anders onwaar.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null ) )
			{
				components.Dispose( );
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		/// <summary>
		/// Voer niet de inhoud van deze methode wijzigen met de code-editor.
		/// </summary>
        private void InitializeComponent( )
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectionDisplayDummy));
            this.lblName = new System.Windows.Forms.Label();
            this.pnlName = new System.Windows.Forms.Panel();
            this.clbTables = new System.Windows.Forms.CheckedListBox();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.pnlState = new System.Windows.Forms.Panel();
            this.lblState = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.lblIpAdres = new System.Windows.Forms.Label();
            this.txbIpAdres = new System.Windows.Forms.TextBox();
            this.lblPortNr = new System.Windows.Forms.Label();
            this.txbIpPortNr = new System.Windows.Forms.TextBox();
            this.pnlListBox = new System.Windows.Forms.Panel();
            this.pnlReceive = new System.Windows.Forms.Panel();
            this.btnReboot = new System.Windows.Forms.Button();
            this.btnFormatSD = new System.Windows.Forms.Button();
            this.btnCheckSD = new System.Windows.Forms.Button();
            this.btnGetLogs = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnConfigure = new System.Windows.Forms.Button();
            this.btnSearch = new System.Windows.Forms.Button();
            this.pnlListBoxLeft = new System.Windows.Forms.Panel();
            this.pnlName.SuspendLayout();
            this.pnlTop.SuspendLayout();
            this.pnlState.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.pnlListBox.SuspendLayout();
            this.pnlReceive.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.Name = "lblName";
            // 
            // pnlName
            // 
            resources.ApplyResources(this.pnlName, "pnlName");
            this.pnlName.Controls.Add(this.lblName);
            this.pnlName.Name = "pnlName";
            // 
            // clbTables
            // 
            this.clbTables.BackColor = System.Drawing.Color.White;
            this.clbTables.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.clbTables.CheckOnClick = true;
            resources.ApplyResources(this.clbTables, "clbTables");
            this.clbTables.FormattingEnabled = true;
            this.clbTables.Name = "clbTables";
            // 
            // pnlTop
            // 
            resources.ApplyResources(this.pnlTop, "pnlTop");
            this.pnlTop.Controls.Add(this.pnlState);
            this.pnlTop.Controls.Add(this.pnlName);
            this.pnlTop.Controls.Add(this.flowLayoutPanel1);
            this.pnlTop.Name = "pnlTop";
            // 
            // pnlState
            // 
            resources.ApplyResources(this.pnlState, "pnlState");
            this.pnlState.Controls.Add(this.lblState);
            this.pnlState.Name = "pnlState";
            // 
            // lblState
            // 
            resources.ApplyResources(this.lblState, "lblState");
            this.lblState.Name = "lblState";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.lblIpAdres);
            this.flowLayoutPanel1.Controls.Add(this.txbIpAdres);
            this.flowLayoutPanel1.Controls.Add(this.lblPortNr);
            this.flowLayoutPanel1.Controls.Add(this.txbIpPortNr);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // lblIpAdres
            // 
            resources.ApplyResources(this.lblIpAdres, "lblIpAdres");
            this.lblIpAdres.Name = "lblIpAdres";
            // 
            // txbIpAdres
            // 
            resources.ApplyResources(this.txbIpAdres, "txbIpAdres");
            this.txbIpAdres.Name = "txbIpAdres";
            // 
            // lblPortNr
            // 
            resources.ApplyResources(this.lblPortNr, "lblPortNr");
            this.lblPortNr.Name = "lblPortNr";
            // 
            // txbIpPortNr
            // 
            resources.ApplyResources(this.txbIpPortNr, "txbIpPortNr");
            this.txbIpPortNr.Name = "txbIpPortNr";
            // 
            // pnlListBox
            // 
            resources.ApplyResources(this.pnlListBox, "pnlListBox");
            this.pnlListBox.Controls.Add(this.pnlReceive);
            this.pnlListBox.Controls.Add(this.clbTables);
            this.pnlListBox.Controls.Add(this.panel1);
            this.pnlListBox.Controls.Add(this.pnlListBoxLeft);
            this.pnlListBox.Name = "pnlListBox";
            // 
            // pnlReceive
            // 
            resources.ApplyResources(this.pnlReceive, "pnlReceive");
            this.pnlReceive.Controls.Add(this.btnReboot);
            this.pnlReceive.Controls.Add(this.btnFormatSD);
            this.pnlReceive.Controls.Add(this.btnCheckSD);
            this.pnlReceive.Controls.Add(this.btnGetLogs);
            this.pnlReceive.Name = "pnlReceive";
            // 
            // btnReboot
            // 
            resources.ApplyResources(this.btnReboot, "btnReboot");
            this.btnReboot.Name = "btnReboot";
            this.btnReboot.UseVisualStyleBackColor = true;
            // 
            // btnFormatSD
            // 
            resources.ApplyResources(this.btnFormatSD, "btnFormatSD");
            this.btnFormatSD.Name = "btnFormatSD";
            this.btnFormatSD.UseVisualStyleBackColor = true;
            // 
            // btnCheckSD
            // 
            resources.ApplyResources(this.btnCheckSD, "btnCheckSD");
            this.btnCheckSD.Name = "btnCheckSD";
            this.btnCheckSD.UseVisualStyleBackColor = true;
            // 
            // btnGetLogs
            // 
            resources.ApplyResources(this.btnGetLogs, "btnGetLogs");
            this.btnGetLogs.Name = "btnGetLogs";
            this.btnGetLogs.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.btnConfigure);
            this.panel1.Controls.Add(this.btnSearch);
            this.panel1.Name = "panel1";
            // 
            // btnConfigure
            // 
            resources.ApplyResources(this.btnConfigure, "btnConfigure");
            this.btnConfigure.Name = "btnConfigure";
            this.btnConfigure.UseVisualStyleBackColor = true;
            // 
            // btnSearch
            // 
            resources.ApplyResources(this.btnSearch, "btnSearch");
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.UseVisualStyleBackColor = true;
            // 
            // pnlListBoxLeft
            // 
            resources.ApplyResources(this.pnlListBoxLeft, "pnlListBoxLeft");
            this.pnlListBoxLeft.Name = "pnlListBoxLeft";
            // 
            // ConnectionDisplayDummy
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.pnlTop);
            this.Controls.Add(this.pnlListBox);
            this.MinimumSize = new System.Drawing.Size(500, 130);
            this.Name = "ConnectionDisplayDummy";
            this.pnlName.ResumeLayout(false);
            this.pnlName.PerformLayout();
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            this.pnlState.ResumeLayout(false);
            this.pnlState.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.pnlListBox.ResumeLayout(false);
            this.pnlListBox.PerformLayout();
            this.pnlReceive.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion

		private Label lblName;
		private Panel pnlName;
		private CheckedListBox clbTables;
		private Panel pnlTop;
		private FlowLayoutPanel flowLayoutPanel1;
		private Label lblIpAdres;
		private TextBox txbIpAdres;
		private Label lblPortNr;
		private TextBox txbIpPortNr;
		private Panel pnlListBox;
		private Panel pnlListBoxLeft;
		private Panel panel1;
		private Button btnConfigure;
		private Button btnSearch;
		private Panel pnlState;
		private Panel pnlReceive;
		private Button btnCheckSD;
		private Button btnGetLogs;
		private Button btnFormatSD;
		private Button btnReboot;
		private Label lblState;
	}
}
