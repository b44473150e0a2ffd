/*
 * Handles the audio-zone and sensor parts of the input definition dialog. InputInterface.mAudZones
 * maps a zone key to an input number, and audiozones maps the same key to its zone object, so the
 * two are always changed together. txbAudio_Leave creates, renames or deletes the zone linked to
 * mInputNr. ToonDataAudio displays that zone and rewrites its mKind and mParam. mParam packs a
 * system number in the bits masked by 224 and a one-based input number in the low five bits, which
 * cmbSystemNumber_SelectedIndexChanged updates. ToonDataSensor fills the sensor controls from
 * CurrentSensor according to its type code, using SetKeySelected and ToonDataSpeedAndMode as
 * helpers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtfile.usercontrols;
using be.cyladex.prosoft.classes;
using MessageBox = System.Windows.Forms.MessageBox;
using System.Linq;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.Definitions;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.prosoft.Classes;

namespace be.cyladex.prosoft.forms
{
	using Interfaces = global::be.cyladex.nbtbase.constants.Interfaces;
    public partial class FormInputDef : Form
    {
        /// <summary>
        /// Commits the audio zone name when the textbox loses focus. If the text is not empty and
        /// no zone is linked, a zone is created; if a zone is linked, it is renamed. If the text is
        /// empty and a zone is linked, the zone is removed from both InputInterface.mAudZones and
        /// audiozones. Empty text with no linked zone does nothing.
        /// </summary>
        private void txbAudio_Leave(object sender, EventArgs e)
        {
            // nzone stays -1 until a zone number is found, and -1 after the reserved lookup
            // triggers the allocation fallback below.
            var nzone = -1;
            // 0 means "no zone linked to this input" throughout this file.
            int zoneNr = 0;
            // mAudZones is read by position through Keys[i] and Values[i]; the first entry whose
            // value equals mInputNr gives the key.
            for (int i = 0; i < InputInterface.mAudZones.Count; i++)
            {
                if (InputInterface.mAudZones.Values[i] == mInputNr)
                {
                    zoneNr = InputInterface.mAudZones.Keys[i];
                    break;
                }
            }

            if (!txbAudio.Text.Equals(""))
            {
                if (zoneNr == 0)
                {
                    // When the DOIP table reports no free audio capacity for this central unit,
                    // the typed name is discarded and no zone is created.
                    if (!WorkspaceContext.Current.DoipTableManager.DoipTable.AudioFree(mCentrale, audiozones))
                    {
                        txbAudio.Text = "";
                    }
                    else
                    {
                        bool freeSearch = true;
                        // When AudZoneStart is above -1, the next zone number comes from
                        // GetNextReservedAudioZoneLoad; if that returns -1, a single address is
                        // allocated instead.
                        if (InputInterface.AudZoneStart > -1)
                        {
                            nzone = GetNextReservedAudioZoneLoad(InputInterface);
                            freeSearch = false;
                        }

                        if (nzone == -1)
                        {
                            // Without a reservation, this asks for mAudZoneCount addresses of
                            // function code 31 on the interface's central unit and keeps only the
                            // first; after a failed reservation it asks for one.
                            if (freeSearch)
                                nzone = WorkspaceContext.Current.DoipTableManager.DoipTable.GetNextFunctionAdresses(31,
                                    (byte)InputInterface.Address.CentralUnit, InputInterface.mAudZoneCount, true)[0];
                            else
                                nzone = WorkspaceContext.Current.DoipTableManager.DoipTable.GetNextFunctionAdresses(31,
                                    (byte)InputInterface.Address.CentralUnit, 1, true)[0];
                        }

                        // The zone number is narrowed to short. The new zone is also kept in
                        // mAudioZone.
                        mAudioZone = new TTAudioZone(txbAudio.Text, InputInterface.Address.CentralUnit, (short)nzone);

                        // The zone's hash code becomes the key shared by InputInterface.mAudZones
                        // and audiozones; Add throws if that key is already present in either.
                        zoneNr = mAudioZone.GetHashCode();
                        InputInterface.mAudZones.Add(zoneNr, mInputNr);
                        audiozones.Add(zoneNr, mAudioZone);
                        // Sets mKind and mParam by interface type. For most types mParam is the
                        // one-based input number, so mInputNr 2 gives 3. Kinds not listed keep the
                        // values the constructor set.
                        switch (InputInterface.Kind)
                        {
                            case Interfaces.iAurus:
                            case Interfaces.iAurus2NTC:
                                audiozones[zoneNr].mKind = 3;
                                audiozones[zoneNr].mParam = mInputNr + 1;
                                break;
                            case Interfaces.iStudio:
                                audiozones[zoneNr].mKind = 1;
                                // Studio zones share one system number, so it is taken from the
                                // first other zone of this interface; with no other zone it stays
                                // 0.
                                int Param = 0;
                                for (var i = 0; i < InputInterface.mAudZones.Count; i++)
                                {
                                    if (InputInterface.mAudZones.Keys[i] == zoneNr) continue;
                                    Param = audiozones[InputInterface.mAudZones.Keys[i]].mParam;
                                    break;
                                }

                                // Keeps the sibling's bits masked by 224 and adds the one-based
                                // input. A sibling mParam of 69 with mInputNr 3 gives 64 + 3 + 1 =
                                // 68.
                                audiozones[zoneNr].mParam =
                                    (Param & 224) +
                                    mInputNr + 1;
                                break;
                            case Interfaces.iOasys:
                                audiozones[zoneNr].mKind = 4;
                                audiozones[zoneNr].mParam = mInputNr + 1;
                                break;
                            case Interfaces.iElement:
                                audiozones[zoneNr].mKind = 5;
                                audiozones[zoneNr].mParam = mInputNr + 1;
                                break;
                            case Interfaces.iOmegaSE:
                            case Interfaces.iOmegaPremium:
                                audiozones[zoneNr].mKind = 6;
                                audiozones[zoneNr].mParam = mInputNr + 1;
                                break;
                            case Interfaces.iCameo:
                                audiozones[zoneNr].mKind = 2;
                                audiozones[zoneNr].mParam = mInputNr + 1;
                                break;
                        }

                        // Re-renders the audio controls so they show the new zone and its system
                        // number.
                        ToonDataAudio();
                    }
                }
                else
                {
                    // An existing zone is only renamed; its number, mKind and mParam are
                    // untouched.
                    audiozones[zoneNr].Name = txbAudio.Text;
                }
            }
            else
            {
                // Clearing the text removes the zone from both dictionaries under the same key.
                if (zoneNr != 0)
                {
                    InputInterface.mAudZones.Remove(zoneNr);
                    audiozones.Remove(zoneNr);
                }
            }
        }

        /// <summary>
        /// Runs the OK handler first. Only if that leaves DialogResult at OK does it close the list
        /// form and call GotoAVSoft on the main form with this interface.
        /// </summary>
        private void btnGoToIRSoft_Click(object sender, EventArgs e)
        {
            btnOK_Click(sender, e);
            if (DialogResult == DialogResult.OK)
            {
                _formList.Close();
                _formList.FrmMain.GotoAVSoft(InputInterface);
            }
        }

        /// <summary>
        /// Returns the lowest key from 1 to 50 that is absent from audiozones, or -1 if all fifty
        /// are present.
        /// </summary>
        private int GetNextAudioZone()
        {
            for (int i = 1; i <= 50; i++)
            {
                if (!audiozones.ContainsKey(i))
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// Shows the audio zone of the current input and rewrites that zone's mKind and packed
        /// mParam to match the interface type. It returns at once for AV-soft interfaces.
        /// </summary>
        private void ToonDataAudio()
        {
            int zoneNr = 0;

            if (InputInterface.IsAVSoftInterface())
                return;
            // Only input numbers 0 to 7 are handled; higher inputs leave the audio controls as
            // they were.
            if (mInputNr < 8)
            {
                for (int i = 0; i < InputInterface.mAudZones.Count; i++)
                {
                    if (InputInterface.mAudZones.Values[i] == mInputNr)
                    {
                        zoneNr = InputInterface.mAudZones.Keys[i];
                        break;
                    }
                }

                // With no linked zone, the name box is cleared and enabled only if the central
                // unit still has free audio capacity.
                if (zoneNr == 0)
                {
                    if (!WorkspaceContext.Current.DoipTableManager.DoipTable.AudioFree(mCentrale, audiozones))
                    {
                        grbAudioZone.Enabled = false;
                        txbAudio.Enabled = false;
                        txbAudio.Text = "";
                        grbSystemNumber.Visible = false;
                    }
                    else
                    {
                        grbAudioZone.Enabled = true;
                        txbAudio.Enabled = true;
                        txbAudio.Text = "";
                        // For the types that use a system number, the combo is shown but stays
                        // disabled; txbAudio_TextChanged enables it once a name is typed.
                        switch (InputInterface.Kind)
                        {
                            case Interfaces.iStudio:
                            case Interfaces.iOmegaPremium:
                            case Interfaces.iOmegaSE:
                                lblSystemNumber.Enabled = false;
                                cmbSystemNumber.Enabled = false;
                                cmbSystemNumber.Visible = true;
                                break;
                            default:
                                cmbSystemNumber.Visible = false;
                                break;
                        }
                    }
                }
                else
                {
                    grbAudioZone.Enabled = true;
                    txbAudio.Enabled = true;

                    // If a key in mAudZones is missing from audiozones, the KeyNotFoundException
                    // is caught below and only the name box is blanked.
                    try
                    {
                        txbAudio.Text = audiozones[zoneNr].Name.TrimEnd();
                        switch (InputInterface.Kind)
                        {
                            case Interfaces.iAurus:
                            case Interfaces.iAurus2NTC:
                                audiozones[zoneNr].mKind = 3;
                                audiozones[zoneNr].mParam = mInputNr + 1;
                                break;
                            case Interfaces.iStudio:
                                audiozones[zoneNr].mKind = 1;
                                // Studio keeps the existing bits masked by 224 and replaces the
                                // low bits with the one-based input number.
                                int nr = (audiozones[zoneNr].mParam);
                                audiozones[zoneNr].mParam = (nr & 224) + mInputNr + 1;
                                break;
                            case Interfaces.iOasys:
                                audiozones[zoneNr].mKind = 4;
                                audiozones[zoneNr].mParam = mInputNr + 1;
                                break;
                            case Interfaces.iElement:
                                audiozones[zoneNr].mKind = 5;
                                audiozones[zoneNr].mParam = mInputNr + 1;
                                break;
                            case Interfaces.iOmegaSE:
                                audiozones[zoneNr].mKind = 6;
                                audiozones[zoneNr].mParam = (audiozones[zoneNr].mParam & 224) + mInputNr + 1;
                                break;
                            case Interfaces.iOmegaPremium:
                                audiozones[zoneNr].mKind = 6;
                                // Omega Premium adds 8 to the input part while keeping the system
                                // bits. For example, mParam 32 with mInputNr 0 becomes 32 + 0 + 1
                                // + 8 = 41.
                                audiozones[zoneNr].mParam = (audiozones[zoneNr].mParam & 224) + mInputNr + 1 + 8;
                                break;
                            case Interfaces.iCameo:
                                audiozones[zoneNr].mKind = 2;
                                audiozones[zoneNr].mParam = 0;
                                break;
                        }

                        // The system number combo is rebuilt on every refresh.
                        switch (InputInterface.Kind)
                        {
                            case Interfaces.iStudio:
                            case Interfaces.iOmegaSE:
                            case Interfaces.iOmegaPremium:
                                int nrcards;
                                cmbSystemNumber.Items.Clear();
                                // Studio offers 7 entries (0 to 6); Omega SE and Premium offer 2
                                // (0 and 1).
                                if (InputInterface.Kind == Interfaces.iStudio)
                                    nrcards = 7;
                                else
                                    nrcards = 2;
                                    
                                for (int i = 0; i < nrcards; i++)
                                    cmbSystemNumber.Items.Add(new CmbObject(i, i.ToString()));
                                grbSystemNumber.Visible = true;
                                // Selects the entry whose Index equals (mParam & 224) / 32; mParam
                                // 68 gives 64 / 32 = 2. If that value is at least the entry count,
                                // nothing is selected.
                                for (int i = 0; i < cmbSystemNumber.Items.Count; i++)
                                    if (((CmbObject)cmbSystemNumber.Items[i]).Index ==
                                        ((audiozones[zoneNr].mParam & 224) / 32))
                                        cmbSystemNumber.SelectedIndex = i;
                                grbAudioZone.Enabled = true;
                                cmbSystemNumber.Enabled = true;
                                grbSystemNumber.Enabled = true;
                                break;
                        }
                    }
                    catch (KeyNotFoundException)
                    {
                        txbAudio.Text = "";
                    }
                }
            }
        }

        /// <summary>
        /// The system number combo and its label are enabled only while a zone name is present.
        /// </summary>
        private void txbAudio_TextChanged(object sender, EventArgs e)
        {
            if (txbAudio.Text.Equals(""))
            {
                lblSystemNumber.Enabled = false;
                cmbSystemNumber.Enabled = false;
            }
            else
            {
                cmbSystemNumber.Enabled = true;
                lblSystemNumber.Enabled = true;
            }
        }

        /// <summary>
        /// Writes the selected index into the system bits of mParam. The low five bits are kept
        /// with &amp; 31 and Index * 32 is ORed in, so index 2 over mParam 9 gives 9 | 64 = 73.
        /// Nothing is written while InitForm is set.
        /// </summary>
        private void cmbSystemNumber_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!InitForm)
            {
                int zoneNr = 0;
                for (int i = 0; i < InputInterface.mAudZones.Count; i++)
                {
                    if (InputInterface.mAudZones.Values[i] == mInputNr)
                    {
                        zoneNr = InputInterface.mAudZones.Keys[i];
                        break;
                    }
                }

                // For Studio, every audio zone of the interface gets the same system number,
                // matching the sibling copy in txbAudio_Leave. zoneNr from the search above is
                // overwritten on each pass.
                if (InputInterface.Kind == Interfaces.iStudio)
                {
                    for (int i = 0; i < InputInterface.mAudZones.Count; i++)
                    {
                        zoneNr = InputInterface.mAudZones.Keys[i];
                        int nr = (audiozones[zoneNr].mParam);
                        int temp = ((CmbObject)cmbSystemNumber.SelectedItem).Index * 32;
                        nr = nr & 31;
                        nr = nr | temp;
                        audiozones[zoneNr].mParam = nr;
                    }
                }
                else
                {
                    // Other types update only the zone linked to this input, so this branch
                    // expects such a zone to exist in audiozones.
                    int nr = (audiozones[zoneNr].mParam);
                    int temp = ((CmbObject)cmbSystemNumber.SelectedItem).Index * 32;
                    nr = (nr & 31) | temp;
                    audiozones[zoneNr].mParam = nr;
                }
            }
        }

        /// <summary>
        /// Fills the sensor tab from CurrentSensor. External HVAC interfaces first get
        /// brand-specific captions. The controls shown then depend on the sensor's type code. With
        /// no sensor selected, the definition controls are disabled or cleared instead.
        /// </summary>
        private void ToonDataSensor()
        {
            if (InputInterface.IsExternalHvacInterface())
            {
                string brandName;
                // For the Daikin kind, the brand name and zone label text come from the HVAC
                // configuration of the interface type definition, with the label looked up through
                // the translation service. Other HVAC interfaces supply their brand through
                // HVACInputInterface.
                if (InputInterface.GetKind() == (int)Interfaces.iDAIKINHVAC)
                {
                    brandName = _interfaceTypeDefinition.HVACConfiguration.BrandName;
                    lblDaikinZoneNr.Text = WorkspaceContext.Current.TranslationResourceService.GetResourceManager(_interfaceTypeDefinition.HVACConfiguration.ZoneResourceLocation).GetString(_interfaceTypeDefinition.HVACConfiguration.ZoneTranslationId);
                }
                else
                {
                    brandName = ((HVACInputInterface) InputInterface).GetHVACBrandName();
                }

                // The brand name is put into translated format strings for the tab and group
                // captions.
                tab_hvac.Text = string.Format(RsmInt.GetString("HVACIndoorUnitProperties"), brandName);
                grbExternalSensor.Text = string.Format(RsmInt.GetString("HVACZones"), brandName);
            }
            

            if (CurrentSensor != null)
            {
                pnlSensorDefinition.Enabled = true;
                // If reading the name throws KeyNotFoundException, the box shows the translated
                // word for sensor followed by the sensor's address number.
                try
                {
                    this.txbSensorName.Text = CurrentSensor.Name.TrimEnd();
                }
                catch (KeyNotFoundException)
                {
                    this.txbSensorName.Text = RsmInt.GetString("Sensor") + " " +
                                              CurrentSensor.mAdres.mNr.ToString();
                }

                // Type codes are grouped by the controls they need. Any code not listed falls to
                // default, which captions the tab for humidity when the code is 2 and for light
                // otherwise.
                switch (CurrentSensor.GetSensType())
                {
                    case 1:
                    case 12:
                    case 105:
                        // These types show both arrangement combos and select the entries whose
                        // Index equals the sensor's functions 0 and 1.
                        SetSensDefinitionsVisibility(true, true);
                        SetKeySelected(cmbArrangementH, CurrentSensor.GetFnc(0));
                        SetKeySelected(cmbArrangementC, CurrentSensor.GetFnc(1));
                        break;
                    case 106:
                        SetSensDefinitionsVisibility(true, false);
                        break;
                    case 6:
                        SetSensDefinitionsVisibility(true, false);
                        // mBusy is true while the combos are set from the sensor and is reset
                        // afterwards. Stored numbers are one-based and mapped to zero-based
                        // indexes: mSystemNr 1 selects the first entry, and 0 gives index -1,
                        // which clears the selection.
                        mBusy = true;
                        cmbSystemAdr.SelectedIndex = CurrentSensor.mSystemNr - 1;
                        cmbZoneNr.SelectedIndex = CurrentSensor.mExternalZoneNr - 1;
                        mBusy = false;
                        break;
                    case 104:
                        SetSensDefinitionsVisibility(true, false);
                        mBusy = true;
                        // Type 104 selects by key instead of by position, then loads the speed and
                        // mode controls while mBusy is still set.
                        cmbSystemAdr.SelectedKey = CurrentSensor.mSystemNr;
                        cmbZoneNr.SelectedKey = CurrentSensor.mExternalZoneNr;
                        ToonDataSpeedAndMode(CurrentSensor);
                        mBusy = false;
                        break;
                    case 101:
                        SetSensDefinitionsVisibility(true, false);
                        if ((int)InputInterface.Kind == (int)Interfaces.iDAIKINHVAC)
                        {
                            // For the Daikin kind, the displayed zone id comes from a converter
                            // looked up by the configured driver name. Other kinds format it from
                            // the sensor for their interface kind.
                            var IExternalHvacSensorIdConverter = WorkspaceContext.Current.DoipTableManager.ExternalHvacSensorIdConverterService
                                .GetExternalHvacSensorIdConverter(_interfaceTypeDefinition.HVACConfiguration.DriverName);
                            txbDaikinZoneNr.Text = IExternalHvacSensorIdConverter.GetExternalSensorId(this.CurrentSensor);
                        }
                        else
                        {
                            txbDaikinZoneNr.Text = CurrentSensor.GetExternalSensZoneStr(InputInterface.GetKind());
                        }
                        // SpeedCount is set here before mBusy is raised, and again inside
                        // ToonDataSpeedAndMode while mBusy is set.
                        cmbSpeedMode.SelectedKey = CurrentSensor.SpeedCount;
                        mBusy = true;
                        ToonDataSpeedAndMode(CurrentSensor);
                        mBusy = false;
                        break;
                    case 7:
                    case 11:
                    case 102:
                    case 107:
                        SetSensDefinitionsVisibility(true, false);
                        // Types 7, 11, 102 and 107 load signal type, unit, range and decimals,
                        // recompute the previews, and bind the function selector to the sensor's
                        // first function.
                        tab_humidity.Text = RsmInt.GetString("LowAction");
                        // Selects the signal type entry whose Index matches; if none matches, the
                        // previous selection stays.
                        for (int i = 0; i < cmbSignalType.Items.Count; i++)
                            if (CurrentSensor.mSignalType == ((CmbObject)cmbSignalType.Items[i]).Index)
                            {
                                cmbSignalType.SelectedIndex = i;
                                break;
                            }

                        txbUnit.Text = CurrentSensor.mUnit.Trim();
                        txbMinimum.Text = TotaalOverbodigeFloatToString(CurrentSensor.mMinimum);
                        txbMaximum.Text = TotaalOverbodigeFloatToString(CurrentSensor.mMaximum);
                        udDecimals.Value = CurrentSensor.mDecimals;

                        // The previews and resolution are recomputed once unit, range and decimals
                        // are filled in.
                        UpdateMaxPreview(CurrentSensor.GetSensType());
                        UpdateMinPreview(CurrentSensor.GetSensType());
                        UpdateResolution();

                        // The selector gets the DOIP table and parent function 20. It then
                        // receives a FncSet built from GetFnc(0), GetLd1(0) and GetLd2(0), with
                        // the central unit resolved by GetCentrale. The same sequence repeats in
                        // the later branches.
                        fncSelectorSens.setTables(WorkspaceContext.Current.DoipTableManager.DoipTable);
                        fncSelectorSens.setParentFnc(20);
                        FncSet fncSet = new FncSet();
                        fncSet.SetFnc(CurrentSensor.GetFnc(0));
                        fncSet.SetLd(CurrentSensor.GetLd1(0));
                        fncSet.SetOpt(CurrentSensor.GetLd2(0));
                        fncSet.mCen = GetCentrale(fncSet.GetFnc(), CurrentSensor.Centrale);
                        fncSelectorSens.setFncSet(fncSet);
                        break;
                    case 8:
                    case 9:
                        SetSensDefinitionsVisibility(true, false);
                        tab_humidity.Text = RsmInt.GetString("HighAction");
                        // Types 8 and 9 reuse the settings tab caption for the pulse tab, then
                        // load total unit, pulses per unit, real-time display and time base.
                        tab_pulse.Text = tab_settings.Text;

                        txbTotalUnit.Text = CurrentSensor.mUnit.Trim();

                        // A count of zero or less shows an empty box. Positive counts are
                        // truncated to an integer, so 2.7 shows 2.
                        if (CurrentSensor.PulseCountPerTotalUnit > 0.0f)
                            txbPulsesPerUnit.Text = ((int) CurrentSensor.PulseCountPerTotalUnit).ToString() ?? "";
                        else
                            txbPulsesPerUnit.Text = "";
                        // The handler is detached while Checked is set, so loading the sensor does
                        // not run chbShowRealTime_CheckedChanged; it is then reattached.
                        chbShowRealTime.CheckedChanged -= chbShowRealTime_CheckedChanged;
                        chbShowRealTime.Checked = CurrentSensor.ShowRealTime;
                        chbShowRealTime.CheckedChanged += chbShowRealTime_CheckedChanged;
                        // The time-base list depends on the real-time flag, so it is filled before
                        // the matching TimeBase entry is selected below.
                        FillCmbTimeBase(CurrentSensor.ShowRealTime);
                        // Type 9 never shows the real-time unit fields. With real-time on, its
                        // TimeBase is forced to 3 on the sensor itself and the combo is locked.
                        if (CurrentSensor.GetSensType() == 9)
                        {
                            if (CurrentSensor.ShowRealTime)
                            {
                                cmbTimeBase.Enabled = false;
                                CurrentSensor.TimeBase = 3;
                                lblRealTimeUnit.Visible = false;
                                txbRealTimeUnit.Visible = false;
                                lblRTUnitsPerUnit.Visible = false;
                                txbRTUnitsPerUnit.Visible = false;
                            }
                            else
                            {
                                cmbTimeBase.Enabled = true;
                                lblRealTimeUnit.Visible = false;
                                txbRealTimeUnit.Visible = false;
                                lblRTUnitsPerUnit.Visible = false;
                                txbRTUnitsPerUnit.Visible = false;
                            }
                        }
                        else
                        {
                            // For type 8, real-time display shows the unit fields. Without it, a
                            // type 8 sensor on a DIMMERSW interface has its time base locked; any
                            // other case leaves it editable.
                            if (CurrentSensor.ShowRealTime)
                            {
                                lblRealTimeUnit.Visible = true;
                                txbRealTimeUnit.Visible = true;
                                lblRTUnitsPerUnit.Visible = true;
                                txbRTUnitsPerUnit.Visible = true;
                                cmbTimeBase.Enabled = true;
                            }
                            else if (CurrentSensor.GetSensType() == 8 && InputInterface.GetKind() == (int)Interfaces.iDIMMERSW)
                            {
                                cmbTimeBase.Enabled = false;
                                lblRealTimeUnit.Visible = false;
                                txbRealTimeUnit.Visible = false;
                                lblRTUnitsPerUnit.Visible = false;
                                txbRTUnitsPerUnit.Visible = false;
                            }
                            else
                            {
                                cmbTimeBase.Enabled = true;
                                lblRealTimeUnit.Visible = false;
                                txbRealTimeUnit.Visible = false;
                                lblRTUnitsPerUnit.Visible = false;
                                txbRTUnitsPerUnit.Visible = false;
                            }
                        }

                        txbRTUnitsPerUnit.Text = ((int) CurrentSensor.RTUnitsPerTotalUnit).ToString() ?? "";
                        txbRealTimeUnit.Text = CurrentSensor.mRTUnit;
                        // Selects the entry whose Index equals TimeBase; for type 9 with real-time
                        // on, this is the forced value 3.
                        for (int i = 0; i < cmbTimeBase.Items.Count; i++)
                            if (CurrentSensor.TimeBase == ((CmbObject)cmbTimeBase.Items[i]).Index)
                            {
                                cmbTimeBase.SelectedIndex = i;
                                break;
                            }

                        // Pulse types use their own decimals control and refresh only the maximum
                        // preview.
                        udDecimalPlacesPulse.Value = CurrentSensor.mDecimals;
                        UpdateMaxPreview(CurrentSensor.GetSensType());

                        fncSelectorSens.setTables(WorkspaceContext.Current.DoipTableManager.DoipTable);
                        fncSelectorSens.setParentFnc(20);
                        fncSet = new FncSet();
                        fncSet.SetFnc(CurrentSensor.GetFnc(0));
                        fncSet.SetLd(CurrentSensor.GetLd1(0));
                        fncSet.SetOpt(CurrentSensor.GetLd2(0));
                        fncSet.mCen = GetCentrale(fncSet.GetFnc(), CurrentSensor.Centrale);
                        fncSelectorSens.setFncSet(fncSet);
                        break;
                    default:
                        if (CurrentSensor.GetSensType() == 2)
                            // humidity
                            tab_humidity.Text = RsmInt.GetString("HumiditySensor");
                        else
                            // Licht
                            tab_humidity.Text = RsmInt.GetString("LightSensor");
                        SetSensDefinitionsVisibility(true, false);
                        fncSelectorSens.setTables(WorkspaceContext.Current.DoipTableManager.DoipTable);
                        fncSelectorSens.setParentFnc(20);
                        fncSet = new FncSet();
                        fncSet.SetFnc(CurrentSensor.GetFnc(0));
                        fncSet.SetLd(CurrentSensor.GetLd1(0));
                        fncSet.SetOpt(CurrentSensor.GetLd2(0));
                        fncSet.mCen = GetCentrale(fncSet.GetFnc(), CurrentSensor.Centrale);
                        fncSelectorSens.setFncSet(fncSet);
                        break;
                }
            }
            else
            {
                // With no sensor, the panel is disabled only for external HVAC. For every
                // interface, presets are hidden, the name is cleared and disabled, compensation is
                // hidden, and FillTabsFunctions rebuilds the function tabs.
                if (InputInterface.IsExternalHvacInterface()) pnlSensorDefinition.Enabled = false;
                pnlPresets.Visible = false;
                FillTabsFunctions();
                txbSensorName.Enabled = false;
                txbSensorName.Text = "";
                lblCompensation.Visible = false;
                udCompensation.Visible = false;
            }
        }

        /// <summary>
        /// Selects the first item whose CmbObject Index equals fnc. If none matches, the current
        /// selection is left unchanged. Every item is cast to CmbObject, so any other item type
        /// throws.
        /// </summary>
        private void SetKeySelected(ComboBox cmbArrangement, int fnc)
        {
            for (int i = 0; i < cmbArrangement.Items.Count; i++)
            {
                var item = (CmbObject)cmbArrangement.Items[i];
                if (item.Index == fnc)
                {
                    cmbArrangement.SelectedIndex = i;
                    return;
                }
            }
        }

        /// <summary>
        /// Copies the sensor's speed count, auto speed, step size and mode flags into the HVAC
        /// controls. Auto mode is offered only when the global variables enable it; otherwise it is
        /// disabled and unchecked whatever the sensor holds.
        /// </summary>
        private void ToonDataSpeedAndMode(TTSensor sensor)
        {
            cmbSpeedMode.SelectedKey = sensor.SpeedCount;
            chbAutoSpeed.Checked = sensor.mExternalAutoSpeed;
            cmbHVACResolution.SelectedKey = sensor.StepSize;
            if (WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.AutoModeEnabled)
            {
                chbAutoMode.Enabled = true;
                chbAutoMode.Checked = sensor.mExternalAutoMode;
            }
            else
            {
                chbAutoMode.Enabled = false;
                chbAutoMode.Checked = false;
            }

            // The mode list is addressed by position (0 heating, 1 cooling, 2 ventilation, 3 dry),
            // so it must hold at least four items in that order.
            chbModes.SetItemChecked(0, sensor.AllowHeating);
            chbModes.SetItemChecked(1, sensor.AllowCooling);
            chbModes.SetItemChecked(2, sensor.AllowVentilation);
            chbModes.SetItemChecked(3, sensor.AllowDry);
        }

        /// <summary>
        /// Selects the sensor's heating and cooling system types in their combos and returns at
        /// once for a null sensor. A sensor using the default gets the first ResourceKeyWrapper
        /// item selected, and its type is overwritten with the global verwarming or koeling value.
        /// Otherwise the item with a matching DataObject Id is selected, or the selection is
        /// cleared if none matches.
        /// </summary>
        private void SetCoolHeatMode(TTSensor sensor)
        {
            if (sensor == null)
                return;
            var heatDefault = cmbHeating.Items.OfType<ResourceCmbObjectT<ResourceKeyWrapper>>().FirstOrDefault();
            
            if (sensor.UseDefaultHeatingType)
            {
                cmbHeating.SelectedItem = heatDefault;
                sensor.HeatingSystemType = WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.verwarming;
            }
            else
            {
                cmbHeating.SelectedItem =
                    cmbHeating.Items.OfType<ResourceCmbObjectT<HeatingSystemType>>().FirstOrDefault(x =>
                        x.DataObject.Id == sensor.HeatingSystemType.Id);
            }

            if (sensor.UseDeafultCoolingType)
            {
                cmbCooling.SelectedItem = heatDefault;
                sensor.CoolingSystemType = WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.koeling;
            }
            else
            {
                cmbCooling.SelectedItem =
                    cmbCooling.Items.OfType<ResourceCmbObjectT<CoolingSystemType>>().FirstOrDefault(x =>
                        x.DataObject.Id == sensor.CoolingSystemType.Id);
            }
        }
    }
}
