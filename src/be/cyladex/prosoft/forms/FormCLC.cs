/*
 * Edits one TTCLCFunction model through the dialog's controls. The constructor fills the combo
 * boxes that do not depend on the model. Assigning TTCLCFunction then runs AfterCLCModelChanged,
 * which fills the light sensors, copies every model value into the controls and sets which options
 * are enabled, with _initializing raised so some handlers skip their side effects. After that,
 * each control handler writes its change straight back into the model and keeps the checkbox rules
 * in step: always-on versus off-after-delay, and safety mode versus safety-off. OK writes the area
 * selectors into the model, adds it to the project and refreshes the parent list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.doip;
using be.cyladex.prosoft.Classes;
using be.cyladex.prosoft.Extensions;
using be.cyladex.prosoft.forms.gui;
using be.cyladex.prosoft.usercontrols;

namespace be.cyladex.prosoft.forms
{
    public partial class FormCLC : Form
    {
        /// <summary>
        /// Backing field for the edited model. Most handlers read it without a null check, so it
        /// has to be assigned before the user interacts with the form.
        /// </summary>
        private TTCLCFunction _ttCLCFunction;
        public TTCLCFunction TTCLCFunction
        {
            get { return _ttCLCFunction; }
            // The reference check skips the reload when the same instance is assigned again.
            // Assigning null stores null, and AfterCLCModelChanged then returns at once, leaving
            // the controls as they were.
            set
            {
                if (_ttCLCFunction == value) return;
                _ttCLCFunction = value;
                AfterCLCModelChanged();
            }
        }

        /// <summary>
        /// Optional owner list. It is only used in btnOk_Click to refresh its grid and to mark the
        /// main form unsaved.
        /// </summary>
        private FormList _parent;
        /// <summary>
        /// Sensor to preselect, applied at the end of AfterCLCModelChanged, so it overrides the
        /// sensor stored in the model. It is matched by Centrale, mFnc and mNr against the sensor's
        /// Centrale, Fnc and Load.
        /// </summary>
        private TTAdres _lightSensorToSelect;
        /// <summary>
        /// True only while AfterCLCModelChanged copies the model into the controls. The safety-mode
        /// and sensor-location handlers check it so that loading does not overwrite values just
        /// taken from the model.
        /// </summary>
        private bool _initializing;

        public FormCLC()
        {
            // Designer wiring comes first, because the fill methods below add items to controls it
            // creates.
            InitializeComponent();

            // DomainUpDown lets the user type free text, so these LostFocus handlers snap typed
            // values onto an existing item.
            upDefaultTarget.LostFocus += upDefaultTarget_LostFocus;
            upSafetyStandbyTarget.LostFocus += upSafetyStandbyTarget_LostFocus;

            // FillApplicationMode and FillSensorLocation add nothing when WorkspaceContext.Current
            // is null; FillPIDMode has no such check.
            FillApplicationMode();
            FillSensorLocation();
            FillLuxTarget();
            FillPIDMode();
        }
        public FormCLC(TTAdres lightSensorToSelect) : this()
        {
            // The chained this() call has already built and filled the controls. The sensor is
            // only used once a model is assigned.
            _lightSensorToSelect = lightSensorToSelect;
        }
        public FormCLC(FormList parent) : this()
        {
            _parent = parent;
        }
        public FormCLC(FormList parent, TTAdres lightSensorToSelect) : this()
        {
            _parent = parent;
            _lightSensorToSelect = lightSensorToSelect;
        }

        private TimeSpan CohurseWalkThroughDelayTime(TimeSpan newWalkthroughDelayTime)
        {
            // Raises any span under 20 seconds to exactly 20 seconds: 00:00:05 becomes 00:00:20,
            // while 00:01:00 passes through unchanged.
            if (newWalkthroughDelayTime.TotalSeconds < 20) return new TimeSpan(0, 0, 20);
            return newWalkthroughDelayTime;
        }
        private TimeSpan CohurseWalkthroughDetectionTime(TimeSpan newWalkthroughDetectionTime)
        {
            // Same 20-second minimum, applied to the walkthrough detection time.
            if (newWalkthroughDetectionTime.TotalSeconds < 20) return new TimeSpan(0, 0, 20);
            return newWalkthroughDetectionTime;
        }
        private TimeSpan CohurseSafetyOffTime(TimeSpan newSafetyOffTime)
        {
            // Same 20-second minimum, applied to the safety-off delay.
            if (newSafetyOffTime.TotalSeconds < 20) return new TimeSpan(0, 0, 20);
            return newSafetyOffTime;
        }
        private void FillPIDMode()
        {
            // Each item's Index is the PIDMode value. cmbPidControl_SelectedValueChanged maps the
            // literal indices 0, 1 and 2 back to Normal, Slow and Fast, and throws for any other
            // index.
            cmbPidControl.Items.Add(new ResourceCmbObjectT<ResourceKeyWrapper>((int) PIDMode.Normal, "Normal", new ResourceKeyWrapper("be.cyladex.resources.NBTRes.ProSoftRes", "CLC_PIDMODE_1"), WorkspaceContext.Current.TranslationResourceService));
            cmbPidControl.Items.Add(new ResourceCmbObjectT<ResourceKeyWrapper>((int) PIDMode.Slow, "Slow", new ResourceKeyWrapper("be.cyladex.resources.NBTRes.ProSoftRes", "CLC_PIDMODE_2"), WorkspaceContext.Current.TranslationResourceService));
            cmbPidControl.Items.Add(new ResourceCmbObjectT<ResourceKeyWrapper>((int) PIDMode.Fast, "Fast", new ResourceKeyWrapper("be.cyladex.resources.NBTRes.ProSoftRes", "CLC_PIDMODE_3"), WorkspaceContext.Current.TranslationResourceService));
        }
        private void FillLuxTarget()
        {
            // Adds 201 items to each up-down, counting down from 200 to 0, so the first item is
            // the one built with 200. Both controls get the same sequence, and later code finds
            // items by comparing GetIndex() with the model's stored values.
            for (var i = 200; i >= 0; i--)
            {
                upDefaultTarget.Items.Add(new DudObject(i, 3));
                upSafetyStandbyTarget.Items.Add(new DudObject(i, 3));
            }
        }
        private void FillApplicationMode()
        {
            if (WorkspaceContext.Current == null) return;

            // The Index of each item is the CLCApplicationMode value;
            // cmbApplication_SelectedValueChanged and AfterCLCModelChanged compare against it.
            cmbApplication.Items.Add(new ResourceCmbObjectT<ResourceKeyWrapper>((int) CLCApplicationMode.SingleArea, "Single area", new ResourceKeyWrapper("be.cyladex.resources.NBTRes.ProSoftRes", "CLC_APPMODE_1"), WorkspaceContext.Current.TranslationResourceService));
            cmbApplication.Items.Add(new ResourceCmbObjectT<ResourceKeyWrapper>((int) CLCApplicationMode.MultiArea, "Multi area", new ResourceKeyWrapper("be.cyladex.resources.NBTRes.ProSoftRes", "CLC_APPMODE_2"), WorkspaceContext.Current.TranslationResourceService));
        }
        private void FillLightSensors()
        {
            // Runs on every model assignment rather than in the constructor, because the list
            // depends on the model's Centrale.
            IList<TTSensor> lightSensors = WorkspaceContext.Current.DoipTableManager.GetLightSensors();

            // Filter out sensors of other centrals
            if (TTCLCFunction.Centrale != 0)
                lightSensors = lightSensors.Where(x => x.Centrale == TTCLCFunction.Centrale).ToList();

            // A Centrale of 0 keeps every light sensor. Each TTSensor is stored as the item's
            // DataObject, which the selection handler and the preselection code read back.
            foreach (var lightSensor in lightSensors)
            {
                cmbLightSensor.Items.Add(new CmbObjectT<TTSensor>(lightSensor.GetHashCode(), WorkspaceContext.Current.DoipTableManager.DoipTable.GetDisplayString(lightSensor), false, lightSensor));
            }
        }
        private void FillSensorLocation()
        {
            if (WorkspaceContext.Current == null) return;

            // Indices are CLCSensorLocation values. cmbSensorLocation_SelectedValueChanged turns
            // each one into a preset of correction modes and levels for the three areas.
            cmbSensorLocation.Items.Add(new ResourceCmbObjectT<ResourceKeyWrapper>((int) CLCSensorLocation.BrightestArea, "brightest area", new ResourceKeyWrapper("be.cyladex.resources.NBTRes.ProSoftRes", "CLC_SENSORLOC_1"), WorkspaceContext.Current.TranslationResourceService));
            cmbSensorLocation.Items.Add(new ResourceCmbObjectT<ResourceKeyWrapper>((int) CLCSensorLocation.CentralArea, "central area", new ResourceKeyWrapper("be.cyladex.resources.NBTRes.ProSoftRes", "CLC_SENSORLOC_2"), WorkspaceContext.Current.TranslationResourceService));
            cmbSensorLocation.Items.Add(new ResourceCmbObjectT<ResourceKeyWrapper>((int) CLCSensorLocation.DarkestArea, "darkest area", new ResourceKeyWrapper("be.cyladex.resources.NBTRes.ProSoftRes", "CLC_SENSORLOC_3"), WorkspaceContext.Current.TranslationResourceService));
        }

        private void SetMotionTriggerEnabled(bool motionTriggerEnabled)
        {
            // Enabling never re-checks anything. chkCLCOff is re-enabled only while always-on is
            // unchecked, which keeps the two options from both being available.
            if (motionTriggerEnabled)
            {
                chkActivateWalkTrough.Enabled = true;
                chkActiveSafetyMode.Enabled = true;
                chkCLCAlwaysOn.Enabled = true;
                if (!chkCLCAlwaysOn.Checked) chkCLCOff.Enabled = true;
            }
            else
            {
                // Each uncheck that changes a box fires its CheckedChanged handler, and that
                // handler writes false into the matching model flag.
                chkActivateWalkTrough.Checked = false;
                chkActivateWalkTrough.Enabled = false;
                chkActiveSafetyMode.Checked = false;
                chkActiveSafetyMode.Enabled = false;
                chkSwitchSafetyOff.Checked = false;
                chkSwitchSafetyOff.Enabled = false;
                chkCLCOff.Checked = false;
                chkCLCOff.Enabled = false;

                // Always-on is disabled after chkCLCOff is cleared, because clearing chkCLCOff
                // runs its handler, which re-enables always-on.
                chkCLCAlwaysOn.Enabled = false;
                chkCLCAlwaysOn.Checked = false;
            }
        }
        private void SetChkOffEnabled(bool chkOffEnabled)
        {
            // Enabling leaves the check state alone. Disabling first clears the box, which runs
            // chkCLCOff_CheckedChanged, so the model flag is set false and always-on is
            // re-enabled.
            if (chkOffEnabled) chkCLCOff.Enabled = true;
            else
            {
                chkCLCOff.Checked = false;
                chkCLCOff.Enabled = false;
            }

        }

        private void AfterCLCModelChanged()
        {
            // A null model leaves the controls untouched.
            if (TTCLCFunction == null) return;

            _initializing = true;

            // The finally block lowers _initializing even if a step throws. Otherwise the flag
            // would stay raised and the guarded handlers would keep skipping their work.
            try
            {
                FillLightSensors();

                // The steps below set SelectedItem, Value or Checked, which fire the
                // designer-wired handlers. Those handlers write back into the model, so the order
                // of these steps matters.
                displayHeader.ScreenDevice = TTCLCFunction;

                // Lightsensor selection 
                if (TTCLCFunction.LightSensor != null && TTCLCFunction.LightSensor.Load != -1 && TTCLCFunction.LightSensor.mFnc == 20)
                    cmbLightSensor.SelectedItem = cmbLightSensor.Items.OfType<CmbObjectT<TTSensor>>().FirstOrDefault(x => x.DataObject.Load == TTCLCFunction.LightSensor.Load && x.DataObject.Centrale == TTCLCFunction.LightSensor.Centrale && x.DataObject.Fnc == TTCLCFunction.LightSensor.mFnc);

                // ApplicationMode
                cmbApplication.SelectedItem = cmbApplication.Items.OfType<ResourceCmbObjectT<ResourceKeyWrapper>>().FirstOrDefault(x => x.Index == (int)TTCLCFunction.ApplicationMode);

                // SensorLocation
                cmbSensorLocation.SelectedItem = cmbSensorLocation.Items.OfType<ResourceCmbObjectT<ResourceKeyWrapper>>().FirstOrDefault(x => x.Index == (int)TTCLCFunction.SensorLocation);

                // DefualtTarget 
                if (TTCLCFunction.LightSensor != null && TTCLCFunction.LightSensor.Lvl != 255)
                    upDefaultTarget.SelectedItem = upDefaultTarget.Items.OfType<DudObject>().FirstOrDefault(x => x.GetIndex() == TTCLCFunction.LightSensor.Lvl);

                // SafetyStandbyTarget
                if (TTCLCFunction.SafetyTargetInLux != -1)
                    upSafetyStandbyTarget.SelectedItem = upSafetyStandbyTarget.Items.OfType<DudObject>().FirstOrDefault(x => x.GetIndex() == TTCLCFunction.SafetyTargetInLux);
                else
                    upSafetyStandbyTarget.SelectedItem = upSafetyStandbyTarget.Items.OfType<DudObject>().FirstOrDefault(x => x.GetIndex() == 108);
            
                // SafetyStandbyDelayTime
                dtSafetyStandbyDelayTime.Value = dtSafetyStandbyDelayTime.MinDate + TTCLCFunction.SafetyOffDelayTime;

                // CLCWalkThroughDelayTime
                dtWalkthroughDelayTime.Value = dtWalkthroughDelayTime.MinDate + TTCLCFunction.WalkTroughDelayTime;

                // CLCWalkThroughDetectionTime
                dtWalkthroughDetectionTime.Value = dtWalkthroughDetectionTime.MinDate + TTCLCFunction.WalkThroughDetectionTime;

                // GeneralDelayTime
                dtGeneralDelayTime.Value = dtGeneralDelayTime.MinDate + TTCLCFunction.GeneralDelayTime;

                // IsWalkThroughEnabled
                chkActivateWalkTrough.Checked = TTCLCFunction.IsWalkThroughEnabled;

                // IsSafetyModeEnabled
                chkActiveSafetyMode.Checked = TTCLCFunction.IsSafetyModeEnabled;

                // IsSafatyOffModeEnabled
                chkSwitchSafetyOff.Checked = TTCLCFunction.IsSafetyOffModeEnabled;

                // IsCLCAlswaysOnEnabled
                chkCLCAlwaysOn.Checked = TTCLCFunction.IsCLCAlwaysOnEnabled;

                // IsCLCOffAfterDelayEnabled
                chkCLCOff.Checked = TTCLCFunction.IsCLCOffAfterDelayEnabled;

                // If SafetyMode is active, then we can switch of
                chkSwitchSafetyOff.Enabled = chkActiveSafetyMode.Checked;

                // If we Switch off enabled the time feald to set if true otherwise not enabled
                dtSafetyStandbyDelayTime.Enabled = chkSwitchSafetyOff.Checked;

                // The standby target can only be set when switching off is possible
                upSafetyStandbyTarget.Enabled = chkSwitchSafetyOff.Enabled;

                // PIDmode
                cmbPidControl.SelectedItem = cmbPidControl.Items.OfType<ResourceCmbObjectT<ResourceKeyWrapper>>().FirstOrDefault(x => x.Index == (int) TTCLCFunction.PidMode);
                
                // Fills the area with data
                if (TTCLCFunction.LightSourceArea1 != null)
                {
                    // Area values are copied after the application mode is selected. The
                    // single-area branch of that handler resets all three selectors, and these
                    // lines then restore the stored modes and levels.
                    fncArea1.ClcCorrectionMode = (CLCCorrectionMode) TTCLCFunction.LightSourceArea1.Act;
                    fncArea1.CorrectionLevel = TTCLCFunction.LightSourceArea1.Lvl;
                }

                fncArea1.SetAdress(TTCLCFunction.LightSourceArea1.mFnc, TTCLCFunction.LightSourceArea1.Centrale, TTCLCFunction.LightSourceArea1.Load);



                // Area 2 is loaded the same way as area 1.
                if (TTCLCFunction.LightSourceArea2 != null)
                {
                    fncArea2.ClcCorrectionMode = (CLCCorrectionMode)TTCLCFunction.LightSourceArea2.Act;
                    fncArea2.CorrectionLevel = TTCLCFunction.LightSourceArea2.Lvl;
                }

                fncArea2.SetAdress(TTCLCFunction.LightSourceArea2.mFnc, TTCLCFunction.LightSourceArea2.Centrale, TTCLCFunction.LightSourceArea2.Load);



                // Area 3 is loaded the same way; its group is hidden in single-area mode but still
                // filled.
                if (TTCLCFunction.LightSourceArea3 != null)
                {
                    fncArea3.ClcCorrectionMode = (CLCCorrectionMode) TTCLCFunction.LightSourceArea3.Act;
                    fncArea3.CorrectionLevel = TTCLCFunction.LightSourceArea3.Lvl;
                }

                // Preselection runs after the model's own sensor was selected, so it wins. Its
                // selection handler stores a new TTFncSet for the sensor, with Lvl taken from the
                // current default-target item.
                fncArea3.SetAdress(TTCLCFunction.LightSourceArea3.mFnc, TTCLCFunction.LightSourceArea3.Centrale, TTCLCFunction.LightSourceArea3.Load);
                // If the CLC was created from the context menu of a lightsensor, these are passed on to the form
                // and this code selects the proper lightsensor
                if (_lightSensorToSelect != null)
                    cmbLightSensor.SelectedItem = cmbLightSensor.Items.OfType<CmbObjectT<TTSensor>>().FirstOrDefault(x => x.DataObject.Centrale == _lightSensorToSelect.Centrale && x.DataObject.Fnc == _lightSensorToSelect.mFnc && x.DataObject.Load == _lightSensorToSelect.mNr);

                // IsTriggerModeAvailable
                SetMotionTriggerEnabled(TTCLCFunction.GetClcType() == "A");

                // Check if the SafetyOffmode is enabled and chkCLCAlaysOn is turned off
                SetChkOffEnabled(
                    ((chkActiveSafetyMode.Checked && chkSwitchSafetyOff.Checked) || !chkActiveSafetyMode.Checked) && !chkCLCAlwaysOn.Checked 
                    && TTCLCFunction.GetClcType() == "A");
            }
            finally
            {
                // From here on, the guarded handlers apply their side effects again.
                _initializing = false; 
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Edits already written into TTCLCFunction by the handlers are not undone here; the
            // dialog only closes.
            Close();
        }
        private void btnOk_Click(object sender, EventArgs e)
        {
            // Single area keeps only area 1's address, with Act and Lvl forced to 0, and replaces
            // areas 2 and 3 with default TTFncSet instances. Multi area copies all three
            // selectors, casting correction mode and level to byte. Any other mode leaves the
            // areas as they were.
            if (TTCLCFunction.ApplicationMode == CLCApplicationMode.SingleArea)
            {
                TTCLCFunction.LightSourceArea1 = new TTFncSet((byte) fncArea1.FunctionType, fncArea1.FunctionLoad, fncArea1.FunctionCentral);
                TTCLCFunction.LightSourceArea1.Act = 0;
                TTCLCFunction.LightSourceArea1.Lvl = 0;
                TTCLCFunction.LightSourceArea2 = new TTFncSet();
                TTCLCFunction.LightSourceArea3 = new TTFncSet();
            }
            else if (TTCLCFunction.ApplicationMode == CLCApplicationMode.MultiArea)
            {
                TTCLCFunction.LightSourceArea1 = new TTFncSet((byte) fncArea1.FunctionType, fncArea1.FunctionLoad, fncArea1.FunctionCentral);
                TTCLCFunction.LightSourceArea1.Act = (byte) fncArea1.ClcCorrectionMode;
                TTCLCFunction.LightSourceArea1.Lvl = (byte) fncArea1.CorrectionLevel;

                TTCLCFunction.LightSourceArea2 = new TTFncSet((byte) fncArea2.FunctionType, fncArea2.FunctionLoad, fncArea2.FunctionCentral);
                TTCLCFunction.LightSourceArea2.Act = (byte) fncArea2.ClcCorrectionMode;
                TTCLCFunction.LightSourceArea2.Lvl = (byte) fncArea2.CorrectionLevel;

                TTCLCFunction.LightSourceArea3 = new TTFncSet((byte) fncArea3.FunctionType, fncArea3.FunctionLoad, fncArea3.FunctionCentral);
                TTCLCFunction.LightSourceArea3.Act = (byte) fncArea3.ClcCorrectionMode;
                TTCLCFunction.LightSourceArea3.Lvl = (byte) fncArea3.CorrectionLevel;
            }

            // The model is added to the project even when no parent list is set. The parent's grid
            // refresh and unsaved flag only happen when one is.
            WorkspaceContext.Current.DoipTableManager.AddCLCFunctionToProject(TTCLCFunction);
            if (_parent != null) 
            {
                _parent.FillDataGrid(TTCLCFunction.GetHashCode());
                _parent.FrmMain.SetSaved(false);
            }
            Close();
        }

        private void chkCLCAlwaysOn_CheckedChanged(object sender, EventArgs e)
        {
            // Checking always-on clears and disables off-after-delay; clearing that box runs its
            // own handler as well. Unchecking re-evaluates the same condition used in the other
            // handlers, so off-after-delay only becomes available when the safety rules and the
            // "A" type allow it.
            TTCLCFunction.IsCLCAlwaysOnEnabled = chkCLCAlwaysOn.Checked;
            if (TTCLCFunction.IsCLCAlwaysOnEnabled)
            {
                chkCLCOff.Checked = false;
                chkCLCOff.Enabled = false;
            }
            else
            {
                SetChkOffEnabled(((chkActiveSafetyMode.Checked && chkSwitchSafetyOff.Checked) || !chkActiveSafetyMode.Checked) 
                    && !chkCLCAlwaysOn.Checked 
                    && TTCLCFunction.GetClcType() == "A");
            }

        }
        private void chkCLCOff_CheckedChanged(object sender, EventArgs e)
        {
            // Checking off-after-delay unchecks and disables always-on, and that handler writes
            // false into IsCLCAlwaysOnEnabled. Unchecking only re-enables always-on; it does not
            // check it again.
            TTCLCFunction.IsCLCOffAfterDelayEnabled = chkCLCOff.Checked;
            if (TTCLCFunction.IsCLCOffAfterDelayEnabled)
            {
                // disable chkCLCAlwaysOn when delay off is checked
                chkCLCAlwaysOn.Enabled = false;
                chkCLCAlwaysOn.Checked = false;
            }
            else
                chkCLCAlwaysOn.Enabled = true;
        }
        private void chkSwitchSafetyOff_CheckedChanged(object sender, EventArgs e)
        {
            // The delay picker is editable only while switch-off is checked. Example: safety mode
            // on and switch-off off makes the condition false, so off-after-delay is cleared and
            // disabled.
            dtSafetyStandbyDelayTime.Enabled = chkSwitchSafetyOff.Checked;
            TTCLCFunction.IsSafetyOffModeEnabled = chkSwitchSafetyOff.Checked;
            SetChkOffEnabled(((chkActiveSafetyMode.Checked && chkSwitchSafetyOff.Checked) || !chkActiveSafetyMode.Checked) 
                && !chkCLCAlwaysOn.Checked 
                && TTCLCFunction.GetClcType() == "A");


        }
        private void chkActivateWalkTrough_CheckedChanged(object sender, EventArgs e)
        {
            // Both walkthrough pickers follow the checkbox. Their stored times stay in the model
            // while the pickers are disabled.
            TTCLCFunction.IsWalkThroughEnabled = chkActivateWalkTrough.Checked;
            dtWalkthroughDelayTime.Enabled = chkActivateWalkTrough.Checked;
            dtWalkthroughDetectionTime.Enabled = chkActivateWalkTrough.Checked;
        }
        private void chkActiveSafetyMode_CheckedChanged(object sender, EventArgs e)
        {
            // The switch-off box and the standby target are only editable while safety mode is
            // checked.
            chkSwitchSafetyOff.Enabled = chkActiveSafetyMode.Checked;
            upSafetyStandbyTarget.Enabled = chkActiveSafetyMode.Checked;
            // Outside loading, a user toggle of safety mode also checks or clears switch-off.
            // During loading this is skipped, so the switch-off flag read from the model is kept.
            if (!_initializing)
            {
                if (chkActiveSafetyMode.Checked) chkSwitchSafetyOff.Checked = true;
                else chkSwitchSafetyOff.Checked = false;
            }
            // Off-after-delay is allowed when safety mode is off, or on together with switch-off.
            // Always-on must also be unchecked and the type must be "A".
            TTCLCFunction.IsSafetyModeEnabled = chkActiveSafetyMode.Checked;
            SetChkOffEnabled(((chkActiveSafetyMode.Checked && chkSwitchSafetyOff.Checked) || !chkActiveSafetyMode.Checked) 
                && !chkCLCAlwaysOn.Checked 
                && TTCLCFunction.GetClcType() == "A");
        }
        private void cmbApplication_SelectedValueChanged(object sender, EventArgs e)
        {
            // A null selection is ignored, leaving the model's mode unchanged.
            if (cmbApplication.SelectedItem == null) return;

            var obj = (ResourceCmbObjectT<ResourceKeyWrapper>) cmbApplication.SelectedItem;
            if (obj.Index == (int)CLCApplicationMode.SingleArea)
            {
                // Single area hides the location choice and areas 2 and 3. It resets all three
                // selectors to LockOnSafetyOff at level 0 and stores TopLeftCorner as the
                // location. AfterCLCModelChanged restores the loaded area values after this runs.
                lblSensorLocation.Visible = false;
                cmbSensorLocation.Visible = false;
                grbArea1.Visible = true;
                grbArea2.Visible = false;
                grbArea3.Visible = false;

                // Reseting fields to default values (Single Area)
                fncArea1.ClcCorrectionMode = CLCCorrectionMode.LockOnSafetyOff;
                fncArea1.CorrectionLevel = 0;

                fncArea2.ClcCorrectionMode = CLCCorrectionMode.LockOnSafetyOff;
                fncArea2.CorrectionLevel = 0;

                fncArea3.ClcCorrectionMode = CLCCorrectionMode.LockOnSafetyOff;
                fncArea3.CorrectionLevel = 0;

                TTCLCFunction.ApplicationMode = CLCApplicationMode.SingleArea;
                TTCLCFunction.SensorLocation = CLCSensorLocation.TopLeftCorner;
            }
            else if (obj.Index == (int)CLCApplicationMode.MultiArea)
            {
                // Multi area shows everything and selects CentralArea. Outside loading, that
                // selection fires the location handler, which applies the central preset of 30, 80
                // and 70 to the areas.
                lblSensorLocation.Visible = true;
                cmbSensorLocation.Visible = true;
                grbArea1.Visible = true;
                grbArea2.Visible = true;
                grbArea3.Visible = true;
                TTCLCFunction.ApplicationMode = CLCApplicationMode.MultiArea;
                cmbSensorLocation.SelectedItem = cmbSensorLocation.Items.OfType<ResourceCmbObjectT<ResourceKeyWrapper>>().FirstOrDefault(x => x.Index == (int)CLCSensorLocation.CentralArea);
            }
            else throw new NotImplementedException();

        }
        private void cmbLightSensor_SelectedValueChanged(object sender, EventArgs e)
        {
            // A null model is ignored here, as this handler can fire while items are selected
            // during loading.
            if (TTCLCFunction == null) return;

            if (cmbLightSensor.SelectedItem == null) TTCLCFunction.LightSensor = null;
            else
            {
                TTSensor sensor = ((CmbObjectT<TTSensor>) cmbLightSensor.SelectedItem).DataObject;
                // Reselecting the sensor already stored returns early, which keeps its existing
                // Lvl instead of overwriting it.
                if (TTCLCFunction.LightSensor != null && TTCLCFunction.LightSensor.mFnc == sensor.Fnc && TTCLCFunction.LightSensor.Load == sensor.Load && TTCLCFunction.LightSensor.Centrale == sensor.Centrale) return;

                // A new sensor gets a fresh TTFncSet. Its Lvl comes from the default-target
                // up-down when something is selected there; otherwise Lvl keeps the value the new
                // set starts with.
                TTCLCFunction.LightSensor = new TTFncSet(sensor.Fnc, sensor.Load, sensor.Centrale);
                if (upDefaultTarget.SelectedItem != null)
                    TTCLCFunction.LightSensor.Lvl = (byte)((DudObject) upDefaultTarget.SelectedItem).GetIndex();
            }

        }
        private void cmbPidControl_SelectedValueChanged(object sender, EventArgs e)
        {
            if (cmbPidControl.SelectedItem == null) return;

            // Compares with the literal indices rather than the enum, so it relies on Normal, Slow
            // and Fast having the values 0, 1 and 2 used in FillPIDMode.
            int cmbIndex = ((ResourceCmbObjectT<ResourceKeyWrapper>) cmbPidControl.SelectedItem).Index;
            if (cmbIndex == 0) /*normal*/ TTCLCFunction.PidMode = PIDMode.Normal;
            else if (cmbIndex == 1) /*slow*/ TTCLCFunction.PidMode = PIDMode.Slow;
            else if (cmbIndex == 2) /*fast*/ TTCLCFunction.PidMode = PIDMode.Fast;
            else throw new NotImplementedException();
        }
        private void cmbSensorLocation_SelectedValueChanged(object sender, EventArgs e)
        {
            if (cmbSensorLocation.SelectedItem == null) return;
            // Skipped while loading, so the stored area modes and levels are not replaced by a
            // preset.
            if (_initializing) return;

            int cmbIndex = ((ResourceCmbObjectT<ResourceKeyWrapper>) cmbSensorLocation.SelectedItem).Index;
            // Exactly one area regulates the lux level at 80 and the others reduce. Brightest
            // gives area 1 regulate 80, area 2 reduce 70 and area 3 reduce 90. Darkest gives
            // reduce 10, reduce 30 and regulate 80.
            if (cmbIndex == (int) CLCSensorLocation.BrightestArea /*brightest area*/)
            {
                fncArea1.ClcCorrectionMode = CLCCorrectionMode.RegulateLuxLevel;
                fncArea2.ClcCorrectionMode = CLCCorrectionMode.Reduce;
                fncArea3.ClcCorrectionMode = CLCCorrectionMode.Reduce;

                fncArea1.CorrectionLevel = 80;
                fncArea2.CorrectionLevel = 70;
                fncArea3.CorrectionLevel = 90;

                TTCLCFunction.SensorLocation = CLCSensorLocation.BrightestArea;
            }
            else if (cmbIndex == (int) CLCSensorLocation.CentralArea /*central area*/)
            {
                fncArea1.ClcCorrectionMode = CLCCorrectionMode.Reduce;
                fncArea2.ClcCorrectionMode = CLCCorrectionMode.RegulateLuxLevel;
                fncArea3.ClcCorrectionMode = CLCCorrectionMode.Reduce;

                fncArea1.CorrectionLevel = 30;
                fncArea2.CorrectionLevel = 80;
                fncArea3.CorrectionLevel = 70;

                TTCLCFunction.SensorLocation = CLCSensorLocation.CentralArea;
            }
            else if (cmbIndex == (int) CLCSensorLocation.DarkestArea/*darkest area*/)
            {
                fncArea1.ClcCorrectionMode = CLCCorrectionMode.Reduce;
                fncArea2.ClcCorrectionMode = CLCCorrectionMode.Reduce;
                fncArea3.ClcCorrectionMode = CLCCorrectionMode.RegulateLuxLevel;

                fncArea1.CorrectionLevel = 10;
                fncArea2.CorrectionLevel = 30;
                fncArea3.CorrectionLevel = 80;

                TTCLCFunction.SensorLocation = CLCSensorLocation.DarkestArea;
            }
            else throw new NotImplementedException();
        }
        private void dtSafetyStandbyDelayTime_ValueChanged(object sender, EventArgs e)
        {
            // Only the time of day is read, so any day part and milliseconds of the picker value
            // are dropped.
            TimeSpan newSafetyDelayOff = new TimeSpan(dtSafetyStandbyDelayTime.Value.Hour, dtSafetyStandbyDelayTime.Value.Minute, dtSafetyStandbyDelayTime.Value.Second);
            // Example: 00:00:12 stores 20 seconds and moves the picker to MinDate plus 20 seconds.
            // That move fires this handler once more; it then computes 20 seconds, matching the
            // model, and stops.
            TTCLCFunction.SafetyOffDelayTime = CohurseSafetyOffTime(newSafetyDelayOff);
            if (newSafetyDelayOff != TTCLCFunction.SafetyOffDelayTime)
                dtSafetyStandbyDelayTime.Value = dtSafetyStandbyDelayTime.MinDate + TTCLCFunction.SafetyOffDelayTime;
        }
        private void dtWalkthroughDelayTime_ValueChanged(object sender, EventArgs e)
        {
            // Same clamp-and-correct pattern as the safety delay: values under 20 seconds are
            // stored as 20 seconds and pushed back into the picker.
            TimeSpan newWalkthroughDelayTime = new TimeSpan(dtWalkthroughDelayTime.Value.Hour, dtWalkthroughDelayTime.Value.Minute, dtWalkthroughDelayTime.Value.Second);
            TTCLCFunction.WalkTroughDelayTime = CohurseWalkThroughDelayTime(newWalkthroughDelayTime);
            if (newWalkthroughDelayTime != TTCLCFunction.WalkTroughDelayTime)
                dtWalkthroughDelayTime.Value = dtWalkthroughDelayTime.MinDate + TTCLCFunction.WalkTroughDelayTime;
        }
        private void dtWalkthroughDetectionTime_ValueChanged(object sender, EventArgs e)
        {
            // Same pattern for the detection time. The picker is corrected only when the clamp
            // changed the value, which ends the re-entry.
            TimeSpan newWalkthroughDetectionTime = new TimeSpan(dtWalkthroughDetectionTime.Value.Hour, dtWalkthroughDetectionTime.Value.Minute, dtWalkthroughDetectionTime.Value.Second);
            TTCLCFunction.WalkThroughDetectionTime = CohurseWalkthroughDetectionTime(newWalkthroughDetectionTime);
            if (newWalkthroughDetectionTime != TTCLCFunction.WalkThroughDetectionTime)
                dtWalkthroughDetectionTime.Value = dtWalkthroughDetectionTime.MinDate + TTCLCFunction.WalkThroughDetectionTime;
        }
        private void dtGeneralDelayTime_ValueChanged(object sender, EventArgs e)
        {
            // No minimum is applied to the general delay.
            TTCLCFunction.GeneralDelayTime = new TimeSpan(dtGeneralDelayTime.Value.Hour, dtGeneralDelayTime.Value.Minute, dtGeneralDelayTime.Value.Second);

            // The motion-trigger options are re-evaluated after each change, so a type other than
            // "A" clears and disables them, writing false into their model flags.
            SetMotionTriggerEnabled(TTCLCFunction.GetClcType() == "A");
        }

        private void upDefaultTarget_SelectedItemChanged(object sender, EventArgs e)
        {
            // Without a selected light sensor there is nowhere to store the target, and the
            // selection is ignored.
            if (TTCLCFunction.LightSensor == null) return;

            // A cleared selection stores 0. Otherwise the item's GetIndex() is stored, cast to
            // byte.
            if (upDefaultTarget.SelectedItem == null) TTCLCFunction.LightSensor.Lvl = 0;
            else TTCLCFunction.LightSensor.Lvl = (byte) ((DudObject) upDefaultTarget.SelectedItem).GetIndex();
        }
        private void upDefaultTarget_LostFocus(object sender, EventArgs e)
        {
            float i = 0.0f;
            // A "Lx" suffix is stripped before parsing. Text that still does not parse leaves the
            // selection as it is.
            if (!float.TryParse(upDefaultTarget.Text.Replace("Lx", ""), out i)) return;

            if (upDefaultTarget.Text == null) return;
            // Text that equals the selected item's ToString() needs no snapping.
            if (upDefaultTarget.SelectedItem != null && upDefaultTarget.SelectedItem.ToString() == upDefaultTarget.Text) return;

            // Each item's index goes through GetFloatValue and RoundLuxFloat, and Closest picks an
            // item by comparing those values with the typed number. The new selection then fires
            // upDefaultTarget_SelectedItemChanged.
            upDefaultTarget.SelectedItem = upDefaultTarget.Items.OfType<DudObject>()
                .Closest(x => ProsoftClass.RoundLuxFloat(
                    ProsoftClass.GetFloatValue((int) x.GetFloatIndex(), false, 3)), i);
        }
        private void upSafetyStandbyTarget_LostFocus(object sender, EventArgs e)
        {
            float i = 0.0f;
            // Same snapping as for the default target, applied to the safety standby target.
            if (!float.TryParse(upSafetyStandbyTarget.Text.Replace("Lx", ""), out i)) return;

            if (upSafetyStandbyTarget.Text == null) return;
            if (upSafetyStandbyTarget.SelectedItem != null && upSafetyStandbyTarget.SelectedItem.ToString() == upSafetyStandbyTarget.Text) return;

            // The snapped selection fires upSafetyStandbyTarget_SelectedItemChanged, which stores
            // it in the model.
            upSafetyStandbyTarget.SelectedItem = upSafetyStandbyTarget.Items.OfType<DudObject>()
                .Closest(x => ProsoftClass.RoundLuxFloat(ProsoftClass.GetFloatValue((int) x.GetFloatIndex(), false, 3)), i);
        }
        private void upSafetyStandbyTarget_SelectedItemChanged(object sender, EventArgs e)
        {
            // A null selection is ignored, keeping the previous SafetyTargetInLux. When the model
            // held -1, the fallback item chosen while loading is stored here.
            if (upSafetyStandbyTarget.SelectedItem == null) return;

            TTCLCFunction.SafetyTargetInLux = ((DudObject)upSafetyStandbyTarget.SelectedItem).GetIndex();
        }
    }
}
