/*
 * Event handlers for the input-definition form, moving control values into the sensor zone records
 * of the current input interface and back. Most handlers find the current sensor the same way: the
 * key in InputInterface.Sensors whose value is mInputNr is used to index sensorzones. The mBusy
 * and InitForm flags keep handlers from acting while the form itself sets combo values. The
 * heating and cooling arrangement combos share one routine that stores the control function and
 * shows one, two or three load selectors. Adding an external sensor picks the lowest free input
 * number and then the first free group and zone pair within the interface's bounds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Resources;
using System.Windows.Forms;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.nbtfile.usercontrols;
using be.cyladex.nbtfile.userControls;
namespace be.cyladex.prosoft.forms
{
	using Interfaces = global::be.cyladex.nbtbase.constants.Interfaces;
    public partial class FormInputDef : Form
    {
        #region ZONES EN GROEPEN GEBONDEN METHODS

        /// <summary>
        /// Stores the load chosen in ldFrom for load slot index. When ldFrom's TT function set has
        /// function 22, the fan coil entry at its Load is looked up in the DOIP table and saved
        /// with SetFanCoilLd. If that entry supports both modes 95 and 96, the selection is copied
        /// to the target: cmTo is set to key 22 and ldTo gets a clone of the function set. Any
        /// other function, 24 included, only stores the load number with SetLd1.
        /// </summary>
        private void fncSelHC1_Changed(int index, ComboBox cmTo, FncSelector ldFrom, FncSelector ldTo)
        {
            var tmpSens = sensorzones[InputInterface.Sensors.Keys[InputInterface.Sensors.IndexOfValue(mInputNr)]];
            // A missing zone entry for the current sensor ends the handler and stores nothing.
            if (tmpSens == null) return;

            // If we are dealing with HVAC sensors in an interface
            if (ldFrom.GetTTFncSet().mFnc == 22)
            {
                var cTtFanCoil = WorkspaceContext.Current.DoipTableManager.DoipTable.fanCoilFunctions[(int)ldFrom.GetTTFncSet().Load];
                tmpSens.SetFanCoilLd(index, ldFrom.GetFncSet().GetLd(), cTtFanCoil);
                if (cTtFanCoil.SupportsMode(95) && cTtFanCoil.SupportsMode(96))
                {
                    SetKeySelected(cmTo, 22);
                    ldTo.setFncSet(ldFrom.GetTTFncSet().Clone());
                }
            }
            else if (ldFrom.GetTTFncSet().mFnc == 24)
            {
                tmpSens.SetLd1(index, ldFrom.GetFncSet().GetLd());
            }
            else
                tmpSens.SetLd1(index, ldFrom.GetFncSet().GetLd());
        }

        /// <summary>
        /// The sensor's own selector always writes to slot 0: its function goes to Fnc, its load to
        /// Ld1 and its option to Ld2. The same set is then passed back to the selector.
        /// </summary>
        private void fncSelectorSens_Changed(object sender)
        {
            var sensNr = InputInterface.Sensors.Keys[InputInterface.Sensors.IndexOfValue(mInputNr)];
            var fs = fncSelectorSens.GetFncSet();
            sensorzones[sensNr].SetFnc(0, fs.GetFnc());
            sensorzones[sensNr].SetLd1(0, fs.GetLd());
            sensorzones[sensNr].SetLd2(0, fs.GetOpt());
            fncSelectorSens.setFncSet(fs);
        }

        /// <summary>
        /// Both dual selectors are pointed at the current workspace DOIP table, so their choices
        /// follow the table the sensor selector now uses.
        /// </summary>
        private void fncSelectorSens_TableChanged(object sender)
        {
            dualFncSelectorButton.Table = WorkspaceContext.Current.DoipTableManager.DoipTable;
            dualFncSelectorExtra.Table = WorkspaceContext.Current.DoipTableManager.DoipTable;
        }

        #endregion

        #region INTERFACE EIGENSCHAPPEN GEBONDEN METHODS

        #region Input interfaces (HVAC, Zigbee, Modbus, OneWire, BACnet, KNX, IR)

        /// <summary>
        /// Nothing happens for a null interface or an OWTS interface.
        /// </summary>
        private void cmbModbusSlave_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (InputInterface == null || InputInterface.Kind == Interfaces.OWTS) return;
            var bSkipLoadIn = true;
            // Only user-driven changes are handled here. Changes made during form init or while
            // mBusy is set skip this block.
            if (!InitForm && !mBusy)
            {
                // Changing the slave option removes all of the interface's sensors. The user is
                // asked to confirm only when there are sensors to lose.
                if ((InputInterface.Sensors.Count == 0) ||
                    (TTMessageBox.Show(RsmInt.GetString("msbtext1") + "\n" + RsmInt.GetString("msbtext2"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) ==
                     DialogResult.Yes))
                {
                    InputInterface.Option = cmbModbusSlave.SelectedKey;
                    RemoveInterfaceSensors();
                    FillLsbExternalSensors();
                    ToonDataSensor();
                }
                else
                {
                    // On refusal the combo is put back to the stored Option. mBusy is set around
                    // this so the change event that follows does nothing. bSkipLoadIn is cleared
                    // so group and zone data are not reloaded.
                    bSkipLoadIn = false;
                    mBusy = true;
                    cmbModbusSlave.SelectedKey = InputInterface.Option;
                    mBusy = false;
                }
            }
            // Group and zone data are reloaded after an accepted change and during form init. They
            // are not reloaded while mBusy is set.
            if (bSkipLoadIn)
                if (!mBusy) InitGroupAndZoneData();
        }
        private void chbAutoMode_CheckedChanged(object sender, EventArgs e)
        {
            // Any exception from the assignment is swallowed and the checkbox state is not stored,
            // for example when there is no current sensor.
            try
            {
                CurrentSensor.mExternalAutoMode = chbAutoMode.Checked;
            }
            catch (Exception) { }
        }

        private void chbAutoSpeed_CheckedChanged(object sender, EventArgs e)
        {
            // Same as the auto-mode handler: a failure leaves the sensor unchanged without telling
            // the user.
            try
            {
                CurrentSensor.mExternalAutoSpeed = chbAutoSpeed.Checked;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// At least one mode must stay checked. If exactly one item is checked and this event would
        /// uncheck it, NewValue is forced back to Checked and nothing is stored. Example: only
        /// Heating is checked and the user clicks it, so it stays checked.
        /// </summary>
        private void chbModes_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (chbModes.CheckedIndices.Count == 1)
            {
                if (e.CurrentValue == CheckState.Checked)
                {
                    e.NewValue = e.CurrentValue;
                    return;
                }
            }
            // ItemCheck fires before the item's state changes, so the new state is read from
            // e.NewValue. Indexes 0 to 3 map to heating, cooling, ventilation and dry. Any other
            // index is ignored.
            switch (e.Index)
            {
                case 0:
                    sensorzones[InputInterface.Sensors.Keys[InputInterface.Sensors.IndexOfValue(mInputNr)]].AllowHeating = (e.NewValue == CheckState.Checked);
                    break;
                case 1:
                    sensorzones[InputInterface.Sensors.Keys[InputInterface.Sensors.IndexOfValue(mInputNr)]].AllowCooling = (e.NewValue == CheckState.Checked);
                    break;
                case 2:
                    sensorzones[InputInterface.Sensors.Keys[InputInterface.Sensors.IndexOfValue(mInputNr)]].AllowVentilation =
                      (e.NewValue == CheckState.Checked);
                    break;
                case 3:
                    sensorzones[InputInterface.Sensors.Keys[InputInterface.Sensors.IndexOfValue(mInputNr)]].AllowDry = (e.NewValue == CheckState.Checked);
                    break;
            }
        }

        private void cmbCooling_SelectedValueChanged(object sender, EventArgs e)
        {
            // Any selection that is not a typed cooling item, an empty selection included, sets
            // UseDeafultCoolingType.
            if (CurrentSensor == null) return;
            // Clearing the selection also clears the sensor's own type. The default branch below
            // then runs because null is not a typed item.
            if (cmbCooling.SelectedItem == null) CurrentSensor.CoolingSystemType = null;

            var isCustomCooling = !(cmbCooling.SelectedItem is ResourceCmbObjectT<CoolingSystemType>);
            CurrentSensor.UseDeafultCoolingType = isCustomCooling;

            if (CurrentSensor.UseDeafultCoolingType)
            {
                // In default mode, the item whose Id matches the global koeling type is found and
                // its text is shown in the default label. The label is hidden when no item
                // matches.
                var selected = cmbCooling.Items.OfType<ResourceCmbObjectT<CoolingSystemType>>()
                  .FirstOrDefault(x => WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.koeling.Id == x.DataObject.Id);
                if (selected != null)
                {
                    lblCurrentDefaultCoolingType.Text = selected.ToString();
                    lblCurrentDefaultCoolingType.Visible = true;
                }
                else
                    lblCurrentDefaultCoolingType.Visible = false;
            }
            else
            {
                // A typed item is stored as the sensor's own cooling type and the default label is
                // cleared and hidden.
                CurrentSensor.CoolingSystemType = (CoolingSystemType)((ResourceCmbObjectT<CoolingSystemType>)cmbCooling.SelectedItem).DataObject;
                lblCurrentDefaultCoolingType.Text = "";
                lblCurrentDefaultCoolingType.Visible = false;
            }
        }

        private void cmbHeating_SelectedValueChanged(object sender, EventArgs e)
        {
            // Works like the cooling handler, with the global verwarming type as the default.
            if (CurrentSensor == null) return;
            if (cmbHeating.SelectedItem == null) CurrentSensor.HeatingSystemType = null;

            var isCustomCooling = !(cmbHeating.SelectedItem is ResourceCmbObjectT<HeatingSystemType>);
            CurrentSensor.UseDefaultHeatingType = isCustomCooling;

            if (CurrentSensor.UseDefaultHeatingType)
            {
                var selected = cmbHeating.Items.OfType<ResourceCmbObjectT<HeatingSystemType>>()
                  .FirstOrDefault(x => WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.verwarming.Id == x.DataObject.Id);
                if (selected != null)
                {
                    lblCurrentDefaultHeatingType.Text = selected.ToString();
                    lblCurrentDefaultHeatingType.Visible = true;
                }
                else
                    lblCurrentDefaultHeatingType.Visible = false;
            }
            else
            {
                // The selected heating type becomes the sensor's own type, so the default label is
                // not needed.
                CurrentSensor.HeatingSystemType = ((ResourceCmbObjectT<HeatingSystemType>)cmbHeating.SelectedItem).DataObject;
                lblCurrentDefaultHeatingType.Text = "";
                lblCurrentDefaultHeatingType.Visible = false;
            }
        }

        private void cmbArrangementH_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Heating arrangements use load slot 0 of the shared control-method routine.
            cmbControlMethod_SelectedIndexChanged(cmbArrangementH, 0, fncSelH1, fncSelH2, fncSelH3, lblH1, lblH2, lblH3);

            // Index 0 means no heating arrangement, so the heating type label, combo and default
            // label are shown only for higher indexes.
            if (cmbArrangementH.SelectedIndex > 0)
            {
                lblHeating.Visible = true;
                cmbHeating.Visible = true;
                lblCurrentDefaultHeatingType.Visible = true;
            }
            else
            {
                lblHeating.Visible = false;
                cmbHeating.Visible = false;
                lblCurrentDefaultHeatingType.Visible = false;
            }
        }

        private void cmbArrangementC_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Cooling arrangements use load slot 1. Their type controls are shown for any index
            // above 0.
            cmbControlMethod_SelectedIndexChanged(cmbArrangementC, 1, fncSelC1, fncSelC2, fncSelC3, lblC1, lblC2, lblC3);
            if (cmbArrangementC.SelectedIndex > 0)
            {
                lblCooling.Visible = true;
                cmbCooling.Visible = true;
                lblCurrentDefaultCoolingType.Visible = true;
            }
            else
            {
                lblCooling.Visible = false;
                cmbCooling.Visible = false;
                lblCurrentDefaultCoolingType.Visible = false;
            }
        }

        /// <summary>
        /// Reads the function code from the selected CmbObject's Index. It resolves a centrale for
        /// that function from the sensor's Centrale and stores the function in slot loadIndex. It
        /// then sets the three selectors and labels for that function.
        /// </summary>
        private void cmbControlMethod_SelectedIndexChanged(ComboBox cmb, int loadIndex, FncSelector fncSel1, FncSelector fncSel2, FncSelector fncSel3, Label lbl1, Label lbl2, Label lbl3)
        {
            var sensorFunc = ((CmbObject)cmb.SelectedItem).Index;
            var iSensorNr = InputInterface.Sensors.Keys[InputInterface.Sensors.IndexOfValue(mInputNr)];
            var cCentrale = GetCentrale(sensorFunc, sensorzones[iSensorNr].Centrale);
            sensorzones[iSensorNr].SetFnc(loadIndex, sensorFunc);
            switch (sensorFunc)
            {
                // Function 0 clears all three selectors to TTFncSet.Empty and hides them with
                // their labels.
                case 0:
                    fncSel1.setFncSet(TTFncSet.Empty);
                    fncSel2.setFncSet(TTFncSet.Empty);
                    fncSel3.setFncSet(TTFncSet.Empty);
                    fncSel1.Visible = false;
                    fncSel2.Visible = false;
                    fncSel3.Visible = false;
                    lbl1.Visible = false;
                    lbl2.Visible = false;
                    lbl3.Visible = false;
                    break;
                // These functions use a single selector holding the sensor function and the slot's
                // Ld1. Its label text depends on the function: 22 gets the fan coil text, 24 the
                // IR cookie text, and all others on/off.
                case 01:
                case 8:
                case 15:
                case 22:
                case 24:
                    fncSel1.setFncSet(new FncSet(sensorFunc, sensorzones[iSensorNr].GetLd1(loadIndex), cCentrale));
                    fncSel1.Visible = true;
                    fncSel2.Visible = false;
                    fncSel3.Visible = false;
                    if (sensorFunc == 22)
                        lbl1.Text = RsmInt.GetString("FanCoilUnit");
                    else if (sensorFunc == 24)
                        lbl1.Text = "IR Cookie:";
                    else
                        lbl1.Text = RsmInt.GetString("OnOff");
                    lbl1.Visible = true;
                    lbl2.Visible = false;
                    lbl3.Visible = false;
                    break;
                // Function 2 uses an on/off selector with function 1 on Ld1 and an analog selector
                // with function 2 on Ld2. The analog label shows 50 divided by the analog delta,
                // rounded. Example: a delta of 5 gives 10.
                case 02:
                    fncSel1.setFncSet(new FncSet(1, sensorzones[iSensorNr].GetLd1(loadIndex), cCentrale));
                    fncSel2.setFncSet(new FncSet(2, sensorzones[iSensorNr].GetLd2(loadIndex), cCentrale));
                    fncSel1.Visible = true;
                    fncSel2.Visible = true;
                    fncSel3.Visible = false;
                    lbl1.Text = RsmInt.GetString("OnOff");
                    lbl2.Text = RsmInt.GetString("AnalogOutput") + Math.Round(50f / WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.getAnalogDeltaVal(), 0) + RsmInt.GetString("percentage") + ")";
                    lbl1.Visible = true;
                    lbl2.Visible = true;
                    lbl3.Visible = false;
                    break;
                // Functions 56 and 57 show three speed selectors on Ld1, Ld2 and Ld3. Each uses
                // function 1 and a centrale resolved for function 1. The labels show half the
                // delta and the full delta. Example: a delta of 4 gives -2 and -4.
                case 56:
                case 57:
                    var cNormalCentrale = GetCentrale(01, sensorzones[iSensorNr].Centrale);
                    fncSel1.setFncSet(new FncSet(0x01, sensorzones[iSensorNr].GetLd1(loadIndex), cNormalCentrale));
                    fncSel2.setFncSet(new FncSet(0x01, sensorzones[iSensorNr].GetLd2(loadIndex), cNormalCentrale));
                    fncSel3.setFncSet(new FncSet(0x01, sensorzones[iSensorNr].GetLd3(loadIndex), cNormalCentrale));
                    fncSel1.Visible = true;
                    fncSel2.Visible = true;
                    fncSel3.Visible = true;
                    lbl1.Text = RsmInt.GetString("SpeedLow");
                    lbl2.Text = RsmInt.GetString("SpeedMed") + " -" + WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.getAnalogDeltaVal() / 2f + RsmInt.GetString("SpeedEnd");
                    lbl3.Text = RsmInt.GetString("SpeedHigh") + " -" + WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.getAnalogDeltaVal() + RsmInt.GetString("SpeedEnd");
                    lbl1.Visible = true;
                    lbl2.Visible = true;
                    lbl3.Visible = true;
                    break;

                // Unknown functions hide the selectors, but the labels keep their previous text
                // and visibility.
                default:
                    fncSel1.Visible = false;
                    fncSel2.Visible = false;
                    fncSel3.Visible = false;
                    break;
            }

            // The dual selectors get the updated sensorzones, so they see the function just
            // stored.
            dualFncSelectorButton.SensorZones = sensorzones;
            dualFncSelectorExtra.SensorZones = sensorzones;
        }

        private void udSensorCompensation_SelectedItemChanged(object sender, EventArgs e)
        {
            // An empty selection is ignored. A NullReferenceException raised while reading the
            // value or applying it is swallowed.
            if (udCompensation.SelectedItem == null) return;
            try
            {
                var compensationVal = ((DudObject)udCompensation.SelectedItem).GetFloatIndex();
                if (CurrentSensor == null) return;
                CurrentSensor.SetCompensation(compensationVal);
            }
            catch (NullReferenceException) { }
        }

        private void txbSensName_Leave(object sender, EventArgs e)
        {
            // An empty name is not saved. The box goes back to the stored name if the sensor
            // exists.
            if (txbSensorName.Text.Equals(""))
            {
                if (InputInterface.Sensors.ContainsValue(mInputNr))
                    txbSensorName.Text = sensorzones[InputInterface.Sensors.Keys[InputInterface.Sensors.IndexOfValue(mInputNr)]].Name;
                return;
            }

            // A name typed for an input number that has no sensor is dropped.
            if (!InputInterface.Sensors.ContainsValue(mInputNr)) return;
            sensorzones[InputInterface.Sensors.Keys[InputInterface.Sensors.IndexOfValue(mInputNr)]].Name = txbSensorName.Text;

            // wanneer het een sensor naam is van HVAC interface moet externe sensor lsb ook worden aangepast
            if (InputInterface.IsExternalHvacInterface())
            {
                // External HVAC sensor lists show sensor names, so the list is rebuilt with the
                // current input.
                FillLsbExternalSensors(mInputNr);
            }
            // The dual selectors and the IR zone combo are refreshed so they show the new name.
            dualFncSelectorButton.SensorZones = sensorzones;
            dualFncSelectorExtra.SensorZones = sensorzones;
            FillCmbIRZones(cmbSensorZone, sensorzones, InputInterface.mSensorzone);
        }
        #endregion

        #region WALL interfaces

        private void cmbSystemAdr_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Values set by the form while mBusy is set are not checked or stored.
            if (mBusy) return;
            try
            {
                // The new system address and the current zone must not already be used by another
                // external sensor. On a conflict the combo goes back to the stored mSystemNr and
                // nothing is saved.
                if (!CheckExternalSensorAvailable(cmbSystemAdr.SelectedKey, cmbZoneNr.SelectedKey))
                {
                    cmbSystemAdr.SelectedKey = sensorzones[InputInterface.Sensors.Keys[InputInterface.Sensors.IndexOfValue(mInputNr)]].mSystemNr;
                    return;
                }
                sensorzones[InputInterface.Sensors.Keys[InputInterface.Sensors.IndexOfValue(mInputNr)]].mSystemNr = cmbSystemAdr.SelectedKey;
                // Modbus list entries depend on the system address, so the list is rebuilt.
                if (InputInterface.Kind == Interfaces.MODBUS)
                    FillLsbExternalSensors(mInputNr);
            }
            catch (Exception) { }
        }

        private void cmbZoneNr_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (mBusy) return;
            try
            {
                // Checks the current system address with the new zone number. On a conflict it
                // resets the system address combo to the stored mSystemNr and stores nothing.
                if (!CheckExternalSensorAvailable(cmbSystemAdr.SelectedKey, cmbZoneNr.SelectedKey))
                {
                    cmbSystemAdr.SelectedKey = sensorzones[InputInterface.Sensors.Keys[InputInterface.Sensors.IndexOfValue(mInputNr)]].mSystemNr;
                    return;
                }
                sensorzones[InputInterface.Sensors.Keys[InputInterface.Sensors.IndexOfValue(mInputNr)]].mExternalZoneNr = cmbZoneNr.SelectedKey;
                if (InputInterface.Kind == Interfaces.MODBUS)
                    FillLsbExternalSensors(mInputNr);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Creates a new external sensor slot. It finds the lowest unused input number, then the
        /// first free group and zone pair, and hands over to the sensor type handler to build the
        /// sensor.
        /// </summary>
        private void btnAddExternalSensor_Click(object sender, EventArgs e)
        {
            var tmpInputNr = -1;
            var maxAllowedSensors = InputInterface.mSensCount; // Maximum amount of inputs of the interface

            // Modbus interfaces allow 64 inputs, or 50 when Option is 5 or 6. Other kinds use the
            // interface's mSensCount.
            if (InputInterface.Kind == Interfaces.MODBUS)
            {
                maxAllowedSensors = 64;
                switch (InputInterface.Option)
                {
                    case 5:
                        maxAllowedSensors = 50;
                        break;
                    case 6:
                        maxAllowedSensors = 50;
                        break;
                }
            }

            // Finds the lowest input number from 0 up to the limit that no sensor uses yet.
            // Example: with inputs 0, 1 and 3 taken, 2 is chosen.
            for (var i = 0; i < maxAllowedSensors; i++)
            {
                if (!InputInterface.Sensors.ContainsValue(i))
                {
                    tmpInputNr = i;
                    break;
                }
            }
            // With every input number in use, a message for the interface kind is shown and
            // nothing is added.
            if (tmpInputNr == -1)
            {
                if (InputInterface.Kind == Interfaces.ZIGBEE)
                    TTMessageBox.Show(RsmInt.GetString("msbText6"));
                else if (InputInterface.Kind == Interfaces.BACNET)
                    TTMessageBox.Show(RsmInt.GetString("msbText13"));
                else if (InputInterface.Kind == Interfaces.MODBUS)
                    TTMessageBox.Show(RsmInt.GetString("msbText15"));
                else
                    TTMessageBox.Show(RsmInt.GetString("msbtext5"));
                return;
            }

            if (!CheckSensorFree()) return;

            // vind nieuwe zone en groepnr uit
            var tmpNewZone = -1;
            var tmpNewGroup = -1;
            var systemZoneNrs = new SortedList<int, List<int>>();

            // Maps each group or system number to the zone numbers already used in it. It is
            // seeded with the interface's first group number so that group is searched even when
            // it is empty.
            systemZoneNrs.Add(InputInterface.GetFirstGroupNr(), new List<int>());

            // Create a list that consists out of the zone nrs divided by system nr
            if (InputInterface.Kind == Interfaces.MODBUS)
            {
                // Modbus sensors are grouped by their own system number.
                for (var i = 0; i < InputInterface.Sensors.Count; i++)
                {
                    var systemNr = sensorzones[InputInterface.Sensors.Keys[i]].mSystemNr;
                    if (!systemZoneNrs.ContainsKey(systemNr))
                        systemZoneNrs.Add(systemNr, new List<int>());
                    systemZoneNrs[systemNr].Add(sensorzones[InputInterface.Sensors.Keys[i]].mExternalZoneNr);
                }
            }
            else
            {
                // On other kinds, every sensor's zone number is appended under key 0.
                for (var i = 0; i < InputInterface.Sensors.Count; i++)
                {
                    systemZoneNrs[0].Add(sensorzones[InputInterface.Sensors.Keys[i]].mExternalZoneNr);
                }
            }
            // The bounds array holds, in order, the lowest and highest group number, then the
            // lowest and highest zone number.
            var groupZoneBounds = ((HVACInputInterface)InputInterface).GetGroupZoneBounds();
            int minGroupNr = groupZoneBounds[0];
            int maxGroupNr = groupZoneBounds[1];
            int minZoneNr = groupZoneBounds[2];
            int maxZoneNr = groupZoneBounds[3];

            // Groups are scanned in ascending order. A group with no entry is free, so it is taken
            // with the lowest zone. In a known group, the lowest zone in range that is not listed
            // is taken. Example: groups 0 to 1, zones 1 to 4, group 0 using 1 to 4 gives group 1,
            // zone 1.
            for (var i = minGroupNr; i <= maxGroupNr; i++)
            {
                // If the key(=servernr) does not exist yet then grab first group, the minimum zonenr
                if (!systemZoneNrs.ContainsKey(i))
                {
                    tmpNewGroup = i;
                    tmpNewZone = minZoneNr;
                    break;
                }
                // If the key(=servernr) exists search for free zone
                else
                {
                    bool found = false;
                    // Go through every zonenr of that system
                    for (var j = minZoneNr; j <= maxZoneNr; j++)
                    {
                        if (!systemZoneNrs[i].Contains(j))
                        {
                            // Found a free spot
                            found = true;
                            tmpNewGroup = i;
                            tmpNewZone = j;
                            break;
                        }
                    }
                    if (found)
                    {
                        break; // Free zonenr was found, no need to search further
                    }
                }
            }
            // Every zone in every group is in use, so no sensor is added.
            if (tmpNewZone == -1 || tmpNewGroup == -1)
            {
                // Geen vrije zone gevonden
                TTMessageBox.Show(RsmInt.GetString("msbText15"));
                return;
            }

            // The chosen zone, group and input number are kept in fields for the sensor type
            // handler to use. Setting SelectedIndex to its current value raises no change event,
            // so the handler is called directly when index 0 is already selected.
            tmpExternalzoneNr = tmpNewZone;
            tmpExternalGroupNr = tmpNewGroup;
            mInputNr = tmpInputNr;
            if (cmbSensorType.SelectedIndex == 0)
                cmbSensType_SelectedIndexChanged(sender, e);
            else
                cmbSensorType.SelectedIndex = 0;
        }

        private void lsbExternalSensor_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Skipped while the form fills the list itself.
            if (mBusy) return;
            // The item's Index is the input number. CurrentSensor is refreshed before the type
            // combo is synced to the sensor's type. The type combo is cleared when no item
            // matches.
            mInputNr = ((CmbObject)lsbExternalSensors.SelectedItem).Index;
            CurrentSensor = GetCurrentSensor();
            cmbSensorType.SelectedItem = cmbSensorType.Items.OfType<CmbObject>().FirstOrDefault(x => CurrentSensor.GetSensType() == x.Index);

            txbSensorName.Enabled = true;
            // Compensation is not offered for sensors picked from the external list.
            udCompensation.Enabled = false;
            udCompensation.Visible = false;
        }

        #endregion

        #region SOFT400 Modbus/Bacnet interface
        private void txbIpAdres_Leave(object sender, EventArgs e)
        {
            // If the address setter throws, the box shows the stored IP address again.
            try
            {
                InputInterface.Address.IpAddress = txbIpAdres.Text;
            }
            catch (Exception)
            {
                txbIpAdres.Text = InputInterface.Address.IpAddress;
            }
        }

        private void txbPortNr_Leave(object sender, EventArgs e)
        {
            try
            {
                // Int32.Parse throws on text that is not a number or is out of range for an int.
                // The box then shows the stored port again. Example: "80a" is restored to the
                // stored port.
                var iPortNr = Int32.Parse(txbPortNr.Text);
                InputInterface.Address.IpPort = iPortNr;
            }
            catch (Exception)
            {
                txbPortNr.Text = InputInterface.Address.IpPort + "";
            }
        }
        #endregion

        #endregion
    }
}
