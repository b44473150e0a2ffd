/*
 * A panel for one source-type serial device on an output: brand and type labels, then one row per
 * source with a name box and a details button. Name edits are written straight into the form's
 * DoIP audio source table. Delete removes the device's sources from that table and from the
 * selected interface, then asks the grandparent output control to rebuild. Edit opens a record
 * form and, on OK, replaces the library type with its result. mCodeEvent keeps the constructor's
 * own text assignments from counting as edits.
 */
using be.cyladex.irtable.irtable;
using be.cyladex.irtable.irtable.serialtype;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.nbtfile.doip;
using be.cyladex.prosoft.forms;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace be.cyladex.prosoft.avsoft
{
    public partial class ucSrcDevice : UserControl
    {
        #region Variables

        /// <summary>
        /// The output whose mDevices list holds this device. mIndex selects the entry and is fixed
        /// at construction.
        /// </summary>
        private SerialOutput mOutput;
        private FrmAVSOFT FrmMain;
        private int mIndex;
        private ToolTip mTooltip;

        #endregion Variables

        #region Private properties

        /// <summary>
        /// Stays true while the constructor fills the text boxes, so tName_TextChanged ignores
        /// those assignments. It is cleared as the constructor's last step.
        /// </summary>
        private bool mCodeEvent = true;

        #endregion Private properties

        #region Constructor

        public ucSrcDevice(SerialOutput output, FrmAVSOFT parent, int index)
        {
            mOutput = output;
            mTooltip = new ToolTip();
            InitializeComponent();
            FrmMain = parent;

            // An output of exact type RS232 always uses position 0, so an RS232 output passed
            // index 3 still shows device 0. Other outputs use the given index.
            if (mOutput.GetType() == typeof(RS232))
            {
                mIndex = 0;
            }
            else
            {
                mIndex = index;
            }
            lblBrandName.Text = mOutput.mDevices[mIndex].mBrand;
            lblTypeName.Text = mOutput.mDevices[mIndex].mType;
            var br = SerialLibrary.mSerialBrands[mOutput.mDevices[mIndex].mBrand];
            // The cast throws unless the library type is a SerialTypeSource.
            var st = (SerialTypeSource)br.mTypes[mOutput.mDevices[mIndex].mType];
            if (st.mCyladex) btnEdit.Enabled = false;

            // mSources must hold at least mSourceCount entries, and each must be a key in
            // Audsources, or building the rows fails.
            for (var i = 0; i < st.mSourceCount; i++)
            {
                var pnl = new Panel();
                pnl.AutoSize = true;
                pnl.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                pnl.Dock = DockStyle.Fill;

                var lbl = new Label();
                lbl.Text = "Source display name:";
                lbl.Location = new Point(19, 6);
                lbl.AutoSize = true;
                pnl.Controls.Add(lbl);

                var tbx = new TextBox();
                tbx.Text = (FrmMain.DoipTableManager.DoipTable.Audsources[mOutput.mDevices[mIndex].mSources[i]]).Name;
                // The box sits 1 pixel right of the label, and the button sits 5 pixels right of
                // the box.
                tbx.Location = new Point(lbl.Right + 1, 3);
                tbx.Size = new Size(55, 20);
                // The row position lets the handler find the matching entry in mSources.
                tbx.Tag = i;
                tbx.TextChanged += tName_TextChanged;
                tbx.MaxLength = 20;
                mTooltip.SetToolTip(tbx, "Enter a name for this AUDIO SOURCE");
                pnl.Controls.Add(tbx);

                var btn = new Button();
                btn.Text = "Details";
                btn.Location = new Point(tbx.Right + 5, 1);
                btn.Size = new Size(75, 24);
                btn.UseVisualStyleBackColor = true;
                // The button carries the audio source object itself, which the details dialog
                // receives.
                btn.Tag = FrmMain.DoipTableManager.DoipTable.Audsources[mOutput.mDevices[mIndex].mSources[i]];
                btn.Click += btnDetails_Click;
                pnl.Controls.Add(btn);
                flpSources.Controls.Add(pnl);
            }
            mCodeEvent = false;
        }

        #endregion Constructor

        #region Private Methods

        private void tName_TextChanged(object sender, EventArgs e)
        {
            if (mCodeEvent) return;
            var tb = (TextBox)sender;
            var index = (int)tb.Tag;

            // Blank or whitespace-only text is ignored and the old name stays. Otherwise the
            // trimmed text is stored, so "  CD " becomes "CD".
            if (!tb.Text.Trim().Equals(""))
            {
                (FrmMain.DoipTableManager.DoipTable.Audsources[mOutput.mDevices[mIndex].mSources[index]]).Name = tb.Text.Trim();
                FrmMain.SetSaved(false);
                FrmMain.UpdateSources();
            }
        }

        private void btnDetails_Click(object sender, EventArgs e)
        {
            var frmds = new FormAudioSource((TTAudioSource)((Button)sender).Tag);
            frmds.ShowDialog();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            var brand = mOutput.mDevices[mIndex].mBrand;
            var type = mOutput.mDevices[mIndex].mType;
            var arg = brand + " - " + type;
            // Cancel leaves everything unchanged. The confirmation text is the msbText55 resource,
            // filled with "brand - type".
            if (TTMessageBox.Show(string.Format(FrmMain.RsmText.GetString("msbText55"), arg), System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Question) == DialogResult.Cancel) return;
            var intf = FrmMain.DoipTableManager.DoipTable.InputInterfaces[((CmbObject)FrmMain.lsbAudInterfaces.SelectedItem).Index];
            // Each source key is removed from both the global audio source table and the
            // interface's own list before the device entry goes.
            foreach (var v in mOutput.mDevices[mIndex].mSources)
            {
                FrmMain.DoipTableManager.DoipTable.Audsources.Remove(v);
                intf.mAudSources.Remove(v);
            }
            mOutput.mDevices.RemoveAt(mIndex);
            ((ucAudioOutput)Parent.Parent).ReCalChilds();
            FrmMain.UpdateSources();
            FrmMain.RefreshAddButtons(true);
            FrmMain.SetSaved(false);
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            var brand = SerialLibrary.mSerialBrands[mOutput.mDevices[mIndex].mBrand];
            var stype = brand.mTypes[mOutput.mDevices[mIndex].mType];
            var frmr = new FrmRecord(stype, brand, false, mOutput, FrmMain.GetTdsPortList(), FrmMain.GetSelectedInterface());
            frmr.SaveIRDBNeeded += frmr_SaveIRDBNeeded;
            frmr.RefreshOutputsNeeded += frmr_RefreshOutputsNeeded;
            // Only an OK result writes back, storing the form's result under the same type key.
            // While the dialog is open, its events can refresh outputs and save the library.
            if (frmr.ShowDialog() == DialogResult.OK)
            {
                brand.mTypes[mOutput.mDevices[mIndex].mType] = frmr.GetResult();
            }
        }

        private void frmr_RefreshOutputsNeeded(object sender, EventArgs e)
        {
            FrmMain.RefreshOutputs(true);
        }

        private void frmr_SaveIRDBNeeded(object sender, EventArgs e)
        {
            FrmMain.SaveIRDB();
        }

        #endregion Private Methods
    }
}
