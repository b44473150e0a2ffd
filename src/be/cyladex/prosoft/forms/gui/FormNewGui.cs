/*
 * Shows a modal dialog where the user picks one of four display types in a group box, plus a
 * manual or automatic mode for the smart display, and turns that choice into two fields the caller
 * reads after the dialog closes. The constructor wires the OKCancelPanel buttons and uses the
 * DoipTable to decide whether the control tower option is available. Each CheckedChanged handler
 * enables only the controls that belong to the checked type. Only btnOK_Click writes mTDS and
 * mManual, so after Cancel mTDS is still 0.
 */
using System;
using System.Resources;
using System.Windows.Forms;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.resources.Resources;

namespace be.cyladex.prosoft.forms.gui
{
	/// <summary>
	/// Lets the user pick the type of a new display. After the dialog closes the caller reads mTDS
	/// and mManual.
	/// </summary>
	public class FormNewGui : System.Windows.Forms.Form
	{
        private System.Windows.Forms.RadioButton rdbPcGUI;
        private System.Windows.Forms.RadioButton rdbSmartGui;
        private System.Windows.Forms.RadioButton rdbManualGui;
        private System.Windows.Forms.RadioButton rdbAutomaticGui;
        /// <summary>
        /// Holds the manual and automatic buttons; as a separate container they form their own
        /// radio group, apart from the display types in grbGuiType.
        /// </summary>
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox grbGuiType;
        private System.Windows.Forms.RadioButton rdbTDS15105;
        private System.Windows.Forms.TextBox txbTDS15105;
        private System.Windows.Forms.TextBox txbTDS15100;
        private OKCancelPanel okCancelPanel1;
        private System.Windows.Forms.TextBox txbControlTower;
        private System.Windows.Forms.RadioButton rdbControlTower;
        /// <summary>
        /// Stays 0 until OK is pressed; then holds 15105, 15100, 15111 or 15101.
        /// </summary>
        internal int mTDS = 0;
        /// <summary>
        /// Starts true, and btnOK_Click can only set it false, when automatic is checked; for
        /// example, a PC display chosen with the default automatic still gives false.
        /// </summary>
        internal bool mManual = true;
        private System.ComponentModel.IContainer components = null;

		///<summary>
		///Standaard constructor.
		///</summary>
		///<param name="tabel">Het doip-model van een domotisch systeem</param>
		public FormNewGui(DoipTable tabel)
		{
			InitializeComponent();	

			DialogResult = DialogResult.OK;
			// Enter clicks OK and Escape clicks Cancel, so the keys run the same handlers wired
			// just below.
			this.AcceptButton = this.okCancelPanel1.OKButton;
			this.CancelButton = this.okCancelPanel1.CancelButton;
			this.okCancelPanel1.OKButton.Click+=new EventHandler(btnOK_Click);
			this.okCancelPanel1.CancelButton.Click+=new EventHandler(btnCancel_Click);
            // A project holds only one control tower, so this option is off once the table already
            // has one.
            rdbControlTower.Enabled = !tabel.HasControlTower();
		}
		private void btnOK_Click(object sender, EventArgs e)
		{
            okCancelPanel1.OKButton.Focus();
            // Any choice not listed here, which includes the default smart display, gives 15101.
            if (rdbTDS15105.Checked)
                mTDS = 15105;
            else if (rdbPcGUI.Checked)
                mTDS = 15100;
            else if(rdbControlTower.Checked)
                mTDS = 15111;
            else
                mTDS = 15101;

            // Read whatever type is chosen: disabling panel1 does not clear its radio buttons, and
            // automatic is checked by default.
            if (rdbAutomaticGui.Checked)
                mManual = false;

			DialogResult = DialogResult.OK;
            Close();
		}
		private void btnCancel_Click(object sender, EventArgs e)
		{
			// Setting DialogResult on a modal form closes it, so no Close call is needed.
			DialogResult = DialogResult.Cancel;
		}

        private void rdbSmartGui_CheckedChanged(object sender, EventArgs e)
        {
            // The manual and automatic choice applies only to the smart display.
            panel1.Enabled = rdbSmartGui.Checked;
        }

        private void rdbPcGUI_CheckedChanged(object sender, EventArgs e)
        {
            // Each type's text box is usable only while its button is checked; the control tower
            // box is also read-only.
            txbTDS15100.Enabled = rdbPcGUI.Checked;
        }

        private void rdbTDS15105_CheckedChanged(object sender, EventArgs e)
        {
            txbTDS15105.Enabled = rdbTDS15105.Checked;
        }

        private void rdbControlTower_CheckedChanged(object sender, EventArgs e)
        {
            txbControlTower.Enabled = rdbControlTower.Checked;
        }

        protected override void Dispose(bool disposing)
        {
            // The null check lets Dispose run when no component container was created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// rdbSmartGui is checked before its CheckedChanged handler is attached, so the handler
        /// does not run for this starting state and panel1 stays enabled as created; texts, sizes
        /// and positions come from the form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormNewGui));
            this.rdbPcGUI = new System.Windows.Forms.RadioButton();
            this.rdbSmartGui = new System.Windows.Forms.RadioButton();
            this.rdbManualGui = new System.Windows.Forms.RadioButton();
            this.rdbAutomaticGui = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.grbGuiType = new System.Windows.Forms.GroupBox();
            this.txbControlTower = new System.Windows.Forms.TextBox();
            this.rdbControlTower = new System.Windows.Forms.RadioButton();
            this.txbTDS15100 = new System.Windows.Forms.TextBox();
            this.txbTDS15105 = new System.Windows.Forms.TextBox();
            this.rdbTDS15105 = new System.Windows.Forms.RadioButton();
            this.okCancelPanel1 = new OKCancelPanel();
            this.panel1.SuspendLayout();
            this.grbGuiType.SuspendLayout();
            this.SuspendLayout();

            resources.ApplyResources(this.rdbPcGUI, "rdbPcGUI");
            this.rdbPcGUI.Name = "rdbPcGUI";
            this.rdbPcGUI.UseVisualStyleBackColor = true;
            this.rdbPcGUI.CheckedChanged += new System.EventHandler(this.rdbPcGUI_CheckedChanged);

            resources.ApplyResources(this.rdbSmartGui, "rdbSmartGui");
            this.rdbSmartGui.Checked = true;
            this.rdbSmartGui.Name = "rdbSmartGui";
            this.rdbSmartGui.TabStop = true;
            this.rdbSmartGui.UseVisualStyleBackColor = true;
            this.rdbSmartGui.CheckedChanged += new System.EventHandler(this.rdbSmartGui_CheckedChanged);

            resources.ApplyResources(this.rdbManualGui, "rdbManualGui");
            this.rdbManualGui.Name = "rdbManualGui";
            this.rdbManualGui.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.rdbAutomaticGui, "rdbAutomaticGui");
            this.rdbAutomaticGui.Checked = true;
            this.rdbAutomaticGui.Name = "rdbAutomaticGui";
            this.rdbAutomaticGui.TabStop = true;
            this.rdbAutomaticGui.UseVisualStyleBackColor = true;

            this.panel1.Controls.Add(this.rdbManualGui);
            this.panel1.Controls.Add(this.rdbAutomaticGui);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";

            this.grbGuiType.Controls.Add(this.txbControlTower);
            this.grbGuiType.Controls.Add(this.rdbControlTower);
            this.grbGuiType.Controls.Add(this.txbTDS15100);
            this.grbGuiType.Controls.Add(this.txbTDS15105);
            this.grbGuiType.Controls.Add(this.rdbTDS15105);
            this.grbGuiType.Controls.Add(this.rdbSmartGui);
            this.grbGuiType.Controls.Add(this.panel1);
            this.grbGuiType.Controls.Add(this.rdbPcGUI);
            resources.ApplyResources(this.grbGuiType, "grbGuiType");
            this.grbGuiType.Name = "grbGuiType";
            this.grbGuiType.TabStop = false;

            resources.ApplyResources(this.txbControlTower, "txbControlTower");
            this.txbControlTower.Name = "txbControlTower";
            this.txbControlTower.ReadOnly = true;

            resources.ApplyResources(this.rdbControlTower, "rdbControlTower");
            this.rdbControlTower.Name = "rdbControlTower";
            this.rdbControlTower.TabStop = true;
            this.rdbControlTower.UseVisualStyleBackColor = true;
            this.rdbControlTower.CheckedChanged += new System.EventHandler(this.rdbControlTower_CheckedChanged);

            this.txbTDS15100.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.txbTDS15100, "txbTDS15100");
            this.txbTDS15100.Name = "txbTDS15100";

            this.txbTDS15105.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.txbTDS15105, "txbTDS15105");
            this.txbTDS15105.Name = "txbTDS15105";

            resources.ApplyResources(this.rdbTDS15105, "rdbTDS15105");
            this.rdbTDS15105.Name = "rdbTDS15105";
            this.rdbTDS15105.UseVisualStyleBackColor = true;
            this.rdbTDS15105.CheckedChanged += new System.EventHandler(this.rdbTDS15105_CheckedChanged);

            resources.ApplyResources(this.okCancelPanel1, "okCancelPanel1");
            this.okCancelPanel1.CancelVisible = true;
            this.okCancelPanel1.Name = "okCancelPanel1";
            this.okCancelPanel1.OKButtonText = "OK";

            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grbGuiType);
            this.Controls.Add(this.okCancelPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormNewGui";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.grbGuiType.ResumeLayout(false);
            this.grbGuiType.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
