/*
 * Dialog that lets the user order the entries of an LCD display and show or hide each one:
 * sensors, plus audio zones when an audio list is given. The constructor asks the input interface
 * for the current LcdInfo lists and loads each into a CheckedListBox. The up and down buttons swap
 * neighbouring entries in those lists and reload the box, and ticking a box flips the entry's
 * mVisible. OK hands both lists back through SetDisplayInfo, and the mInit flag is shared by the
 * fill methods and the ItemCheck handlers.
 */
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.resources.Resources;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace be.cyladex.prosoft.forms
{
    public class FormLCD : Form
    {
        private TTDeviceList<int, TTSensor> mSensors;

        private TTDeviceList<int, TTAudioZone> mAudio;

        private InputInterface mIInterface;

        private List<LcdInfo> mSensDisplayInfo;
        private CheckedListBox clbSensor;
        private Button btnSensorDown;
        private Button btnSensorUp;
        private GroupBox grbSensorZones;
        private Button btnOK;
        private Button btnCancel;
        private TextBox txbSensor;
        private FlowLayoutPanel flowLayoutPanel1;
        private GroupBox grbAudioZones;
        private FlowLayoutPanel flpBottom;
        private FlowLayoutPanel flpSensorBottom;
        private Panel pnlSensorBottom;
        private Panel pnlAudioBottom;
        private FlowLayoutPanel flpAudioBottom;
        private Button btnAudioUp;
        private Button btnAudioDown;
        private CheckedListBox clbAudio;
        private TextBox txbAudio;
        /// <summary>
        /// Stays null when no audio list is passed, and is then handed to SetDisplayInfo as null.
        /// </summary>
        private List<LcdInfo> mAudioDisplayInfo = null;

        /// <summary>
        /// True while a list is being rebuilt, so the ItemCheck handlers ignore check changes made
        /// by loading rather than by the user. It starts true because InitializeComponent wires the
        /// handlers before the first fill.
        /// </summary>
        private bool mInit = true;

        public FormLCD(InputInterface ii, TTDeviceList<int, TTSensor> sensors)
            : this(ii, sensors, null)
        {
        }

        public FormLCD(InputInterface ii, TTDeviceList<int, TTSensor> sensors, TTDeviceList<int, TTAudioZone> audio)
        {
            InitializeComponent();
            mIInterface = ii;
            mSensors = sensors;
            mAudio = audio;
            mSensDisplayInfo = mIInterface.CheckSensorLcdInfo(mSensors);
            FillSensorList();
            // Centres the up/down button row inside its panel by setting the left padding to half
            // the spare width: a 200-pixel panel with an 80-pixel row gets 60.
            pnlSensorBottom.Padding = new Padding((pnlSensorBottom.Width / 2) - (flpSensorBottom.Width / 2), pnlSensorBottom.Padding.Top, pnlSensorBottom.Padding.Right, pnlSensorBottom.Padding.Bottom);
            
            if (mAudio != null)
            {
                mAudioDisplayInfo = mIInterface.CheckAudioLcdInfo(mAudio);
                FillAudioList();
                pnlAudioBottom.Padding = new Padding((pnlAudioBottom.Width / 2) - (flpAudioBottom.Width / 2), pnlAudioBottom.Padding.Top, pnlAudioBottom.Padding.Right, pnlAudioBottom.Padding.Bottom);
    
                // Gives both read-only text boxes the taller of the two heights so the two groups
                // line up.
                if (txbAudio.Height != txbSensor.Height)
                {
                    int max = Math.Max(txbAudio.Height, txbSensor.Height);
                    txbAudio.MinimumSize = new System.Drawing.Size(0, max);
                    txbSensor.MinimumSize = new System.Drawing.Size(0, max);
                }
            }
            else 
                grbAudioZones.Visible = false;
        }

        private void FillSensorList()
        {
            mInit = true;
            clbSensor.Items.Clear();
            foreach (LcdInfo info in mSensDisplayInfo)
            {
                // An entry with key 0 is the date and time line, not a sensor, so it is not looked
                // up in mSensors.
                if (info.mKey == 0)
                {
                    clbSensor.Items.Add("Date and time", info.mVisible);
                }
                else
                {
                    clbSensor.Items.Add(mSensors[info.mKey].Name, info.mVisible);
                }
            }
            mInit = false;
        }

        private void FillAudioList()
        {
            mInit = true;
            clbAudio.Items.Clear();
            foreach (LcdInfo info in mAudioDisplayInfo)
            {
                clbAudio.Items.Add(mAudio[info.mKey].Name, info.mVisible);
            }
            mInit = false;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            btnOK.Focus();
            // Without audio, at least one sensor entry must stay ticked before the settings are
            // sent; with audio, this check is skipped.
            if (mAudio == null)
                if (clbSensor.CheckedIndices.Count == 0)
                {
                    ResourceManager rm = new ResourceManager("be.cyladex.resources.Resources.MainForm", typeof(ProsoftNames).Assembly);
                    TTMessageBox.Show(rm.GetString("msbText78"));
                    return;
                }
            mIInterface.SetDisplayInfo(mSensDisplayInfo, mAudioDisplayInfo);
            Close();
            // Close is followed by Dispose, so the form cannot be shown again after OK.
            Dispose();
        }

        private void btnSensorUp_Click(object sender, EventArgs e)
        {
            try
            {
                // Swaps the selected entry with the one above, reloads the box, then reselects the
                // moved entry. With nothing selected (-1) or the first row selected, an index is
                // out of range and the catch leaves everything unchanged.
                int indexCurrent = clbSensor.SelectedIndex;
                LcdInfo tmp = mSensDisplayInfo[indexCurrent];
                LcdInfo tmpUp = mSensDisplayInfo[indexCurrent - 1];
                mSensDisplayInfo[indexCurrent] = tmpUp;
                mSensDisplayInfo[indexCurrent - 1] = tmp;
                FillSensorList();
                clbSensor.SelectedIndex = indexCurrent - 1;
            }
            catch (Exception) { }
        }

        private void btnSensorDown_Click(object sender, EventArgs e)
        {
            try
            {
                // Mirrors the up move; on the last row the index + 1 read is out of range and
                // nothing changes.
                int indexCurrent = clbSensor.SelectedIndex;
                LcdInfo tmp = mSensDisplayInfo[indexCurrent];
                LcdInfo tmpDown = mSensDisplayInfo[indexCurrent + 1];
                mSensDisplayInfo[indexCurrent] = tmpDown;
                mSensDisplayInfo[indexCurrent + 1] = tmp;
                FillSensorList();
                clbSensor.SelectedIndex = indexCurrent + 1;
            }
            catch (Exception) { }
        }

        private void btnAudioUp_Click(object sender, EventArgs e)
        {
            try
            {
                int indexCurrent = clbAudio.SelectedIndex;
                LcdInfo tmp = mAudioDisplayInfo[indexCurrent];
                LcdInfo tmpUp = mAudioDisplayInfo[indexCurrent - 1];
                mAudioDisplayInfo[indexCurrent] = tmpUp;
                mAudioDisplayInfo[indexCurrent - 1] = tmp;
                FillAudioList();
                clbAudio.SelectedIndex = indexCurrent - 1;
            }
            catch (Exception) { }
        }

        private void btnAudioDown_Click(object sender, EventArgs e)
        {
            try
            {
                int indexCurrent = clbAudio.SelectedIndex;
                LcdInfo tmp = mAudioDisplayInfo[indexCurrent];
                LcdInfo tmpDown = mAudioDisplayInfo[indexCurrent + 1];
                mAudioDisplayInfo[indexCurrent] = tmpDown;
                mAudioDisplayInfo[indexCurrent + 1] = tmp;
                FillAudioList();
                clbAudio.SelectedIndex = indexCurrent + 1;
            }
            catch ( Exception) { }
        }

        private void clbSensor_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Unless the interface is an AURUS_OLED_Interface, row 0 can neither move down nor
            // have row 1 swap into it, which keeps the first entry in place. The last row can
            // never move down.
            if (clbSensor.SelectedIndex == clbSensor.Items.Count - 1 || (clbSensor.SelectedIndex == 0 && !(mIInterface is AURUS_OLED_Interface)))
                btnSensorDown.Enabled = false;
            else
                btnSensorDown.Enabled = true;
            if ((clbSensor.SelectedIndex == 1 && !(mIInterface is AURUS_OLED_Interface)) || clbSensor.SelectedIndex == 0)
                btnSensorUp.Enabled = false;
            else
                btnSensorUp.Enabled = true;
        }

        private void clbSensor_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (mInit) return;

            // ItemCheck fires before the new state is applied, so a row that is still in
            // CheckedIndices is being unticked and its entry becomes hidden. The selected row is
            // taken as the changed one, since CheckOnClick selects and toggles a row in the same
            // click.
            if (clbSensor.CheckedIndices.Contains(clbSensor.SelectedIndex))
            {
                mSensDisplayInfo[clbSensor.SelectedIndex].mVisible = false;
            }
            else
                mSensDisplayInfo[clbSensor.SelectedIndex].mVisible = true;
        }
        private void clbAudio_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Audio entries have no fixed first row: anything below the top can move up, and
            // anything above the bottom can move down.
            if (clbAudio.SelectedIndex == clbAudio.Items.Count - 1)
                btnAudioDown.Enabled = false;
            else
                btnAudioDown.Enabled = true;
            if (clbAudio.SelectedIndex < 1)
                btnAudioUp.Enabled = false;
            else
                btnAudioUp.Enabled = true;
        }

        private void clbAudio_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (mInit) return;

            // Reads CheckedIndices before the change is applied, as the sensor handler does.
            if (clbAudio.CheckedIndices.Contains(clbAudio.SelectedIndex))
            {
                mAudioDisplayInfo[clbAudio.SelectedIndex].mVisible = false;
            }
            else
                mAudioDisplayInfo[clbAudio.SelectedIndex].mVisible = true;
        }

        /// <summary>
        /// Frees the designer component container when disposing, then calls the base Form's
        /// Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Builds and lays out the controls, taking their text, sizes and positions from the form's
        /// resources and wiring each event handler. Cancel carries DialogResult.Cancel and is the
        /// CancelButton, so when the form is shown with ShowDialog, Cancel or Escape closes it
        /// without calling SetDisplayInfo.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormLCD));
            this.clbSensor = new System.Windows.Forms.CheckedListBox();
            this.btnSensorDown = new System.Windows.Forms.Button();
            this.btnSensorUp = new System.Windows.Forms.Button();
            this.grbSensorZones = new System.Windows.Forms.GroupBox();
            this.pnlSensorBottom = new System.Windows.Forms.Panel();
            this.flpSensorBottom = new System.Windows.Forms.FlowLayoutPanel();
            this.txbSensor = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.grbAudioZones = new System.Windows.Forms.GroupBox();
            this.clbAudio = new System.Windows.Forms.CheckedListBox();
            this.txbAudio = new System.Windows.Forms.TextBox();
            this.pnlAudioBottom = new System.Windows.Forms.Panel();
            this.flpAudioBottom = new System.Windows.Forms.FlowLayoutPanel();
            this.btnAudioUp = new System.Windows.Forms.Button();
            this.btnAudioDown = new System.Windows.Forms.Button();
            this.flpBottom = new System.Windows.Forms.FlowLayoutPanel();
            this.grbSensorZones.SuspendLayout();
            this.pnlSensorBottom.SuspendLayout();
            this.flpSensorBottom.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.grbAudioZones.SuspendLayout();
            this.pnlAudioBottom.SuspendLayout();
            this.flpAudioBottom.SuspendLayout();
            this.flpBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // clbSensor
            // 
            this.clbSensor.CheckOnClick = true;
            resources.ApplyResources(this.clbSensor, "clbSensor");
            this.clbSensor.FormattingEnabled = true;
            this.clbSensor.Name = "clbSensor";
            this.clbSensor.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.clbSensor_ItemCheck);
            this.clbSensor.SelectedIndexChanged += new System.EventHandler(this.clbSensor_SelectedIndexChanged);
            // 
            // btnSensorDown
            // 
            resources.ApplyResources(this.btnSensorDown, "btnSensorDown");
            this.btnSensorDown.Name = "btnSensorDown";
            this.btnSensorDown.Click += new System.EventHandler(this.btnSensorDown_Click);
            // 
            // btnSensorUp
            // 
            resources.ApplyResources(this.btnSensorUp, "btnSensorUp");
            this.btnSensorUp.Name = "btnSensorUp";
            this.btnSensorUp.Click += new System.EventHandler(this.btnSensorUp_Click);
            // 
            // grbSensorZones
            // 
            resources.ApplyResources(this.grbSensorZones, "grbSensorZones");
            this.grbSensorZones.Controls.Add(this.clbSensor);
            this.grbSensorZones.Controls.Add(this.pnlSensorBottom);
            this.grbSensorZones.Controls.Add(this.txbSensor);
            this.grbSensorZones.Name = "grbSensorZones";
            this.grbSensorZones.TabStop = false;
            // 
            // pnlSensorBottom
            // 
            resources.ApplyResources(this.pnlSensorBottom, "pnlSensorBottom");
            this.pnlSensorBottom.Controls.Add(this.flpSensorBottom);
            this.pnlSensorBottom.Name = "pnlSensorBottom";
            // 
            // flpSensorBottom
            // 
            resources.ApplyResources(this.flpSensorBottom, "flpSensorBottom");
            this.flpSensorBottom.Controls.Add(this.btnSensorUp);
            this.flpSensorBottom.Controls.Add(this.btnSensorDown);
            this.flpSensorBottom.Name = "flpSensorBottom";
            // 
            // txbSensor
            // 
            this.txbSensor.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.txbSensor, "txbSensor");
            this.txbSensor.Name = "txbSensor";
            this.txbSensor.ReadOnly = true;
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.grbSensorZones);
            this.flowLayoutPanel1.Controls.Add(this.grbAudioZones);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // grbAudioZones
            // 
            resources.ApplyResources(this.grbAudioZones, "grbAudioZones");
            this.grbAudioZones.Controls.Add(this.clbAudio);
            this.grbAudioZones.Controls.Add(this.txbAudio);
            this.grbAudioZones.Controls.Add(this.pnlAudioBottom);
            this.grbAudioZones.Name = "grbAudioZones";
            this.grbAudioZones.TabStop = false;
            // 
            // clbAudio
            // 
            this.clbAudio.CheckOnClick = true;
            resources.ApplyResources(this.clbAudio, "clbAudio");
            this.clbAudio.FormattingEnabled = true;
            this.clbAudio.Name = "clbAudio";
            this.clbAudio.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.clbAudio_ItemCheck);
            this.clbAudio.SelectedIndexChanged += new System.EventHandler(this.clbAudio_SelectedIndexChanged);
            // 
            // txbAudio
            // 
            this.txbAudio.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.txbAudio, "txbAudio");
            this.txbAudio.Name = "txbAudio";
            this.txbAudio.ReadOnly = true;
            // 
            // pnlAudioBottom
            // 
            resources.ApplyResources(this.pnlAudioBottom, "pnlAudioBottom");
            this.pnlAudioBottom.Controls.Add(this.flpAudioBottom);
            this.pnlAudioBottom.Name = "pnlAudioBottom";
            // 
            // flpAudioBottom
            // 
            resources.ApplyResources(this.flpAudioBottom, "flpAudioBottom");
            this.flpAudioBottom.Controls.Add(this.btnAudioUp);
            this.flpAudioBottom.Controls.Add(this.btnAudioDown);
            this.flpAudioBottom.Name = "flpAudioBottom";
            // 
            // btnAudioUp
            // 
            resources.ApplyResources(this.btnAudioUp, "btnAudioUp");
            this.btnAudioUp.Name = "btnAudioUp";
            this.btnAudioUp.Click += new System.EventHandler(this.btnAudioUp_Click);
            // 
            // btnAudioDown
            // 
            resources.ApplyResources(this.btnAudioDown, "btnAudioDown");
            this.btnAudioDown.Name = "btnAudioDown";
            this.btnAudioDown.Click += new System.EventHandler(this.btnAudioDown_Click);
            // 
            // flpBottom
            // 
            resources.ApplyResources(this.flpBottom, "flpBottom");
            this.flpBottom.Controls.Add(this.btnOK);
            this.flpBottom.Controls.Add(this.btnCancel);
            this.flpBottom.Name = "flpBottom";
            // 
            // FormLCD
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.flpBottom);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormLCD";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.grbSensorZones.ResumeLayout(false);
            this.grbSensorZones.PerformLayout();
            this.pnlSensorBottom.ResumeLayout(false);
            this.pnlSensorBottom.PerformLayout();
            this.flpSensorBottom.ResumeLayout(false);
            this.flpSensorBottom.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.grbAudioZones.ResumeLayout(false);
            this.grbAudioZones.PerformLayout();
            this.pnlAudioBottom.ResumeLayout(false);
            this.pnlAudioBottom.PerformLayout();
            this.flpAudioBottom.ResumeLayout(false);
            this.flpAudioBottom.PerformLayout();
            this.flpBottom.ResumeLayout(false);
            this.flpBottom.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
