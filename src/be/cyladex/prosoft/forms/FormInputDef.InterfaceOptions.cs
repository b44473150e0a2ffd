/*
 * Sets up the FormInputDef dialog for the interface type picked in cmbInterfaces.
 * SetInterfaceOptions first hides a fixed set of optional controls. A switch on the selected
 * CmbObject's Index then turns on the panels, group boxes and address fields that type uses, and
 * the advanced tab is added or removed at the end depending on whether a branch asked for it.
 * Overloaded helpers map boolean flags onto groups of controls, with the shorter overloads filling
 * in defaults. FillTabsFunctions rebuilds the function tabs from the interface's configurable
 * functions or from the current sensor type, and the other helpers read device data through
 * WorkspaceContext.Current.DoipTableManager; InputInterface, CurrentSensor, mInputType and the
 * cached _interfaceTypeDefinition are shared by all of them.
 */
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.prosoft.Classes;
using be.cyladex.prosoft.Extensions;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace be.cyladex.prosoft.forms
{
	using Interfaces = global::be.cyladex.nbtbase.constants.Interfaces;
    public partial class FormInputDef : Form
    {
        /// <summary>
        /// Rebuilds the visible layout for the current interface type each time it is called. A
        /// branch turns on only what its type needs, and the helper calls overwrite the flags they
        /// own. A type that matches no case gets only the reset below, and because showAdvanced
        /// stays false its advanced tab is removed.
        /// </summary>
        private void SetInterfaceOptions()
        {
            // Direct cast, so the selected item must be a CmbObject; with no selection the cast
            // yields null and reading Index throws a NullReferenceException.
            int interfaceType = ((CmbObject)cmbInterfaces.SelectedItem).Index;

            // The reset covers only these controls. Anything else, such as the enabled state and
            // back colour of txbAdress, keeps whatever an earlier call left, so branches that care
            // set it explicitly.
            inputDescription.chbPulse.Visible = false;
            grbFeedback.Visible = false;
            grbDisplay.Visible = false;
            grbInterfaceOrientation.Visible = false;
            grbOpus.Visible = false;
            grbMitsubishiSpeed.Visible = false;
            pnlIDCode.Visible = false;
            pnlMotionDetectorFeedBackOnIRLed.Visible = false;
            grbPorta.Visible = false;
            opusSipSettingsControl.Visible = false;
            Boolean showAdvanced = false;
            // The two-argument overload passes busVisible = !ipVisible, so this hides the IP and
            // port fields and shows the bus address fields as the default for every type.
            SetIpAddressVisibility(false, false);
            // Types 45, 49 and 256 skip the reset because their branches show the panel anyway.
            // Every other type gets the panel hidden and the picture shown; 241 is not excluded,
            // so it is hidden here and shown again in its branch.
            if ((interfaceType != 45) &&
                (interfaceType != 49) && (interfaceType != 256))
                SetPanelDaikinVisibility(false);

            switch (interfaceType)
            {
                case 1: //TDS12500 //AV Device
                case 17: //SPLITTER
                case 18: //DigitalInOut
                case 19: //ANALOG Out
                case 20: //Galaxy
                case 55: // MIXER
                case 56: // NOAH
                case 57: // NOAH 300
                    // These types have no bus address, so the address box, its label and the bus
                    // number combo are hidden outright, overriding the default from the reset
                    // above.
                    txbAdress.Visible = false;
                    lblAdress.Visible = false;
                    cmbBusNr.Visible = false;
                    // A single false hides the zone combos, IR enable, beep on IR, address count,
                    // modbus and HVAC controls together.
                    SetInterfaceOptionsVisibility(false);
                    // The parameterless overload shows pnlFunctions and pnlInputDescription and
                    // hides the other five property panels.
                    SetInputPropertiesPanelsVisibility();
                    txbAdress.Enabled = false;
                    txbAdress.BackColor = Color.White;
                    SetButtonGroupBoxVisibility(true, true, true, false);
                    break;
                case 38: //ClusterKeypad
                case 43: //QBUS PROG
                    SetInterfaceOptionsVisibility(true);
                    txbAdress.Enabled = true;
                    SetInputPropertiesPanelsVisibility();
                    SetButtonGroupBoxVisibility(true, true, true, true);
                    // The remote control checkbox can only be toggled while IR is enabled; this
                    // copies chbIREnable's state at the time of the call.
                    inputDescription.chbRemoteControl.Enabled = chbIREnable.Checked;
                    break;
                case 39: // KMLED
                case 44: // QBUS
                    // Zone combos stay hidden, but the IR enable and beep checkboxes are shown;
                    // the bus address and number are locked below.
                    SetInterfaceOptionsVisibility(false, true, true, false, false, false);
                    txbAdress.Enabled = false;
                    txbAdress.BackColor = Color.White;
                    cmbBusNr.Enabled = false;
                    cmbBusNr.BackColor = Color.White;
                    SetInputPropertiesPanelsVisibility();
                    SetButtonGroupBoxVisibility(true, true, true, true);
                    inputDescription.chbRemoteControl.Enabled = chbIREnable.Checked;
                    break;
                case 5: //Light Dimmers
                case 6: //Outputs
                case 8: //DMX In
                case 16: //Lamp LED RGB
                case 26: //Volt Free Contact Interface
                    // Zone combos and IR enable are shown and beep on IR is hidden; for these
                    // types the address enabled state is not touched and keeps its earlier value.
                    SetInterfaceOptionsVisibility(true, true, false, false, false, false);
                    SetInputPropertiesPanelsVisibility();
                    SetButtonGroupBoxVisibility(true, true, true, true);
                    inputDescription.chbRemoteControl.Enabled = chbIREnable.Checked;
                    break;
                case 29: // TDS Sense
                case 32: // KEYPAD
                case 33: // KP2011 Gen2
                    SetInterfaceOptionsVisibility(true, true, false, false, false, false);
                    txbAdress.Enabled = true;
                    SetInputPropertiesPanelsVisibility();
                    SetButtonGroupBoxVisibility(true, false, true, false);
                    break;
                case 51: //AURUS TFT
                    // Setting showAdvanced makes the code after the switch add tabAdvanced if it
                    // is missing.
                    showAdvanced = true;
                    SetInterfaceOptionsVisibility(true);
                    txbAdress.Enabled = true;
                    SetInputPropertiesPanelsVisibility();
                    // The display group goes onto the advanced tab with its OLED sub-panel hidden,
                    // and the feedback group follows with its brightness and LEDs-off panels
                    // hidden.
                    SetAdvancedOptionGroupBoxVisible(grbDisplay, 0, 0, 1, 1);
                    pnlOledDisplay.Visible = false;
                    SetAdvancedOptionGroupBoxVisible(grbFeedback, 1, 0, 1, 1);
                    pnlFeedBackLedsBrightnes.Visible = false;
                    pnlLedsOffIfOledDisplayOFF.Visible = false;
                    SetButtonGroupBoxVisibility(true, true, true, false);
                    inputDescription.chbRemoteControl.Enabled = chbIREnable.Checked;
                    break;
                case 47://AURUS SENSE
                case 50://AURUS+
                case 52://AURUS SENSE M
                case 53://SCENE OBELISK
                case 61://SCENE OBELISK 2
                case 64://CEILING SENSOR
                case 81://AURUS+  M 
                    showAdvanced = true;
                    // All seven types share the feedback group with the LEDs-off panel hidden; the
                    // orientation group and the motion detector depend on the interface instance
                    // and type.
                    SetAdvancedOptionGroupBoxVisible(grbFeedback, 1, 0, 1, 1);
                    pnlLedsOffIfOledDisplayOFF.Visible = false;
                    // The orientation group is shown only for interfaces that report rotation.
                    // Orientation 0 checks the vertical button and any other value checks
                    // horizontal.
                    if (InputInterface.HasRotation())
                    {
                        SetAdvancedOptionGroupBoxVisible(grbInterfaceOrientation, 0, 0, 1, 1);
                        if (InputInterface.Orientation == 0)
                            btnVertical.Checked = true;
                        else
                            btnHorizontal.Checked = true;
                    }
                    if (interfaceType == 52)
                    {
                        // The `as` cast expects type 52 to be backed by an AURUS_SENSE_Interface.
                        // Its MotionInterface is passed with the current DOIP table so the motion
                        // detector control can show that data.
                        AURUS_Motion_Detector1.SetData((InputInterface as AURUS_SENSE_Interface).MotionInterface, WorkspaceContext.Current.DoipTableManager.DoipTable);
                        pnlMotionDetectorFeedBackOnIRLed.Visible = true;
                        SetInterfaceOptionsVisibility(true);
                    }
                    else if (interfaceType == 64)
                    {
                        AURUS_Motion_Detector1.SetData((InputInterface as CEILING_SENSOR_Interface).MotionInterface, WorkspaceContext.Current.DoipTableManager.DoipTable);
                        // Type 64 clears showAdvanced again, so the feedback group set up above
                        // does not appear because the advanced tab is removed after the switch.
                        showAdvanced = false;
                        SetInterfaceOptionsVisibility(false);
                    }
                    else
                    {
                        SetInterfaceOptionsVisibility(true);
                    }
                    SetInputPropertiesPanelsVisibility();
                    SetButtonGroupBoxVisibility(true, true, true, false);
                    inputDescription.chbRemoteControl.Enabled = chbIREnable.Checked;
                    break;
                case 54://AURUS LITE OLED 
                case 82://AURUS LITE
                    showAdvanced = true;
                    SetAdvancedOptionGroupBoxVisible(grbFeedback, 1, 0, 1, 1);
                    SetAdvancedOptionGroupBoxVisible(grbDisplay, 0, 0, 1, 1);
                    // Unlike the group above, these two types show the LEDs-off panel and hide the
                    // TFT sub-panel of the display group.
                    pnlLedsOffIfOledDisplayOFF.Visible = true;
                    pnlTftDisplay.Visible = false;
                    SetInputPropertiesPanelsVisibility();
                    SetInterfaceOptionsVisibility(true);
                    SetButtonGroupBoxVisibility(true, true, true, false);
                    inputDescription.chbRemoteControl.Enabled = chbIREnable.Checked;
                    break;
                case 48:    // ScreenPanel
                case 62:    // OBELISKHGP
                    showAdvanced = true;
                    SetAdvancedOptionGroupBoxVisible(grbFeedback, 1, 0, 1, 2);
                    SetAdvancedOptionGroupBoxVisible(grbDisplay, 0, 1, 1, 1);
                    pnlTftDisplay.Visible = false;
                    SetInputPropertiesPanelsVisibility();
                    SetInterfaceOptionsVisibility(true);
                    // The orientation group is gated by HasRotation, but the radio buttons below
                    // are set from Orientation in either case.
                    if (InputInterface.HasRotation())
                        SetAdvancedOptionGroupBoxVisible(grbInterfaceOrientation, 0, 0, 1, 1);
                    if (InputInterface.Orientation == 0)
                        btnVertical.Checked = true;
                    else
                    {
                        // Only the horizontal branch sets inputDescription.Rotated; nothing in
                        // this method resets it to false.
                        btnHorizontal.Checked = true;
                        inputDescription.Rotated = true;
                    }
                    SetButtonGroupBoxVisibility(true, true, true, false);
                    inputDescription.chbRemoteControl.Enabled = chbIREnable.Checked;
                    break;
                case 13: // TTSearch / iPhone
                    showAdvanced = true;
                    // Passing all six flags as false has the same effect as
                    // SetInterfaceOptionsVisibility(false). The ID code panel is the only advanced
                    // content for this type.
                    SetInterfaceOptionsVisibility(false, false, false, false, false, false);
                    SetAdvancedOptionGroupBoxVisible(pnlIDCode, 0, 0, 1, 1);
                    SetInputPropertiesPanelsVisibility();
                    SetButtonGroupBoxVisibility(true, false, true, false);
                    break;
                case 25: // GSM
                case 35: // InteractiveTouch
                    showAdvanced = true;
                    // Both types put grbPorta on the advanced tab and hide every interface option.
                    SetAdvancedOptionGroupBoxVisible(grbPorta, 0, 0, 1, 1);
                    SetInterfaceOptionsVisibility(false);
                    SetInputPropertiesPanelsVisibility();
                    SetButtonGroupBoxVisibility(false, true, true, false);
                    break;
                case 24: //Galaxy
                    SetInterfaceOptionsVisibility(false);
                    SetInputPropertiesPanelsVisibility();
                    SetButtonGroupBoxVisibility(true, false, true, false);
                    // The Galaxy tab caption is read from the RsmInt resources under the key
                    // "Galaxy".
                    tab_galaxy.Text = RsmInt.GetString("Galaxy");
                    break;
                case 9: // Relay In/Out
                case 10: // Digital In
                case 30: // inputs
                case 31: // REALOUTPUT 
                case 34: // KMLED_LOW7 
                case 63: // Leaf Switch (ERN)
                case 207: // MULTI RELAY OUT
                case 220: // ERNInput8MINI
                case 221: // ERNInputMINI
                case 244: // OnOfInterface
                case 245: // ERN PRO Input 8
                case 264: // 8 Button Interface
                    chbBeepOnIR.Visible = false;
                    // Types 10, 34, 245 and 221 get zone combos and IR enable with beep on IR
                    // hidden; the rest of this group has all options hidden.
                    if ((interfaceType == 10) || (interfaceType == 34) || (interfaceType == 245) || (interfaceType == 221))
                    {
                        SetInterfaceOptionsVisibility(true, true, false, false, false, false);
                    }
                    else
                    {
                        SetInterfaceOptionsVisibility(false);
                    }

                    // Type 31 locks both the address and the bus number; the others in this group
                    // get an editable address.
                    if (interfaceType == 31)
                    {
                        txbAdress.Enabled = false;
                        txbAdress.BackColor = Color.White;
                        cmbBusNr.Enabled = false;
                        cmbBusNr.BackColor = Color.White;
                    }
                    else
                    {
                        txbAdress.Enabled = true;
                    }

                    SetInputPropertiesPanelsVisibility();
                    SetButtonGroupBoxVisibility(true, true, true, true);

                    inputDescription.chbEdgeTriggered.Visible = true;
                    // Invert and pulse are both shown for type 30, REALOUTPUT and the leaf switch.
                    // Invert alone is shown for the five types listed next, and any other type in
                    // the group hides it; for example, type 10 reaches the final else.
                    if (interfaceType == 30 || interfaceType == (int)Interfaces.REALOUTPUT || interfaceType == (int)Interfaces.Leaf_Switch__ERN_)
                    {
                        inputDescription.chbInvertInput.Visible = true;
                        inputDescription.chbPulse.Visible = true;
                    }
                    else if (interfaceType == (int)Interfaces.ERNInput8MINI_ ||
                             interfaceType == (int)Interfaces.ERNInputMINI_ ||
                             interfaceType == (int)Interfaces.ERN_PRO_Input_8 ||
                             interfaceType == (int)Interfaces.On_Off_Interface ||
                             interfaceType == (int)Interfaces.MULTI_RELAY_OUT)
                        inputDescription.chbInvertInput.Visible = true;
                    else
                        inputDescription.chbInvertInput.Visible = false;

                    inputDescription.chbButtonEnable.Enabled = true;

                    inputDescription.chbButtonEnable.Enabled = true;
                    // The remote control checkbox is shown only for these four types and is
                    // enabled according to chbIREnable; the rest of the group hide and disable it.
                    if ((interfaceType == (int)Interfaces.KMLED_LOW7) ||
                        (interfaceType == 10) ||
                        (interfaceType == (int)Interfaces.ERN_PRO_Input_8) ||
                        (interfaceType == (int)Interfaces.ERNInputMINI_))
                    {
                        inputDescription.chbRemoteControl.Enabled = chbIREnable.Checked;
                        inputDescription.chbRemoteControl.Visible = true;
                    }
                    else
                    {
                        inputDescription.chbRemoteControl.Enabled = false;
                        inputDescription.chbRemoteControl.Visible = false;
                    }
                    // ERNInputMINI_ is one of the four above, so this runs after them and
                    // overrides them: its remote control stays visible but is disabled and
                    // unchecked, and button enable is disabled too.
                    if (interfaceType == (int)Interfaces.ERNInputMINI_)
                    {
                        inputDescription.chbRemoteControl.Enabled = false;
                        inputDescription.chbButtonEnable.Enabled = false;
                        inputDescription.chbRemoteControl.Checked = false;
                    }
                    // This check comes after the invert decision above, so for Button_8 the invert
                    // checkbox and the engraving fields are always hidden.
                    if (interfaceType == (int)Interfaces.Button_8)
                    {
                        inputDescription.lblEngravingTop.Visible = false;
                        inputDescription.lblEngravingBottom.Visible = false;
                        inputDescription.txbEngraveBottom.Visible = false;
                        inputDescription.txbEngraveTop.Visible = false;
                        inputDescription.chbInvertInput.Visible = false;
                    }
                    break;
                case 22: // Cookie
                    // The Cookie type hides the edit-in-AVSOFT and system number group boxes and
                    // the audio zone label before choosing a layout by form mode.
                    grbEditInAVSOFT.Visible = false;
                    grbSystemNumber.Visible = false;
                    lblAudioZone.Visible = false;
                    SetInterfaceOptionsVisibility(false);
                    txbAdress.Enabled = true;
                    // In sensor mode only pnlAudioZone (the sixth flag) is shown and the button
                    // group is fully hidden. As an input it uses the default function and
                    // description panels.
                    if (mInputType == DefForm.SENSOR)
                    {
                        SetInputPropertiesPanelsVisibility(false, false, false, false, false, true, false);    // CookieSensor
                        SetButtonGroupBoxVisibility(false, false, false, false);
                    }
                    else
                    {
                        SetInputPropertiesPanelsVisibility();                                                  // CookieInput
                        SetButtonGroupBoxVisibility(false, true, true, false);
                    }
                    break;
                case 240:
                    // Only pnlEditInAVSoft (the fifth flag) is shown, and the three-argument call
                    // hides the IP, port and bus address fields together.
                    SetInputPropertiesPanelsVisibility(false, false, false, false, true, false, false);      // Gammaload
                    SetInterfaceOptionsVisibility(false);
                    SetIpAddressVisibility(false, false, false);
                    break;
                case 260:
                    // Type 260 puts grbOpus on the advanced tab, fills the doorbell camera choice
                    // and shows the SIP settings control that the reset at the top had hidden.
                    SetAdvancedOptionGroupBoxVisible(grbOpus, 0, 0, 1, 1);
                    showAdvanced = true;
                    //Create ShowCameraForDoorBell
                    fillShowCameraForDoorBell();
                    opusSipSettingsControl.Visible = true;
                    SetInputPropertiesPanelsVisibility(false, false, false, false, true, false, false);
                    SetInterfaceOptionsVisibility(false);
                    SetIpAddressVisibility(false, false, false);
                    inputDescription.Visible = false;
                    // When a function item changes in the selection view, this copies its
                    // visibility, passcode, read-only and order values back to the model. The `as`
                    // cast expects the model to be an OpusTable.Function.
                    itemSelection.SynchronizeFunctionChangesToModel = (viewItem) =>
                    {
                        var function = viewItem.Model as OpusTable.Function;

                        function.IsVisible = viewItem.IsVisible;
                        function.IsPasscodeProtected = viewItem.IsPasscodeProtected;
                        function.IsReadonly = viewItem.IsReadOnly;
                        function.SortOrder = viewItem.OrderIndex;
                    };
                    // Rooms copy back only visibility and sort order.
                    itemSelection.SynchronizeRoomChangesToModel = (viewItem) =>
                    {
                        var room = viewItem.Model as OpusTable.Room;

                        room.IsVisble = viewItem.IsVisible;
                        room.SortOrder = viewItem.OrderIndex;
                    };
                    // The existing children are cleared before itemSelection is added, so the
                    // description panel then holds only the selection control.
                    pnlInputDescription.Controls.Clear();
                    pnlInputDescription.Controls.Add(itemSelection);
                    break;
                case 46:
                case 60:
                    // Types 46 and 60 show only pnlEditInAVSoft and keep an editable address.
                    SetInputPropertiesPanelsVisibility(false, false, false, false, true, false, false);      // MDT Socket
                    SetInterfaceOptionsVisibility(false);
                    txbAdress.Enabled = true;
                    break;
                case 14:
                case 15:
                case 27:
                case 36:
                case 37:
                case 40:
                    SetInterfaceOptionsVisibility(false);
                    txbAdress.Enabled = true;
                    SetButtonGroupBoxVisibility(false, false, false, false);
                    // The EditInAVSOFT does not need to show, all other not
                    Boolean AVSSITEM = false;
                    // Every type in this group shows pnlAudioZone, and only types 40 and 14 also
                    // show pnlSystemNumber. For example, 14 sets AVSSITEM to true and 15 leaves it
                    // false.
                    if (interfaceType == 40 || (interfaceType == 14)) AVSSITEM = true;
                    SetInputPropertiesPanelsVisibility(false, false, false, false, false, true, AVSSITEM);
                    break;
                case 41:
                    // Type 41 shows the audio zone and system number panels and locks the address
                    // and bus number fields.
                    SetInputPropertiesPanelsVisibility(false, false, false, false, false, true, true);
                    SetInterfaceOptionsVisibility(false);
                    txbAdress.Enabled = false;
                    txbAdress.BackColor = Color.White;
                    cmbBusNr.Enabled = false;
                    cmbBusNr.BackColor = Color.White;
                    break;

                case 23:
                case 28:
                    SetInputPropertiesPanelsVisibility();
                    // Types 23 and 28 show zone combos and IR enable but lock the bus address and
                    // number.
                    SetInterfaceOptionsVisibility(true, true, false, false, false, false);
                    txbAdress.Enabled = false;
                    txbAdress.BackColor = Color.White;
                    cmbBusNr.Enabled = false;
                    cmbBusNr.BackColor = Color.White;
                    SetButtonGroupBoxVisibility(true, true, true, true);
                    break;

                case 11: // Temp
                case 12: // Ventilation
                case 21: // IR In
                case 42: // REMOTE
                case 58: // pixie
                case 246: //DENON PROG
                case 247: //DENON
                case 258:
                    SetInterfaceOptionsVisibility(false);
                    // The address count combo starts hidden for this whole group; only REMOTE with
                    // a non-zero Option shows it again.
                    lblAantalAdr.Visible = false;
                    cmbAantalAdr.Visible = false;
                    cmbBusNr.Enabled = true;

                    // Types 21 and 58 have no bus address, so the address fields are hidden rather
                    // than only locked.
                    if (interfaceType == 21 || interfaceType == 58)
                    {
                        txbAdress.Visible = false;
                        lblAdress.Visible = false;
                        cmbBusNr.Visible = false;
                    }

                    if (interfaceType == 42)
                    {
                        // Option 0 locks the address and bus number fields. A non-zero Option
                        // fills the count combo with 1 to 4 and selects Option - 1; for example,
                        // Option 3 selects index 2, which shows 3. An Option above 4 would give an
                        // index out of range, and the combo can only be changed on a new interface
                        // (mNewII).
                        if (((Interface)InputInterface).Option == 0)
                        {
                            txbAdress.Enabled = false;
                            txbAdress.BackColor = Color.White;
                            cmbBusNr.Enabled = false;
                            cmbBusNr.BackColor = Color.White;
                        }
                        else
                        {
                            cmbBusNr.Enabled = true;
                            cmbAantalAdr.Items.Clear();
                            for (int n = 1; n <= 4; n++) cmbAantalAdr.Items.Add(n);
                            cmbAantalAdr.SelectedIndex = (((Interface)InputInterface).Option - 1);
                            cmbAantalAdr.Enabled = mNewII;
                            lblAantalAdr.Visible = true;
                            cmbAantalAdr.Visible = true;
                        }
                    }
                    // The three-argument overload maps (false, true, false) to function, sensor
                    // and preset, so only pnlSensorDefinition is shown.
                    SetInputPropertiesPanelsVisibility(false, true, false);
                    break;
                case 59:    // IR Cookie HVAC
                    // Only the HVAC type label, text box and edit button are shown, and the text
                    // box gets the brand and type string from the IR_Cookie_HVAC instance.
                    SetInterfaceOptionsVisibility(false, false, false, false, false, true);
                    SetInputPropertiesPanelsVisibility(false, true, false);
                    txbHvacType.Text = ((IR_Cookie_HVAC)InputInterface).GetBrandTypeString();
                    break;
                case 241:    // MODBUS INTERFACE
                    SetInterfaceOptionsVisibility(false, false, false, false, true, false);
                    // mBusy is true only while the slave combo is set from the interface's Option
                    // in code, so handlers that check it can tell this apart from a user choice.
                    mBusy = true;
                    cmbModbusSlave.SelectedKey = ((Interface)InputInterface).Option;
                    mBusy = false;
                    cmbBusNr.Enabled = true;
                    // Type 241 shows pnlDaikin again after the reset at the top hid it.
                    SetPanelDaikinVisibility(true);
                    SetInputPropertiesPanelsVisibility(false, true, false);
                    break;
                case 45:
                    SetInterfaceOptionsVisibility(false);
                    SetPanelDaikinVisibility(true);
                    SetIpAddressVisibility(true, true);
                    SetInputPropertiesPanelsVisibility(false, true, false);
                    // In a MaskedTextBox, 0 requires a digit, so type 45 takes zone numbers in the
                    // form 1:2-03. Types 49 and 256 clear the mask to allow free entry.
                    txbDaikinZoneNr.Mask = "0:0-00";
                    break;
                case 49:
                    SetInterfaceOptionsVisibility(false);
                    SetPanelDaikinVisibility(true);
                    SetIpAddressVisibility(true, true);
                    SetInputPropertiesPanelsVisibility(false, true, false);
                    txbDaikinZoneNr.Mask = "";
                    showAdvanced = true;
                    SetAdvancedOptionGroupBoxVisible(grbMitsubishiSpeed, 0, 0, 1, 1);
                    break;
                case 256:
                    SetInterfaceOptionsVisibility(false);
                    SetPanelDaikinVisibility(true);
                    SetIpAddressVisibility(true, true);
                    // The variant definition is looked up only while _interfaceTypeDefinition is
                    // null and is reused on later calls. First throws if no variant's Id equals
                    // the interface Option. The lookup also sets mSensCount to the variant's
                    // maximum sensor zones and fills the slave combo with all variants.
                    if (_interfaceTypeDefinition == null)
                    {
                        var utilidac_MultiSplitVariants = WorkspaceContext.Current.DoipTableManager.TdsInterfaceService.GetTdsInterfaceDefinition((InputInterface as Interface).GetKind()).PossibleTdsInterfaceTypes;
                        _interfaceTypeDefinition = utilidac_MultiSplitVariants.First(x => x.Id == (InputInterface as Interface).Option);
                        (InputInterface as Interface).mSensCount = _interfaceTypeDefinition.HVACConfiguration.MaximumSensorZones;
                        FillInterfaceTypesInCmbModbusSlave(utilidac_MultiSplitVariants);
                    }
                    // The slave combo is shown but disabled, so the chosen variant is displayed
                    // and cannot be changed.
                    lblModbusSlaveType.Visible = true;
                    cmbModbusSlave.Visible = true;
                    cmbModbusSlave.Enabled = false;
                    txbDaikinZoneNr.Mask = "";
                    // The speed mapping group appears only when the device has more speeds than
                    // the Cyladex set and custom mapping is on. For example, 5 supported against 3
                    // Cyladex speeds shows it; 3 against 3 does not.
                    if (_interfaceTypeDefinition.HVACConfiguration.SupportedSpeeds.Count > _interfaceTypeDefinition.HVACConfiguration.CyladexSpeeds.Count && _interfaceTypeDefinition.HVACConfiguration.EnableCustomMapping)
                    {
                        showAdvanced = true;
                        SetAdvancedOptionGroupBoxVisible(grbMitsubishiSpeed, 0, 0, 1, 1);
                    }
                    SetInputPropertiesPanelsVisibility(false, true, false);
                    break;
            }

            // Voeg de tab 'Geavanceerd' toe aan Interface indien dit type interface nog niet werd toegevoegd.
            if (showAdvanced && !tbcInterface.TabPages.Contains(tabAdvanced))
                tbcInterface.TabPages.Add(tabAdvanced);
            // Verwijder de tab 'Geavanceerd' van Interface indien dit type interface niet meer moet werden getoond.
            else if (!showAdvanced && tbcInterface.TabPages.Contains(tabAdvanced))
                tbcInterface.TabPages.Remove(tabAdvanced);
        }

        /// <summary>
        /// Swaps pnlDaikin and the interface picture and resizes the layout columns to match.
        /// ColumnStyle is a reference type, so these changes go straight into tlpMainContent. When
        /// the panel is shown, column 0 collapses to width 0 and column 1 sizes to its content;
        /// when it is hidden, the two columns swap roles.
        /// </summary>
        private void SetPanelDaikinVisibility(bool visible)
        {
            pnlDaikin.Visible = visible;
            picInterface.Visible = !visible;
            var col1 = tlpMainContent.ColumnStyles[1];
            var col2 = tlpMainContent.ColumnStyles[0];
            if (visible)
            {
                col1 = tlpMainContent.ColumnStyles[0];
                col2 = tlpMainContent.ColumnStyles[1];
            }
            col2.SizeType = System.Windows.Forms.SizeType.AutoSize;
            col1.SizeType = System.Windows.Forms.SizeType.Absolute;
            col1.Width = 0;
        }

        /// <summary>
        /// The default layout shows the function and input description panels and hides the others.
        /// </summary>
        private void SetInputPropertiesPanelsVisibility()
        {
            SetInputPropertiesPanelsVisibility(true, true, false, false, false, false, false);
        }

        /// <summary>
        /// The second argument is sensor, not input. Input, AVSOFT, audio and system number are
        /// always false in this overload.
        /// </summary>
        private void SetInputPropertiesPanelsVisibility(bool function, bool sensor, bool preset)
        {
            SetInputPropertiesPanelsVisibility(function, false, sensor, preset, false, false, false);
        }

        /// <summary>
        /// Each flag sets exactly one panel's visibility, in parameter order.
        /// </summary>
        private void SetInputPropertiesPanelsVisibility(bool function, bool input, bool sensor, bool preset, bool avsoft, bool audio, bool systemnr)
        {
            pnlFunctions.Visible = function;
            pnlInputDescription.Visible = input;
            pnlSensorDefinition.Visible = sensor;
            pnlPresets.Visible = preset;
            pnlEditInAVSoft.Visible = avsoft;
            pnlAudioZone.Visible = audio;
            pnlSystemNumber.Visible = systemnr;
        }

        /// <summary>
        /// The bus address fields are shown exactly when the IP field is hidden.
        /// </summary>
        private void SetIpAddressVisibility(bool ipVisible, bool portVisible)
        {
            SetIpAddressVisibility(ipVisible, portVisible, !ipVisible);
        }

        private void SetIpAddressVisibility(bool ipVisible, bool portVisible, bool busVisible)
        {
            lblIpAdres.Visible = ipVisible;
            txbIpAdres.Visible = ipVisible;
            // The port is forced hidden when the IP is hidden, so a call such as (false, true)
            // still hides the port.
            if (!ipVisible)
                portVisible = false;
            lblPortNr.Visible = portVisible;
            txbPortNr.Visible = portVisible;
            txbAdress.Visible = busVisible;
            lblAdress.Visible = busVisible;
            cmbBusNr.Visible = busVisible;
        }

        /// <summary>
        /// One flag drives the zone combos, IR enable and beep on IR together, while address count,
        /// modbus and HVAC controls are always hidden.
        /// </summary>
        private void SetInterfaceOptionsVisibility(Boolean IR_Related)
        {
            SetInterfaceOptionsVisibility(IR_Related, IR_Related, IR_Related, false, false,false);
        }

        /// <summary>
        /// AudSensRGB shows or hides the three zone combos and their labels as one unit; the other
        /// flags each drive one control or one related pair or triple.
        /// </summary>
        private void SetInterfaceOptionsVisibility(Boolean AudSensRGB, Boolean EnableIR, Boolean BeepOnIR, Boolean AdresCount, Boolean modbus, Boolean ircookiehvac)
        {
            cmbAudioZone.Visible = AudSensRGB;
            cmbSensorZone.Visible = AudSensRGB;
            cmbRgbZone.Visible = AudSensRGB;
            lblAudioZone.Visible = AudSensRGB;
            lblSensorZone.Visible = AudSensRGB;
            lblRgbZone.Visible = AudSensRGB;
            lblAantalAdr.Visible = AdresCount;
            cmbAantalAdr.Visible = AdresCount;
            chbBeepOnIR.Visible = BeepOnIR;
            chbIREnable.Visible = EnableIR;
            lblModbusSlaveType.Visible = modbus;
            cmbModbusSlave.Visible = modbus;
            lblHvacType.Visible = ircookiehvac;
            txbHvacType.Visible = ircookiehvac;
            btnEditHVACDevice.Visible = ircookiehvac;
        }

        /// <summary>
        /// The up-down control must be filled with the compensation presets first, because the
        /// selection is then chosen from its DudObject items by GetNearestValue against the
        /// sensor's current compensation.
        /// </summary>
        private void SetCompensation()
        {
            CurrentSensor.InitPresetUpDownControl(udCompensation, Presets.COMPENSATION);
            udCompensation.SelectedItem = udCompensation.Items.OfType<DudObject>().GetNearestValue(CurrentSensor.GetCompensation());
        }

        private void SetPicture()
        {
            // The TDS1250Generator kind takes the fixed "TDS12500" image from RsmPic; every other
            // kind asks the interface for its own image.
            if (((Interface)InputInterface).Kind == Interfaces.TDS1250Generator)
                picInterface.Image = (Image)RsmPic.GetObject("TDS12500");
            else
                picInterface.Image = InputInterface.GetImage(RsmPic);
        }

        /// <summary>
        /// Returns the given central unit number for the listed function codes and 0 for any other
        /// code. For example, fnc 6 returns Centrale and fnc 7 returns 0.
        /// </summary>
        private int GetCentrale(int fnc, int Centrale)
        {
            switch (fnc)
            {
                case 1: //FNC_SCPPROSOFTUSER           
                case 2: //FNC_SCPAVSOFTUSER            
                case 6: //FNC_OUTPUT                   
                case 10: //FNC_TDSMEMORY                
                case 20: //FNC_VIRTUAL_RELAY            
                case 22: //FNC_COOKIE                   
                case 24: //FNC_GALAXY                   
                case 31: //FNC_DALI           
                case 40: //FNC_ARC                      
                case 55: //FNC_CONFIG                   
                case 65: //FNC_HOT_COLD                 
                case 103: //FNC_MVD_CONTROL              
                    return Centrale;
                default:
                    return 0;
            }
        }

        private String GetDeviceName(TTFncSet fs)
        {
            return WorkspaceContext.Current.DoipTableManager.DoipTable.GetName(fs);
        }

        /// <summary>
        /// Resolves the device from the function set's TT address through the current DOIP table.
        /// </summary>
        private TTDevice GetDevice(TTFncSet fs)
        {
            return WorkspaceContext.Current.DoipTableManager.DoipTable.GetDevice(fs.GetTTAdres());
        }

        /// <summary>
        /// With an interface present, the lookup uses the interface, the caller's addMInterface
        /// flag and the interface's central unit. Without one it passes false and null and uses
        /// mCentrale.Nr, so addMInterface is ignored. The offsets array is wrapped in
        /// InputStartOffsets.
        /// </summary>
        private InputStartOffsets GetNextLatch(int kind, Boolean addMInterface)
        {
            int[] RSMOffsets;
            if (InputInterface != null)
                RSMOffsets = WorkspaceContext.Current.DoipTableManager.DoipTable.GetNextILatch(kind, addMInterface, InputInterface, ((Interface)InputInterface).Address.CentralUnit);
            else
                RSMOffsets = WorkspaceContext.Current.DoipTableManager.DoipTable.GetNextILatch(kind, false, null, mCentrale.Nr);
            return new InputStartOffsets(RSMOffsets);
        }

        /// <summary>
        /// Clearing Controls removes every tab page, so the tabs are rebuilt from scratch and their
        /// order follows the order of the Add calls. Input modes choose tabs from the interface's
        /// configurable functions; sensor modes choose them from the current sensor type.
        /// </summary>
        private void FillTabsFunctions()
        {
            TBC_functions.Controls.Clear();

            if (mInputType == DefForm.INPUT || mInputType == DefForm.INPUTSENSOR)
            {
                pnlFunctions.MinimumSize = new System.Drawing.Size(511, 235);
                List<ConfigurableInputFunctions> AvailableFunctions = InputInterface.ConfigurableFunctionsForInput(mInputNr, mInputType);
                if (InputInterface is CEILING_SENSOR_Interface || InputInterface is AURUS_SENSE_Interface)
                {
                    // These two interface classes need a taller function panel (255 instead of
                    // 235) to fit the count and hour counter controls.
                    pnlFunctions.MinimumSize = new System.Drawing.Size(511, 255);    // Needed for # & hour counter
                }
                if (AvailableFunctions.Contains(ConfigurableInputFunctions.Galaxy)) TBC_functions.TabPages.Add(tab_galaxy);
                if (AvailableFunctions.Contains(ConfigurableInputFunctions.Aurus)) TBC_functions.TabPages.Add(tabAURUS_SENSE);
                if (AvailableFunctions.Contains(ConfigurableInputFunctions.ButtonFunction)) TBC_functions.TabPages.Add(tab_buttonFncs);
                // HVAC adds two tabs together, the HVAC tab and the mode and speed tab.
                if (AvailableFunctions.Contains(ConfigurableInputFunctions.HVAC)) {
                    TBC_functions.TabPages.Add(tab_hvac);
                    TBC_functions.TabPages.Add(tabHVACModeAndSpeed);
                }
                if (AvailableFunctions.Contains(ConfigurableInputFunctions.Heating)) TBC_functions.TabPages.Add(tab_heat);
                if (AvailableFunctions.Contains(ConfigurableInputFunctions.Humidity)) TBC_functions.TabPages.Add(tab_humidity);
                if (AvailableFunctions.Contains(ConfigurableInputFunctions.Cooling)) TBC_functions.TabPages.Add(tab_cool);
                if (AvailableFunctions.Contains(ConfigurableInputFunctions.Settings))
                {
                    TBC_functions.TabPages.Add(tab_settings);
                    // The unit text box is enabled only when the settings tab is present for an
                    // input.
                    txbUnit.Enabled = true;
                }
                if (AvailableFunctions.Contains(ConfigurableInputFunctions.Pulse)) TBC_functions.TabPages.Add(tab_pulse);
                ShowHidExtraFunctionsTab();
            }
            else // it's a sensor
            {
                pnlFunctions.MinimumSize = new System.Drawing.Size(511, 182);

                // With no current sensor no tab is added, so the check at the end hides
                // pnlFunctions.
                if (CurrentSensor != null)
                {
                    switch (CurrentSensor.GetSensType())
                    {
                        // Type 106 adds no tab, which leaves the function panel hidden unless
                        // another tab exists.
                        case 106: //Sens_Aurus_Sense08k_COLD
                            break;
                        case 1://Sens_HeatingCoolingNTCin
                        case 12://Sens_HeatingCoolingPotm
                        case 105://Sens_Aurus_Sense08k_HOT
                            TBC_functions.TabPages.Add(tab_heat);
                            TBC_functions.TabPages.Add(tab_cool);
                            break;
                        case 6://Sens_RemoteProgrammer_HVAC_IR               // TTMultiFunctionSensor
                        case 101://Aurus Sense HVAC
                        case 104://Noah mt
                            TBC_functions.TabPages.Add(tab_hvac);
                            TBC_functions.TabPages.Add(tabHVACModeAndSpeed);
                            break;
                        case 11://Sens_LightDimming                          // LightSensor
                            TBC_functions.TabPages.Add(tab_settings);
                            TBC_functions.TabPages.Add(tab_humidity);

                            // Light dimming hides the detailed settings and locks the unit. An
                            // empty unit defaults to "L" and is also written back to the sensor.
                            ShowDetailedSettings(false);
                            if (String.IsNullOrEmpty(CurrentSensor.mUnit))
                            {
                                txbUnit.Text = "L"; CurrentSensor.mUnit = "L";
                            }
                            else txbUnit.Text = CurrentSensor.mUnit.Trim();
                            txbUnit.Enabled = false;
                            break;
                        case 7://Sens_Loader
                        case 102://Sens_Aurus_Sense08k
                            TBC_functions.TabPages.Add(tab_settings);
                            TBC_functions.TabPages.Add(tab_humidity);

                            ShowDetailedSettings(true);
                            // Trim is called directly on mUnit, so the unit must not be null for
                            // these two sensor types.
                            txbUnit.Text = CurrentSensor.mUnit.Trim();
                            txbUnit.Enabled = true;
                            break;
                        case 107:
                            TBC_functions.TabPages.Add(tab_humidity); //Galaxy IPG
                            break;
                        case 8://Memory                                       // InputMemoryProgrammer
                        case 9://SensPULSE                                    // InputPulseProgrammer
                            // Memory and pulse sensors get the pulse tab except on a Button_8
                            // interface; the humidity tab is added either way.
                            if (((Interface)InputInterface).Kind != Interfaces.Button_8)
                            {
                                TBC_functions.TabPages.Add(tab_pulse);
                            }
                            TBC_functions.TabPages.Add(tab_humidity);
                            break;
                        default:
                            TBC_functions.TabPages.Add(tab_humidity);
                            break;
                    }
                }
            }
            // An empty tab control hides the whole function panel; otherwise the first tab is
            // selected and the panel shown.
            if (TBC_functions.TabCount == 0)
                pnlFunctions.Visible = false;
            else
            {
                TBC_functions.SelectedIndex = 0;
                pnlFunctions.Visible = true;
            }
        }

        /// <summary>
        /// Shows or hides the decimals control and the resolution, minimum preview and maximum
        /// preview labels together.
        /// </summary>
        private void ShowDetailedSettings(bool visible)
        {
            lblDecimals.Visible = visible;
            udDecimals.Visible = visible;
            lblResolution1.Visible = visible;
            lblResolution.Visible = visible;
            lblMinPreview1.Visible = visible;
            lblMinPreview.Visible = visible;
            lblMaxPreview1.Visible = visible;
            lblMaxPreview.Visible = visible;
        }
    }
}
