/*
 * A control for an RS232 output that holds at most one device. The add button asks the base class
 * to select a device, checks it and has the table manager register its zones and sources, and
 * other devices too for the "other" kind. ReCalChilds then rebuilds the single child panel to
 * match the device type and turns the add button off while a device is configured. UpdateSources
 * and FullUpdate pass the audio source list only to an amplifier child.
 */
using be.cyladex.irtable.irtable;
using be.cyladex.irtable.irtable.serialtype;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.interfaces.audio;
using be.cyladex.nbtfile.interfaces;
using be.cyladex.prosoft.forms;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace be.cyladex.prosoft.avsoft
{
    public partial class ucRS232 : ucAudioOutput
    {
        #region Variables

        /// <summary>
        /// Comes from the constructor and is used only for the Add* calls; lookups into the table
        /// go through the parent form's own manager.
        /// </summary>
        private IDoipTableManager _doipTableManager;

        #endregion Variables

        #region Constructor

        public ucRS232(RS232 r, FrmAVSOFT parent, IDoipTableManager doipTableManager) : base(r, parent)
        {
            _doipTableManager = doipTableManager;
            // The designer part attaches no click handler to btnAddDevice, so it is wired here.
            btnAddDevice.Click += btnAddDevice_Click;
        }

        #endregion Constructor

        #region Private Methods

        private void btnAddDevice_Click(object sender, EventArgs e)
        {
            // Stops unless the selection dialog returns OK, or when the first device has an empty
            // brand or type.
            if (ShowFormSelectDevice() != DialogResult.OK) return;
            if (mOutput.mDevices[0].mBrand.Equals("") || mOutput.mDevices[0].mType.Equals("")) return;

            // The interface is the one whose index belongs to the item selected in the form's
            // audio interface list.
            var intf = (InputInterface)formAV_Soft.DoipTableManager.DoipTable.InputInterfaces[((CmbObject)formAV_Soft.lsbAudInterfaces.SelectedItem).Index];
            var o = mOutput.mDevices[mOutput.mDevices.Count - 1];
            var brand = SerialLibrary.mSerialBrands[o.mBrand];
            // The cast throws if the library type is not a SerialTypeAV.
            var stype = (SerialTypeAV)brand.mTypes[o.mType];
            if (!CheckCanAddDevice(intf, stype)) return;
            // The first device's zone and source lists are emptied before the manager calls below
            // add entries.
            mOutput.mDevices[0].mZones.Clear();
            mOutput.mDevices[0].mSources.Clear();
            _doipTableManager.AddAudioZones(intf as AVSoftInterface, brand, stype, o);
            _doipTableManager.AddAudioSources(intf as AVSoftInterface, brand, stype, mOutput, "RS232");
            // Only the "other" kind of device also gets its other devices registered, under the
            // same "RS232" label.
            if (stype is SerialTypeOther)
                _doipTableManager.AddOtherDevices(intf, brand, stype, mOutput, "RS232");

            ReCalChilds();
            formAV_Soft.SetSaved(false);
        }

        #endregion Private Methods

        #region Public Methods

        /// <summary>
        /// Rebuilds the single child panel. With no devices the add button is enabled and nothing
        /// else is done. With a brand and type that the library still holds, the button is disabled
        /// and one panel is added: amplifier, source or other, always for device index 0.
        /// </summary>
        public override void ReCalChilds()
        {
            tlpZonesSources.Controls.Clear();
            tlpZonesSources.RowCount = 0;
            if (mOutput.mDevices.Count == 0)
            {
                btnAddDevice.Enabled = true;
                Refresh();
                return;
            }
            if (!mOutput.mDevices[0].mBrand.Equals("") && !mOutput.mDevices[0].mType.Equals(""))
            {
                btnAddDevice.Enabled = false;
                SerialBrand brand = null;
                SerialType stype = null;
                // If the brand or type is missing from the library, the device is dropped and the
                // method returns before the form's sources are updated.
                try
                {
                    brand = SerialLibrary.mSerialBrands[mOutput.mDevices[0].mBrand];
                    stype = brand.mTypes[mOutput.mDevices[0].mType];
                }
                catch (KeyNotFoundException)
                {
                    //Brand or type was removed from irtable
                    mOutput.mDevices.RemoveAt(0);
                    btnAddDevice.Enabled = true;
                    Refresh();
                    return;
                }
                if (stype is SerialTypeAmplifier)
                {
                    ucAmpDevice amp = new ucAmpDevice(mOutput, formAV_Soft.DoipTableManager.DoipTable.Audsources, formAV_Soft, 0, false);
                    tlpZonesSources.RowCount++;
                    tlpZonesSources.Controls.Add(amp);
                    amp.Dock = DockStyle.Fill;
                }
                else if (stype is SerialTypeSource)
                {
                    ucSrcDevice src = new ucSrcDevice(mOutput, formAV_Soft, 0);
                    tlpZonesSources.RowCount++;
                    tlpZonesSources.Controls.Add(src);
                    src.Dock = DockStyle.Fill;
                }
                else
                {
                    ucOtherDevice other = new ucOtherDevice(mOutput, formAV_Soft, 0);
                    tlpZonesSources.RowCount++;
                    tlpZonesSources.Controls.Add(other);
                    other.Dock = DockStyle.Fill;
                }
            }
            else
            {
                btnAddDevice.Enabled = true;
            }
            formAV_Soft.UpdateSources();
            // Reset here. FullUpdate later raises it to the preferred size once the amplifier
            // layout is known.
            MinimumSize = new Size(0, 0);
            Refresh();
        }

        internal override void UpdateSources(TTSortedList<int, TTAudioSource> sortedList)
        {
            foreach (Control cc in tlpZonesSources.Controls)
            {
                // The exact type is compared, so only ucAmpDevice children receive the list; any
                // derived type would not.
                if (cc.GetType() == typeof(ucAmpDevice)) ((ucAmpDevice)cc).UpdateInputs(sortedList);
            }
        }

        internal override void FullUpdate(TTSortedList<int, TTAudioSource> sortedList)
        {
            foreach (Control cc in tlpZonesSources.Controls)
            {
                if (cc.GetType() == typeof(ucAmpDevice)) ((ucAmpDevice)cc).initLayout(sortedList);
            }
            MinimumSize = this.PreferredSize;
        }

        #endregion Public Methods
    }
}
