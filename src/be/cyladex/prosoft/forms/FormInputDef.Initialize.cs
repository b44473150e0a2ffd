/*
 * Sets up and drives the dialog that edits one input interface. Initialize reads whether a new
 * interface is wanted (mKey -1), builds the controls and fills the fixed combo lists. It then gets
 * a working InputInterface: a fresh one from the current workspace's table, or a clone of the
 * existing entry. It fills the data, picks the first button, audio zone or sensor to show, and
 * only then attaches the event handlers. When the form is shown, FormInputDef_Shown asks for a
 * display sensor on 4- and 6-temperature interfaces that have none. The OLED helpers find a
 * button's coupling partner from orientation and position, decide whether coupling is allowed, and
 * clear or sync the partner's function sets, while the tab handlers keep the eight-per-page switch
 * buttons in step with the tab pages.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using be.cyladex.nbtfile.doip;
using System.Collections;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.nbtfile.exceptions;
using be.cyladex.prosoft.usercontrols;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtbase.classes;
using System.Text;
using be.cyladex.nbtfile.userControls;
using be.cyladex.nbtfile.usercontrols;
using be.cyladex.prosoft.oled;
using be.cyladex.oledtable.oledtable;

namespace be.cyladex.prosoft.forms
{
	using Interfaces = global::be.cyladex.nbtbase.constants.Interfaces;
    public partial class FormInputDef : Form
    {
        #region initialize
        /// <summary>
        /// The order of steps matters. mNewII must be set before MakeTempIInterface reads it.
        /// InitializeComponent must run before any control is touched. The handlers are attached at
        /// the end, so the selections made while filling the controls do not reach them.
        /// </summary>
        private void Initialize()
        {
            // The -1 key marks a new interface; MakeTempIInterface later replaces mKey with a hash
            // of the created interface's address, or -1 again when that address is null.
            if (mKey == -1) mNewII = true;                  //A new inputinterface will be added    
            InitializeComponent();
            tbcAurusOLED.SizeMode = TabSizeMode.Fixed;
            // Called once by hand with null arguments to size the tab headers; when there are no
            // tab pages yet the width is split over one tab.
            tbcAurusOLED_SizeChanged(null, null);
            tbcAurusOLED.AllowDrop = true;
            // Dragging a tab page is handled by tbcAurusOLED_tabPageDragged, which moves the page
            // inside the interface and renumbers the switch buttons to match.
            tbcAurusOLED.tabPageDragged += this.tbcAurusOLED_tabPageDragged;
            ((ComboBox)cmbTftDisplayOFFTimeout).DropDownStyle = ComboBoxStyle.DropDown;
            lblModbusSlaveType.Text = RsmInt.GetString("ModbusSlaveType");
            lblModbusZone.Text = RsmInt.GetString("HVAC_ZONE");
            lblModbusGroupNr.Text = RsmInt.GetString("HVAC_GROUP");
            lblModes.Text = RsmInt.GetString("HVAC_Modes");
            lblSpeedMode.Text = RsmInt.GetString("HVAC_Speeds");
            chbAutoSpeed.Text = RsmInt.GetString("HVAC_AutoSpeed");
            // The panel's OK and Cancel buttons also become the form's AcceptButton and
            // CancelButton, so Enter and Escape run the same click handlers.
            okCancelPanel.OKButton.Click += btnOK_Click;
            okCancelPanel.CancelButton.Click += btnCancel_Click;
            AcceptButton = okCancelPanel.OKButton;
            CancelButton = okCancelPanel.CancelButton;
            // OriginalSensorZones and sensorzones are both cloned from the table's Sensors: the
            // first keeps the state as the form opened, the second and audiozones are working
            // copies the dialog can change without touching the table.
            OriginalSensorZones = WorkspaceContext.Current.DoipTableManager.DoipTable.Sensors.Clone();
            audiozones = WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Clone();
            sensorzones = WorkspaceContext.Current.DoipTableManager.DoipTable.Sensors.Clone();
            try
            {
                // MakeTempIInterface can throw InterfaceLimitReached; only the OLED_OPUS type gets
                // a message before the form is closed.
                InputInterface = MakeTempIInterface();
            }
            catch (InterfaceLimitReached ile)
            {
                if (ile.InterfaceType == (int)Interfaces.OLED_OPUS)
                {
                    be.cyladex.nbtbase.usercontrols.TTMessageBox.Show(RsmInt.GetString("msbText19"));
                }
                Close();
            }
            // The heating and cooling selectors and their default-type labels start hidden.
            lblCooling.Visible = false;
            cmbCooling.Visible = false;
            lblCurrentDefaultCoolingType.Visible = false;
            lblHeating.Visible = false;
            cmbHeating.Visible = false;
            lblCurrentDefaultHeatingType.Visible = false;

            // Resolution keys are tenths of a degree, matching their labels: key 5 shows "0,5°C",
            // key 10 shows "1,0°C".
            cmbHVACResolution.AddItem(5, "0,5°C");
            cmbHVACResolution.AddItem(10, "1,0°C");
            // Keys are the number of fan speeds (SpeedCount); with one speed there is no speed control.
            cmbSpeedMode.AddItem(new CmbObject(1, RsmInt.GetString("SPEED_NOCONTROL")));
            cmbSpeedMode.AddItem(new CmbObject(2, RsmInt.GetString("SPEED_LOWHIGH")));
            cmbSpeedMode.AddItem(new CmbObject(3, RsmInt.GetString("SPEED_LOWMEDHIGH")));

            // For cmbLedsOn (and cmbTftBrightness below) a lower key is brighter: 0 is maximum,
            // 128 medium, 240 minimum. The night list runs the other way, 14 maximum down to 0
            // minimum, with 15 for off.
            cmbLedsOn.Items.Add(new CmbObject(0, RsmInt.GetString("LEDS_MAX")));
            cmbLedsOn.Items.Add(new CmbObject(128, RsmInt.GetString("LEDS_MED")));
            cmbLedsOn.Items.Add(new CmbObject(240, RsmInt.GetString("LEDS_MIN")));
            cmbLedsNight.Items.Add(new CmbObject(14, RsmInt.GetString("LEDS_MAX")));
            cmbLedsNight.Items.Add(new CmbObject(7, RsmInt.GetString("LEDS_MED")));
            cmbLedsNight.Items.Add(new CmbObject(0, RsmInt.GetString("LEDS_MIN")));
            cmbLedsNight.Items.Add(new CmbObject(15, RsmInt.GetString("LEDS_OFF")));
            cmbTftBrightness.AddItem(new CmbObject(0, RsmInt.GetString("LEDS_MAX")));
            cmbTftBrightness.AddItem(new CmbObject(128, RsmInt.GetString("LEDS_MED")));
            cmbTftBrightness.AddItem(new CmbObject(240, RsmInt.GetString("LEDS_MIN")));
            // Timeout keys are minutes, matching the labels (360 shows "6 h", 60 shows "1 h"),
            // listed from longest to shortest.
            cmbTftDisplayOFFTimeout.AddItem(new CmbObject(360, "6 h"));
            cmbTftDisplayOFFTimeout.AddItem(new CmbObject(60, "1 h"));
            cmbTftDisplayOFFTimeout.AddItem(new CmbObject(15, "15 min"));
            cmbTftDisplayOFFTimeout.AddItem(new CmbObject(5, "5 min"));
            cmbTftDisplayOFFTimeout.AddItem(new CmbObject(1, "1 min"));
            // Adds 60 entries counting down, so index 0 holds 60 minutes and the last index holds
            // 1 minute.
            for (int i = 60; i > 0; i--) cmbOledOffTimeout.Items.Add(new CmbObject(i, i.ToString() + " min"));

            // These read from InputInterface, so they must follow MakeTempIInterface above.
            FillInterfaceData();
            FillCmbInterfaces();
            SetInterfaceOptions();
            SetPicture();
            SetButtons();
            
            // Both function selectors work on the live table of the current workspace, not on a
            // clone.
            dualFncSelectorButton.Table = WorkspaceContext.Current.DoipTableManager.DoipTable;
            dualFncSelectorExtra.Table = WorkspaceContext.Current.DoipTableManager.DoipTable;
            InitializeSensorVisuals();

            // The first input shown is chosen by kind: buttons first, otherwise audio zones,
            // otherwise sensors. An interface with none of these gets no active input here.
            if (InputInterface.GetButtonCount() > 0)
            {
                SetActiveInput(0, DefForm.BUTTON);
                // Security zones, function sets and switch data are filled only when key 0 gives a
                // button on this interface; seczones is cloned only on this path.
                if (InputInterface.GetButtonForKey(0) != null) //Only buttons for this interface
                {
                    FillCmbGalaxyZoneNr();
                    seczones = WorkspaceContext.Current.DoipTableManager.DoipTable.seczones.Clone();
                    CheckFunctionSets();
                    FillFunctionData();
                    FillSwitchData(mInputNr);
                }
            }
            else if (InputInterface.mAudZoneCount > 0) SetActiveInput(0, DefForm.AUDIO);
            else if (InputInterface.mSensCount > 0)
            {
                SetActiveInput(0, DefForm.SENSOR);

                // For external HVAC interfaces the external sensor list is filled; when it is
                // empty, ToonDataSensor is called instead of selecting entry 0.
                if (InputInterface.IsExternalHvacInterface())
                {
                    FillLsbExternalSensors();
                    if (lsbExternalSensors.Items.Count > 0) lsbExternalSensors.SelectedIndex = 0;
                    else ToonDataSensor();

                    FillTabsFunctions();
                }
            }

			// Both dual selectors share the edit, new and table-changed handlers; only the button
			// selector reports that an interface needs to be added.
			dualFncSelectorButton.ShortFncSetChangedEvent += new FncSetChangedHandler(dualFncSelectorButton_FncSetShortChangedEvent);
            dualFncSelectorButton.LongFncSetChangedEvent += new FncSetChangedHandler(dualFncSelectorButton_FncSetLongChangedEvent);
            dualFncSelectorButton.Edit_Button_Clicked += fncSelector_Edit_Button_Clicked;
            dualFncSelectorButton.New_Button_Clicked += fncSelector_New_Button_Clicked;
            dualFncSelectorButton.TableChanged += fncSelector_TableChanged;
            dualFncSelectorButton.InterfaceNeedsToBeAddedEvent += dualFncSelectorButton_InterfaceNeedsToBeAddedEvent;
            dualFncSelectorExtra.ShortFncSetChangedEvent += new FncSetChangedHandler(dualFncSelectorExtra_FncSetShortChangedEvent);
            dualFncSelectorExtra.LongFncSetChangedEvent += new FncSetChangedHandler(dualFncSelectorExtra_FncSetLongChangedEvent);
            dualFncSelectorExtra.Edit_Button_Clicked += fncSelector_Edit_Button_Clicked;
            dualFncSelectorExtra.New_Button_Clicked += fncSelector_New_Button_Clicked;
            dualFncSelectorExtra.TableChanged += fncSelector_TableChanged;
            AURUS_Motion_Detector1.Edit_Button_Clicked += fncSelector_Edit_Button_Clicked;
            AURUS_Motion_Detector1.New_Button_Clicked += fncSelector_New_Button_Clicked;
            AURUS_Motion_Detector1.SensorAdded += new SensorAddedHandler(AURUS_Motion_Detector1_SensorAdded);
            fncSelH1.Changed += new FncSelectorHandler(fncSelH1_Changed);
			fncSelH2.Changed += new FncSelectorHandler(fncSelH2_Changed);
			fncSelH3.Changed += new FncSelectorHandler(fncSelH3_Changed);
			fncSelC1.Changed += new FncSelectorHandler(fncSelC1_Changed);
			fncSelC2.Changed += new FncSelectorHandler(fncSelC2_Changed);
			fncSelC3.Changed += new FncSelectorHandler(fncSelC3_Changed);
			fncSelectorSens.Changed += new FncSelectorHandler(fncSelectorSens_Changed);
			fncSelectorSens.TableChanged += new FncSelectorHandler(fncSelectorSens_TableChanged);
			fncSelectorSens.New_Button_Clicked += new FncSelectorHandler(fncSelector_New_Button_Clicked);
			fncSelectorSens.Edit_Button_Clicked+= new FncSelectorHandler(fncSelector_Edit_Button_Clicked);
			// The sensor function selector hides its level input.
			fncSelectorSens.LevelVisible = false;
			udCompensation.BackColor = SystemColors.Window;
			((ComboBox)cmbSensorType).SelectedIndexChanged += new EventHandler(cmbSensType_SelectedIndexChanged);
			udCompensation.SelectedItemChanged += new EventHandler(udSensorCompensation_SelectedItemChanged);

			// inputdescription controls

			inputDescription.chbInvertInput.CheckedChanged += chbInputInverted_CheckedChanged;
			// The checkboxes and text boxes of the inputDescription control report to handlers of
			// this form; the text boxes are handled on Leave, so a text is taken when focus leaves
			// the box, not on each keystroke.
			inputDescription.chbButtonEnable.CheckedChanged += chbButtonControl_CheckedChanged;
			inputDescription.chbRemoteControl.CheckedChanged += chbRemoteControl_CheckedChanged;
            inputDescription.chbEdgeTriggered.CheckedChanged += chbEdgeTriggered_CheckedChanged;
			inputDescription.chbPulse.CheckedChanged += chbPulseSensor_CheckedChanged;
			inputDescription.chbCoupleHorizontal.CheckedChanged += chbCoupleHorizontal_CheckedChanged;
			inputDescription.chbCoupleVertical.CheckedChanged += chbCoupleVertical_CheckedChanged;
			inputDescription.txbDescription.Leave+= new EventHandler(txbInfo_Leave);
			inputDescription.txbEngraveBottom.Leave+=new EventHandler(txbEngraveBottom_Leave);
			inputDescription.txbEngraveTop.Leave+=new EventHandler(txbEngraveTop_Leave);
			txbSensorName.Leave+=new EventHandler(txbSensName_Leave);
        }

        private InputInterface MakeTempIInterface()
        {
            // Nieuwe inputinterface wordt aangemaakt
            if (mNewII)
            {
                InputInterface ii;
                // Creation depends on mType. MODBUS_SLAVE is created and then checked by
                // CheckModbusSlaveSelected. MULTIPLE_MODBUS goes through
                // GetOrCreateHVACDeviceAndCreateInterface, and AVSOFT through CheckHVACCSelected.
                // HVAC and every other type use CreateInterface with mType and mCentrale.
                if ( mType == (int)Interfaces.MODBUS_SLAVE)
                {
                    ii = WorkspaceContext.Current.DoipTableManager.DoipTable.CreateInterface(mType, mCentrale);
                    CheckModbusSlaveSelected(ii);
                }
                else
                if (mType == (int)Interfaces.HVAC || mType == (int)Interfaces.MULTIPLE_MODBUS)
                {
                    if (mType == (int)Interfaces.MULTIPLE_MODBUS)
                    {
                        ii = GetOrCreateHVACDeviceAndCreateInterface(mType);
                    }
                    else
                        ii = WorkspaceContext.Current.DoipTableManager.DoipTable.CreateInterface(mType, mCentrale);
                }
                else
                if (mType == (int)Interfaces.AVSOFT)
                    ii = CheckHVACCSelected((int)Interfaces.AVSOFT);
                else
                    ii = WorkspaceContext.Current.DoipTableManager.DoipTable.CreateInterface(mType, mCentrale);
                // A null address sets mKey to -1, the same value that marks a new interface;
                // otherwise the address hash becomes the key.
                if (ii.Address == null) mKey = -1;
                else mKey = ii.Address.GetHashCode();
                return ii;
            }
            // bestaande kopie wordt opgehaald om bewerkt te kunnen worden
            else
                return (InputInterface)WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces[mKey].Clone();
        }
        #endregion

        /// <summary>
        /// Runs once the form is visible, so the sensor-choice dialog opens over this form and not
        /// during construction.
        /// </summary>
        private void FormInputDef_Shown(object sender, EventArgs e)
        {

            if (InputInterface.Kind == Interfaces.AURUS_4_TEMP)
                CheckAURUS_4_TEMP();
            else if (InputInterface.Kind == Interfaces.AURUS_6_TEMP)
                CheckAURUS_6_TEMP();
        }

        private void CheckAURUS_4_TEMP()
        {
            if (InputInterface.Kind != Interfaces.AURUS_4_TEMP)
                return;

            // The choice dialog opens only when no display sensor is set yet.
            if (((AURUS_4_TEMP_Interface)InputInterface).HasDisplaySensor())
                return;

            ShowFormAURUS_4_TEMP((AURUS_4_TEMP_Interface)InputInterface);
        }

        private void CheckAURUS_6_TEMP()
        {
            if (InputInterface.Kind != Interfaces.AURUS_6_TEMP)
                return;
            if (((AURUS_6_TEMP_Interface)InputInterface).HasDisplaySensor())
                return;

            // The 6-temperature interface uses the same dialog, passed as the shared
            // AURUS_OLED_BASE type.
            ShowFormAURUS_4_TEMP((AURUS_OLED_BASE)InputInterface);
        }

        private void ShowFormAURUS_4_TEMP(AURUS_OLED_BASE aurus)
        {
            // Nothing changes unless the dialog ends with OK; the three results set, clear or
            // replace the interface's display sensor.
            FormAURUS_4_TEMP f = new FormAURUS_4_TEMP(aurus, sensorzones);
            f.ShowDialog();
            if (f.DialogResult != DialogResult.OK) return;

            switch (f.GetResult())
            {
                    case FormAURUS_4_TEMP.SENSOR_SELECTION.INTERNAL:
                        SetActiveInput(0, DefForm.SENSOR);
                        // For an internal sensor the form switches to sensor 0, and a sensor type
                        // key of 0 is raised to 1.
                        if (cmbSensorType.SelectedKey == 0)
                        {
                            cmbSensorType.SelectedKey = 1;
                        }
                        // The first key in the interface's sensor list becomes the display sensor;
                        // with no sensors, none is set.
                        if (aurus.Sensors.Count>0)
                            aurus.SetDisplaySensor(aurus.Sensors.Keys[0]);
                        break;
                    case FormAURUS_4_TEMP.SENSOR_SELECTION.NONE:
                        aurus.ClearDisplaySensor();
                        break;
                    case FormAURUS_4_TEMP.SENSOR_SELECTION.OTHER:
                        aurus.SetDisplaySensor(f.GetSensorKey());
                        break;
            }
        }

        //retourneert de correcte icoon die aangeeft wat op de oledknoppen moet getoont worden
        private int GetOledIcon(TTFncSet fs)
        {
            // Delegates to the table of the current workspace.
            return WorkspaceContext.Current.DoipTableManager.DoipTable.GetOledIcon(fs);
        }

        //Controleert indien zij gekoppeld zijn of er conflicten zijn met de nieuwe functie
        private void CheckOLEDCoupling()
        {
            // The current button is either already paired with its partner (bCoupled), or free
            // while one of the two buttons is coupled elsewhere (noConflict false), or free with a
            // free partner. A free pair only enables the coupling checkbox for the orientation
            // when ButtonCanCouple allows it. An existing pair is undone or synced below. A
            // conflict leaves everything unchanged.
            if (InputInterface is AURUS_OLED_Interface)
            {
                int coupleNr = getOledCoupleNr();
                bool noConflict = true;
                bool bCoupled = false;
                var oledTable = ((AURUS_OLED_Interface) InputInterface).mOledTable;
                if (InputInterface.Orientation == 1)
                {
                    // Horizontal pairs sit side by side and the even button holds COUPLE_RIGHT:
                    // for input 2 the flag is read on 2, for input 3 on its partner 2.
                    if (mInputNr % 2 == 0)
                    {
                        if ( oledTable.getButton( mInputNr ).IsCoupled == OLEDButton.COUPLE_RIGHT ) 
                            bCoupled = true;
                    }
                    else
                    {
                        if ( oledTable.getButton( coupleNr ).IsCoupled == OLEDButton.COUPLE_RIGHT ) 
                            bCoupled = true;
                    }
                }
                else // VERTICAL
                {
                    // Vertical: this button leads the pair when it is COUPLE_RIGHT or
                    // COUPLE_BELOW. Otherwise it is coupled when the partner is COUPLE_BELOW, or
                    // when the partner is COUPLE_RIGHT and this button is COUPLE_SLAVE; && binds
                    // tighter than || in that condition.
                    if ( oledTable.getButton( mInputNr ).IsCoupled == OLEDButton.COUPLE_RIGHT 
                        || oledTable.getButton( mInputNr ).IsCoupled == OLEDButton.COUPLE_BELOW ) // a button is coupled extended
                        bCoupled = true;
                    else if ( oledTable.getButton( coupleNr ).IsCoupled == OLEDButton.COUPLE_BELOW
                        || oledTable.getButton( coupleNr ).IsCoupled == OLEDButton.COUPLE_RIGHT && oledTable.getButton( mInputNr ).IsCoupled == OLEDButton.COUPLE_SLAVE ) // b button is coupled extended
                        bCoupled = true;
                }

                if ( !bCoupled )
                {
                    // Either button already being coupled in some other way means the pair cannot
                    // be reused.
                    if ( ((AURUS_OLED_Interface) InputInterface).mOledTable.getButton( mInputNr ).IsCoupled != OLEDButton.COUPLE_NONE  // deze knop is te hergebruiken
                        || ((AURUS_OLED_Interface) InputInterface).mOledTable.getButton( coupleNr ).IsCoupled != OLEDButton.COUPLE_NONE ) noConflict = false; // conflict niet te hergebruiken
                }

                if ( !bCoupled & noConflict )
                {
                    bool bCanCouple = ButtonCanCouple();
                    if ( InputInterface.Orientation == 1 )
                    inputDescription.chbCoupleHorizontal.Enabled = bCanCouple;
                    else
                        inputDescription.chbCoupleVertical.Enabled = bCanCouple;
                } // deze knop kan gekoppeld worden
                else if ( bCoupled ) // reeds gekoppeld
                {
                    // An existing pair whose function no longer allows coupling is undone at once.
                    if ( !ButtonCanCouple() ) // functie kan niet gekoppeld worden
                    {
                        RemoveOLEDCoupling( coupleNr );
                        return;
                    }

                    // The partner is compared on the short-press set, or on the long-press set
                    // when the short function is 0. When the short set is used, both long sets are
                    // kept so they can be synced below.
                    TTFncSet tempFs = dualFncSelectorButton.ShortTTFncSet;
                    TTFncSet tempFs2 = InputInterface.GetFncSet( coupleNr, true );
                    //Checkt of deze gekoppelde knop dezelfde on en off functie heeft, zoniet dan ontkoppelen.
                    TTFncSet fsLong = null;
                    TTFncSet fs2Long = null;
                    if ( tempFs.mFnc == 0)
                    {
                        tempFs = dualFncSelectorButton.LongTTFncSet;
                        tempFs2 = InputInterface.GetFncSet(coupleNr, false);
                    }
                    else
                    {
                        fsLong = dualFncSelectorButton.LongTTFncSet;
                        fs2Long = InputInterface.GetFncSet(coupleNr, false);
                    }

                    // A different function on the partner undoes the coupling.
                    if (tempFs.mFnc != tempFs2.mFnc)
                        RemoveOLEDCoupling( coupleNr );
                    // For the two coupled temperature and override functions the first three data
                    // entries go to the partner. For other functions except LCDBACKLIGHT, a
                    // differing load or centrale is copied. The long set is copied as well when
                    // its address equals the short set's.
                    if (tempFs.mFnc == (int)Functions.TEMPCTRLCOUPLED ||
                        tempFs.mFnc == (int)Functions.OVERRIDESYSTEMCOUPLED)
                    {
                        tempFs2.Data[0] = tempFs.Data[0];
                        tempFs2.Data[1] = tempFs.Data[1];
                        tempFs2.Data[2] = tempFs.Data[2];
                    }
                    else if ( tempFs.mFnc != (int)Functions.LCDBACKLIGHT 
                        && ( tempFs.Load != tempFs2.Load || tempFs.Centrale != tempFs2.Centrale ) )
                    {
                        tempFs2.Centrale = tempFs.Centrale; // add context to hvac actions -> centrale equals context
                        tempFs2.Load = tempFs.Load; // hvac action on load
                        if ( fsLong != null &&  fsLong.GetTTAdres().Equals( tempFs.GetTTAdres() ) )
                        {
                            fs2Long.mFnc = fsLong.mFnc;
                            fs2Long.Load = fsLong.Load;
                            fs2Long.Centrale = fsLong.Centrale;
                        }
                    }
                }
            }
        }

        //Deze functie verwijderd de coupled functie die gelinkt is aan het knopnummer couplenr
        private void RemoveOLEDCoupling(int coupleNr)
        {
            // Clears both function sets of the partner, then resets its coupling, image, arrow and
            // text. The current button's coupling and arrow are reset too. Buttons are found on
            // the selected tab page by number modulo 8, so coupleNr 11 is button 3 of that page.
            InputInterface.SetFncSet(coupleNr, true, new TTFncSet(), WorkspaceContext.Current.DoipTableManager.DoipTable);
            InputInterface.SetFncSet(coupleNr, false, new TTFncSet(), WorkspaceContext.Current.DoipTableManager.DoipTable);
            OLEDButton b = ((AURUS_OLED_Interface)InputInterface).mOledTable.mPages[tbcAurusOLED.SelectedIndex].mButtons[coupleNr % 8];
            b.IsCoupled = OLEDButton.COUPLE_NONE;
            b.mImageName = null;
            b.ArrowName = null;
            if (b.mText != null) b.mText.Clear();

            OLEDButton currentButton = ((AURUS_OLED_Interface)InputInterface).mOledTable.mPages[tbcAurusOLED.SelectedIndex].mButtons[mInputNr % 8];
            currentButton.IsCoupled = OLEDButton.COUPLE_NONE;
            currentButton.ArrowName = null;

            // Unticking raises the checkbox's CheckedChanged handler attached in Initialize, if
            // the box was ticked.
            if (InputInterface.Orientation == 1) inputDescription.chbCoupleHorizontal.Checked = false;
            else
                inputDescription.chbCoupleVertical.Checked = false;
        }

        //Deze functie retourneert het knopnummer van de gekoppelde knop
        private int getOledCoupleNr()
        {
            // Horizontal: even inputs pair with the next one and odd with the previous, so 4 gives
            // 5 and 5 gives 4. Vertical: a COUPLE_RIGHT button pairs with the next one. A slave
            // searches its page for the button whose coupled button it is. Any other button uses
            // rows of four, so 9 gives 13 and 14 gives 10.
            int coupleNr = 0;

            if (InputInterface.Orientation == 1)
            {
                if (mInputNr%2 == 0)
                {
                    coupleNr = mInputNr + 1;
                }
                else
                {
                    coupleNr = mInputNr - 1;
                }
            }

            else // VERTICAL
            {
                if (((AURUS_OLED_Interface) InputInterface).mOledTable.getButton(mInputNr).IsCoupled == OLEDButton.COUPLE_RIGHT)
                {
                    coupleNr = mInputNr + 1;
                }
                else if (((AURUS_OLED_Interface)InputInterface).mOledTable.getButton(mInputNr).IsCoupled == OLEDButton.COUPLE_SLAVE)
                {
                    // This is the current button's own object; the loop looks for the page
                    // position i whose coupled button is that object.
                    OLEDButton otherButton = ((AURUS_OLED_Interface)InputInterface).mOledTable.mPages[tbcAurusOLED.SelectedIndex].mButtons[mInputNr % 8];
                    for (int i = 0; i < 8; i++)
                    {
                        if (((AURUS_OLED_Interface)InputInterface).mOledTable.getCoupledButton(tbcAurusOLED.SelectedIndex, i) == otherButton)
                        {
                            // A leader with COUPLE_BELOW spans two rows, so the partner is four
                            // back; otherwise it is the button just before. If no leader is found,
                            // 0 is returned.
                            if ( ((AURUS_OLED_Interface)InputInterface).mOledTable.mPages[tbcAurusOLED.SelectedIndex].mButtons[i].IsCoupled == OLEDButton.COUPLE_BELOW) // Coupled buttons with a height of 2 panels
                                coupleNr = mInputNr - 4;
                            else
                                coupleNr = mInputNr - 1;
                            break;
                        }
                    }
                }
                else
                {
                    if (mInputNr % 8 < 4)
                    {
                        coupleNr = mInputNr + 4;
                    }
                    else
                    {
                        coupleNr = mInputNr - 4;
                    }
                }
            }
            return coupleNr;
        }

        //Checkt of deze knop kan gekoppeld worden obv een van zijn functies
        private bool ButtonCanCouple()
        {
            // The short-press set is checked first, and the long-press one only when the short one
            // is NO or has load -1. When the device behind the chosen set's address is missing,
            // the result is false; otherwise that device decides for the set's action.
            bool bCanCouple = false;
            TTFncSet tempFs = InputInterface.GetFncSet(mInputNr, true);
            TTFncSet tempFs2 = InputInterface.GetFncSet(mInputNr, false);
            if (tempFs.mFnc != (int)Functions.NO && tempFs.Load != -1)
            {
                TTDevice d = WorkspaceContext.Current.DoipTableManager.DoipTable.GetDevice( tempFs.GetTTAdres() );
                if ( d == null ) return false;
                bCanCouple = d.CanUseCoupledOledButtons( (Actions)tempFs.Act, true );
            }
            else if (tempFs2.mFnc != (int)Functions.NO && tempFs2.Load != -1)
            {
                TTDevice d = WorkspaceContext.Current.DoipTableManager.DoipTable.GetDevice(tempFs2.GetTTAdres());
                if ( d == null ) return false;
                bCanCouple = d.CanUseCoupledOledButtons((Actions)tempFs2.Act, true);
            }
            return bCanCouple;
        }

        //Geeft enkel de functieset terug die de gelinkte knop (tft) nodig zou hebben
        private TTFncSet GetCoupledLCDFncSet(TTFncSet fs)
        {
            // Builds a new set from six fields, so the set passed in is not changed. Any function
            // other than LCD comes back with the same values.
            TTFncSet tempFs = new TTFncSet(fs.mFnc, fs.Load, fs.Centrale, fs.Act, fs.Lvl, fs.mOpt);
            //Als het geen ohmglas110 betreft dan retourneert hij de fnc set die intern in gegeven was
            if ( fs.mFnc != (int)Functions.LCD ) return tempFs;
            // Loads are swapped in fixed pairs that map both ways, so 12 becomes 13 and 13 becomes
            // 12, and 52 becomes 30 and 30 becomes 52; any load not listed keeps its value.
            switch (fs.Load)
            {
                case 88:
                    tempFs.Load = 89;
                    break;
                case 89:
                    tempFs.Load = 88;
                    break;
                case 13:
                    tempFs.Load = 12;
                    break;
                case 12:
                    tempFs.Load = 13;
                    break;
                case 33:
                    tempFs.Load = 32;
                    break;
                case 32:
                    tempFs.Load = 33;
                    break;
                case 17:
                    tempFs.Load = 16;
                    break;
                case 16:
                    tempFs.Load = 17;
                    break;
                case 52:
                    tempFs.Load = 30;
                    break;
                case 30:
                    tempFs.Load = 52;
                    break;
                case 55:
                    tempFs.Load = 31;
                    break;
                case 31:
                    tempFs.Load = 55;
                    break;
                case 50:
                    tempFs.Load = 64;
                    break;
                case 64:
                    tempFs.Load = 50;
                    break;
                case 22:
                    tempFs.Load = 21;
                    break;
                case 21:
                    tempFs.Load = 22;
                    break;
                case 54:
                    tempFs.Load = 53;
                    break;
                case 53:
                    tempFs.Load = 54;
                    break;
            }
            return tempFs;
        }

        private void tbcAurusOLED_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Selection changes during a tab drag are ignored.
            if (tbcAurusOLED.mDragging) return;
            Button btn = null;
            // Each of the four tabs owns eight switch buttons at 8 * tab to 8 * tab + 7; tab 2
            // owns 16 to 23. Only the selected tab's buttons stay visible, and its first one is
            // clicked unless the form is still initializing.
            for (int tab = 0; tab < 4; tab++)
            {
                bool activeTab = false;
                if (tab == tbcAurusOLED.SelectedIndex) activeTab = true;
                for (int btnNr = 0; btnNr < 8; btnNr++)
                {
                    if (activeTab && btnNr == 0) btn = mSwitchButtons[8 * tab + btnNr];
                    mSwitchButtons[8 * tab + btnNr].Visible = activeTab;
                }
            }
            if (btn != null && !InitForm) BtnSwitch_Click(btn, null);
        }

        private void tbcAurusOLED_SizeChanged(object sender, EventArgs e)
        {
            // The busy flag stops re-entry, since setting ItemSize and Size can raise SizeChanged
            // again.
            if (mDraggabaleControlBusy) return;
            mDraggabaleControlBusy = true;
            int tabCount = 1;
            if (tbcAurusOLED.TabCount > 0) tabCount = tbcAurusOLED.TabCount;
            Size s = new Size(tbcAurusOLED.Width, tbcAurusOLED.Height);
            // Splits the width over the tabs, less one pixel each: a width of 400 with four tabs
            // gives headers 99 wide.
            tbcAurusOLED.ItemSize = new Size(tbcAurusOLED.Width / tabCount - 1, tbcAurusOLED.ItemSize.Height);
            tbcAurusOLED.Size = s;
            mDraggabaleControlBusy = false;
        }

        void tbcAurusOLED_tabPageDragged(int oldIndex, int newIndex)
        {
           // MovePage returns, for each old switch button index, its new index. Each button stores
           // that new number in Tag and is added at that position, or at the end when the position
           // is past the list's current length.
           SortedList<int, int> movedTabs = ((AURUS_OLED_Interface)InputInterface).MovePage(oldIndex, newIndex);
           List<Button> newSwitchButtons = new List<Button>();
           for (int i = 0; i < mSwitchButtons.Count; i++)
           {
               int btnNr = movedTabs[i];
               Button btn = mSwitchButtons[i];
               btn.Tag = btnNr;
               if (btnNr >= newSwitchButtons.Count)
                   newSwitchButtons.Add(btn);
               else
                   newSwitchButtons.Insert(btnNr, btn);
           }
            mSwitchButtons = newSwitchButtons;

            // A selected button keeps its place within the page but is moved to the target page:
            // input 10 (page 1, place 2) dropped on page 3 becomes 26.
            if (mInputType == DefForm.BUTTON)
                mInputNr = (mInputNr % 8) + (newIndex * 8);
        }

        private void fillShowCameraForDoorBell()
        {
            cmbBellPushButton.Items.Clear();
            // Entry 0 stands for no camera; the video door phones that have a camera, a function
            // or a DTMF door string follow, keyed by their table key.
            cmbBellPushButton.Items.Add(new CmbObject(0, "None"));

            cmbBellPushButton.Items.AddRange(WorkspaceContext.Current.DoipTableManager.DoipTable.videoDoorPhones
                .Where(x => x.Value.HasCamera || x.Value.mFncSet.mFnc != (int)Functions.NO || !string.IsNullOrEmpty(x.Value.DTMFDoor))
                .Select(x => new CmbObject(x.Key, x.Value.Name)).ToArray());

            // Selects the entry whose Index equals the table's DoorBellCamera; with no match
            // FirstOrDefault gives null and nothing is selected.
            cmbBellPushButton.SelectedItem = cmbBellPushButton.Items.OfType<CmbObject>()
                .Where(x => x.Index == _opusTable.DoorBellCamera)
                .FirstOrDefault();
        }
    }
}
