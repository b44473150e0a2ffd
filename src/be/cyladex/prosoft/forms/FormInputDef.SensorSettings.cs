/*
 * Edits the sensors attached to an input interface: it fills and filters the external-sensor list,
 * picks HVAC interface types and Modbus slave types through dialogs, and checks analog and pulse
 * sensor settings as they are typed. Two collections are joined by a sensor's hash code:
 * `sensorzones` maps it to the sensor object, and `InputInterface.Sensors` maps it to an input
 * number. `mInputNr` picks out the sensor being edited. Each edit handler first rebuilds the
 * min/max preview labels from the raw control text, and stores the new value only if those
 * previews fit in six characters; otherwise it shows a message and puts the stored value back into
 * the control.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.Definitions;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.nbtfile.exceptions;

#endregion

namespace be.cyladex.prosoft.forms
{
    public partial class FormInputDef : Form
    {
        #region InputForm

        #region Externe Sensoren

        /// <summary>
        /// Sets which external-sensor controls are visible from four flags. The system and zone
        /// combo boxes show for either airzone or modbus, but each flag has its own label pair.
        /// When the TDS is 15200, the mode label and auto-mode box are hidden whatever SpeedAndMode
        /// says, and chbModes keeps its current visibility.
        /// </summary>
        private void SetExternalSensVisibility(bool airzone, bool modbus, bool ipsens, bool SpeedAndMode)
        {
            lblModbusGroupNr.Visible = modbus;
            lblModbusZone.Visible = modbus;
            lblSystemAdr.Visible = airzone;
            lblZoneNr.Visible = airzone;
            cmbSystemAdr.Visible = airzone || modbus;
            cmbZoneNr.Visible = airzone || modbus;
            lblDaikinZoneNr.Visible = ipsens;
            txbDaikinZoneNr.Visible = ipsens;

            lblSpeedMode.Visible = SpeedAndMode;
            cmbSpeedMode.Visible = SpeedAndMode;

            if (InputInterface.GetTDS() == 15200)
            {
                lblModes.Visible = false;
                chbAutoMode.Visible = false;
            }
            else
            {
                chbModes.Visible = SpeedAndMode;
                lblModes.Visible = SpeedAndMode;
            }
            
            chbAutoSpeed.Visible = SpeedAndMode;
            
            cmbHVACResolution.Visible = SpeedAndMode;
            lblHVACResolution.Visible = SpeedAndMode;
        }

        /// <summary>
        /// Rebuilds the external-sensor list box from scratch. Each item carries the sensor's input
        /// number as its index, and its text is an id followed by the sensor name. For kind 256 the
        /// id comes from a converter chosen by the HVAC driver name. For other kinds the sensor
        /// formats the id itself for that kind.
        /// </summary>
        private void FillLsbExternalSensors()
        {
            lsbExternalSensors.Items.Clear();

            for (int i = 0; i < InputInterface.Sensors.Count; i++)
            {
                if (InputInterface.GetKind() == 256)
                {
                    var converter = WorkspaceContext.Current.DoipTableManager.ExternalHvacSensorIdConverterService
                        .GetExternalHvacSensorIdConverter(_interfaceTypeDefinition.HVACConfiguration.DriverName);
                    var sensor = sensorzones[InputInterface.Sensors.Keys[i]];
                    var displayName = converter.GetExternalSensorId(sensor) + " " + sensorzones[InputInterface.Sensors.Keys[i]].Name;
                    lsbExternalSensors.Items.Add(
                        new CmbObject(InputInterface.Sensors.Values[i], displayName));
                }
                else
                {
                    lsbExternalSensors.Items.Add(
                        new CmbObject(InputInterface.Sensors.Values[i],
                            sensorzones[InputInterface.Sensors.Keys[i]].GetExternalSensZoneStr(InputInterface.GetKind()) + " " + sensorzones[InputInterface.Sensors.Keys[i]].Name));
                }
            }
        }

        /// <summary>
        /// Raises mBusy while it refills and reselects, so code that checks it can skip this
        /// programmatic selection. The entry whose index equals mInputNr is selected; if none
        /// matches, the list is left with no selection.
        /// </summary>
        private void FillLsbExternalSensors(int nr)
        {
            mBusy = true;
            FillLsbExternalSensors();
            for (int i = 0; i < lsbExternalSensors.Items.Count; i++)
            {
                if (((CmbObject)lsbExternalSensors.Items[i]).Index == mInputNr)
                {
                    lsbExternalSensors.SelectedIndex = i;
                    break;
                }
            }
            mBusy = false;
        }

        /// <summary>
        /// Scans every sensor except the one being edited. A clash is a sensor with the same
        /// external zone number and either the same system number, or any system number when
        /// groupnr is -1. For example, groupnr -1 and zonenr 3 clash with a sensor in zone 3 of any
        /// system. The first clash shows a message and returns false.
        /// </summary>
        private bool CheckExternalSensorAvailable(int groupnr, int zonenr)
        {
            for (int i = 0; i < InputInterface.Sensors.Count; i++)
                if (InputInterface.Sensors.Values[i] != mInputNr)
                    if (sensorzones[InputInterface.Sensors.Keys[i]].mExternalZoneNr == zonenr && (groupnr == sensorzones[InputInterface.Sensors.Keys[i]].mSystemNr || groupnr == -1)) {
                        // The name is read through a cast to TTDevice. If that throws, the message
                        // falls back to a placeholder instead of failing the check.
                        string clashingSensorName = null;

                        try
                        {
                            clashingSensorName = ((TTDevice) sensorzones[InputInterface.Sensors.Keys[i]]).Name;
                        }
                        catch (Exception)
                        {
                        }

                        if (clashingSensorName != null)
                            TTMessageBox.Show(RsmInt.GetString("msbText8") + " (" + clashingSensorName + ")");
                        else
                            TTMessageBox.Show(RsmInt.GetString("msbText8") + " (sensor ?)");
                        return false;
                    }
            return true;
        }

        #endregion

        #region HVAC

        /// <summary>
        /// Appends the type definitions and then selects the item whose data object is `==` to
        /// _interfaceTypeDefinition. If none matches, FirstOrDefault gives null and no item is
        /// selected.
        /// </summary>
        private void FillInterfaceTypesInCmbModbusSlave(List<TdsInterfaceTypeDefinition> supportedInterfaceTypes)
        {
            FillInterfaceTypeDefinitions(supportedInterfaceTypes);
            cmbModbusSlave.SelectedItem = cmbModbusSlave.Items.OfType<ResourceCmbObjectT<TdsInterfaceTypeDefinition>>()
                .Where(item => item.DataObject == _interfaceTypeDefinition).FirstOrDefault();
        }

        /// <summary>
        /// Looks up the types the interface id allows and lets the user pick one. On OK, the chosen
        /// type is stored in _interfaceTypeDefinition before the interface is created from it, and
        /// the slave combo is filled to match. On Cancel it throws CancelInterfaceCreationException
        /// instead of returning, so callers must catch it to abort creation.
        /// </summary>
        private InputInterface CheckHVACCSelected(int interfaceId)
        {
            InputInterface inputInterface = null;

            var supportedInterfaceTypes = WorkspaceContext.Current.DoipTableManager.TdsInterfaceService.GetTdsInterfaceDefinition(interfaceId).PossibleTdsInterfaceTypes;

            FormSelectInterfaceItem frm = new FormSelectInterfaceItem(supportedInterfaceTypes, RsmInt.GetString("msbText17"), null);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                _interfaceTypeDefinition = frm.GetInterfaceType();
                inputInterface = WorkspaceContext.Current.DoipTableManager.CreateInputInterface(mType, mCentrale, _interfaceTypeDefinition);
                FillInterfaceTypesInCmbModbusSlave(supportedInterfaceTypes);
                lblModbusSlaveType.Text = RsmInt.GetString("msbText18");
            }
            else
                throw new CancelInterfaceCreationException();

            return inputInterface;
        }

        /// <summary>
        /// Adds items sorted by their Order value and does not clear the combo first, so each call
        /// appends another full set.
        /// </summary>
        private void FillInterfaceTypeDefinitions(List<TdsInterfaceTypeDefinition> interfaceTypes)
        {
            foreach (var interfaceType in interfaceTypes.OrderBy(x => x.Order))
                cmbModbusSlave.Items.Add(new ResourceCmbObjectT<TdsInterfaceTypeDefinition>(interfaceType.Id, interfaceType.Alias, interfaceType, WorkspaceContext.Current.TranslationResourceService));
        }
        
        /// <summary>
        /// Offers the slave ids in three fixed groups, in the same order FillModBusSlaveTypes uses
        /// (11 ids in all). The chosen id is written to the interface's Option. Cancelling throws
        /// CancelInterfaceCreationException, just as CheckHVACCSelected does.
        /// </summary>
        private void CheckModbusSlaveSelected(InputInterface inputInterface)
        {
            List<InterfaceGroup> list = new List<InterfaceGroup>();
            InterfaceGroup group = new InterfaceGroup(true, "TDS20061");
            group.AddData(1, HVACInputInterface.GetModbusSlaveName(1));
            group.AddData(8, HVACInputInterface.GetModbusSlaveName(8));
            group.AddData(5, HVACInputInterface.GetModbusSlaveName(5));
            group.AddData(9, HVACInputInterface.GetModbusSlaveName(9));
            group.AddData(2, HVACInputInterface.GetModbusSlaveName(2));
            group.AddData(3, HVACInputInterface.GetModbusSlaveName(3));
            list.Add(group);
            InterfaceGroup group1 = new InterfaceGroup(true, "TDS20062");
            group1.AddData(10, HVACInputInterface.GetModbusSlaveName(10));
            group1.AddData(7, HVACInputInterface.GetModbusSlaveName(7));
            group1.AddData(6, HVACInputInterface.GetModbusSlaveName(6));
            group1.AddData(11, HVACInputInterface.GetModbusSlaveName(11));
            list.Add(group1);
            InterfaceGroup group2 = new InterfaceGroup(true, "TDS20063");
            group2.AddData(4, HVACInputInterface.GetModbusSlaveName(4));
            list.Add(group2);

            FormSelectInterface frm = new FormSelectInterface(list, RsmInt.GetString("SelectModbusSlave"), RsmInt.GetString("ModbusSlaveTypes"));
            if (frm.ShowDialog() == DialogResult.OK)
                inputInterface.Option = frm.GetInterfaceType();
            else
                throw new CancelInterfaceCreationException();
        }
        
        /// <summary>
        /// Items are appended in a fixed order (heat, cool, ventilation, dry), so a position in
        /// chbModes means that mode. The list is not cleared first.
        /// </summary>
        private void FillModes()
        {
            chbModes.Items.Add(RsmInt.GetString("ModeHeat"));
            chbModes.Items.Add(RsmInt.GetString("ModeCool"));
            chbModes.Items.Add(RsmInt.GetString("ModeVentilation"));
            chbModes.Items.Add(RsmInt.GetString("ModeDry"));
        }
        #endregion
        #region Uitbreidingsmodules

        /// <summary>
        /// Both collections are keyed by the same hash code, which is the link every other method
        /// here uses to find a sensor from its input number.
        /// </summary>
        private void AddSensor(TTSensor sens, int index)
        {
            sensorzones.Add(sens.GetHashCode(), sens);
            InputInterface.Sensors.Add(sens.GetHashCode(), index);
        }

        /// <summary>
        /// Asks the table whether the sensors in sensorzones are free on mCentrale. If not, it
        /// warns the user and returns false.
        /// </summary>
        private bool CheckSensorFree()
        {
            if (!WorkspaceContext.Current.DoipTableManager.DoipTable.SensorFree(mCentrale, sensorzones))
            {
                TTMessageBox.Show(RsmInt.GetString("msbtext5"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns whatever the table reports as the other interface using this interface's sensor.
        /// </summary>
        private InputInterface SensorInUseByOtherInterface(InputInterface inputInterface)
        {
            return WorkspaceContext.Current.DoipTableManager.DoipTable.SensorInUseByOtherInterface(inputInterface);
        }

        #endregion

        #region modbus

        private void FillModBusSlaveTypes()
        {
            cmbModbusSlave.AddItem(1, HVACInputInterface.GetModbusSlaveName(1));
            cmbModbusSlave.AddItem(8, HVACInputInterface.GetModbusSlaveName(8));
            cmbModbusSlave.AddItem(5, HVACInputInterface.GetModbusSlaveName(5));
            cmbModbusSlave.AddItem(9, HVACInputInterface.GetModbusSlaveName(9));
            cmbModbusSlave.AddItem(2, HVACInputInterface.GetModbusSlaveName(2));
            cmbModbusSlave.AddItem(3, HVACInputInterface.GetModbusSlaveName(3));
            cmbModbusSlave.AddItem(10, HVACInputInterface.GetModbusSlaveName(10));
            cmbModbusSlave.AddItem(7, HVACInputInterface.GetModbusSlaveName(7));
            cmbModbusSlave.AddItem(6, HVACInputInterface.GetModbusSlaveName(6));
            cmbModbusSlave.AddItem(11, HVACInputInterface.GetModbusSlaveName(11));
            cmbModbusSlave.AddItem(4, HVACInputInterface.GetModbusSlaveName(4));
        }
        #endregion

        /// <summary>
        /// The keys must be read from Sensors before it is cleared, because they are the only link
        /// to the matching sensorzones entries.
        /// </summary>
        private void RemoveInterfaceSensors()
        {
            for (int i = 0; i < InputInterface.Sensors.Count; i++)
            {
                sensorzones.Remove(InputInterface.Sensors.Keys[i]);
            }
            InputInterface.Sensors.Clear();
        }

        #region Events

        /// <summary>
        /// Ignored during form setup or a button change. Stores the new signal type and sets the
        /// range labels: 0 gives 0–5 V, 1 gives 0–10 V, 2 gives 0–20 mA, and 3 gives 4–20 mA. Any
        /// other type leaves the parentheses text empty. The resolution is then recomputed, because
        /// it depends on the signal type.
        /// </summary>
        private void cmbSignalType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (InitForm || mButtonChanged) return;
            int signaltype = ((CmbObject) cmbSignalType.SelectedItem).Index;

            if (CurrentSensor == null) return;
            CurrentSensor.mSignalType = signaltype;
            var lowerText = "";
            var upperText = "";
            switch (signaltype)
            {
                case 2:
                    lowerText = "( 0 mA )";
                    upperText = "( 20 mA )";
                    break;
                case 3:
                    lowerText = "( 4 mA )";
                    upperText = "( 20 mA )";
                    break;
                case 1:
                    lowerText = "( 0 V )";
                    upperText = "( 10 V )";
                    break;
                case 0:
                    lowerText = "( 0 V )";
                    upperText = "( 5 V )";
                    break;
            }
            lblMinimun.Text = RsmInt.GetString("Minimum") + " " + lowerText + ":";
            lblMaximum.Text = RsmInt.GetString("Maximum") + " " + upperText + ":";
            
            UpdateResolution();
        }

        /// <summary>
        /// The previews read txbUnit directly, so they test the new unit against the current
        /// minimum, maximum and decimals. If either preview is too long, the old unit goes back
        /// into the text box and the previews are rebuilt, so the labels show the stored values
        /// again.
        /// </summary>
        private void txbUnit_Leave(object sender, EventArgs e)
        {
            if (CurrentSensor == null) return;
            if (!CurrentSensor.mUnit.Equals(txbUnit.Text))
            {
                if (UpdateMinPreview(CurrentSensor.GetSensType()) && UpdateMaxPreview(CurrentSensor.GetSensType()))
                {
                    CurrentSensor.mUnit = txbUnit.Text;
                    UpdateResolution();
                }
                else
                {
                    MessageBox.Show(RsmInt.GetString("msbText11").Replace("\\n", "\n"), @"CYLADEX " + RsmPro.GetString("Domotic_System"));
                    txbUnit.Text = CurrentSensor.mUnit;
                    UpdateMinPreview(CurrentSensor.GetSensType());
                    UpdateMaxPreview(CurrentSensor.GetSensType());
                }
            }
        }

        /// <summary>
        /// Text that does not parse is replaced with the stored minimum without a message. A value
        /// that parses is stored only if its preview still fits. Only the minimum preview is
        /// checked here.
        /// </summary>
        private void txbMinimum_Leave(object sender, EventArgs e)
        {
            if (CurrentSensor == null) return;
            float mini = 0;
            try
            {
                mini = TotaalOverbodigeParseFloat(txbMinimum.Text);
            }
            catch (Exception)
            {
                txbMinimum.Text = TotaalOverbodigeFloatToString(CurrentSensor.mMinimum);
                return;
            }

            if (CurrentSensor.mMinimum != mini)
            {
                if (UpdateMinPreview(CurrentSensor.GetSensType()))
                {
                    CurrentSensor.mMinimum = mini;
                    UpdateResolution();
                }
                else
                {
                    MessageBox.Show(RsmInt.GetString("msbText11").Replace("\\n", "\n"), @"CYLADEX " + RsmPro.GetString("Domotic_System"));
                    txbMinimum.Text = TotaalOverbodigeFloatToString(CurrentSensor.mMinimum);
                }
            }
        }

        /// <summary>
        /// Same flow as the minimum handler, checked through the maximum preview. Unparseable text
        /// is silently reset to the stored maximum.
        /// </summary>
        private void txbMaximum_Leave(object sender, EventArgs e)
        {
            if (CurrentSensor == null) return;
            float maxi = 0;
            try
            {
                maxi = TotaalOverbodigeParseFloat(txbMaximum.Text);
            }
            catch (Exception)
            {
                txbMaximum.Text = TotaalOverbodigeFloatToString(CurrentSensor.mMaximum);
                return;
            }

            if (CurrentSensor.mMaximum != maxi)
            {
                if (UpdateMaxPreview(CurrentSensor.GetSensType()))
                {
                    CurrentSensor.mMaximum = maxi;
                    UpdateResolution();
                }
                else
                {
                    MessageBox.Show(RsmInt.GetString("msbText11").Replace("\\n", "\n"), @"CYLADEX " + RsmPro.GetString("Domotic_System"));
                    txbMaximum.Text = TotaalOverbodigeFloatToString(CurrentSensor.mMaximum);
                }
            }
        }

        /// <summary>
        /// The previews read udDecimals directly, so they test the new decimal count against both
        /// bounds before it is stored in mDecimals.
        /// </summary>
        private void udDecimals_ValueChanged(object sender, EventArgs e)
        {
            if (InitForm || mButtonChanged) return;
            if (CurrentSensor == null) return;
            if (UpdateMinPreview(CurrentSensor.GetSensType()) && UpdateMaxPreview(CurrentSensor.GetSensType()))
            {
                CurrentSensor.mDecimals = (int)udDecimals.Value;
                UpdateResolution();
            }
            else
            {
                MessageBox.Show(RsmInt.GetString("msbText11").Replace("\\n", "\n"), @"CYLADEX " + RsmPro.GetString("Domotic_System"));
                udDecimals.Value = CurrentSensor.mDecimals;
                UpdateMinPreview(CurrentSensor.GetSensType());
                UpdateMaxPreview(CurrentSensor.GetSensType());
            }
        }

        /// <summary>
        /// Finds the hash code of the sensor whose input number is mInputNr. If no entry matches,
        /// the lookup below uses key 0.
        /// </summary>
        private void UpdateResolution()
        {
            int hashcode = 0;

            for (int i = 0; i < InputInterface.Sensors.Count; i++)
                if (InputInterface.Sensors.Values[i] == mInputNr)
                {
                    hashcode = InputInterface.Sensors.Keys[i];
                    break;
                }

            // For types 8 and 9 the resolution is 1 divided by mMinimum. For example, mMinimum
            // 1000 shows 0.0010 followed by the unit.
            if (sensorzones[hashcode].GetSensType() == 8 ||
                sensorzones[hashcode].GetSensType() == 9)
            {
                lblResolution.Text = TotaalOverbodigeFloatToString((float) (1d/sensorzones[hashcode].mMinimum), 4) + sensorzones[hashcode].mUnit;
            }
            else
            {
                // Otherwise the span from minimum to maximum is divided by a step count chosen by
                // signal type: 1024 by default, 901 for type 2 and 721 for type 3. For example,
                // min 0, max 100 and type 3 give 100/721 = 0.1387.
                double bits = 1024;
                switch (sensorzones[hashcode].mSignalType)
                {
                    case 2:
                        bits = 901;
                        break;
                    case 3:
                        bits = 721;
                        break;
                }
                double resolution = ( sensorzones[hashcode].mMaximum -  sensorzones[hashcode].mMinimum) / bits;
                resolution = Math.Round(resolution, 4);
                lblResolution.Text = TotaalOverbodigeFloatToString((float) resolution, 4) +  sensorzones[hashcode].mUnit;
            }
        }

        /// <summary>
        /// Builds the maximum preview and returns false if it would need more than six characters,
        /// the limit every caller enforces. Types 8 and 9 start from a run of nines with
        /// udDecimalPlacesPulse decimals. Other types format the parsed txbMaximum value with
        /// udDecimals decimals and add the unit.
        /// </summary>
        private bool UpdateMaxPreview(int senstype)
        {
            var zjakld = "";
            switch (senstype)
            {
                case 8:
                case 9:
                    // The separator comes from the current culture, because double.Parse below
                    // reads this string with the current culture too.
                    zjakld = "9";
                    if (udDecimalPlacesPulse.Value > 0)
                    {
                        zjakld += NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
                        for (int i = 0; i < udDecimalPlacesPulse.Value; i++)
                            zjakld += "9";
                    }
                    // Totals only: with 2 decimals and unit "kWh", "9.99" + "kWh" is seven
                    // characters and fails. A shorter result is padded with leading nines to six
                    // characters.
                    if (!chbShowRealTime.Checked)
                    {
                        zjakld += txbTotalUnit.Text;
                        if (zjakld.Length > 6) return false;

                        while (zjakld.Length < 6)
                            zjakld = "9" + zjakld;
                    }
                    else
                    {
                        // Real-time: the nines are padded so that they plus the real-time unit
                        // fill six characters. The value is then capped by 5 × time-base seconds ×
                        // real-time units per unit ÷ pulses per unit.
                        while (zjakld.Length < 6 - txbRealTimeUnit.Text.Length)
                            zjakld = "9" + zjakld;
                        double tel = 1;
                        double test = 0;
                        double jdskl = 0;
                        // Index 1 to 4 picks a multiplier of 1, 60, 3600 or 86400 seconds. Any
                        // other index keeps 1.
                        switch (((CmbObject) cmbTimeBase.SelectedItem).Index)
                        {
                            case 1:
                                tel = 1;
                                break;
                            case 2:
                                tel = 60;
                                break;
                            case 3:
                                tel = 3600;
                                break;
                            case 4:
                                tel = 86400;
                                break;
                        }
                        // Both text boxes are parsed with the current culture. Empty or bad text
                        // makes the whole check fail.
                        try
                        {
                            test = 5*tel*Double.Parse(txbRTUnitsPerUnit.Text)/double.Parse(txbPulsesPerUnit.Text);
                            jdskl = double.Parse(zjakld);
                        }
                        catch (Exception)
                        {
                            return false;
                        }

                        // For example, time base 3, 1 real-time unit per unit, 1000 pulses and 0
                        // decimals give 5 × 3600 × 1 / 1000 = 18. That is below 99999, so with
                        // unit "W" the preview becomes "18W".
                        if (test < jdskl)
                            zjakld = TotaalOverbodigeFloatToString((float) test, (int) udDecimalPlacesPulse.Value);
                        zjakld += txbRealTimeUnit.Text;
                        if (zjakld.Length > 6) return false;
                    }

                    lblPulseMax1.Text = zjakld;
                    break;
                default:
                    // For example, 100 with 2 decimals and unit "°C" gives "100.00°C", which is
                    // eight characters and fails. 25.5 with 1 decimal and "%" gives "25.5%", which
                    // passes.
                    var decimals = (int)udDecimals.Value;
                    float maxi = 0;
                    var units = txbUnit.Text;
                    try
                    {
                        maxi = TotaalOverbodigeParseFloat(txbMaximum.Text);
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                    string sMax = TotaalOverbodigeFloatToString(maxi, decimals) + units;
                    if (sMax.Length > 6) return false;
                    lblMaxPreview.Text = sMax;
                    break;
            }
            return true;
        }


        /// <summary>
        /// Types 8 and 9 have no minimum preview and always pass. Other types check txbMinimum with
        /// the same formatting and six-character limit as the maximum.
        /// </summary>
        private bool UpdateMinPreview(int senstype)
        {

            switch (senstype)
            {
                case 8:
                case 9:
                    return true;                    
                default:
                    var decimals = (int)udDecimals.Value;
                    float maxi = 0;
                    var units = txbUnit.Text;
                    try
                    {
                        maxi = TotaalOverbodigeParseFloat(txbMinimum.Text);
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                    string sMax = TotaalOverbodigeFloatToString(maxi, decimals) + units;
                    if (sMax.Length > 6) return false;
                    lblMinPreview.Text = sMax;
                    return true;
            }
        }
        

        /// <summary>
        /// Accepts either a comma or a dot as the decimal mark by turning commas into dots. Because
        /// of this, "1,5" becomes 1.5, and "1,000" becomes "1.000", which is read as 1.
        /// </summary>
        private static float TotaalOverbodigeParseFloat(string p)
        {
            var ds = new NumberFormatInfo();
            ds.NumberDecimalSeparator = ".";
            ds.NumberGroupSeparator = "";
            return float.Parse(p.Replace(",", "."), ds);
        }

        /// <summary>
        /// Always writes a dot as the decimal mark, in general format with no grouping.
        /// </summary>
        private static string TotaalOverbodigeFloatToString(float f)
        {
            var ds = new NumberFormatInfo();
            ds.NumberDecimalSeparator = ".";
            ds.NumberGroupSeparator = "";
            return f.ToString(ds);
        }

        /// <summary>
        /// For dec &gt; 0 it builds a fixed pattern such as "0.00" for dec 2, so 3.14159 becomes
        /// "3.14". For dec 0 or less it uses "0." with the current culture, which writes no
        /// decimals, so 18.4 becomes "18".
        /// </summary>
        private static string TotaalOverbodigeFloatToString(float f, int dec)
        {
            var ds = new NumberFormatInfo();
            ds.NumberDecimalSeparator = ".";
            ds.NumberDecimalDigits = dec;
            ds.NumberGroupSeparator = "";
            if (dec > 0)
            {
                string zerostring = "0.";
                for (int i = 0; i < dec; i++)
                {
                    zerostring += "0";
                }
                return f.ToString(zerostring, ds);
            }
            else return f.ToString("0.");
        }

        /// <summary>
        /// The total unit is stored in the same mUnit field that txbUnit edits, and it is checked
        /// only through the maximum preview.
        /// </summary>
        private void txbTotalUnit_Leave(object sender, EventArgs e)
        {
            if (InitForm || mButtonChanged) return;
            if (CurrentSensor == null) return;
            if (!CurrentSensor.mUnit.Equals(txbTotalUnit.Text))
            {
                if (UpdateMaxPreview(CurrentSensor.GetSensType()))
                {
                    CurrentSensor.mUnit = txbTotalUnit.Text;
                }
                else
                {
                    MessageBox.Show(RsmInt.GetString("msbText11").Replace("\\n", "\n"), @"CYLADEX " + RsmPro.GetString("Domotic_System"));
                    txbTotalUnit.Text = CurrentSensor.mUnit;
                }
            }
        }

        /// <summary>
        /// The failure branch also covers text that does not parse. That text is replaced with the
        /// stored count.
        /// </summary>
        private void txbPulsesPerUnit_Leave(object sender, EventArgs e)
        {
            if (InitForm || mButtonChanged) return;
            if (CurrentSensor == null) return;

            float pulses;
            if (float.TryParse(txbPulsesPerUnit.Text, out pulses) && UpdateMaxPreview(CurrentSensor.GetSensType()))
            {
                // This parse uses the current culture. The value is stored only after the preview
                // check passes.
                CurrentSensor.PulseCountPerTotalUnit = pulses;
            }
            else
            {
                MessageBox.Show(RsmInt.GetString("msbText11").Replace("\\n", "\n"), @"CYLADEX " + RsmPro.GetString("Domotic_System"));
                txbPulsesPerUnit.Text = CurrentSensor.PulseCountPerTotalUnit + "";
            }
        }

        /// <summary>
        /// The pulse decimals are stored in the same mDecimals field that udDecimals writes. A
        /// preview that is too long puts the old value back.
        /// </summary>
        private void udDecimalPlacesPulse_ValueChanged(object sender, EventArgs e)
        {
            if (InitForm || mButtonChanged) return;
            if (CurrentSensor == null) return;
            if (UpdateMaxPreview(CurrentSensor.GetSensType()))
            {
                CurrentSensor.mDecimals = (int)udDecimalPlacesPulse.Value;
            }
            else
            {
                MessageBox.Show(RsmInt.GetString("msbText11").Replace("\\n", "\n"), @"CYLADEX " + RsmPro.GetString("Domotic_System"));
                udDecimalPlacesPulse.Value = CurrentSensor.mDecimals;
            }
        }

        /// <summary>
        /// For sensors other than type 9, the real-time fields are shown or hidden. For type 9, the
        /// time base is locked while real time is on. The time base list is then refilled, and
        /// index 3 is preselected when real time is on, or 4 when it is off.
        /// </summary>
        private void chbShowRealTime_CheckedChanged(object sender, EventArgs e)
        {
            if (CurrentSensor == null) return;

            if (CurrentSensor.GetSensType() != 9)
            {
                lblRealTimeUnit.Visible = chbShowRealTime.Checked;
                lblRTUnitsPerUnit.Visible = chbShowRealTime.Checked;
                txbRealTimeUnit.Visible = chbShowRealTime.Checked;
                txbRTUnitsPerUnit.Visible = chbShowRealTime.Checked;
            }
            else
            {
                cmbTimeBase.Enabled = !chbShowRealTime.Checked;
            }

            FillCmbTimeBase(chbShowRealTime.Checked);

            int time = 4;
            if (chbShowRealTime.Checked)
            {
                time = 3;
            }

            for (int i = 0; i < cmbTimeBase.Items.Count; i++)
            {
                if (((CmbObject) cmbTimeBase.Items[i]).Index == time)
                {
                    // The handler is detached while the selection changes, so
                    // cmbTimeBase_SelectedIndexChanged does not store a TimeBase before the
                    // preview below has been checked.
                    cmbTimeBase.SelectedIndexChanged -= cmbTimeBase_SelectedIndexChanged;
                    cmbTimeBase.SelectedIndex = i;
                    cmbTimeBase.SelectedIndexChanged += cmbTimeBase_SelectedIndexChanged;
                    break;
                }
            }

            // Only a preview that fits commits the real-time flag and time base. It also sets the
            // sensor's day and night values to 0.
            if (UpdateMaxPreview(CurrentSensor.GetSensType()))
            {
                CurrentSensor.ShowRealTime = chbShowRealTime.Checked;
                CurrentSensor.TimeBase = time;

                // reset
                CurrentSensor.SetDay(0);
                CurrentSensor.SetNight(0);
            }
            else
            {
                MessageBox.Show(RsmInt.GetString("msbText11").Replace("\\n", "\n"), @"CYLADEX " + RsmPro.GetString("Domotic_System"));

                // undo
                chbShowRealTime.Checked = !chbShowRealTime.Checked;
                FillCmbTimeBase(chbShowRealTime.Checked);
                for (int i = 0; i < cmbTimeBase.Items.Count; i++)
                {
                    if (((CmbObject) cmbTimeBase.Items[i]).Index == CurrentSensor.TimeBase)
                    {
                        cmbTimeBase.SelectedIndex = i;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// UpdateMaxPreview reads the newly selected time base itself, so the check runs before
        /// TimeBase is stored. If it fails, the entry matching the stored TimeBase is selected
        /// again.
        /// </summary>
        private void cmbTimeBase_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (InitForm || mButtonChanged) return;
            if (CurrentSensor == null) return;

            if (UpdateMaxPreview(CurrentSensor.GetSensType()))
            {
                CurrentSensor.TimeBase = ((CmbObject) cmbTimeBase.SelectedItem).Index;
            }
            else
            {
                MessageBox.Show(RsmInt.GetString("msbText11").Replace("\\n", "\n"), @"CYLADEX " + RsmPro.GetString("Domotic_System"));

                for (int i = 0; i < cmbTimeBase.Items.Count; i++)
                {
                    if (((CmbObject) cmbTimeBase.Items[i]).Index == CurrentSensor.TimeBase)
                    {
                        cmbTimeBase.SelectedIndex = i;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// The real-time unit takes part in the six-character limit only when real time is shown.
        /// Otherwise the preview ignores it, and the check passes as long as the rest still fits.
        /// </summary>
        private void txbRealTimeUnit_Leave(object sender, EventArgs e)
        {
            if (InitForm || mButtonChanged) return;
            if (CurrentSensor == null) return;
            if (!CurrentSensor.mRTUnit.Equals(txbRealTimeUnit.Text))
            {
                if (UpdateMaxPreview(CurrentSensor.GetSensType()))
                {
                    CurrentSensor.mRTUnit = txbRealTimeUnit.Text;
                }
                else
                {
                    MessageBox.Show(RsmInt.GetString("msbText11").Replace("\\n", "\n"), @"CYLADEX " + RsmPro.GetString("Domotic_System"));
                    txbRealTimeUnit.Text = CurrentSensor.mRTUnit;
                }
            }
        }

        #endregion

        #endregion
    }
}
