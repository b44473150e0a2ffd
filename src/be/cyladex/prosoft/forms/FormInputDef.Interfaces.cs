/*
 * Edits an input interface and its sensors inside the configuration dialog. It fills the form's
 * controls from the edited interface and validates a proposed bus address before accepting it. It
 * can create an HVAC-style interface through a device picker. It also keeps the interface's sensor
 * collection in step with the sensor-type combo and the function selectors. Most methods share
 * form state (InputInterface, CurrentSensor, sensorzones, mInputNr, mType, mKey, OldKey) and the
 * workspace's DOIP table. CheckAdres builds on GetICount and AddressFromInterface, and on success
 * moves mKey to the new address key, so later lookups by mKey follow the accepted address.
 */
using be.cyladex.irtable.irtable;
using be.cyladex.irtable.irtable.serialtype;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.nbtfile.exceptions;
using be.cyladex.nbtfile.interfaces;
using be.cyladex.prosoft;
using be.cyladex.prosoft.avsoft;
using be.cyladex.prosoft.Extensions;
using be.cyladex.prosoft.forms;
using be.cyladex.prosoft.usercontrols;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Security;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;

namespace be.cyladex.prosoft.forms
{
	using Interfaces = global::be.cyladex.nbtbase.constants.Interfaces;
    /// <summary>
    /// FormInputDef
    /// </summary>
    public partial class FormInputDef : Form
    {
        /// <summary>
        /// Writes the typed units-per-total-unit value to the current sensor only when
        /// UpdateMaxPreview reports success. Otherwise it shows a localized message and restores
        /// the text from the sensor's stored value, so the box and the sensor stay consistent.
        /// </summary>
        private void txbRTUnitsPerUnit_Leave(object sender, EventArgs e)
        {
            // Ignored while the form is initializing or while mButtonChanged is set, so
            // programmatic text changes neither write back nor raise a message.
            if (InitForm || mButtonChanged) return;
            if (CurrentSensor == null) return;

            // The boolean returned for the sensor's type decides whether the typed text is
            // accepted.
            bool valueSet = UpdateMaxPreview(CurrentSensor.GetSensType());

            if (valueSet)
            {

                // float.Parse follows the current culture's number format.
                CurrentSensor.RTUnitsPerTotalUnit = float.Parse(txbRTUnitsPerUnit.Text);
            }
            else
            {

                // Literal backslash-n sequences in the resource text become real line breaks
                // before display.
                MessageBox.Show(RsmInt.GetString("msbText11").Replace("\\n", "\n"), "CYLADEX " + RsmPro.GetString("Domotic_System"));
                txbRTUnitsPerUnit.Text = CurrentSensor.RTUnitsPerTotalUnit.ToString();
            }
        }

        /// <summary>
        /// Rebuilds the time-base combo from scratch. Real-time mode offers keys 1 to 4 and the
        /// other mode offers keys 4 and 5, so key 4 appears in both lists but with a different
        /// resource label (TB_DAY versus TB_TODAY).
        /// </summary>
        private void FillCmbTimeBase(bool ShowRealTime)
        {
            cmbTimeBase.Items.Clear();
            if (ShowRealTime)
            {
                cmbTimeBase.Items.Add(new CmbObject(1, RsmInt.GetString("TB_SECOND")));
                cmbTimeBase.Items.Add(new CmbObject(2, RsmInt.GetString("TB_MINUTE")));
                cmbTimeBase.Items.Add(new CmbObject(3, RsmInt.GetString("TB_HOUR")));
                cmbTimeBase.Items.Add(new CmbObject(4, RsmInt.GetString("TB_DAY")));
            }
            else
            {
                cmbTimeBase.Items.Add(new CmbObject(4, RsmInt.GetString("TB_TODAY")));
                cmbTimeBase.Items.Add(new CmbObject(5, RsmInt.GetString("TB_24H")));
            }
        }

        /// <summary>
        /// Lets the user pick a device in FrmSelectDevice, then maps the device's serial function
        /// type to an interface kind: IR gives 60 and HVAC gives 59. It then creates that interface
        /// in the table for mCentrale. Cancelling the dialog, or choosing a device with any other
        /// function type, throws CancelInterfaceCreationException, so callers must catch it to
        /// abort creation. mType is overwritten with the chosen kind as a side effect.
        /// </summary>
        private be.cyladex.nbtfile.doip.InputInterface GetOrCreateHVACDeviceAndCreateInterface(int InterfType)
        {
            SerialFunctionType serialType = SerialFunctionType.HVAC;
            // A one-device holder that the dialog fills in; its first device is read back after
            // the dialog closes.
            be.cyladex.irtable.irtable.Flasher hvacOutput = new be.cyladex.irtable.irtable.Flasher(1, SerialOutputType.GENERIC);
            FrmSelectDevice frmSelectDevice = new FrmSelectDevice(hvacOutput, 1, serialType, _formList.FrmMain.GetTdsPortList(), WorkspaceContext.Current.DoipTableManager);
            // Each time the dialog raises SaveIRDBNeeded, the IR database is saved through a new
            // SerialLibrary instance.
            frmSelectDevice.SaveIRDBNeeded += (o, i) => { new SerialLibrary().SaveIRDB("", false); };

            if (frmSelectDevice.ShowDialog() == DialogResult.Cancel)
            {
                throw new CancelInterfaceCreationException();
            }

            // The chosen device's brand and type indexes select its SerialType from the static
            // brand table.
            SerialType st = SerialLibrary.mSerialBrands[hvacOutput.mDevices[0].mBrand].mTypes[hvacOutput.mDevices[0].mType];
            if (st.SerialFunctionType == SerialFunctionType.IR)
                mType = 60;
            else if (st.SerialFunctionType == SerialFunctionType.HVAC)
                mType = 59;
            else
                throw new CancelInterfaceCreationException();

            be.cyladex.nbtfile.doip.InputInterface inputInterface = WorkspaceContext.Current.DoipTableManager.DoipTable.CreateInterface(mType, mCentrale);
            // Only an IR_Cookie_HVAC interface receives the selected device; any other created
            // kind is returned without it.
            if (inputInterface is IR_Cookie_HVAC)
            {
                ((IR_Cookie_HVAC)inputInterface).SetHVAC(hvacOutput.mDevices[0]);
            }

            return inputInterface;
        }

        /// <summary>
        /// Loads the edited interface into the form controls. Order matters: the central-unit combo
        /// is filled first, and the bus numbers come from that same central unit. The LED combos
        /// must already hold their items, because only their selection is set here.
        /// </summary>
        private void FillInterfaceData()
        {
            txbName.Text = InputInterface.Name;

            // Lists every central unit in the table, keyed by its number, with its long
            // description as the label.
            for (int i = 0; i < WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales.Count; i++)
                cmbCentrale.Items.Add(new CmbObject(WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales.Keys[i], WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales.Values[i].ToLongString()));
            for (int i = 0; i < cmbCentrale.Items.Count; i++)
            {
                // Selects the entry that matches the interface's central unit; if none matches,
                // the selection is left as it was.
                if (((CmbObject)cmbCentrale.Items[i]).Index == InputInterface.Address.CentralUnit)
                {
                    cmbCentrale.SelectedIndex = i;
                    break;
                }
            }

            // The central unit is shown but locked, and the white back colour keeps the disabled
            // combo looking like a normal field.
            cmbCentrale.Enabled = false;
            cmbCentrale.BackColor = Color.White;

            // The bus list below comes only from this unit's available autobus numbers, each shown
            // as AUTOBUS followed by its number.
            CentralUnit cunit = WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales[InputInterface.Address.CentralUnit];

            foreach (int auNr in cunit.GetAvailableAutobusNumbers())
                cmbBusNr.Items.Add(new CmbObject(auNr, "AUTOBUS " + auNr));

            for (int i = 0; i < cmbBusNr.Items.Count; i++)
                if (InputInterface.Address.Autobus == ((CmbObject)cmbBusNr.Items[i]).Index)
                {
                    cmbBusNr.SelectedIndex = i;
                    break;
                }

            txbAdress.Text = InputInterface.Address.AutobusAddress.ToString();
            txbIpAdres.Text = InputInterface.Address.IpAddress;
            txbPortNr.Text = InputInterface.Address.IpPort.ToString();

            // Each zone combo gets a None entry plus the named devices of its list, with the
            // interface's stored zone selected.
            FillCmbIRZones<TTAudioZone>(cmbAudioZone, WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones, InputInterface.mAudiozone);
            FillCmbIRZones<TTSensor>(cmbSensorZone, WorkspaceContext.Current.DoipTableManager.DoipTable.Sensors, InputInterface.mSensorzone);
            FillCmbIRZones<TTRGBDimmerBase>(cmbRgbZone, WorkspaceContext.Current.DoipTableManager.DoipTable.rgbDimmers, InputInterface.mRgbZone);

            chbIREnable.Checked = InputInterface.GetIREnable();
            // With IR disabled, the remote-control option and beep-on-IR are disabled and beep is
            // unchecked, whatever beep value the interface stores.
            if (!InputInterface.GetIREnable())
            {

                inputDescription.chbRemoteControl.Enabled = false;
                chbBeepOnIR.Enabled = false;
                chbBeepOnIR.Checked = false;
            }
            else
                chbBeepOnIR.Checked = InputInterface.GetBeepOnIR();

            for (int i = 0; i < cmbLedsOn.Items.Count; i++)
            {
                if (((CmbObject)cmbLedsOn.Items[i]).Index == InputInterface.getLedsOn())
                {
                    cmbLedsOn.SelectedIndex = i;
                    break;
                }
            }

            for (int i = 0; i < cmbLedsNight.Items.Count; i++)
            {
                if (((CmbObject)cmbLedsNight.Items[i]).Index == InputInterface.getLedsNight())
                {
                    cmbLedsNight.SelectedIndex = i;
                    break;
                }
            }

            // The TFT brightness combo is keyed by the same LEDs-on value that drives cmbLedsOn.
            cmbTftBrightness.SelectedKey = InputInterface.getLedsOn();

            chbAuditiveFeedback.Checked = InputInterface.GetAuditiveFeedback();

            // Only AURUS_SENSE and card interfaces carry these extra flags; for other kinds both
            // checkboxes are left untouched.
            if (InputInterface is AURUS_SENSE_Interface)
                chbMotionDetectorFeedBackOnIRLed.Checked = ((AURUS_SENSE_Interface)InputInterface).MotionDetectorFeedbackOnIRLed;
            else if (InputInterface is CardInputInterface)
                chbPorta.Checked = ((CardInputInterface)InputInterface).PortaEnabled;

            SelectDisplayOffTimeout();
            chbOledLedsOff.Checked = InputInterface.mFeedBackLedsOFF;

            // Concatenates TeltoNummer entries from index 5 down to 0, so the highest index comes
            // first; for example, entries [0]=1 through [5]=6 produce "654321".
            txbIDCode.Text = WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.TeltoNummer[5].ToString() + WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.TeltoNummer[4].ToString() + WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.TeltoNummer[3].ToString() + WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.TeltoNummer[2].ToString() + WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.TeltoNummer[1].ToString() + WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.TeltoNummer[0].ToString();

            SetMitsubishiSpeedTable();

            // Slave types and modes are filled before the slave key is set from Option, so the key
            // can be found among the items.
            FillModBusSlaveTypes();
            FillModes();
            cmbModbusSlave.SelectedKey = InputInterface.Option;
        }

        /// <summary>
        /// Shows one locked entry for the current kind mType, labelled with the interface's TDS
        /// name, and selects it through SelectInterface.
        /// </summary>
        private void FillCmbInterfaces()
        {
            cmbInterfaces.Items.Clear();

            string oip = InputInterface.GetInterfaceTDSName();
            cmbInterfaces.Items.Add(new CmbObject(mType, oip));

            SelectInterface(mType);
            cmbInterfaces.Enabled = false;
        }

        private void SelectInterface(int index)
        {
            // For an existing interface, the index argument is ignored and the kind is read from
            // the table entry under mKey.
            if (!mNewII)
                index = ((be.cyladex.nbtfile.doip.Interface)WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces[mKey]).GetKind();//key is still unchanged

            for (int i = 0; i < cmbInterfaces.Items.Count; i++)
                if (((CmbObject)cmbInterfaces.Items[i]).Index == index)
                {
                    cmbInterfaces.SelectedIndex = i;
                    break;
                }
            // If no item matches, the first item is selected.
            if (cmbInterfaces.SelectedIndex == -1) cmbInterfaces.SelectedIndex = 0;

            // A one-item list leaves nothing to choose, so the combo is disabled.
            if (cmbInterfaces.Items.Count == 1) cmbInterfaces.Enabled = false;
        }

        /// <summary>
        /// Fills a zone combo with a None entry under key 0, then each device in list that has a
        /// non-empty name, keyed by its list key. It selects the entry whose key equals IRzone. A
        /// zone that points at an unnamed device has no entry, so it falls back to None.
        /// </summary>
        private void FillCmbIRZones<T>(ComboBox cmbIRzone, TTDeviceList<int, T> list, int IRzone)
                        where T : TTScreenDevice
        {
            cmbIRzone.Items.Clear();
            cmbIRzone.Items.Add(new CmbObject(0, RsmInt.GetString("None")));
            for (int i = 0; i < list.Count; i++)
                if (!((TTDevice)list.Values[i]).Name.Equals(""))
                    cmbIRzone.Items.Add(new CmbObject(list.Keys[i], ((TTDevice)list.Values[i]).Name));

            for (int i = 0; i < cmbIRzone.Items.Count; i++)
                if (IRzone == ((CmbObject)cmbIRzone.Items[i]).Index)
                {
                    cmbIRzone.SelectedIndex = i;
                    return;
                }
            cmbIRzone.SelectedIndex = 0;
        }

        /// <summary>
        /// Returns how many consecutive bus addresses an interface occupies. With Old set, it
        /// switches on the numeric kind mType and reads the table entry at OldKey; otherwise it
        /// switches on the Kind of the edited InputInterface. Kinds not listed count as 1.
        /// </summary>
        private int GetICount(bool Old)
        {
            if (Old)
                switch (mType)
                {
                    case 45:
                    case 49:
                    case 256:
                        return 0;
                    case 30:
                    case 38:
                    case 40:
                    case 43:
                        return 2;
                    case 42:
                        // For kind 42, the count is the Option stored on the old table entry.
                        return ((be.cyladex.nbtfile.doip.Interface)WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces[OldKey]).Option;
                    case 22:
                    case 27:
                        // Counts the entry itself plus each directly following key whose entry is
                        // SW_NMBR or MEMOSENS_EXTENSION. For example, extensions at OldKey+1 and
                        // OldKey+2 but not at OldKey+3 give 3.
                        int size = 1;
                        while (WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces.ContainsKey(OldKey + size) && (((be.cyladex.nbtfile.doip.Interface)WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces[OldKey + size]).Kind == Interfaces.SW_NMBR ||
                                                                                                                       ((be.cyladex.nbtfile.doip.Interface)WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces[OldKey + size]).Kind == Interfaces.MEMOSENS_EXTENSION))
                            size++;
                        return size;
                    default:
                        return 1;
                }
            else
                switch (((be.cyladex.nbtfile.doip.Interface)InputInterface).Kind)
                {
                    case Interfaces.NTC:
                    case Interfaces.NTC_BATTERY:
                    case Interfaces.HVAC:
                        return 0;
                    case Interfaces.Sense280M:
                    case Interfaces.Sense_Mini:
                    case Interfaces.Sense_Mini_v2:
                    case Interfaces.Sense_Armatuur:
                        return 2;
                    case Interfaces.AURUS_SENSE:
                        // The count is the interface's own Option.
                        return ((be.cyladex.nbtfile.doip.Interface)InputInterface).Option;
                    case Interfaces.Sense12:
                    case Interfaces.MEMOSENS:
                        int size = 1;
                        // A new interface of these kinds is counted as 4; an existing one is
                        // measured from the extension entries that follow OldKey in the table.
                        if (mNewII)
                            return 4;
                        while (WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces.ContainsKey(OldKey + size) && (((be.cyladex.nbtfile.doip.Interface)WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces[OldKey + size]).Kind == Interfaces.SW_NMBR ||
                                                                                                                     ((be.cyladex.nbtfile.doip.Interface)WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces[OldKey + size]).Kind == Interfaces.MEMOSENS_EXTENSION))
                            size++;
                        return size;
                }
            return 1;
        }

        /// <summary>
        /// Validates a proposed bus address for the edited interface and, on success, stores its
        /// key in mKey. The address must be valid for the interface's kind. Its key must be free,
        /// equal OldKey, or be an address the interface already covers. Multi-slot kinds then check
        /// their extra slots. CountThis is passed through to the table's free checks.
        /// </summary>
        private bool CheckAdres(BusAdres ba, bool CountThis)
        {
            if (ba == null)
            {
                return false;
            }

            // The address's hash code serves as the table key for every lookup below and becomes
            // mKey on success.
            int newKey = ba.GetHashCode();

            if (!InputInterface.IsValidAddress(ba))
            {
                TTMessageBox.Show("This type of interface can not work on this address");
                return false;
            }
            // Fails only when the key is taken, is not OldKey, and is not one of the addresses
            // this interface already spans.
            if ((!(WorkspaceContext.Current.DoipTableManager.DoipTable.InterfaceFree(newKey, CountThis) || newKey == OldKey)
               && !AddressFromInterface(ba)))
                return false;
            switch (((be.cyladex.nbtfile.doip.Interface)InputInterface).Kind)
            {
                case Interfaces.Sense280M:
                case Interfaces.Sense_Mini:
                case Interfaces.Sense_Mini_v2:
                case Interfaces.Sense_Armatuur:
                    // Two-slot kinds also need the next key free, unless the key is OldKey or the
                    // following address is one the interface already spans.
                    if (!(WorkspaceContext.Current.DoipTableManager.DoipTable.NextInterfaceFree(newKey, CountThis) || newKey == OldKey
                    || AddressFromInterface(new BusAdres(ba.CentralUnit, ba.Autobus, ba.AutobusAddress + 1))))
                        return false;
                    break;
                case Interfaces.Sense12:
                case Interfaces.MEMOSENS:
                case Interfaces.AURUS_SENSE:
                    {
                        int As = GetICount(false);
                        // Multi-slot kinds must end within bus address 99: address 95 with 4 slots
                        // gives 99 and passes, while 97 gives 101 and fails. The keys newKey+1 up
                        // to newKey+As-1 must also be free.
                        if (ba.AutobusAddress + As > 99) return false;
                        for (int i = 1; i < As; i++)
                            if (!WorkspaceContext.Current.DoipTableManager.DoipTable.InterfaceFree(newKey + i, CountThis))
                                return false;
                        break;
                    }
                case Interfaces.HVAC_SENSORS:
                case Interfaces.TDS_DALI:
                case Interfaces.TDS_SERVUS:
                    // For these kinds, a record in servussen travels with the interface; if the
                    // key is unchanged and a record exists, nothing moves.
                    if (newKey == mKey && WorkspaceContext.Current.DoipTableManager.DoipTable.servussen.ContainsKey(mKey))
                        break;
                    // Any record already under the new key is dropped. Then the record under mKey
                    // is moved to newKey, or a new Servus is added if none existed, so this branch
                    // edits servussen as part of the check.
                    if (WorkspaceContext.Current.DoipTableManager.DoipTable.servussen.ContainsKey(newKey))
                        WorkspaceContext.Current.DoipTableManager.DoipTable.servussen.Remove(newKey);

                    if (WorkspaceContext.Current.DoipTableManager.DoipTable.servussen.ContainsKey(mKey))
                    {
                        WorkspaceContext.Current.DoipTableManager.DoipTable.servussen.Add(newKey, WorkspaceContext.Current.DoipTableManager.DoipTable.servussen[mKey]);
                        WorkspaceContext.Current.DoipTableManager.DoipTable.servussen.Remove(mKey);
                    }
                    else
                        WorkspaceContext.Current.DoipTableManager.DoipTable.servussen.Add(newKey, new NBTTABLE.Servus());
                    break;
            }
            // Set only on the success path, so code that reads mKey afterwards sees the accepted
            // address.
            mKey = newKey;
            return true;
        }

        /// <summary>
        /// Tells whether ba is an address the edited interface already spans on the same central
        /// unit and autobus. Two-slot kinds span their own address and the next one; their preset
        /// variants span their own address and the previous one. For example, a Sense_Mini at 10
        /// accepts 10 and 11, while a Sense_Mini_60_Preset at 10 accepts 9 and 10. Every other kind
        /// returns false.
        /// </summary>
        private bool AddressFromInterface(BusAdres ba)
        {
            BusAdres address = ((be.cyladex.nbtfile.doip.Interface)InputInterface).Address;
            switch (((be.cyladex.nbtfile.doip.Interface)InputInterface).Kind)
            {
                case Interfaces.Sense280M:
                case Interfaces.Sense_Mini:
                case Interfaces.Sense_Mini_v2:
                case Interfaces.Sense_Armatuur:
                    if (ba.CentralUnit == address.CentralUnit && ba.Autobus == address.Autobus
                        && (ba.AutobusAddress == address.AutobusAddress + 1 || ba.AutobusAddress == address.AutobusAddress))
                        return true;
                    break;
                case Interfaces.Sense280M_Preset:
                case Interfaces.Sense_Mini_60_Preset:
                case Interfaces.Sense_Mini_v2_60_Preset:
                case Interfaces.Sense_Armatuur_Preset:
                    if (ba.CentralUnit == address.CentralUnit && ba.Autobus == address.Autobus
                        && (ba.AutobusAddress == address.AutobusAddress - 1 || ba.AutobusAddress == address.AutobusAddress))
                        return true;
                    break;
            }
            return false;
        }

        /// <summary>
        /// Refreshes interface-specific panels after InputInterface changes; a null interface does
        /// nothing. An Opus-table interface has its configuration initialized. An interface that
        /// exposes SIP credentials has them converted and loaded into the SIP settings control. The
        /// two checks are independent, so one interface can trigger both.
        /// </summary>
        private void OnInputInterfaceChange()
        {
            if (InputInterface == null) return;

            if (InputInterface is OpusInterface<OpusTable.OpusTable>)
            {
                InitializeOpusInterfaceConfiguration();
            }

            if (InputInterface is IDummyOpusInterface<ISipCredentials> opusInterface)
            {
                global::OpusTable.SipCredentials sip = opusInterface.GetTable().GetSipCredentials();
                opusSipSettingsControl.setOpusSipSettings(sip.ToOpusSipSettings());
            }
        }

        /// <summary>
        /// The compensation control is hidden by default. It is shown only for Cyladex temperature
        /// sensors and type 12, so a null sensor leaves it hidden.
        /// </summary>
        private void OnCurrentSensorChanged()
        {
            //Toon de data van deze sensor
            ToonDataSensor();

            // Runs after the sensor data is shown; mode, preset type and function tabs are then
            // rebuilt from CurrentSensor in that order.
            SetCoolHeatMode(CurrentSensor);

            SetUserControlPresetType();

            FillTabsFunctions();

            // Reset on every call, so moving from a sensor that showed compensation to one that
            // doesn't hides it again.
            lblCompensation.Visible = false;
            udCompensation.Visible = false;
            udCompensation.Enabled = false;

            if (CurrentSensor != null && (CurrentSensor.IsCyladexTemperatureSensor() || CurrentSensor.GetSensType() == 12))
            {
                udCompensation.Visible = true;
                udCompensation.Enabled = true;
                SetCompensation();
            }
            else if (CurrentSensor != null && (CurrentSensor.GetSensType() == 101))
            {
                // Types 101 and 104 each set the external-sensor fields with their own flag
                // pattern; other types leave that visibility unchanged.
                SetExternalSensVisibility(false, false, true, true);
            }
            else if (CurrentSensor != null && (CurrentSensor.GetSensType() == 104))
            {
                SetExternalSensVisibility(false, true, false, true);
            }
        }

        /// <summary>
        /// Forwards sensors added by the motion-detector control to AddSensor, keeping their input
        /// index.
        /// </summary>
        private void AURUS_Motion_Detector1_SensorAdded(be.cyladex.nbtfile.doip.TTSensor sens, int index)
        {
            AddSensor(sens, index);
        }

        /// <summary>
        /// Applies a sensor-type choice to input mInputNr. It finds the sensor bound to that input,
        /// then handles three cases. Choosing 0 removes that sensor. Choosing a type where none
        /// existed adds a new sensor. Choosing a different type changes the existing sensor in
        /// place. CurrentSensor is re-read at the end in every case.
        /// </summary>
        private void cmbSensType_SelectedIndexChanged(object sender, EventArgs e)
        {
            int sensnr, sel;
            int oldsens = 0;
            // Read before anything changes; its Name is the default label passed to
            // SetSensorDefaults.
            CmbObject so = (CmbObject)cmbSensorType.Items[cmbSensorType.SelectedIndex];

            // Sensors maps sensor number to input number, so the key whose value equals mInputNr
            // is this input's sensor; oldsens stays 0 when none is bound.
            for (int i = 0; i < InputInterface.Sensors.Count; i++)//zoek huidige sens
            {
                if (InputInterface.Sensors.Values[i] == mInputNr)
                {
                    oldsens = InputInterface.Sensors.Keys[i];
                    break;
                }
            }
            sel = cmbSensorType.SelectedKey;

            if (sel == 0 && oldsens != 0)//removed
            {
                int oldtype = sensorzones[oldsens].GetSensType();
                sensorzones.Remove(oldsens);
                InputInterface.Sensors.Remove(oldsens);

                // Removing a type 8 or 9 sensor restores a button on this input and switches it
                // back to the SS definition. Other types only refresh the sensor lists used by the
                // selector and the zone combo.
                if (oldtype == 8 || oldtype == 9)
                {
                    InputInterface.CreateAndAddButtonForKey(mInputNr);
                    SetActiveInput(mInputNr, DefForm.SS);
                }
                else
                {
                    dualFncSelectorButton.SensorZones = sensorzones;
                    FillCmbIRZones<TTSensor>(cmbSensorZone, sensorzones, InputInterface.mSensorzone);
                }
            }
            else if (sel != 0 && oldsens == 0)//added
            {
                // The new sensor's number is SensStart offset by the input number; for example,
                // SensStart 40 with input 2 gives sensor 42.
                sensnr = InputInterface.SensStart + mInputNr;

                //Cookie and Gree only supports 1 blind per Unit. So Actuator should be function called on same interface
                be.cyladex.nbtfile.doip.InputInterface cookieInterfaceUsingThisBlind = SensorInUseByOtherInterface(InputInterface);

                if (!CheckSensorFree())
                {
                    cmbSensorType.SelectedKey = 0; //this will return to above if statement again and removing
                }
                else if (cookieInterfaceUsingThisBlind != null && InputInterface.Kind == Interfaces.IR_Cookie)//warning is here because otherwise double warning for unit with 2 IU interfaces
                    MessageBox.Show(string.Format(_formList.FrmMain.RsmText.GetString("msbText128").Replace("\\n", "\n"), ((be.cyladex.nbtfile.doip.NbtObject)cookieInterfaceUsingThisBlind).Name, ((be.cyladex.nbtfile.doip.NbtObject)InputInterface).Name), "CYLADEX " + _formList.FrmMain.RsmPro.GetString("Domotic_System"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                else
                {
                    // Named from the localized Sensor word plus its number and bound to the
                    // interface's central unit. It is added before its type is set and its
                    // defaults applied.
                    TTSensor sens = new be.cyladex.nbtfile.doip.TTSensor(RsmInt.GetString("Sensor") + " " + sensnr, InputInterface.Address.CentralUnit, (short)sensnr);
                    AddSensor(sens, mInputNr);
                    sens.SetType(sel);
                    SetSensorDefaults(sel, sens, so.Name);

                    // Type 6 starts on system address 1 and takes its zone from an external
                    // number. That number is the interface's Option, or, when Option is 0, the
                    // first non-zero Option found walking down from mKey-1. The zone index is
                    // (externalNumber - 1) * 8 + mInputNr; for example, external 2 with input 3
                    // gives index 11, which is zone 12.
                    if (sel == 6)
                    {
                        mBusy = true;
                        cmbSystemAdr.SelectedIndex = 0;//default 1
                        sens.mSystemNr = cmbSystemAdr.SelectedIndex + 1;
                        int externalNumber = InputInterface.Option;
                        if (externalNumber == 0)
                        {
                            int i = 0;
                            while (externalNumber == 0)
                            {
                                i++;
                                externalNumber = ((be.cyladex.nbtfile.doip.Interface)WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces[mKey - i]).Option;
                            }
                        }

                        cmbZoneNr.SelectedIndex = ((externalNumber - 1) * 8) + mInputNr;
                        sens.mExternalZoneNr = cmbZoneNr.SelectedIndex + 1;
                        mBusy = false;
                    }
                    else if (sel == 104)
                    {
                        mBusy = true;
                        FillLsbExternalSensors(mInputNr);
                        mBusy = false;
                    }
                    else if (sel == 101)
                    {
                        mBusy = true;

                        // For an HVAC interface, the driver's ID converter proposes the next
                        // external sensor ID. It is given the sensor under the second-to-last key
                        // of Sensors, or null when this is the only sensor. The text box's Leave
                        // handler is then called directly to apply the ID. Other kinds copy
                        // tmpExternalzoneNr into the sensor and display its zone string.
                        if (InputInterface.Kind == Interfaces.HVAC)
                        {
                            be.cyladex.nbtfile.interfaces.IExternalHvacSensorIdConverter idConverter = WorkspaceContext.Current.DoipTableManager.ExternalHvacSensorIdConverterService.GetExternalHvacSensorIdConverter(_interfaceTypeDefinition.HVACConfiguration.DriverName);
                            if (InputInterface.Sensors.Count >1)
                            {

                                int beforeLastSensorAdded = InputInterface.Sensors.Keys[InputInterface.Sensors.Keys.Count - 2];
                                TTSensor beforeLastSensor = sensorzones[beforeLastSensorAdded];
                                txbDaikinZoneNr.Text = idConverter.GetNextSensorId(beforeLastSensor);

                            }
                            else
                            {
                                //no sensors found on this interface
                                txbDaikinZoneNr.Text = idConverter.GetNextSensorId(null);

                            }
                            

                            txbDaikinZoneNr_Leave(this, EventArgs.Empty);
                        }
                        else
                        {
                            sens.mExternalZoneNr = tmpExternalzoneNr;
                            txbDaikinZoneNr.Text = sens.GetExternalSensZoneStr(InputInterface.GetKind());

                        }

                        FillLsbExternalSensors(mInputNr);
                        mBusy = false;
                    }

                    // Selecting the default name and focusing the box lets the user overwrite it
                    // at once.
                    txbSensorName.SelectAll();
                    txbSensorName.Focus();

                    // Both function selectors and the zone combo get the updated sensor list so
                    // the new sensor is offered everywhere.
                    dualFncSelectorButton.SensorZones = sensorzones;
                    dualFncSelectorExtra.SensorZones = sensorzones;

                    FillCmbIRZones<TTSensor>(cmbSensorZone, sensorzones, InputInterface.mSensorzone);
                }
            }
            else if (sel != 0 && oldsens != 0)//type changed
            {
                // Only a real type change is applied. Type 1 gets compensation -2 and every other
                // type gets 0, then defaults are reapplied and the sensor view is refreshed.
                if (sel != sensorzones[oldsens].GetSensType())
                {
                    sensorzones[oldsens].SetType(sel);
                    if (sel == 1)
                        sensorzones[oldsens].SetCompensation(-2);
                    else sensorzones[oldsens].SetCompensation(0);
                    SetSensorDefaults(sel, sensorzones[oldsens], so.Name);
                    OnCurrentSensorChanged();
                }
            }

            CurrentSensor = GetCurrentSensor();
        }

        /// <summary>
        /// The H1 and C1 handlers share fncSelHC1_Changed, passing 0 and 1 respectively, each with
        /// the other side's arrangement combo and selector.
        /// </summary>
        private void fncSelH1_Changed(object sender)
        {
            fncSelHC1_Changed(0, cmbArrangementC, fncSelH1, fncSelC1);
        }

        private void fncSelH2_Changed(object sender)
        {
            // Level-2 and level-3 selectors write straight to the sensor on mInputNr, found by the
            // position of mInputNr among Sensors' values; H selectors use slot 0 and C selectors
            // use slot 1.
            sensorzones[InputInterface.Sensors.Keys[InputInterface.Sensors.IndexOfValue(mInputNr)]].SetLd2(0, fncSelH2.GetFncSet().GetLd());
        }

        private void fncSelH3_Changed(object sender)
        {
            sensorzones[InputInterface.Sensors.Keys[InputInterface.Sensors.IndexOfValue(mInputNr)]].SetLd3(0, fncSelH3.GetFncSet().GetLd());
        }

        private void fncSelC1_Changed(object sender)
        {
            fncSelHC1_Changed(1, cmbArrangementH, fncSelC1, fncSelH1);
        }

        private void fncSelC2_Changed(object sender)
        {
            sensorzones[InputInterface.Sensors.Keys[InputInterface.Sensors.IndexOfValue(mInputNr)]].SetLd2(1, fncSelC2.GetFncSet().GetLd());
        }

        private void fncSelC3_Changed(object sender)
        {
            sensorzones[InputInterface.Sensors.Keys[InputInterface.Sensors.IndexOfValue(mInputNr)]].SetLd3(1, fncSelC3.GetFncSet().GetLd());
        }
    }
}
