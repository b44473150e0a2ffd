/*
 * Panel for an audio output that holds uncontrolled sources, one table row per source device. The
 * add button appends a fixed CYLADEX uncontrolled-source device to mOutput.mDevices, checks it
 * against the interface selected in the main form, registers its audio sources in the DoIP tables
 * and then rebuilds the rows with ReCalChilds. ReCalChilds reads mOutput.mDevices and may remove
 * entries, so it is also where the main form's source list is refreshed. Nothing in this class
 * disables the add button, so several devices can be added.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using be.cyladex.irtable.irtable;
using be.cyladex.irtable.irtable.serialtype;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.doip.interfaces.audio;
using be.cyladex.prosoft.avsoft.resources;

namespace be.cyladex.prosoft.avsoft.avsoft
{
    public class ucUncontrolled : ucAudioOutput
    {
        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.Button btnAddDevice;
        private System.Windows.Forms.Label lblID;
        private System.Windows.Forms.TableLayoutPanel tlpSources;
        private System.ComponentModel.IContainer components = null;

        public ucUncontrolled()
            : base()
        {
        }

        public ucUncontrolled(IPOutput r, FrmAVSOFT parent)
            : base((SerialOutput)r, parent)
        {
            // event voor het toevoegen van een device
            btnAddDevice.Click += new EventHandler(btnAddDevice_Click);
        }

        #region OpenAddWindow
        private void btnAddDevice_Click(object sender, EventArgs e)
        {
            TTSerialDevice ttd = new TTSerialDevice();
            ttd.mBrand = "CYLADEX";
            // set the type for uncontrolled sources
            ttd.mType = "Uncontrolled source";
            mOutput.mDevices.Add(ttd);

            // lsbAudInterfaces must have a selected CmbObject; its Index picks the input interface
            // the device is added to.
            var ii = formAV_Soft.DoipTableManager.DoipTable.InputInterfaces[(formAV_Soft.lsbAudInterfaces.SelectedItem as CmbObject).Index];
            TTSerialDevice d = mOutput.mDevices[mOutput.mDevices.Count - 1];
            // Both lookups need the fixed brand and type to exist in SerialLibrary; a missing key
            // throws KeyNotFoundException, which is not caught here.
            SerialBrand sb = SerialLibrary.mSerialBrands[d.mBrand];
            // The type must be a SerialTypeAV, or this cast throws InvalidCastException.
            SerialTypeAV st = (SerialTypeAV)sb.mTypes[d.mType];
            if (!CheckCanAddDevice(ii, st))
                return;

            // add audio sources
            formAV_Soft.DoipTableManager.AddAudioSources((ii as AVSoftInterface), sb, st, mOutput, null);

            ReCalChilds();
            formAV_Soft.SetSaved(false);

        }
        #endregion

        #region ReCalChilds
        public override void ReCalChilds()
        {
            // remove all
            tlpSources.Controls.Clear();
            tlpSources.RowCount = 0;
            // Row styles are cleared along with the rows, so each row added below gets exactly one
            // AutoSize style.
            tlpSources.RowStyles.Clear();
            //recreate all
            for (int i = 0; i < mOutput.mDevices.Count; i++)
            {
                if (!mOutput.mDevices[i].mBrand.Equals("") && !mOutput.mDevices[i].mType.Equals(""))
                {
                    // eerst controle uitvoeren op busaddress en zones
                    try
                    {
                        // eerst de brand en type opzoeken
                        SerialBrand br = SerialLibrary.mSerialBrands[mOutput.mDevices[i].mBrand];
                        // Types other than SerialTypeSource are looked up but get no row.
                        SerialType st = br.mTypes[mOutput.mDevices[i].mType];
                        // controle van het serialtype
                        if (st is SerialTypeSource)
                        {
                            ucSrcDevice isr = new ucSrcDevice(mOutput, formAV_Soft, i);
                            tlpSources.RowStyles.Add(new RowStyle(SizeType.AutoSize, 1));
                            tlpSources.RowCount++;
                            tlpSources.Controls.Add(isr);
                            isr.Dock = DockStyle.Fill;
                        }
                    }
                    catch (KeyNotFoundException)
                    {
                        // no device ??
                        mOutput.mDevices.RemoveAt(i);
                        // RemoveAt shifts the next device into slot i, so stepping back makes the
                        // loop still visit it.
                        i--;
                    }
                }
            }
            // Runs after the loop because devices may have been removed above.
            formAV_Soft.UpdateSources();
            this.Refresh();
        }
        #endregion

        #region IDisposable component

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #endregion

        #region component code
        public override void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucUncontrolled));
            this.pnlTop = new System.Windows.Forms.Panel();
            this.lblID = new System.Windows.Forms.Label();
            this.btnAddDevice = new System.Windows.Forms.Button();
            this.tlpSources = new System.Windows.Forms.TableLayoutPanel();
            this.pnlTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlTop
            // 
            resources.ApplyResources(this.pnlTop, "pnlTop");
            this.pnlTop.Controls.Add(this.lblID);
            this.pnlTop.Controls.Add(this.btnAddDevice);
            this.pnlTop.Name = "pnlTop";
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
            // tlpSources
            // 
            resources.ApplyResources(this.tlpSources, "tlpSources");
            this.tlpSources.Name = "tlpSources";
            // 
            // ucUncontrolled
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.tlpSources);
            this.Controls.Add(this.pnlTop);
            this.MinimumSize = new System.Drawing.Size(330, 0);
            this.Name = "ucUncontrolled";
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
