/*
 * Fills a drop-down with the serial port names the system reports when the control is built,
 * preselects the one matching the stored port number and returns the selected name on request. The
 * list is read only once, so ports that appear later are not listed until a new selector is
 * created.
 */
using System;
using System.Windows.Forms;
using be.cyladex.prosoft.avsoft.resources;
using System.IO.Ports;
using System.ComponentModel;
using be.cyladex.nbtbase.classes;

namespace be.cyladex.prosoft.avsoft.avsoft.userControls
{
    /// <summary>
    /// Drop-down of the serial ports present on this machine, preselecting the port stored in
    /// ClsGlb.mIrSoftPort.
    /// </summary>
    public class ucComPortSelector : UserControl
    {
        private System.Windows.Forms.ComboBox cmbPorts;
        private System.ComponentModel.IContainer components = null;

        public ucComPortSelector() 
        {
            InitializeComponent();

            string[] ports = SerialPort.GetPortNames();
            for (int i = 0; i < ports.Length; i++)
            {
                this.cmbPorts.Items.Add(ports[i]);
            }
            // The first match selects its entry and ends the constructor.
            for (int i = 0; i < this.cmbPorts.Items.Count; i++)
            {
                // A stored port of 3 matches "COM3". If no port matches, nothing is selected.
                if (((String)cmbPorts.Items[i]).Equals("COM" + ClsGlb.mIrSoftPort.ToString()) )
                {
                    this.cmbPorts.SelectedIndex = i;
                    return;
                }
            }
        }

        /// <summary>
        /// A port must be selected. With no selection, SelectedItem is null and ToString throws.
        /// </summary>
        internal string GetPortName()
        {
            return cmbPorts.SelectedItem.ToString();
        }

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
        /// DropDownList style lets the user choose only the listed port names; the equal minimum
        /// and maximum height fix the control at 21 pixels.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucComPortSelector));
            this.cmbPorts = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // cmbPorts
            // 
            resources.ApplyResources(this.cmbPorts, "cmbPorts");
            this.cmbPorts.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPorts.FormattingEnabled = true;
            this.cmbPorts.Name = "cmbPorts";
            // 
            // ucComPortSelector
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cmbPorts);
            this.MaximumSize = new System.Drawing.Size(0, 21);
            this.MinimumSize = new System.Drawing.Size(0, 21);
            this.Name = "ucComPortSelector";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
