/*
 * Base user control for one serial output on the AV settings form. It holds the output and the
 * parent form, opens the device-selection dialog, and checks whether a device that was just added
 * still fits. The check covers the free audio capacity and the selected interface's zone, source
 * and other-device limits. Callers read the new device as the last entry of the output's device
 * list, and the check removes that entry when it fails. Subclasses override ReCalChilds to rebuild
 * their rows. Dialog events are passed on to the parent form so it can save the IR database or
 * refresh its outputs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using be.cyladex.irtable.irtable;
using be.cyladex.irtable.irtable.serialtype;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.interfaces.audio;
using be.cyladex.nbtfile.interfaces;

namespace be.cyladex.prosoft.avsoft
{
    public class ucAudioOutput : UserControl
    {
        public SerialOutput mOutput;
        public FrmAVSOFT formAV_Soft;
        private System.ComponentModel.IContainer components = null;

        public ucAudioOutput()
        {
            InitializeComponent();
        }

        /// <summary>
        /// InitializeComponent is virtual, so a subclass's override builds its controls here,
        /// before ReCalChilds uses them. At that point the subclass constructor body has not run
        /// yet.
        /// </summary>
        public ucAudioOutput(SerialOutput output, FrmAVSOFT parent)
        {
            mOutput = output;
            formAV_Soft = parent;
            InitializeComponent();
            ReCalChilds();
        }

        /// <summary>
        /// These hooks do nothing by default: ReCalChilds rebuilds the child rows, and
        /// UpdateSources and FullUpdate pass the sorted source list down to them.
        /// </summary>
        public virtual void ReCalChilds() { }
        internal virtual void UpdateSources(TTSortedList<int, TTAudioSource> sortedList) { }
        internal virtual void FullUpdate(TTSortedList<int, TTAudioSource> sortedList) { }
        
        /// <summary>
        /// The dialog gets the current device count along with the parent's port list and table
        /// manager. The dialog result is returned unchanged.
        /// </summary>
        protected DialogResult ShowFormSelectDevice()
        {
            FrmSelectDevice frmd = new FrmSelectDevice(mOutput, mOutput.mDevices.Count, true, formAV_Soft.GetTdsPortList(), formAV_Soft.DoipTableManager);
            frmd.SaveIRDBNeeded += frmd_SaveIRDBNeeded;
            frmd.RefreshOutputsNeeded += frmd_RefreshOutputsNeeded;
            return frmd.ShowDialog();
        }

        /// <summary>
        /// The overall free-audio check runs first, then the three per-interface limits. Either
        /// failure shows a message, drops the last device and returns false. Example: with
        /// mAudZoneCount 8 and 6 zones in use, an amplifier type with mZoneCount 4 gives 6 + 4 = 10
        /// &gt; 8, so the device is rejected.
        /// </summary>
        protected bool CheckCanAddDevice(InputInterface inputInterface, SerialTypeAV type)
        {
            if (!formAV_Soft.DoipTableManager.DoipTable.AudioFree(formAV_Soft.GetCentrale(), formAV_Soft.DoipTableManager.DoipTable.audiozones))
            {
                TTMessageBox.Show(formAV_Soft.RsmText.GetString("msbText49"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                mOutput.mDevices.RemoveAt(mOutput.mDevices.Count - 1);
                return false;
            }
            else if(inputInterface.mAudZones.Count + GetZoneCount(type) > inputInterface.mAudZoneCount || 
                    inputInterface.mAudSources.Count + GetSourceCount(type) > inputInterface.mAudSourceCount ||
                    inputInterface.mOtherDevs.Count + GetOtherCount(type) > inputInterface.mOtherCount)
            {
                TTMessageBox.Show(formAV_Soft.RsmText.GetString("msbText57"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                mOutput.mDevices.RemoveAt(mOutput.mDevices.Count - 1);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Only amplifier types add zones; every other type counts 0.
        /// </summary>
        private int GetZoneCount(SerialTypeAV type)
        {
            if (type is SerialTypeAmplifier)
                return ((SerialTypeAmplifier)type).mZoneCount;
            else
                return 0;
        }

        /// <summary>
        /// Amplifiers count their internal sources and source types count their own sources;
        /// anything else counts 0.
        /// </summary>
        private int GetSourceCount(SerialTypeAV type)
        {
            if (type is SerialTypeAmplifier)
                return ((SerialTypeAmplifier)type).mInternalSourceCount;
            else if (type is SerialTypeSource)
                return ((SerialTypeSource)type).mSourceCount;
            else
                return 0;
        }

        /// <summary>
        /// Only "other" types add to the other-device count.
        /// </summary>
        private int GetOtherCount(SerialTypeAV type)
        {
            if (type is SerialTypeOther)
                return ((SerialTypeOther)type).mOtherCount;
            else
                return 0;
        }

        #region EVENTS

        void frmd_SaveIRDBNeeded(object sender, EventArgs e)
        {
            formAV_Soft.SaveIRDB();
        }

        void frmd_RefreshOutputsNeeded(object sender, EventArgs e)
        {
            formAV_Soft.RefreshOutputs(true);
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
        public virtual void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucAudioOutput));
            this.SuspendLayout();
            // 
            // ucAudioOutput
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ucAudioOutput";
            this.ResumeLayout(false);
        }
    }
}
