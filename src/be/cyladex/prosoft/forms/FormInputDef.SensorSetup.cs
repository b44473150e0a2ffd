/*
 * Fills and configures the sensor part of the input definition form according to the kind of the
 * current interface. InitializeSensorVisuals is the entry point: it binds the heating and cooling
 * function selectors, fills the group and zone combos, builds the sensor type and signal type
 * lists, then fills the control method and heating/cooling mode combos. SetSensorDefaults writes
 * starting values into a TTSensor for a chosen sensor type, and reads interface and HVAC
 * configuration data. GetCurrentSensor maps the current input number to its zone sensor through
 * the interface's Sensors list and sensorzones. SetUserControlPresetType uses that sensor to
 * decide which preset control the presets panel shows.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.nbtfile.usercontrols;
using be.cyladex.prosoft.Classes;
using be.cyladex.prosoft.usercontrols;

namespace be.cyladex.prosoft.forms {
	using Interfaces = global::be.cyladex.nbtbase.constants.Interfaces;
  public partial class FormInputDef : Form {
    /// <summary>
    /// Both combos start with a "DEFAULT" entry whose value is -1, followed by the heating or
    /// cooling system types sorted by their Order property. Each type's Value becomes the entry
    /// value, so -1 only works as a marker if no system type uses it.
    /// </summary>
    private void FillCoolHeatControlMode() {
      cmbHeating.Items.Clear();
      cmbCooling.Items.Clear();
      // One key wrapper instance is shared by the default entries of both combos.
      var defaultResourceKeyWrapper = new ResourceKeyWrapper("be.cyladex.resources.Resources.ListValues", "List_FormInputDef_Type_Link");
      var resourceCmbObject = new ResourceCmbObjectT<ResourceKeyWrapper>(-1, "DEFAULT", defaultResourceKeyWrapper, WorkspaceContext.Current.TranslationResourceService);
      cmbHeating.Items.Add(resourceCmbObject);

      foreach (var heatingSystemType in WorkspaceContext.Current.DoipTableManager.HeatingSystemTypeService.GetHeatingSystemTypes().OrderBy(x => x.Order)) {
        cmbHeating.Items.Add(new ResourceCmbObjectT<HeatingSystemType>(heatingSystemType.Value, heatingSystemType.Alias, heatingSystemType,
          WorkspaceContext.Current.TranslationResourceService));
      }

      cmbCooling.Items.Add(new ResourceCmbObjectT<ResourceKeyWrapper>(-1, "DEFAULT", defaultResourceKeyWrapper, WorkspaceContext.Current.TranslationResourceService));

      foreach (var coolingSystemType in WorkspaceContext.Current.DoipTableManager.CoolingSystemTypeService.GetCoolingSystemTypes().OrderBy(x => x.Order)) {
        cmbCooling.Items.Add(new ResourceCmbObjectT<CoolingSystemType>(coolingSystemType.Value, coolingSystemType.Alias,
          coolingSystemType, WorkspaceContext.Current.TranslationResourceService));
      }
    }

    private void InitializeSensorVisuals() {
      // Parent option 1 with index 0 binds the general sensor selector. Heating uses option 95 and
      // cooling uses option 96, each with indexes 0 to 2 for its three selectors.
      InitFncSelectorHeatCool(fncSelectorSens, 1, 0);
      InitFncSelectorHeatCool(fncSelH1, 95, 0);
      InitFncSelectorHeatCool(fncSelH2, 95, 1);
      InitFncSelectorHeatCool(fncSelH3, 95, 2);

      InitFncSelectorHeatCool(fncSelC1, 96, 0);
      InitFncSelectorHeatCool(fncSelC2, 96, 1);
      InitFncSelectorHeatCool(fncSelC3, 96, 2);
      // Runs before the sensor type list is built. For most interface kinds it returns at once.
      InitGroupAndZoneData();

      // The list starts with "NoSensor" at value 0. Several branches below clear it again, so for
      // those kinds the only choices are the ones that branch adds.
      cmbSensorType.ClearItems();
      cmbSensorType.AddItem(new CmbObject(0, RsmInt.GetString("NoSensor")));
      if (((Interface)InputInterface).Kind == Interfaces.TTI_AIRZONE) {
        cmbSensorType.AddItem(new CmbObject(6, RsmInt.GetString("AirzoneSensor")));
      } else if (((Interface)InputInterface).Kind == Interfaces.TTI_DAIKIN) {
        // Daikin and Mitsubishi both offer a single entry with value 101 and differ only in its
        // label.
        cmbSensorType.ClearItems();
        cmbSensorType.AddItem(new CmbObject(101, RsmInt.GetString("DaikinSensor")));
      } else if ((int)((Interface)InputInterface).Kind == 256) { //Generic HVAC
        cmbSensorType.ClearItems();
        // The label comes from the HVAC configuration of the interface type definition: a resource
        // location plus a translation id, rather than the form's own resources.
        cmbSensorType.AddItem(
          new CmbObject(
            TTSensor.TEMPERATURE_HVAC_SENSOR,
            WorkspaceContext.Current.TranslationResourceService
              .GetResourceManager(_interfaceTypeDefinition.HVACConfiguration.SensorTypeResourceLocation).GetString(
                _interfaceTypeDefinition.HVACConfiguration.SensorTypeTranslationId)
          ));
      } else if (((Interface)InputInterface).Kind == Interfaces.TTI_MITSUBISHI) {
        cmbSensorType.ClearItems();
        cmbSensorType.AddItem(new CmbObject(101, RsmInt.GetString("MitsubishiSensor")));
      } else if ((int)((Interface)InputInterface).Kind == 241) { //Modbus HVAC
        cmbSensorType.ClearItems();
        cmbSensorType.AddItem(
          new CmbObject(
            TTSensor.TEMPERATURE_MODBUS_SENSOR, RsmInt.GetString("ModbusSensor")));
      } else if (((Interface)InputInterface).Kind == Interfaces.TTI_IR_COOKIE) {
        cmbSensorType.AddItem(new CmbObject(106, RsmInt.GetString("IR_COOKIE_SENSOR")));
      } else if ((((Interface)InputInterface).Kind == Interfaces.TTI_TEMPHUMSUN_INPUT_MODULE)
                 || (((Interface)InputInterface).Kind == Interfaces.TTI_LIGHTING_HM)
                 || (((Interface)InputInterface).Kind == Interfaces.TTI_EASYTOUCH_TEMP_CONTROLLER)
                 || (((Interface)InputInterface).Kind == Interfaces.TTI_MASTER_DALI)
                 || (((Interface)InputInterface).Kind == Interfaces.TTI_ECO_SLAVE_SCENECONTROLLER)
                 || (((Interface)InputInterface).Kind == Interfaces.TTI_SUNCONTROLLER_RECORDER_ECO) || (((Interface)InputInterface).Kind == Interfaces.TTI_CLIMATE_HYDRAULIC)) {
        cmbSensorType.AddItem(new CmbObject(1, RsmInt.GetString("AURUS_TEMPSENS")));
      } else if ((((Interface)InputInterface).Kind == Interfaces.TTI_AURUS_NTC) || (((Interface)InputInterface).Kind == Interfaces.TTI_AURUS_OLED)) {
        // Each input number gets at most one extra type: 0 temperature, 1 humidity, 2 value 107.
        // Any higher input number offers only "NoSensor".
        if (mInputNr == 0)
          cmbSensorType.AddItem(new CmbObject(1, RsmInt.GetString("AURUS_TEMPSENS")));
        else if (mInputNr == 1)
          cmbSensorType.AddItem(new CmbObject(2, RsmInt.GetString("HumiditySensor")));
        else if (mInputNr == 2)
          cmbSensorType.AddItem(new CmbObject(107, RsmInt.GetString("AURUS_VOCSENS")));
      } else if (((Interface)InputInterface).Kind == Interfaces.TTI_VOICE) {
        if (mInputNr == 0)
          cmbSensorType.AddItem(new CmbObject(1, RsmInt.GetString("AURUS_TEMPSENS")));
        else if (mInputNr == 1)
          cmbSensorType.AddItem(new CmbObject(4, RsmInt.GetString("AURUS_LIGHTSENS")));
      } else if (((Interface)InputInterface).Kind == Interfaces.TTI_CHRONOTHERMOSTAT) {
        if (mInputNr == 0)
          cmbSensorType.AddItem(new CmbObject(4, RsmInt.GetString("AURUS_LIGHTSENS")));
      } else if ((((Interface)InputInterface).Kind == Interfaces.TTI_CIRCUIT_BREAKER) || ((((Interface)InputInterface).Kind == Interfaces.TTI_CIRCUIT_BREAKER_NOSYNC))
                 || (((Interface)InputInterface).Kind == Interfaces.TTI_TROPIC)) {
        // The list is cleared and value 0 is re-added with a "use as digital input" label,
        // replacing "NoSensor". Power (9) and pulse (8) are then offered.
        cmbSensorType.ClearItems();
        cmbSensorType.AddItem(new CmbObject(0, RsmInt.GetString("UseAsDigInput")));
        cmbSensorType.AddItem(new CmbObject(9, RsmInt.GetString("PowerSensor")));
        cmbSensorType.AddItem(new CmbObject(8, RsmInt.GetString("PulseSensor")));
      } else if ((int)((Interface)InputInterface).Kind == 221) {
        cmbSensorType.AddItem(new CmbObject(12, RsmInt.GetString("PT100")));
      } else if ((int)((Interface)InputInterface).Kind == 264) { //Connectivity module
        // The labels are fixed strings and not translated. The two kWh inputs and the quarterly
        // power input share value 9, and the gas and water inputs share value 8. The text before
        // the parenthesis later becomes the power sensor's unit in SetSensorDefaults. An input
        // number above 4 offers only "NoSensor".
        switch (mInputNr) {
          case 0:
            cmbSensorType.AddItem(new CmbObject(9, "kWh (Consumption)"));
            break;
          case 1:
            cmbSensorType.AddItem(new CmbObject(9, "kWh (Injection)"));
            break;
          case 2:
            cmbSensorType.AddItem(new CmbObject(8, "m³ (Gas)"));
            break;
          case 3:
            cmbSensorType.AddItem(new CmbObject(8, "m³ (Water)"));
            break;
          case 4:
            cmbSensorType.AddItem(new CmbObject(9, "W (Quarterly power)"));
            break;
        }
      } else {
        cmbSensorType.AddItem(new CmbObject(1, RsmInt.GetString("TempSensor")));
        cmbSensorType.AddItem(new CmbObject(105, RsmInt.GetString("UnderfloorSensor")));
        cmbSensorType.AddItem(new CmbObject(2, RsmInt.GetString("HumSensor")));
        cmbSensorType.AddItem(new CmbObject(3, RsmInt.GetString("LightSensDark")));
        cmbSensorType.AddItem(new CmbObject(4, RsmInt.GetString("LightSensNormal")));
        cmbSensorType.AddItem(new CmbObject(5, RsmInt.GetString("LightSensSun")));
        // Kind 207 gets PT100 as well as the analog, sun-analog and wind entries added below. Kind
        // 246 gets only the latter three.
        if ((int)((Interface)InputInterface).Kind == 207) {
          cmbSensorType.AddItem(new CmbObject(12, RsmInt.GetString("PT100")));
        }

        if ((int)((Interface)InputInterface).Kind == 246 || (int)((Interface)InputInterface).Kind == 207) {
          cmbSensorType.AddItem(new CmbObject(11, RsmInt.GetString("SunAnalogSensor")));
          cmbSensorType.AddItem(new CmbObject(7, RsmInt.GetString("AnalogSensor")));
          cmbSensorType.AddItem(new CmbObject(102, RsmInt.GetString("WindSensor")));
        }
      }

      cmbSignalType.Items.Clear();
      // The 0–5 V signal type is offered only for kind 246. Every other kind starts its signal
      // list at value 1.
      if ((int)((Interface)InputInterface).Kind == 246) cmbSignalType.Items.Add(new CmbObject(0, RsmInt.GetString("ZeroToFiveV")));
      cmbSignalType.Items.Add(new CmbObject(1, RsmInt.GetString("ZeroToTenV")));
      cmbSignalType.Items.Add(new CmbObject(2, RsmInt.GetString("ZeroToTwentymA")));
      cmbSignalType.Items.Add(new CmbObject(3, RsmInt.GetString("FourToTwentymA")));

      FillCmbControlMethod(cmbArrangementH);
      FillCmbControlMethod(cmbArrangementC);
      FillCoolHeatControlMode();
    }

    /// <summary>
    /// The entries are not in value order. For example, "StepsOR" has value 57 but is the fourth
    /// item, so an item's position in the combo cannot stand in for its value.
    /// </summary>
    private void FillCmbControlMethod(ComboBox cmb) {
      cmb.Items.Clear();
      cmb.Items.Add(new CmbObject(0, RsmInt.GetString("None")));
      cmb.Items.Add(new CmbObject(1, RsmInt.GetString("StandardRelay")));
      cmb.Items.Add(new CmbObject(2, RsmInt.GetString("AnalogControl")));
      cmb.Items.Add(new CmbObject(57, RsmInt.GetString("StepsOR")));
      cmb.Items.Add(new CmbObject(56, RsmInt.GetString("StepsAND")));
      cmb.Items.Add(new CmbObject(22, RsmInt.GetString("FanCoilUnit")));
      cmb.Items.Add(new CmbObject(8, RsmInt.GetString("LocalMood")));
      cmb.Items.Add(new CmbObject(15, RsmInt.GetString("Flag")));
    }

    /// <summary>
    /// Each selector is bound to the shared table set and placed under the interface function, with
    /// the given parent option and index.
    /// </summary>
    private void InitFncSelectorHeatCool(FncSelector fncsel, int parentopt, int parentindex) {
      fncsel.setTables(WorkspaceContext.Current.DoipTableManager.DoipTable);
      fncsel.setParentFnc((int)Functions.IINTERF);
      fncsel.setParentOpt(parentopt);
      fncsel.setParentIndex(parentindex);
    }

    private void InitGroupAndZoneData() {
  
      // Only Airzone and kinds 241 and 256 have group and zone choices; every other kind returns here and
      // leaves both combos as they were.
      if (((Interface)InputInterface).Kind != Interfaces.TTI_AIRZONE && !((int)((Interface)InputInterface).Kind == 241) && !((int)((Interface)InputInterface).Kind == 256)) return;

      // Four bytes, read in order as minimum group, maximum group, minimum zone and maximum zone.
      byte[] bounds;
      if ((int)((Interface)InputInterface).Kind == 256) { //Generic HVAC
        // For kind 256 the group is fixed at 0 and zones run from 0 up to the interface's sensor
        // count. With mSensCount 4 this gives one group entry and five zone entries (0 to 4). The
        // byte cast wraps counts above 255.
        bounds = new byte[4] { 0, 0, 0, (byte)((Interface)InputInterface).mSensCount };
      } else {
        // For Airzone and kind 241 the bounds come from the interface itself, so InputInterface
        // must be an HVACInputInterface here.
        bounds = ((HVACInputInterface)InputInterface).GetGroupZoneBounds();
      }
      int minGroup = bounds[0];
      int maxGroup = bounds[1];
      int minZone = bounds[2];
      int maxZone = bounds[3];

      cmbSystemAdr.ClearItems();
      // Both ends of the range are inclusive. If the minimum is greater than the maximum, no
      // entries are added and the combo stays enabled.
      for (int i = minGroup; i <= maxGroup; i++) cmbSystemAdr.AddItem(new CmbObject(i, i.ToString()));
      // With only one group there is nothing to choose, so it is preselected and the combo is
      // locked. The zone combo below follows the same rule.
      if (cmbSystemAdr.ItemCount == 1) {
        cmbSystemAdr.SelectedIndex = 0;
        cmbSystemAdr.Enabled = false;
      } else cmbSystemAdr.Enabled = true;

      cmbZoneNr.ClearItems();
      for (int i = minZone; i <= maxZone; i++) cmbZoneNr.AddItem(new CmbObject(i, i.ToString()));
      if (cmbZoneNr.ItemCount == 1) {
        cmbZoneNr.SelectedIndex = 0;
        cmbZoneNr.Enabled = false;
      } else cmbZoneNr.Enabled = true;
    }

    /// <summary>
    /// Mode settings are applied first through SetCoolHeatMode. The branch after that is chosen by
    /// senstype, and only the fields that branch sets are changed; anything else on tempsens keeps
    /// its current value.
    /// </summary>
    private void SetSensorDefaults(int senstype, TTSensor tempsens, string sensorUnit) {
      SetCoolHeatMode(tempsens);
      if (senstype == TTSensor.TEMPERATURESENS || senstype == TTSensor.TEMPERATURE_AIRZONE_SENSOR || senstype == TTSensor.TEMPERATURESENS_UFH || senstype == TTSensor.SWITCH_PT100_SENSOR) {
        // Only the plain temperature sensor gets a compensation of -2. The underfloor, Airzone and
        // PT100 variants share the range (5 to 40) and setpoints but are left uncompensated.
        if (senstype == TTSensor.TEMPERATURESENS) tempsens.SetCompensation(-2);
        tempsens.SensMaxTemp = 40;
        tempsens.SensMinTemp = 5;
        tempsens.SetDay(20);
        tempsens.SetNight(10);
        tempsens.SetStandby(2.5f);
        tempsens.SetCoolingNight(30);
      } else if (senstype == TTSensor.TEMPERATURE_IR_COOKIE) {
        // The range comes from the serial device type of the IR interface's HVAC device. The fan
        // speed count, auto speed, swing and allowed modes are copied from the interface.
        var device = global::be.cyladex.irtable.irtable.SerialLibrary.GetSerialTypeForDevice(((IR_Cookie_HVAC)InputInterface).GetHVACDevice());
        tempsens.mMinimum = ((global::be.cyladex.irtable.irtable.serialtype.SerialTypeHVAC)(object)device).MinimumTemperature;
        tempsens.mMaximum = ((global::be.cyladex.irtable.irtable.serialtype.SerialTypeHVAC)(object)device).MaximumTemperature;
        tempsens.SensMaxTemp = tempsens.mMaximum;
        tempsens.SensMinTemp = tempsens.mMinimum;
        tempsens.SetDay(20);
        tempsens.SetNight(16);
        tempsens.SpeedCount = ((IR_Cookie_HVAC)InputInterface).SupportedFanSpeeds;               
        tempsens.mExternalAutoSpeed = ((IR_Cookie_HVAC)InputInterface).HasAutoSpeed;
        tempsens.AllowCooling = ((IR_Cookie_HVAC)InputInterface).AllowCooling;
        tempsens.AllowDry = ((IR_Cookie_HVAC)InputInterface).AllowDry;
        tempsens.AllowHeating = ((IR_Cookie_HVAC)InputInterface).AllowHeating;
        tempsens.AllowVentilation = ((IR_Cookie_HVAC)InputInterface).AllowVentilation;
        tempsens.HasSwing = ((IR_Cookie_HVAC)InputInterface).HasSwing;
        tempsens.SetStandby(2);
        tempsens.SetCoolingNight(30);
      } else if (senstype == TTSensor.TEMPERATURE_HVAC_SENSOR) {
        tempsens.mMaximum = (float)_interfaceTypeDefinition.HVACConfiguration.MaximumTemperature;
        tempsens.SensMaxTemp = (float)_interfaceTypeDefinition.HVACConfiguration.MaximumTemperature;
        tempsens.mMinimum = (float)_interfaceTypeDefinition.HVACConfiguration.MinimumTemperature;
        tempsens.SensMinTemp = (float)_interfaceTypeDefinition.HVACConfiguration.MinimumTemperature;
        tempsens.SetNight((float)_interfaceTypeDefinition.HVACConfiguration.MinimumTemperature);
        tempsens.SpeedCount = (byte)_interfaceTypeDefinition.HVACConfiguration.DefaultdefaultSensorSpeed;
        tempsens.SetDay(20);
        tempsens.SetStandby(2.5f);
        tempsens.SetCoolingNight(30);
        var externalHvacSensorIdConverter = WorkspaceContext.Current.DoipTableManager.ExternalHvacSensorIdConverterService.GetExternalHvacSensorIdConverter(_interfaceTypeDefinition.HVACConfiguration.DriverName);
        // The resolution combo is searched for an entry whose Index equals the configured default
        // resolution times ten. For example, 0.5 matches index 5, and StepSize becomes 5. If no
        // entry matches, StepSize is not changed.
        var resolution = cmbHVACResolution.Items.OfType<CmbObject>().FirstOrDefault(x => x.Index == _interfaceTypeDefinition.HVACConfiguration.DefaultResolution * 10f);
        if (resolution != null) tempsens.StepSize = (byte)resolution.Index;
        // If the previous input number is also mapped to a zone, this sensor copies the allowed
        // modes, fan speed count and auto speed from that zone's sensor. These copied values
        // override the configured default speed set above.
        if (((Interface)InputInterface).Sensors.ContainsValue(mInputNr - 1)) {
          TTSensor sensorIfZoneIsFirstOfGroup = (TTSensor)sensorzones[((Interface)InputInterface).Sensors.Keys[((Interface)InputInterface).Sensors.IndexOfValue(mInputNr - 1)]];
          tempsens.AllowCooling = sensorIfZoneIsFirstOfGroup.AllowCooling;
          tempsens.AllowDry = sensorIfZoneIsFirstOfGroup.AllowDry;
          tempsens.AllowHeating = sensorIfZoneIsFirstOfGroup.AllowHeating;
          tempsens.AllowVentilation = sensorIfZoneIsFirstOfGroup.AllowVentilation;
          tempsens.SpeedCount = sensorIfZoneIsFirstOfGroup.SpeedCount;
          tempsens.mExternalAutoSpeed = sensorIfZoneIsFirstOfGroup.mExternalAutoSpeed;
        }
      } else if (senstype == TTSensor.TEMPERATURE_HVAC_SENSOR || senstype == TTSensor.TEMPERATURE_MODBUS_SENSOR) {
        tempsens.SetDay(20);
        // Mitsubishi units get a range of 17 to 30 with night at 17. Every other interface gets 16
        // to 32 with night at 16.
        if (((Interface)InputInterface).Kind == Interfaces.TTI_MITSUBISHI) {
          tempsens.mMinimum = 17;
          tempsens.mMaximum = 30;
          tempsens.SensMaxTemp = 30;
          tempsens.SensMinTemp = 17;
          tempsens.SetNight(17);
        } else {
          tempsens.mMinimum = 16;
          tempsens.mMaximum = 32;
          tempsens.SensMaxTemp = 32;
          tempsens.SensMinTemp = 16;
          tempsens.SetNight(16);
        }
        tempsens.SpeedCount = 3;
        tempsens.SetStandby(2.5f);
        tempsens.SetCoolingNight(30);
        if (((Interface)InputInterface).Sensors.ContainsValue(mInputNr - 1)) {
          var sensorIfZoneIsFirstOfGroup = (TTSensor)sensorzones[((Interface)InputInterface).Sensors.Keys[((Interface)InputInterface).Sensors.IndexOfValue(mInputNr - 1)]];       
          tempsens.AllowCooling = sensorIfZoneIsFirstOfGroup.AllowCooling;
          tempsens.AllowDry = sensorIfZoneIsFirstOfGroup.AllowDry;
          tempsens.AllowHeating = sensorIfZoneIsFirstOfGroup.AllowHeating;
          tempsens.AllowVentilation = sensorIfZoneIsFirstOfGroup.AllowVentilation;
          tempsens.SpeedCount = sensorIfZoneIsFirstOfGroup.SpeedCount;
          tempsens.mExternalAutoSpeed = sensorIfZoneIsFirstOfGroup.mExternalAutoSpeed;
        }
      } else {
        // Non-temperature sensors get day and night setpoints of 0.
        tempsens.SetDay(0);
        tempsens.SetNight(0);
        if (senstype == TTSensor.PWRSENS) {
          // The unit is the text before the first parenthesis, trimmed. For example, "kWh
          // (Consumption)" becomes "kWh". Text without a parenthesis is kept whole apart from
          // trimming.
          string[] type = sensorUnit.Split('(');
          if (type.Length != 0) {
            sensorUnit = type[0].Trim();
          } else {
            sensorUnit = "kWh";
          }
          tempsens.mUnit = sensorUnit;
          tempsens.mSignalType = TTSensor.STYPE_PULSE;
          tempsens.mRTUnit = "W";
          // 1000 pulses make one total unit, and 1000 real-time units (W) make one total unit,
          // measured per hour. For example, 1000 pulses count as 1 kWh.
          tempsens.PulseCountPerTotalUnit = 1000;
          tempsens.RTUnitsPerTotalUnit = 1000;
          tempsens.TimeBase = TTSensor.TIMEBASE_HOUR;
          tempsens.ShowRealTime = false;
          // Only the connectivity module kind (264) shows the real-time value for power sensors.
          if ((int)((Interface)InputInterface).Kind == 264) {
            tempsens.ShowRealTime = true;
          }
        } else if (senstype == TTSensor.PULSESENS) {
          tempsens.mUnit = "m³";
          tempsens.mSignalType = TTSensor.STYPE_PULSE;
          tempsens.mRTUnit = "L/h";
          tempsens.PulseCountPerTotalUnit = 1000;
          tempsens.RTUnitsPerTotalUnit = 1000;
          // Pulse counters default to cubic metres with a real-time rate in L/h per minute. On
          // kind 264 they switch to an hourly base, and the real-time checkbox is hidden as well
          // as turned off.
          tempsens.TimeBase = TTSensor.TIMEBASE_MINUTE;
          tempsens.ShowRealTime = true;
          if ((int)((Interface)InputInterface).Kind == 264) {
            tempsens.TimeBase = TTSensor.TIMEBASE_HOUR;
            tempsens.ShowRealTime = false;
            this.chbShowRealTime.Visible = false;
          }
        } else if (senstype == TTSensor.GAS_VOC_SENSOR) {
          tempsens.mUnit = "IDX";
          tempsens.mSignalType = TTSensor.STYPE_0TO10V;
          // The VOC sensor reports a 0 to 10 V index scaled from 0 to 1023 with no decimals.
          tempsens.mMaximum = 1023;
          tempsens.mMinimum = 0;
          tempsens.mDecimals = 0;
        }
      }
    }

    /// <summary>
    /// Nothing happens when there is no current sensor or it has no presets; the panel keeps its
    /// contents and visibility. Otherwise the sensor category picks one preset control type, and
    /// the panel's first control is replaced only if it has a different type or is bound to a
    /// different sensor.
    /// </summary>
    private void SetUserControlPresetType() {
      if (CurrentSensor != null && CurrentSensor.HasPresetsAvailable()) {
        if (CurrentSensor.IsTemperatureSensor()) {
          // If the panel is empty, the left operand is already true, so the right operand, which
          // reads Controls[0], is never evaluated on an empty panel.
          if (!(pnlPresets.Controls.Count != 0 && pnlPresets.Controls[0] is TemperaturePresetControl) ||
              ((pnlPresets.Controls[0] is TemperaturePresetControl) && ((TemperaturePresetControl)pnlPresets.Controls[0]).CurrentSensor != CurrentSensor)) {
            // A temperature control already in the panel is reused and rebound to the new sensor.
            // The other categories always clear the panel and create a fresh control.
            if (pnlPresets.Controls.Count > 0 && pnlPresets.Controls[0] is TemperaturePresetControl) (pnlPresets.Controls[0] as TemperaturePresetControl).CurrentSensor = CurrentSensor;
            else {
              pnlPresets.Controls.Clear();
              var pnl = new TemperaturePresetControl {
                InterfaceTypeDefinition = _interfaceTypeDefinition, CurrentSensor = CurrentSensor, InputInterface = InputInterface
              };
              pnlPresets.Controls.Add(pnl);
            }
          }
        } else if (CurrentSensor.IsLightSensor()) {
          if (!(pnlPresets.Controls.Count != 0 && pnlPresets.Controls[0] is LightPresetControl) ||
              ((pnlPresets.Controls[0] is LightPresetControl) && ((LightPresetControl)pnlPresets.Controls[0]).CurrentSensor != CurrentSensor)) {
            pnlPresets.Controls.Clear();
            var pnl = new LightPresetControl {CurrentSensor = CurrentSensor, InputInterface = InputInterface};
            pnlPresets.Controls.Add(pnl);
          }
        } else if (CurrentSensor.IsHumiditySensor()) {
          if (!(pnlPresets.Controls.Count != 0 && pnlPresets.Controls[0] is HumidityPresetControl) ||
              ((pnlPresets.Controls[0] is HumidityPresetControl) && ((HumidityPresetControl)pnlPresets.Controls[0]).CurrentSensor != CurrentSensor)) {
            pnlPresets.Controls.Clear();
            var pnl = new HumidityPresetControl {CurrentSensor = CurrentSensor, InputInterface = InputInterface};
            pnlPresets.Controls.Add(pnl);
          }
        } else if (CurrentSensor.IsWindSensor()) {
          if (!(pnlPresets.Controls.Count != 0 && pnlPresets.Controls[0] is WindPresetControl) ||
              ((pnlPresets.Controls[0] is WindPresetControl) && ((WindPresetControl)pnlPresets.Controls[0]).CurrentSensor != CurrentSensor)) {
            pnlPresets.Controls.Clear();
            var pnl = new WindPresetControl {CurrentSensor = CurrentSensor, InputInterface = InputInterface};
            pnlPresets.Controls.Add(pnl);
          }
        } else if (CurrentSensor.IsAnalogSensor()) {
          if (!(pnlPresets.Controls.Count != 0 && pnlPresets.Controls[0] is AnalogPresetControl) ||
              ((pnlPresets.Controls[0] is AnalogPresetControl) && ((AnalogPresetControl)pnlPresets.Controls[0]).CurrentSensor != CurrentSensor)) {
            pnlPresets.Controls.Clear();
            var pnl = new AnalogPresetControl {CurrentSensor = CurrentSensor, InputInterface = InputInterface};
            pnlPresets.Controls.Add(pnl);
          }
        } else if (CurrentSensor.IsPulseCounter()) {
          if (!(pnlPresets.Controls.Count != 0 && pnlPresets.Controls[0] is PulseCounterPresetControl) ||
              ((pnlPresets.Controls[0] is PulseCounterPresetControl) && ((PulseCounterPresetControl)pnlPresets.Controls[0]).CurrentSensor != CurrentSensor)) {
            pnlPresets.Controls.Clear();
            var pnl = new PulseCounterPresetControl { CurrentSensor = CurrentSensor, InputInterface = InputInterface };
            // On the connectivity module, input 4 (the quarterly power input in the sensor type
            // list) gets its night preset disabled.
            if ((int)((Interface)InputInterface).Kind == 264 && mInputNr == 4) {
              pnl.DisableNightPreset();
            }
            pnlPresets.Controls.Add(pnl);
          }
        } else pnlPresets.Controls.Clear();

        // The panel is shown only when it holds a preset control.
        pnlPresets.Visible = pnlPresets.Controls.Count > 0;
      }
    }

    /// <summary>
    /// Returns null unless the form edits a temperature sensor input. Sensors maps zone numbers
    /// (keys) to input numbers (values). The zone is the key of the first entry whose value equals
    /// mInputNr, and that zone's entry in sensorzones is returned as a TTSensor.
    /// </summary>
    private TTSensor GetCurrentSensor() {
      if (!(mInputType == DefForm.TEMPERATURE_SENSOR_INPUT)) return null;
      try {
        var currentZoneNr = 0;
        if (((Interface)InputInterface).Sensors.ContainsValue(mInputNr)) {
          currentZoneNr = ((Interface)InputInterface).Sensors.Keys[((Interface)InputInterface).Sensors.IndexOfValue(mInputNr)];
          return (TTSensor)sensorzones[currentZoneNr];
        } else {
          return null;
        }

      } catch (Exception) {
        return null;
      }
    }

    /// <summary>
    /// enabled controls only the sensor type label and the name box. compensation shows or hides
    /// the compensation label and its up-down control together.
    /// </summary>
    private void SetSensDefinitionsVisibility(bool enabled, bool compensation) {
      lblSensorType.Enabled = enabled;
      txbSensorName.Enabled = enabled;
      lblCompensation.Visible = compensation;
      udCompensation.Visible = compensation;
    }
  }
}
