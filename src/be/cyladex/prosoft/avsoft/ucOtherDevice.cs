/*
 * Row control for one device that is neither an amplifier nor a source. It shows the brand and
 * type, an editable device name, and buttons to edit the type's record or delete the device. The
 * name lives in the DoipTable other-device entry that the serial device points to through
 * mOtherDevice. Each text change writes the name back, except while mCodeEvent is still set during
 * construction. Deleting removes that entry from the table and from the selected interface,
 * removes the device from the output, and asks the enclosing output control to rebuild. An RS232
 * output always uses device 0; other outputs use the given index.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using be.cyladex.irtable.irtable;
using be.cyladex.irtable.irtable.serialtype;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.usercontrols;

namespace be.cyladex.prosoft.avsoft
{
    public class ucOtherDevice : UserControl
    {
        SerialOutput mOutput;
        FrmAVSOFT FrmMain;
        int mIndex;
        ToolTip mTooltip;
        private Button btnEdit;
        private Label lblTypeName;
        private Label lblBrandName;
        private GroupBox grbSources;
        private FlowLayoutPanel flpSources;
        private FlowLayoutPanel flowLayoutPanel1;
        private Panel pnlSources;
        private GroupBox grbBrandType;
        private Button btnDelete;
        bool mCodeEvent = true; //to make sure the change event of the textbox won't be called on startup
        private System.ComponentModel.IContainer components = null;

        public ucOtherDevice(SerialOutput output, FrmAVSOFT parent, int index)
        {
            mOutput = output;
            mTooltip = new ToolTip();
            InitializeComponent();

            FrmMain = parent;
            // The exact type check picks index 0 for RS232 whatever index was passed.
            if (mOutput.GetType() == typeof(RS232)) //RS232
            {
                mIndex = 0;
            }
            else
            {
                mIndex = index; //RS485
            }
            lblBrandName.Text = mOutput.mDevices[mIndex].mBrand;
            lblTypeName.Text = mOutput.mDevices[mIndex].mType;

            SerialBrand b = SerialLibrary.mSerialBrands[mOutput.mDevices[mIndex].mBrand];
            SerialType t = b.mTypes[mOutput.mDevices[mIndex].mType];

            //could be a default one
            if (t.mCyladex)
                btnEdit.Enabled = false;

            // The name editor is built in code: a label and a text box limited to 20 characters,
            // placed on a panel inside flpSources.
            Panel p = new Panel();
            p.AutoSize = true;
            p.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            p.Dock = DockStyle.Fill;

            Label l = new Label();
            l.Text = "Device name:";
            l.Location = new Point(19, 6);
            p.Controls.Add(l);

            TextBox tName = new TextBox();
            // The text is set before the handler is attached, and mCodeEvent is still true, so
            // loading the stored name triggers no write-back.
            tName.Text = FrmMain.DoipTableManager.DoipTable.otherdevices[mOutput.mDevices[mIndex].mOtherDevice].Name;
            tName.Location = new Point(120, 3);
            tName.Size = new Size(163, 20);
            tName.TextChanged += new System.EventHandler(this.tName_TextChanged);
            tName.MaxLength = 20;
            mTooltip.SetToolTip(tName, "Enter a name for this device");
            p.Controls.Add(tName);

            this.flpSources.Controls.Add(p);

            // From here on, user edits to the name are written to the table.
            mCodeEvent = false;
        }

        /// <summary>
        /// Text that is blank or only whitespace is ignored, so the table keeps the previous name.
        /// Otherwise the trimmed text is stored and the form is marked unsaved; for example "
        /// Projector " is stored as "Projector".
        /// </summary>
        void tName_TextChanged(object sender, EventArgs e)
        {
            if (mCodeEvent) return;
            TextBox tbx = (TextBox)sender;
            if (!tbx.Text.Trim().Equals(""))
            {
                FrmMain.DoipTableManager.DoipTable.otherdevices[mOutput.mDevices[mIndex].mOtherDevice].Name = tbx.Text.Trim();
                FrmMain.SetSaved(false);
            }
        }

        /// <summary>
        /// The brand and type are inserted into the localized confirmation message, and Cancel
        /// aborts with nothing changed.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            string brand = mOutput.mDevices[mIndex].mBrand;
            string type = mOutput.mDevices[mIndex].mType;

            if (TTMessageBox.Show(string.Format(FrmMain.RsmText.GetString("msbText55"), brand + " - " + type), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                return;

            //remove this device from the table
            be.cyladex.nbtfile.doip.InputInterface StInpInterface = (be.cyladex.nbtfile.doip.InputInterface)FrmMain.DoipTableManager.DoipTable.InputInterfaces[((CmbObject)FrmMain.lsbAudInterfaces.SelectedItem).Index];

            // The mOtherDevice key is used to remove the entry from the table and from the
            // interface before the device leaves the output. After RemoveAt, mIndex no longer
            // points at this device.
            FrmMain.DoipTableManager.DoipTable.otherdevices.Remove(mOutput.mDevices[mIndex].mOtherDevice);
            StInpInterface.mOtherDevs.Remove(mOutput.mDevices[mIndex].mOtherDevice);
            // This row sits in the output control's layout panel, so Parent.Parent is that
            // ucAudioOutput. Its rebuild clears this row from the layout.
            mOutput.mDevices.RemoveAt(mIndex);
            ((ucAudioOutput)this.Parent.Parent).ReCalChilds();

            FrmMain.RefreshAddButtons(true);
            FrmMain.SetSaved(false);
        }

        /// <summary>
        /// Opens the record editor for this device's brand and type. On OK the edited type replaces
        /// the library entry under the same key, so every later lookup of this brand and type sees
        /// the change.
        /// </summary>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            SerialBrand b = SerialLibrary.mSerialBrands[mOutput.mDevices[mIndex].mBrand];
            SerialType t = b.mTypes[mOutput.mDevices[mIndex].mType];
            FrmRecord frmRecord = new FrmRecord(t, b, false, mOutput, FrmMain.GetTdsPortList(), FrmMain.GetSelectedInterface());
            // The editor's save and refresh requests are passed on to the main form.
            frmRecord.SaveIRDBNeeded += new EventHandler(frmr_SaveIRDBNeeded);
            frmRecord.RefreshOutputsNeeded += new EventHandler(frmr_RefreshOutputsNeeded);
            if (frmRecord.ShowDialog() == DialogResult.OK)
            {
                b.mTypes[mOutput.mDevices[mIndex].mType] = frmRecord.GetResult();
            }
        }

        void frmr_RefreshOutputsNeeded(object sender, EventArgs e)
        {
            FrmMain.RefreshOutputs(true);
        }

        void frmr_SaveIRDBNeeded(object sender, EventArgs e)
        {
            FrmMain.SaveIRDB();
        }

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucOtherDevice));
            this.btnEdit = new System.Windows.Forms.Button();
            this.lblTypeName = new System.Windows.Forms.Label();
            this.lblBrandName = new System.Windows.Forms.Label();
            this.grbSources = new System.Windows.Forms.GroupBox();
            this.flpSources = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.grbBrandType = new System.Windows.Forms.GroupBox();
            this.btnDelete = new System.Windows.Forms.Button();
            this.pnlSources = new System.Windows.Forms.Panel();
            this.grbSources.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.grbBrandType.SuspendLayout();
            this.pnlSources.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnEdit
            // 
            this.btnEdit.AccessibleDescription = null;
            this.btnEdit.AccessibleName = null;
            resources.ApplyResources(this.btnEdit, "btnEdit");
            this.btnEdit.BackgroundImage = null;
            this.btnEdit.Font = null;
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // lblTypeName
            // 
            this.lblTypeName.AccessibleDescription = null;
            this.lblTypeName.AccessibleName = null;
            resources.ApplyResources(this.lblTypeName, "lblTypeName");
            this.lblTypeName.Name = "lblTypeName";
            // 
            // lblBrandName
            // 
            this.lblBrandName.AccessibleDescription = null;
            this.lblBrandName.AccessibleName = null;
            resources.ApplyResources(this.lblBrandName, "lblBrandName");
            this.lblBrandName.Name = "lblBrandName";
            // 
            // grbSources
            // 
            this.grbSources.AccessibleDescription = null;
            this.grbSources.AccessibleName = null;
            resources.ApplyResources(this.grbSources, "grbSources");
            this.grbSources.BackgroundImage = null;
            this.grbSources.Controls.Add(this.flpSources);
            this.grbSources.Font = null;
            this.grbSources.Name = "grbSources";
            this.grbSources.TabStop = false;
            // 
            // flpSources
            // 
            this.flpSources.AccessibleDescription = null;
            this.flpSources.AccessibleName = null;
            resources.ApplyResources(this.flpSources, "flpSources");
            this.flpSources.BackgroundImage = null;
            this.flpSources.Font = null;
            this.flpSources.MinimumSize = new System.Drawing.Size(20, 5);
            this.flpSources.Name = "flpSources";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AccessibleDescription = null;
            this.flowLayoutPanel1.AccessibleName = null;
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.BackgroundImage = null;
            this.flowLayoutPanel1.Controls.Add(this.grbBrandType);
            this.flowLayoutPanel1.Controls.Add(this.grbSources);
            this.flowLayoutPanel1.Font = null;
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // grbBrandType
            // 
            this.grbBrandType.AccessibleDescription = null;
            this.grbBrandType.AccessibleName = null;
            resources.ApplyResources(this.grbBrandType, "grbBrandType");
            this.grbBrandType.BackgroundImage = null;
            this.grbBrandType.Controls.Add(this.btnDelete);
            this.grbBrandType.Controls.Add(this.lblBrandName);
            this.grbBrandType.Controls.Add(this.lblTypeName);
            this.grbBrandType.Controls.Add(this.btnEdit);
            this.grbBrandType.Font = null;
            this.grbBrandType.Name = "grbBrandType";
            this.grbBrandType.TabStop = false;
            // 
            // btnDelete
            // 
            this.btnDelete.AccessibleDescription = null;
            this.btnDelete.AccessibleName = null;
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.BackgroundImage = null;
            this.btnDelete.Font = null;
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // pnlSources
            // 
            this.pnlSources.AccessibleDescription = null;
            this.pnlSources.AccessibleName = null;
            resources.ApplyResources(this.pnlSources, "pnlSources");
            this.pnlSources.BackgroundImage = null;
            this.pnlSources.Controls.Add(this.flowLayoutPanel1);
            this.pnlSources.Font = null;
            this.pnlSources.Name = "pnlSources";
            // 
            // ucOtherDevice
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImage = null;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.pnlSources);
            this.Font = null;
            this.Name = "ucOtherDevice";
            this.grbSources.ResumeLayout(false);
            this.grbSources.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.grbBrandType.ResumeLayout(false);
            this.grbBrandType.PerformLayout();
            this.pnlSources.ResumeLayout(false);
            this.pnlSources.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
