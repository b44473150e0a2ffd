/*
 * Event handlers for an input-definition dialog that check each user edit when a field loses focus
 * or a selection changes, then write accepted values into InputInterface and the sensor-zone
 * table, restoring the displayed value when an edit is rejected. Most handlers find the sensor
 * being edited through the key in InputInterface.Sensors whose value equals mInputNr, and use that
 * key to index sensorzones. The InitForm flag suppresses handlers while the code itself changes a
 * control. Leaving the dialog other than by OK puts OriginalSensorZones back into the DoipTable,
 * and OK first forces pending focus-loss commits before HandleOK decides whether to close.
 */
using System;
using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;
using be.cyladex.irtable.irtable;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.Definitions;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.nbtfile.interfaces;
using be.cyladex.prosoft.avsoft;
using be.cyladex.prosoft.usercontrols;

namespace be.cyladex.prosoft.forms
{
	using Interfaces = global::be.cyladex.nbtbase.constants.Interfaces;
    public partial class FormInputDef : Form
    {
        private void txbDaikinZoneNr_Leave(object sender, EventArgs e)
        {
            TTSensor Sens = sensorzones[InputInterface.Sensors.Keys[InputInterface.Sensors.IndexOfValue(mInputNr)]];


            // HVAC_CAN interfaces hand validation and storage to a converter chosen by the
            // configured driver name; invalid text is replaced by the converter's current id for
            // this sensor.
            if (InputInterface.Kind == Interfaces.HVAC_CAN)
            {
                IExternalHvacSensorIdConverter converter = WorkspaceContext.Current.DoipTableManager.ExternalHvacSensorIdConverterService.GetExternalHvacSensorIdConverter(_interfaceTypeDefinition.HVACConfiguration.DriverName);

                if (!converter.IsSensorIdValid(txbDaikinZoneNr.Text))
                {
                    txbDaikinZoneNr.Text = converter.GetExternalSensorId(Sens);
                    return;
                }

                converter.SetExternalSensorId(txbDaikinZoneNr.Text, Sens);
                return;
            }

            var sext = txbDaikinZoneNr.Text;
            int zoneNr = -1;

            // DAIKIN_3P text is six characters: outdoor unit at position 0, indoor unit at 2,
            // two-digit zone at 4–5; the characters at positions 1 and 3 are not inspected.
            if (InputInterface.Kind == Interfaces.DAIKIN_3P)
            {
                try
                {
                    // A five-character entry gets a '0' inserted before its last digit, so a
                    // one-digit zone such as "1-2-7" becomes "1-2-07".
                    if (sext.Length == 5) sext = sext.Insert(4, "0");
                    if (sext.Length != 6)
                    {
                        txbDaikinZoneNr.Text = sensorzones[InputInterface.Sensors[mInputNr]].GetExternalSensZoneStr(InputInterface.GetKind());
                        return;
                    }
                    int daikinOutdoorNr = int.Parse(sext.Substring(0, 1));
                    int daikinIndoorNr = int.Parse(sext.Substring(2, 1));
                    int daikinZoneNr = int.Parse(sext.Substring(4, 2));
                    // Accepted ranges are outdoor 1–2, indoor 1–4 and zone 0–15; anything else, or
                    // a non-digit that makes int.Parse throw, restores the stored value.
                    if (daikinOutdoorNr < 1 || daikinOutdoorNr > 2 || daikinIndoorNr < 1 || daikinIndoorNr > 4 || daikinZoneNr < 0 || daikinZoneNr > 15)
                    {
                        txbDaikinZoneNr.Text = sensorzones[InputInterface.Sensors[mInputNr]].GetExternalSensZoneStr(InputInterface.GetKind());
                        return;
                    }

                    // Packs the three parts into one number, 64 per outdoor unit and 16 per indoor
                    // unit: "2-3-05" gives 64 + 32 + 5 = 101, and the range runs from 0 to 127.
                    zoneNr = (daikinOutdoorNr - 1) * 64 + (daikinIndoorNr - 1) * 16 + daikinZoneNr;
                }
                catch (Exception)
                {
                    txbDaikinZoneNr.Text = sensorzones[InputInterface.Sensors.Keys[InputInterface.Sensors.IndexOfValue(mInputNr)]].GetExternalSensZoneStr(InputInterface.GetKind());
                    return;
                }
            }
            else
            {
                try
                {
                    // Other interface kinds take the whole text as the zone number.
                    zoneNr = int.Parse(sext);
                }
                catch (Exception)
                {
                    txbDaikinZoneNr.Text = sensorzones[InputInterface.Sensors.Keys[InputInterface.Sensors.IndexOfValue(mInputNr)]].GetExternalSensZoneStr(InputInterface.GetKind());
                }
            }

            try
            {
                // The zone is stored on the sensor, and the external sensor list refilled, only if
                // CheckExternalSensorAvailable accepts it; any exception in this step restores the
                // displayed value.
                if (!CheckExternalSensorAvailable(-1, zoneNr))
                {
                    txbDaikinZoneNr.Text = sensorzones[InputInterface.Sensors.Keys[InputInterface.Sensors.IndexOfValue(mInputNr)]].GetExternalSensZoneStr(InputInterface.GetKind());
                    return;
                }
                Sens.mExternalZoneNr = zoneNr;
                FillLsbExternalSensors(mInputNr);
            }
            catch (Exception)
            {
                txbDaikinZoneNr.Text = sensorzones[InputInterface.Sensors.Keys[InputInterface.Sensors.IndexOfValue(mInputNr)]].GetExternalSensZoneStr(InputInterface.GetKind());
            }
        }

        /// <summary>
        /// Does nothing when there are no sensors or nothing is selected in the list.
        /// </summary>
        private void btnDeleteDaikin_Click(object sender, EventArgs e)
        {
            if (InputInterface.Sensors.Count == 0) return;
            if (lsbExternalSensors.SelectedItem == null) return;
            var key = InputInterface.Sensors.Keys[InputInterface.Sensors.IndexOfValue(mInputNr)];
            // The same key is removed from both sensorzones and InputInterface.Sensors so the two
            // collections stay in step.
            sensorzones.Remove(key);
            InputInterface.Sensors.Remove(key);

            FillLsbExternalSensors();
            // After the refill the first remaining sensor is selected; with none left
            // CurrentSensor is cleared.
            if (lsbExternalSensors.Items.Count > 0) lsbExternalSensors.SelectedIndex = 0;
            else CurrentSensor = null;
        }

        private void cmbSpeedMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            sensorzones[InputInterface.Sensors.Keys[InputInterface.Sensors.IndexOfValue(mInputNr)]].SpeedCount = cmbSpeedMode.SelectedKey;
            // Auto speed can only be chosen when the speed count is not 1.
            chbAutoSpeed.Enabled = cmbSpeedMode.SelectedKey != 1;
        }

        private void cmbHVACResolution_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Any exception here is swallowed, including the NullReferenceException that occurs
            // when CurrentSensor is null.
            try
            {
                CurrentSensor.StepSize = cmbHVACResolution.SelectedKey;
            }
            catch (Exception)
            {
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Puts back the sensor table captured when the dialog opened, discarding sensor edits.
            WorkspaceContext.Current.DoipTableManager.DoipTable.Sensors = OriginalSensorZones;
            Close(); // Mono gives a hidden dialog's owner no input back; a closed one it does
            Dispose();
        }

        private void btnEditHVACDevice_Click(object sender, EventArgs e)
        {
            // Brand and type are looked up in SerialLibrary by the indices stored in the
            // interface's HVAC device settings.
            var irSettings = ((IR_Cookie_HVAC)(object)InputInterface).GetHVACDevice();
            var brand = SerialLibrary.mSerialBrands[irSettings.mBrand];
            var type = brand.mTypes[irSettings.mType];

            var pct = new Flasher(1, SerialOutputType.ON_OFF);
            var frmRecord = new FrmRecord(type, brand, false, pct, _formList.FrmMain.GetTdsPortList());
            // While the record form is open, each SaveIRDBNeeded request saves the IR database
            // through a new SerialLibrary.
            frmRecord.SaveIRDBNeeded += (o, i) => new SerialLibrary().SaveIRDB("", false);
            if (frmRecord.ShowDialog() == DialogResult.OK)
            {
                // The brand/type text is refreshed only when the record dialog returns OK.
                txbHvacType.Text = ((IR_Cookie_HVAC)(object)InputInterface).GetBrandTypeString();
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // in case a user has entered an input value manually and hit the enter key, we don't want them to enter two values together,
            // so we send the focus of the control to something else, so that there is 'focus loss' and the input value is committed immediately
            okCancelPanel.OKButton.Select();
            // DoEvents lets the pending Leave handlers run, so a value typed just before pressing
            // Enter is validated and stored before HandleOK reads it.
            Application.DoEvents();

            // For AURUS_OLED interfaces the display sensor is set again from the interface's own
            // display sensor key before validation.
            if (InputInterface.Kind == Interfaces.AURUS_OLED) ((AURUS_OLED_BASE)(object)InputInterface).SetDisplaySensor(((AURUS_OLED_BASE)(object)InputInterface).GetDisplaySensorKey());
            // When HandleOK returns false the dialog stays open with DialogResult unchanged.
            if (HandleOK())
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void FormInputDef_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Covers every close that is not OK, such as the window's close button, so the sensor
            // table is restored on those paths as well.
            if (DialogResult != DialogResult.OK)
            {
                WorkspaceContext.Current.DoipTableManager.DoipTable.Sensors = OriginalSensorZones;
            }
        }

        private void CurrentSensor_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Property names are compared as strings, so renaming either property means changing
            // these literals too.
            if (e.PropertyName == "HeatControlMethode" || e.PropertyName == "CoolingControlMethode")
                SetUserControlPresetType();
        }

        private void chbIREnable_CheckedChanged(object sender, EventArgs e)
        {
            // Skipped while the form fills its controls, so loading does not write back to the
            // interface.
            if (InitForm) return;
            InputInterface.SetIREnable(chbIREnable.Checked);
            if (chbIREnable.Checked)
            {
                inputDescription.chbRemoteControl.Enabled = true;
                chbBeepOnIR.Enabled = true;
            }
            else
            {
                inputDescription.chbRemoteControl.Enabled = false;
                chbBeepOnIR.Enabled = false;
            }
            // Setting chbBeepOnIR.Checked raises its CheckedChanged handler when the value
            // changes, which stores the beep setting on the interface.
            inputDescription.chbRemoteControl.Checked = chbIREnable.Checked;
            chbBeepOnIR.Checked = chbIREnable.Checked;
        }

        private void chbBeepOnIR_CheckedChanged(object sender, EventArgs e)
        {
            InputInterface.SetBeepOnIR(chbBeepOnIR.Checked);
        }

        private void cmbAudioZone_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The zone combo boxes hold CmbObject items, and the item's Index, not the list
            // position, is stored.
            InputInterface.mAudiozone = ((CmbObject)cmbAudioZone.SelectedItem).Index;
        }

        private void cmbSensorZone_SelectedIndexChanged(object sender, EventArgs e)
        {
            InputInterface.mSensorzone = ((CmbObject)cmbSensorZone.SelectedItem).Index;
        }
       
        private void cmbRgbZone_SelectedIndexChanged(object sender, EventArgs e)
        {
            InputInterface.mRgbZone = ((CmbObject)cmbRgbZone.SelectedItem).Index;
        }

        private void txbAdress_Leave(object sender, EventArgs e)
        {
            int i;
            try
            {
                // Non-numeric or overflowing text is caught and replaced by the current bus
                // address.
                i = int.Parse(txbAdress.Text);
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException)
            {
                txbAdress.Text = InputInterface.Address.AutobusAddress + "";
                return;
            }
            // Bus addresses are limited to 1–99.
            if (i > 99 || i < 1)
            {
                txbAdress.Text = InputInterface.Address.AutobusAddress + "";
                return;
            }
            // The new address combines the selected central unit and bus with the typed number; if
            // CheckAdres rejects it the old address is shown again.
            var newAdress = new BusAdres(((CmbObject)cmbCentrale.SelectedItem).Index, ((CmbObject)cmbBusNr.SelectedItem).Index, i);

            if (!CheckAdres(newAdress, false)) txbAdress.Text = InputInterface.Address.AutobusAddress + "";
        }

        private void cmbBusNr_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (InitForm) return;
            // Keeps the current central unit and address and changes only the bus, then checks
            // whether that address is accepted.
            var newAdress = new BusAdres(InputInterface.Address.CentralUnit, ((CmbObject)cmbBusNr.SelectedItem).Index, InputInterface.Address.AutobusAddress);
            //Controllo indirizzo
            if (!CheckAdres(newAdress, true))
            {
                var cua = 1;
                // When it is not, the code searches for another address, raising the start value
                // cua from 1 while CheckAdres still rejects the result, up to 99 tries.
                newAdress = WorkspaceContext.Current.DoipTableManager.DoipTable.GetNextIOAdress(((CmbObject)cmbCentrale.SelectedItem).Index, false, ((CmbObject)cmbBusNr.SelectedItem).Index, cua, 99);
                while (!CheckAdres(newAdress, true) && cua < 99)
                {
                    cua++;
                    newAdress = WorkspaceContext.Current.DoipTableManager.DoipTable.GetNextIOAdress(((CmbObject)cmbCentrale.SelectedItem).Index, true, ((CmbObject)cmbBusNr.SelectedItem).Index, cua, 99);
                }
                if (!CheckAdres(newAdress, true))
                {
                    // With no usable address found, a message is shown and the bus combo goes back
                    // to the item whose Index equals the interface's current bus; InitForm keeps
                    // this handler from running again during that change.
                    MessageBox.Show(string.Format(RsmInt.GetString("msbText14"), txbAdress.Text, cmbBusNr.SelectedItem), "CYLADEX " + RsmPro.GetString("Domotic_System"));
                    for (var i = 0; i < cmbBusNr.Items.Count; i++)
                        if (((CmbObject)cmbBusNr.Items[i]).Index == InputInterface.Address.Autobus)
                        {
                            InitForm = true;
                            cmbBusNr.SelectedIndex = i;
                            InitForm = false;
                        }
                }
                else
                {
                    // Only the text box is updated with the found address.
                    txbAdress.Text = newAdress.AutobusAddress + "";
                }
            }
        }

        private void txbName_Leave(object sender, EventArgs e)
        {
            // An empty name is not accepted; the stored name is shown again.
            if (txbName.Text.Equals("")) txbName.Text = InputInterface.Name;
            else InputInterface.Name = txbName.Text;
        }

        private void cmbAantalAdr_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!InitForm)
            {
                // The selected count N needs the N-1 interface slots after mKey; N = 3 checks
                // mKey+1 and mKey+2.
                var ArraySize = int.Parse(cmbAantalAdr.SelectedItem.ToString());
                var free = true;
                var i = 1;
                for (; i < ArraySize; i++)
                {
                    // A slot blocks the count only if it is occupied by an interface of another
                    // kind or by one whose Option is not 0.
                    if (!WorkspaceContext.Current.DoipTableManager.DoipTable.InterfaceFree(mKey + i))
                        if (((Interface)WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces[mKey + i]).Kind != InputInterface.Kind ||
                            ((Interface)WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces[mKey + i]).Option != 0)
                        {
                            free = false;
                            break;
                        }
                }
                if (!free)
                {
                    // The message names the first blocked address, the typed address plus the
                    // offset i at which the loop stopped.
                    MessageBox.Show(RsmInt.GetString("msbtext3") + " " + (int.Parse(txbAdress.Text) + i) + " " + RsmInt.GetString("msbtext4"),
                            "CYLADEX " + RsmPro.GetString("Domotic_System"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    InitForm = true;
                    // Goes back to the previous count, shown at combo index Option - 1, with
                    // InitForm set so the handler does not run again.
                    cmbAantalAdr.SelectedIndex = InputInterface.Option - 1;
                    InitForm = false;
                }
                else
                {
                    InputInterface.Option = ArraySize;
                }
            }
        }
    }
}
