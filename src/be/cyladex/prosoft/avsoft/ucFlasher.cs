/*
 * Panel for a flasher output: each device configured on the output gets one row, with a control
 * chosen by device kind, and the user can add more devices. Adding goes through the base dialog
 * and capacity check. It then registers zones, sources and, for "other" types, other devices with
 * the table manager under the "FL" tag, rebuilds the rows and marks the form unsaved. ReCalChilds
 * removes devices whose brand or type is missing from the serial library. It enables the add
 * button only when the selected interface allows several devices on this output or the output is
 * empty. UpdateSources and FullUpdate pass the source list only to amplifier rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using be.cyladex.irtable.irtable;
using be.cyladex.irtable.irtable.serialtype;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.interfaces.audio;
using be.cyladex.nbtfile.interfaces;

namespace be.cyladex.prosoft.avsoft
{
    public class ucFlasher : ucAudioOutput
    {
        private IDoipTableManager _doipTableManager;
        private Label lblID;
        private Button btnAddDevice;
        private TableLayoutPanel tlpZonesSources;
        private Panel pnlTop;
        private IContainer components = null;

        /// <summary>
        /// The base constructor has already run the overriding InitializeComponent and a first
        /// ReCalChilds, so lblID and the button exist here. The click handler is hooked up after
        /// that first rebuild.
        /// </summary>
        public ucFlasher(Flasher f, FrmAVSOFT parent, IDoipTableManager doipTableManager)
            : base(f, parent)
        {
            _doipTableManager = doipTableManager;
            this.lblID.Text = "Flasher " + f.mIndex.ToString();
            this.btnAddDevice.Click += new EventHandler(btnAddDevice_Click);
        }
        #region EVENTS

        /// <summary>
        /// Nothing happens unless the dialog returns OK. The device the dialog added is taken to be
        /// the last one in mDevices.
        /// </summary>
        void btnAddDevice_Click(object sender, EventArgs e)
        {
            if (ShowFormSelectDevice() != DialogResult.OK)
                return;

            AVSoftInterface inputInterface = GetAvSoftInterface();
            TTSerialDevice device = mOutput.mDevices[mOutput.mDevices.Count - 1];

            SerialBrand brand = SerialLibrary.mSerialBrands[device.mBrand];
            SerialTypeAV type = (SerialTypeAV)brand.mTypes[device.mType];

            // The capacity check runs before any table change, so a rejected device leaves the
            // table untouched; the check itself removes the device from the output.
            if (!CheckCanAddDevice(inputInterface, type))
                return;

            // Zones and sources are added for every type, while other devices are added only for
            // SerialTypeOther.
            _doipTableManager.AddAudioZones(inputInterface, brand, type, device);
            _doipTableManager.AddAudioSources(inputInterface, brand, type, mOutput, "FL");
            if (type is SerialTypeOther)
                _doipTableManager.AddOtherDevices(inputInterface, brand, type, mOutput, "FL");

            ReCalChilds();
            formAV_Soft.SetSaved(false);
        }

        /// <summary>
        /// The interface is the one selected in the parent's audio interface list; that item's
        /// Index is the position in InputInterfaces.
        /// </summary>
        private AVSoftInterface GetAvSoftInterface()
        {
            return (AVSoftInterface)formAV_Soft.DoipTableManager.DoipTable.InputInterfaces[((CmbObject)formAV_Soft.lsbAudInterfaces.SelectedItem).Index];
        }

        #endregion

        #region OVERRIDES

        /// <summary>
        /// Clears all rows and resets RowCount, then adds one row per device that has both a brand
        /// and a type. Devices with an empty brand or type are skipped but stay in the list.
        /// </summary>
        public override void ReCalChilds()
        {
            this.tlpZonesSources.Controls.Clear();
            tlpZonesSources.RowCount = 0;

            for (int i = 0; i < mOutput.mDevices.Count; i++)
            {
                if (!mOutput.mDevices[i].mBrand.Equals("") && !mOutput.mDevices[i].mType.Equals(""))
                {
                    try
                    {
                        SerialBrand brand = SerialLibrary.mSerialBrands[mOutput.mDevices[i].mBrand];
                        SerialType type = brand.mTypes[mOutput.mDevices[i].mType];

                        // Amplifiers get a ucAmpDevice fed with the table's audio sources, sources
                        // get a ucSrcDevice, and every other type gets a ucOtherDevice. Each row
                        // receives index i so it edits that device.
                        if (type is SerialTypeAmplifier)
                        {
                            ucAmpDevice ucA = new ucAmpDevice(this.mOutput, formAV_Soft.DoipTableManager.DoipTable.Audsources, formAV_Soft, i, false);
                            tlpZonesSources.RowCount += 1;
                            tlpZonesSources.Controls.Add(ucA);
                            ucA.Dock = DockStyle.Fill;
                        }
                        else if (type is SerialTypeSource)
                        {
                            ucSrcDevice ucS = new ucSrcDevice(mOutput, formAV_Soft, i);
                            tlpZonesSources.RowCount += 1;
                            tlpZonesSources.Controls.Add(ucS);
                            ucS.Dock = DockStyle.Fill;
                        }
                        else
                        {
                            ucOtherDevice ucO = new ucOtherDevice(mOutput, formAV_Soft, i);
                            tlpZonesSources.RowCount += 1;
                            tlpZonesSources.Controls.Add(ucO);
                            ucO.Dock = DockStyle.Fill;
                        }
                    }
                    catch (KeyNotFoundException)
                    {
                        // Cleanup of unsupported devices
                        mOutput.mDevices.RemoveAt(i);
                        // The removal shifts later devices down by one, so stepping i back keeps
                        // the next one from being skipped. Example: with devices A, B, C and B
                        // unknown at i = 1, B is removed, i becomes 0, and the loop's i++ then
                        // visits C at index 1.
                        i--;
                    }
                }
            }

            // Example: on an output that allows only one device and already holds one, the button
            // is disabled.
            if (GetAvSoftInterface().SupportsMultipleDevicesOnOutput(mOutput.mIndex) || mOutput.mDevices.Count == 0) btnAddDevice.Enabled = true;
            else btnAddDevice.Enabled = false;

            // update sources (so that the needed ready check are done correctly updating all sources)
            if (GetAvSoftInterface().SupportsMultipleDevicesOnOutput(mOutput.mIndex))
                this.formAV_Soft.UpdateSources();

            this.Refresh();
        }

        /// <summary>
        /// Only amplifier rows take the updated source list.
        /// </summary>
        internal override void UpdateSources(TTSortedList<int, TTAudioSource> sortedList)
        {
            //FL: update whole tlp
            foreach (Control c in this.tlpZonesSources.Controls)
            {
                // The exact type comparison means a subclass of ucAmpDevice would not match here.
                if (c.GetType() == typeof(ucAmpDevice))
                    ((ucAmpDevice)c).UpdateInputs(sortedList);
            }
        }

        internal override void FullUpdate(TTSortedList<int, TTAudioSource> sortedList)
        {
            foreach (Control c in this.tlpZonesSources.Controls)
            {
                if (c.GetType() == typeof(ucAmpDevice))
                    ((ucAmpDevice)c).initLayout(sortedList);
            }
        }

        #endregion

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        public override void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucFlasher));
            this.lblID = new System.Windows.Forms.Label();
            this.btnAddDevice = new System.Windows.Forms.Button();
            this.tlpZonesSources = new System.Windows.Forms.TableLayoutPanel();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.pnlTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblID
            // 
            resources.ApplyResources(this.lblID, "lblID");
            this.lblID.Name = "lblID";
            // 
            // btnAddDevice
            // 
            resources.ApplyResources(this.btnAddDevice, "btnAddDevice");
            this.btnAddDevice.Name = "btnAddDevice";
            this.btnAddDevice.UseVisualStyleBackColor = true;
            // 
            // tlpZonesSources
            // 
            resources.ApplyResources(this.tlpZonesSources, "tlpZonesSources");
            this.tlpZonesSources.Name = "tlpZonesSources";
            // 
            // pnlTop
            // 
            resources.ApplyResources(this.pnlTop, "pnlTop");
            this.pnlTop.Controls.Add(this.lblID);
            this.pnlTop.Controls.Add(this.btnAddDevice);
            this.pnlTop.Name = "pnlTop";
            // 
            // ucFlasher
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.tlpZonesSources);
            this.Controls.Add(this.pnlTop);
            this.MinimumSize = new System.Drawing.Size(330, 0);
            this.Name = "ucFlasher";
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
