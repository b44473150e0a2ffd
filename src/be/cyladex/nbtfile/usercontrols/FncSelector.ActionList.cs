/*
 * Fills the action combo box cmbAction with the actions that fit the function stored in mFncset,
 * picking entries by function kind, by the parent context (mParentFnc, mParentIndex, mParentOpt)
 * and by the view passed in. Each entry is a CmbObject that pairs a numeric action code with a
 * label from the resource tables. Device data comes from tabel (dimmers, audio sources and zones,
 * other devices, sensors, GUI tables, input interfaces), and the serial library decides which
 * audio or other-device codes exist. Helper methods add further entries or fill the fade list, and
 * FadeEnabled is set along the way. A closing step enables the box only when a load is chosen and
 * there is more than one choice, then selects the entry whose code equals mFncset.Act. Several
 * branches return early and skip that closing step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.irtable.irtable;
using be.cyladex.irtable.irtable.serialtype;
using be.cyladex.guitable.guitable;
using SensorType = be.cyladex.nbtfile.doip.TTSensor.SensorType;

namespace be.cyladex.nbtfile.usercontrols
{
    public partial class FncSelector : UserControl
    {
        /// <summary>
        /// Rebuilds cmbAction from scratch on every call. Besides the combo items, it can change
        /// FadeEnabled, fill the fade list through fillcmbFade, and in some sensor branches write a
        /// default into mFncset.Act so that the closing loop preselects it. The view argument only
        /// filters which subsets are added; the function kind always comes from mFncset.mFnc.
        /// </summary>
        public void fillcmbAction(Views view)
        {
            // Clearing both the text and the items first means no entry or typed text from the
            // previously shown function survives into the new list.
            cmbAction.Text = "";
            cmbAction.Items.Clear();

            // Set when the mParentFnc 1000 block below has already supplied the whole list, so the
            // per-function switch further down is skipped for that case.
            var subbed = false;
            // Special case: in Simple Expert mode, the actions are the same for all views, so we won't use the selected view
            if (mParentFnc == 1000)
            {
                // The box is disabled up front in this mode. LOCALMOOD and FAN are let through
                // with subbed still false, so they reach their own cases in the main switch, and
                // the closing step recomputes Enabled afterwards.
                cmbAction.Enabled = false;
                switch ((Functions)mFncset.mFnc)
                {
                    case Functions.LOCALMOOD:
                    case Functions.FAN:
                        break;
                    case Functions.ADC:
                        // ADC gets a single details entry. Because subbed becomes true, nothing
                        // else is added, and the closing step selects this lone entry while
                        // leaving the box disabled.
                        cmbAction.Items.Add(new CmbObject((byte)Actions.Sens_Details, RsmPSTxt.GetString("SENS_Details")));
                        subbed = true;
                        break;
                    case Functions.VOICE_ZONE:
                        // Voice zones get a single details entry in the same way as ADC, and with
                        // one item the closing step selects it and keeps the box disabled.
                        cmbAction.Items.Add(new CmbObject((byte)Actions.VoiceSource_Details, RsmPSTxt.GetString("AUDIO_Details")));
                        subbed = true;
                        break;
                    default:
                        // Every other function returns with an empty list and the box disabled.
                        // FadeEnabled is not reset on this path, because the reset comes after
                        // this block.
                        return;
                }
            }

            // Fade is off by default. Only the dimmer, tunable and RGB branches turn it back on,
            // and they call fillcmbFade when they do.
            FadeEnabled = false;

            if (!subbed)
            {
                switch (mFncset.mFnc)
                {
                    // In the GUIS view a dimmer returns before adding anything, which also skips
                    // the closing enable and select step.
                    case (int)Functions.DIMMER:
                        // Not useable!
                        if (view == Views.GUIS)
                            return;
                        TTDimmer dimmer = (TTDimmer)tabel.getBusOutput((int)Functions.DIMMER, mFncset.Load, mFncset.Centrale);
                        // The toggle and set-level actions are only listed under an LT_COMMAND
                        // parent. In any other parent the list stays empty, but the stored-action
                        // switch below can still enable fade.
                        if (mParentFnc == (int)Logic.LT_COMMAND)
                        {
                            // Code 2 is added as a literal rather than an enum member. The
                            // stored-action switch below groups it with the set-level actions, so
                            // an Act of 2 turns fade on.
                            cmbAction.Items.Add(new CmbObject(2, RsmPSTxt.GetString("IDS_DimToggleONOFF")));
                            cmbAction.Items.Add(new CmbObject((byte)Actions.BushT, RsmPSTxt.GetString("IDS_DimToggleLVLOFF")));
                            cmbAction.Items.Add(new CmbObject((byte)Actions.Set_LVL, RsmPSTxt.GetString("IDS_DimSetLevel")));
                            cmbAction.Items.Add(new CmbObject((byte)Actions.Set_LVL_LastLvl, RsmPSTxt.GetString("IDS_DimSetLastLvl")));
                            cmbAction.Items.Add(new CmbObject((byte)Actions.Set_LVL_TOLAST, RsmPSTxt.GetString("IDS_DimSetLastLvl100")));

                            // Only odd parent indexes get the up/down entries. For example, index
                            // 1 or 3 adds them and index 0 or 2 does not.
                            if (mParentIndex % 2 == 1)
                            {
                                cmbAction.Items.Add(new CmbObject((byte)Actions.UpDown, RsmPSTxt.GetString("IDS_DimUpDown")));
                                cmbAction.Items.Add(new CmbObject((byte)Actions.Up, RsmPSTxt.GetString("IDS_DimUp")));
                                cmbAction.Items.Add(new CmbObject((byte)Actions.Down, RsmPSTxt.GetString("IDS_DimDown")));
                            }
                        }
                        // Fade depends on the action already stored in mFncset.Act, not on what
                        // the user later picks here. For example, Act equal to Set_LVL gives
                        // FadeEnabled true and a filled fade list, while an Act that matches no
                        // case leaves fade off from the reset above.
                        switch (mFncset.Act)
                        {
                            case 2:
                            case (byte)Actions.Set_LVL:
                            case (byte)Actions.BushT:
                            case (byte)Actions.Set_LVL_LastLvl:
                            case (byte)Actions.Set_LVL_TOLAST:
                                FadeEnabled = true;
                                fillcmbFade(view);
                                break;
                            case (byte)Actions.UpDown:
                            case (byte)Actions.Up:
                            case (byte)Actions.Down:
                                FadeEnabled = false;
                                break;
                        }
                        break;
                    case (int)Functions.MOTOR:
                        // Motor, shutter-group and tunable-group lists are built entirely by their
                        // helpers. FadeEnabled stays false unless a helper sets it.
                        FillActionComboboxForMotor(view);
                        break;
                    case (byte)Functions.GROUP_SHUTTER:
                        FillActionComboboxForMotorGroup(view);
                        break;
                    case (byte)Functions.GROUP_CDIMMER:
                        FillActionComboboxForTwGroup(view);
                        break;
                    case (int)Functions.CDIMMER:
                        // The as-cast yields null when the address has no device or the device is
                        // another type, and that value is passed to GetActionsForTw as it is.
                        TTCDimmerBase cObj = tabel.GetDevice(mFncset.GetTTAdres()) as TTCDimmerBase;
                        foreach (var item in GetActionsForTw(view, cObj))
                            cmbAction.Items.Add(item);
                        // With an AurusTFT parent, fade is turned off and, for a load above 0, the
                        // first entry is preselected. The closing loop still moves the selection
                        // if another entry's code equals mFncset.Act.
                        if (ParentIsAurusTFT())
                        {
                            if (mFncset.Load > 0)
                                cmbAction.SelectedIndex = 0;
                            FadeEnabled = false;
                        }
                        else
                        {
                            // Outside the AurusTFT parent, tunable dimmers always offer fade, and
                            // the fade list is filled right after the flag is set.
                            FadeEnabled = true;
                            fillcmbFade(view);
                        }
                        break;
                    case (int)Functions.CLC:
                        // The three CLC entries are added in this order, so CLC_Motion sits at
                        // position 2.
                        cmbAction.Items.Add(new CmbObject((byte)Actions.CLC_Flash, RsmPSTxt.GetString("IDS_CLCTarget")));
                        cmbAction.Items.Add(new CmbObject((byte)Actions.CLC_Pulse, RsmPSTxt.GetString("IDS_CLCON_OFF")));
                        cmbAction.Items.Add(new CmbObject((byte)Actions.CLC_Motion, RsmPSTxt.GetString("IDS_CLCMotion")));
                        FadeEnabled = false;
                        // Under an LT_COMMAND parent with no stored action, the third entry is
                        // preselected. The closing loop only replaces this selection if some
                        // entry's code equals 0.
                        if (mParentFnc == (byte)Logic.LT_COMMAND && mFncset.Act == 0)
                            cmbAction.SelectedItem = cmbAction.Items[2];
                        break;
                    case (int)Functions.RGB_GROUP:
                        // RGB groups follow the same AurusTFT rule as the tunable and RGB dimmers:
                        // no fade and the first entry preselected when the load is above 0,
                        // otherwise fade on and the fade list filled.
                        FillActionComboboxForRgbGroup(view);
                        if (ParentIsAurusTFT())
                        {
                            if (mFncset.Load > 0)
                                cmbAction.SelectedIndex = 0;
                            FadeEnabled = false;
                        }
                        else
                        {
                            FadeEnabled = true;
                            fillcmbFade(view);
                        }
                        break;
                    case (int)Functions.RGB_DIMMER:
                        // Same pattern as the tunable dimmer: actions come from GetActionsForRgb
                        // with a device that may be null when the address lookup fails or the type
                        // differs.
                        TTRGBDimmerBase rObj = tabel.GetDevice(mFncset.GetTTAdres()) as TTRGBDimmerBase;
                        foreach (var item in GetActionsForRgb(view, rObj))
                            cmbAction.Items.Add(item);
                        if (ParentIsAurusTFT())
                        {
                            if (mFncset.Load > 0)
                                cmbAction.SelectedIndex = 0;
                            FadeEnabled = false;
                        }
                        else
                        {
                            FadeEnabled = true;
                            fillcmbFade(view);
                        }
                        break;
                    case (int)Functions.RELAY:
                    case (int)Functions.FLASH:
                    case (int)Functions.RELAY_POSITION:
                    case (int)Functions.DIRK_GROUP:
                    case (int)Functions.RGB:
                        // These switched outputs only get entries in the SCS view. Every other
                        // view leaves the list empty, so the closing step disables the box.
                        switch (view)
                        {
                            case Views.SCS:
                                // Setting Enabled to true here is provisional. The closing step
                                // recomputes it from Load and the item count, so three entries
                                // with Load equal to -1 still end up disabled.
                                if (mParentFnc == (byte)Logic.LT_COMMAND)
                                {
                                    cmbAction.Items.Add(new CmbObject((byte)Actions.OnOff, RsmPSTxt.GetString("ToggleON_OFF")));
                                    cmbAction.Items.Add(new CmbObject((byte)Actions.Set_OUT_ON, RsmPSTxt.GetString("Set_LVL_ON")));
                                    cmbAction.Items.Add(new CmbObject((byte)Actions.Set_OUT_OFF, RsmPSTxt.GetString("Set_LVL_OFF")));
                                    cmbAction.Enabled = true;
                                }
                                else
                                    cmbAction.Items.Add(new CmbObject((byte)Actions.OnOff, RsmPSTxt.GetString("ON_OFF")));
                                break;
                        }
                        break;
                    case (int)Functions.SOURCE:
                    case (int)Functions.SOURCE_PREPARED:
                        // Without a selected load item there is nothing to look up, and the list
                        // stays empty.
                        if (cmbLoad.SelectedItem == null)
                            break;
                        // The selected SortItem's function decides between the audio-source lookup
                        // and the other-device lookup. This also applies when mFncset.mFnc is
                        // SOURCE_PREPARED.
                        SortItem sil = (SortItem)cmbLoad.SelectedItem;
                        int src = mFncset.Load;
                        if (sil.GetFnc() == (int)Functions.SOURCE)
                        {
                            // The source is fetched by the key built from the central number and
                            // the load number.
                            TTAudioSource audsrc = tabel.Audsources[TTAudioSource.GenerateLookUpKey(mFncset.Centrale, mFncset.Load)];
                            TTSerialDevice dev = null;
                            // The search takes the first input interface whose mAudSources holds
                            // the source's hash, then the first serial device on any of its
                            // outputs that lists that hash in mSources. The break after the output
                            // loop stops at that first interface even when no device was found on
                            // it.
                            foreach (InputInterface bus in tabel.InputInterfaces.Values)
                            {
                                if (bus.mAudSources.ContainsKey(audsrc.GetHashCode()))
                                {
                                    foreach (SerialOutput output in bus.mIRtable.mOutputs)
                                    {
                                        foreach (TTSerialDevice d in output.mDevices)
                                        {
                                            if (d.mSources.Contains(audsrc.GetHashCode()))
                                            {
                                                dev = d;
                                                break;
                                            }
                                        }
                                        // This check carries the match out of the output loop,
                                        // because the inner break only leaves the device loop.
                                        if (dev != null)
                                            break;
                                    }
                                    break;
                                }
                            }
                            if (dev != null)
                            {
                                // The device's brand and type are looked up in the serial library,
                                // and the type is cast to the AV variant so the source-code checks
                                // below can use it.
                                SerialBrand libr = SerialLibrary.mSerialBrands[dev.mBrand];
                                SerialTypeAV type = (SerialTypeAV)libr.mTypes[dev.mType];
                                // Each call gets the action, the source, the AV type and the
                                // resource key of the label. The order of these calls is the order
                                // the entries can appear in the list.
                                CheckAddSrcCodeFor(Actions.SRC_PLAY, audsrc, type, "SRC_PLAY");
                                CheckAddSrcCodeFor(Actions.SRC_STOP, audsrc, type, "SRC_STOP");
                                CheckAddSrcCodeFor(Actions.SRC_NEXT, audsrc, type, "SRC_NEXT");
                                CheckAddSrcCodeFor(Actions.SRC_PREV, audsrc, type, "SRC_PREV");
                                CheckAddSrcCodeFor(Actions.AUDIOKEY1, audsrc, type, "AUDIOKEY1");
                                CheckAddSrcCodeFor(Actions.AUDIOKEY2, audsrc, type, "AUDIOKEY2");
                                CheckAddSrcCodeFor(Actions.AUDIOKEY3, audsrc, type, "AUDIOKEY3");
                                CheckAddSrcCodeFor(Actions.AUDIOKEY4, audsrc, type, "AUDIOKEY4");
                                CheckAddSrcCodeFor(Actions.AUDIOKEY5, audsrc, type, "AUDIOKEY5");
                                CheckAddSrcCodeFor(Actions.AUDIOKEY6, audsrc, type, "AUDIOKEY6");
                                CheckAddSrcCodeFor(Actions.AUDIOKEY7, audsrc, type, "AUDIOKEY7");
                                CheckAddSrcCodeFor(Actions.AUDIOKEY8, audsrc, type, "AUDIOKEY8");
                                CheckAddSrcCodeFor(Actions.AUDIOKEY9, audsrc, type, "AUDIOKEY9");
                                CheckAddSrcCodeFor(Actions.AUDIOKEY0, audsrc, type, "AUDIOKEY0");
                                CheckAddSrcCodeFor(Actions.SRC_EXTRA1, audsrc, type, "SRC_EXTRA1");
                                CheckAddSrcCodeFor(Actions.SRC_EXTRA2, audsrc, type, "SRC_EXTRA2");
                                CheckAddSrcCodeFor(Actions.SRC_EXTRA3, audsrc, type, "SRC_EXTRA3");
                                CheckAddSrcCodeFor(Actions.SRC_EXTRA4, audsrc, type, "SRC_EXTRA4");
                                CheckAddSrcCodeFor(Actions.SRC_EXTRA5, audsrc, type, "SRC_EXTRA5");
                                CheckAddSrcCodeFor(Actions.SRC_EXTRA6, audsrc, type, "SRC_EXTRA6");
                                CheckAddSrcCodeFor(Actions.SRC_EXTRA7, audsrc, type, "SRC_EXTRA7");
                                CheckAddSrcCodeFor(Actions.SRC_EXTRA8, audsrc, type, "SRC_EXTRA8");
                                CheckAddSrcCodeFor(Actions.SRC_EXTRA9, audsrc, type, "SRC_EXTRA9");
                                CheckAddSrcCodeFor(Actions.SRC_EXTRA10, audsrc, type, "SRC_EXTRA10");
                                // When none of the checks added anything, a plain string
                                // placeholder is shown, selected and locked, and the method
                                // returns before the closing step.
                                if (cmbAction.Items.Count == 0)
                                {
                                    cmbAction.Items.Add(RsmPSTxt.GetString("NoExtraCodes"));
                                    cmbAction.SelectedIndex = 0;
                                    cmbAction.Enabled = false;
                                    return;
                                }
                            }
                        }
                        else
                        {
                            // Other devices are located the same way as audio sources, except that
                            // a serial device matches when its mOtherDevice equals the device's
                            // hash.
                            TTOtherDevice od = tabel.otherdevices[TTOtherDevice.GenerateLookUpKey(mFncset.Centrale, mFncset.Load)];
                            TTSerialDevice dev = null;
                            foreach (InputInterface bus in tabel.InputInterfaces.Values)
                            {
                                if (bus.mOtherDevs.ContainsKey(od.GetHashCode()))
                                {
                                    foreach (SerialOutput output in bus.mIRtable.mOutputs)
                                    {
                                        foreach (TTSerialDevice d in output.mDevices)
                                        {
                                            if (d.mOtherDevice == od.GetHashCode())
                                            {
                                                dev = d;
                                                break;
                                            }
                                        }
                                        if (dev != null)
                                            break;
                                    }
                                    break;
                                }
                            }
                            if (dev != null)
                            {
                                SerialBrand libr = SerialLibrary.mSerialBrands[dev.mBrand];
                                SerialType type = libr.mTypes[dev.mType];
                                // The loop counter is cast straight to Actions, so action codes 1
                                // through 40 are each passed on with the same label key and the
                                // counter as the extra argument.
                                for (int i = 1; i <= 40; i++)
                                {
                                    CheckAddOtherCodeFor((Actions)i, od, type, "OTHER_CODEX", i);
                                }
                            }
                        }
                        break;
                    case (int)Functions.VOICE_ZONE:
                    case (int)Functions.VOICE_PLOT:
                        int zone = mFncset.Load;
                        // A load of -1 means no zone is chosen, so no voice actions are listed.
                        if(zone == -1)
                            break;
                        TTAudioZone z = tabel.audiozones[TTAudioZone.GenerateLookUpKey(mFncset.Centrale, mFncset.Load)];
                        // When the zone has no serial device, de is null and the fixed list in the
                        // else branch is used instead of the amplifier's capabilities.
                        TTSerialDevice de = DoipTableManager.GetSerialDeviceForAudioZone(z);
                        // The details entry only appears when the parent is an LT_COMMAND whose
                        // option is VoiceZone_Details.
                        if (mParentFnc == (int)Logic.LT_COMMAND && mParentOpt == (int)Actions.VoiceZone_Details)
                            cmbAction.Items.Add(new CmbObject((int)Actions.VoiceZone_Details, RsmPSTxt.GetString("AUDIO_Details")));

                        if (de != null)
                        {
                            // The library type for the amplifier is cast to SerialTypeAmplifier.
                            // Its zone codes decide which optional entries are offered.
                            SerialTypeAmplifier tp = (SerialTypeAmplifier)SerialLibrary.GetSerialTypeForDevice(de);
                            // The zone's position is its hash's index in the device's mZones list.
                            // The off entry is added only when the amplifier returns a non-null
                            // code for that position.
                            if (tp.GetZoneCodeFor(Actions.AUDIOOFF, de.mZones.IndexOf(z.GetHashCode()), true) != null)
                                cmbAction.Items.Add(new CmbObject((int)Actions.AUDIOOFF, RsmPSTxt.GetString("AUDIOOFF")));
                            // SCS adds the switch entry plus the volume actions. MVS adds the same
                            // unless mFncset.mFnc equals 3. Any other view, GUIS included, gets
                            // only the volume actions.
                            switch (view)
                            {
                                case Views.SCS:
                                    cmbAction.Items.Add(new CmbObject((int)Actions.AUDIOSWITCH, RsmPSTxt.GetString("AUDIOSWITCH")));
                                    AddAudioVolumeActions(tp, de, z, view);
                                    break;
                                case Views.MVS:
                                    if (mFncset.mFnc != 3)
                                    {
                                        cmbAction.Items.Add(new CmbObject((int)Actions.AUDIOSWITCH, RsmPSTxt.GetString("AUDIOSWITCH")));
                                        AddAudioVolumeActions(tp, de, z, view);
                                    }
                                    break;
                                default:
                                    AddAudioVolumeActions(tp, de, z, view);
                                    break;
                            }
                            // Inputs are passed 1-based to the conversion helpers, so mInputs[0]
                            // becomes InputNrToSource(1). Inputs that are unavailable or have Nr 0
                            // are skipped.
                            for (int i = 0; i < z.mInputs.Length; i++)
                            {
                                TTAudZoneInput inp = z.mInputs[i];
                                if (inp.Available && inp.Nr != 0)
                                {
                                    // The source behind an input is looked up by the input's
                                    // central number, cast to byte, and its Nr.
                                    TTAudioSource audsrc = tabel.Audsources[TTAudioSource.GenerateLookUpKey((byte)inp.CentralNr, inp.Nr)];
                                    // GUIS shows one entry per source, labelled with the bare
                                    // source name. Other views get three entries per source, whose
                                    // labels come from format strings that take the source name.
                                    if (view == Views.GUIS)
                                        cmbAction.Items.Add(new CmbObject(InputNrToSource(i + 1), audsrc.Name));
                                    else
                                    {
                                        cmbAction.Items.Add(new CmbObject(InputNrToSourcePlay(i + 1), string.Format(RsmPSTxt.GetString("AUDIOPLAY"), audsrc.Name)));
                                        cmbAction.Items.Add(new CmbObject(InputNrToSource(i + 1), string.Format(RsmPSTxt.GetString("AUDIOPLAYNEXT"), audsrc.Name)));
                                        cmbAction.Items.Add(new CmbObject(InputNrToExtraSource(i + 1), string.Format(RsmPSTxt.GetString("AUDIOPRESET_PREV"), audsrc.Name)));
                                    }
                                }
                            }
                            // GUIS stops here, so the navigation, mute, key and extra entries
                            // below are only offered in the other views.
                            if (view == Views.GUIS)
                                break;
                            // NEXT and PREVIOUS use literal labels rather than resource strings.
                            cmbAction.Items.Add(new CmbObject((int)Actions.SRC_NEXT, "NEXT"));
                            cmbAction.Items.Add(new CmbObject((int)Actions.SRC_PREV, "PREVIOUS"));
                            if (tp.GetZoneCodeFor(Actions.AUDIOMUTE, de.mZones.IndexOf(z.GetHashCode()), true) != null)
                                cmbAction.Items.Add(new CmbObject((int)Actions.AUDIOMUTE, RsmPSTxt.GetString("AUDIOMUTE")));
                            // The all-off entry needs both a nonzero mAllOff on the amplifier type
                            // and a zone code for it.
                            if (tp.mAllOff != 0 && tp.GetZoneCodeFor(Actions.AUDIOLOFF, de.mZones.IndexOf(z.GetHashCode()), true) != null)
                                cmbAction.Items.Add(new CmbObject((int)Actions.AUDIOLOFF, RsmPSTxt.GetString("AUDIOLOFF")));
                            cmbAction.Items.Add(new CmbObject((int)Actions.AUDIOKEY1, RsmPSTxt.GetString("AUDIOKEY1")));
                            cmbAction.Items.Add(new CmbObject((int)Actions.AUDIOKEY2, RsmPSTxt.GetString("AUDIOKEY2")));
                            cmbAction.Items.Add(new CmbObject((int)Actions.AUDIOKEY3, RsmPSTxt.GetString("AUDIOKEY3")));
                            cmbAction.Items.Add(new CmbObject((int)Actions.AUDIOKEY4, RsmPSTxt.GetString("AUDIOKEY4")));
                            cmbAction.Items.Add(new CmbObject((int)Actions.AUDIOKEY5, RsmPSTxt.GetString("AUDIOKEY5")));
                            cmbAction.Items.Add(new CmbObject((int)Actions.AUDIOKEY6, RsmPSTxt.GetString("AUDIOKEY6")));
                            cmbAction.Items.Add(new CmbObject((int)Actions.AUDIOKEY7, RsmPSTxt.GetString("AUDIOKEY7")));
                            cmbAction.Items.Add(new CmbObject((int)Actions.AUDIOKEY8, RsmPSTxt.GetString("AUDIOKEY8")));
                            cmbAction.Items.Add(new CmbObject((int)Actions.AUDIOKEY9, RsmPSTxt.GetString("AUDIOKEY9")));
                            cmbAction.Items.Add(new CmbObject((int)Actions.AUDIOKEY0, RsmPSTxt.GetString("AUDIOKEY0")));
                            // The ten extra source keys are only listed when the amplifier does
                            // not itself control the sources.
                            if (!tp.AmplifierControlsSources)
                            {
                                cmbAction.Items.Add(new CmbObject((int)Actions.SRC_EXTRA1, RsmPSTxt.GetString("SRC_EXTRA1")));
                                cmbAction.Items.Add(new CmbObject((int)Actions.SRC_EXTRA2, RsmPSTxt.GetString("SRC_EXTRA2")));
                                cmbAction.Items.Add(new CmbObject((int)Actions.SRC_EXTRA3, RsmPSTxt.GetString("SRC_EXTRA3")));
                                cmbAction.Items.Add(new CmbObject((int)Actions.SRC_EXTRA4, RsmPSTxt.GetString("SRC_EXTRA4")));
                                cmbAction.Items.Add(new CmbObject((int)Actions.SRC_EXTRA5, RsmPSTxt.GetString("SRC_EXTRA5")));
                                cmbAction.Items.Add(new CmbObject((int)Actions.SRC_EXTRA6, RsmPSTxt.GetString("SRC_EXTRA6")));
                                cmbAction.Items.Add(new CmbObject((int)Actions.SRC_EXTRA7, RsmPSTxt.GetString("SRC_EXTRA7")));
                                cmbAction.Items.Add(new CmbObject((int)Actions.SRC_EXTRA8, RsmPSTxt.GetString("SRC_EXTRA8")));
                                cmbAction.Items.Add(new CmbObject((int)Actions.SRC_EXTRA9, RsmPSTxt.GetString("SRC_EXTRA9")));
                                cmbAction.Items.Add(new CmbObject((int)Actions.SRC_EXTRA10, RsmPSTxt.GetString("SRC_EXTRA10")));
                            }
                            // Linking is offered only when DoipTableManager finds at least one
                            // other zone this zone can link to.
                            IList<TTAudioZone> zones = DoipTableManager.GetLinkableZones(z);
                            if (zones.Count > 0)
                                cmbAction.Items.Add(new CmbObject((int)Actions.AUDIO_LINK, RsmPSTxt.GetString("AUDIO_LINK")));
                        }
                        else
                        {
                            // Without a serial device, every source, long-press, off, mute and key
                            // entry is listed, whatever the hardware supports. Here the key
                            // entries start with key 0.
                            cmbAction.Items.Add(new CmbObject((int)Actions.AUDIOFM, RsmPSTxt.GetString("AUDIOFM")));
                            cmbAction.Items.Add(new CmbObject((int)Actions.AUDIOCD, RsmPSTxt.GetString("AUDIOCD")));
                            cmbAction.Items.Add(new CmbObject((int)Actions.AUDIOTAPE, RsmPSTxt.GetString("AUDIOTAPE")));
                            cmbAction.Items.Add(new CmbObject((int)Actions.AUDIOVIDEO, RsmPSTxt.GetString("AUDIOVIDEO")));
                            cmbAction.Items.Add(new CmbObject((int)Actions.AUDIOAUX, RsmPSTxt.GetString("AUDIOAUX")));
                            cmbAction.Items.Add(new CmbObject((int)Actions.AUDIOSRC6, RsmPSTxt.GetString("AUDIOSRC6")));
                            cmbAction.Items.Add(new CmbObject((int)Actions.AUDIOSRC7, RsmPSTxt.GetString("AUDIOSRC7")));
                            cmbAction.Items.Add(new CmbObject((int)Actions.AUDIOSRC8, RsmPSTxt.GetString("AUDIOSRC8")));
                            cmbAction.Items.Add(new CmbObject((int)Actions.AUDIOLFM, RsmPSTxt.GetString("AUDIOLFM")));
                            cmbAction.Items.Add(new CmbObject((int)Actions.AUDIOLCD, RsmPSTxt.GetString("AUDIOLCD")));
                            cmbAction.Items.Add(new CmbObject((int)Actions.AUDIOLTAPE, RsmPSTxt.GetString("AUDIOLTAPE")));
                            cmbAction.Items.Add(new CmbObject((int)Actions.AUDIOLVIDEO, RsmPSTxt.GetString("AUDIOLVIDEO")));
                            cmbAction.Items.Add(new CmbObject((int)Actions.AUDIOLAUX, RsmPSTxt.GetString("AUDIOLAUX")));
                            cmbAction.Items.Add(new CmbObject((int)Actions.AUDIOLSRC6, RsmPSTxt.GetString("AUDIOLSRC6")));
                            cmbAction.Items.Add(new CmbObject((int)Actions.AUDIOLSRC7, RsmPSTxt.GetString("AUDIOLSRC7")));
                            cmbAction.Items.Add(new CmbObject((int)Actions.AUDIOLSRC8, RsmPSTxt.GetString("AUDIOLSRC8")));
                            cmbAction.Items.Add(new CmbObject((int)Actions.AUDIOOFF, RsmPSTxt.GetString("AUDIOOFF")));
                            // GUIS adds nothing extra. SCS adds switch, up and down. MVS adds up
                            // and down unless mFncset.mFnc equals 3. Other views add up and down.
                            switch (view)
                            {
                                case Views.GUIS:
                                    break;
                                case Views.SCS:
                                    cmbAction.Items.Add(new CmbObject((int)Actions.AUDIOSWITCH, RsmPSTxt.GetString("AUDIOSWITCH")));
                                    cmbAction.Items.Add(new CmbObject((int)Actions.AUDIOUP, RsmPSTxt.GetString("AUDIOUP")));
                                    cmbAction.Items.Add(new CmbObject((int)Actions.AUDIODOWN, RsmPSTxt.GetString("AUDIODOWN")));
                                    break;
                                case Views.MVS:
                                    if (mFncset.mFnc != 3)
                                    {
                                        cmbAction.Items.Add(new CmbObject((int)Actions.AUDIOUP, RsmPSTxt.GetString("AUDIOUP")));
                                        cmbAction.Items.Add(new CmbObject((int)Actions.AUDIODOWN, RsmPSTxt.GetString("AUDIODOWN")));
                                    }
                                    break;
                                default:
                                    cmbAction.Items.Add(new CmbObject((int)Actions.AUDIOUP, RsmPSTxt.GetString("AUDIOUP")));
                                    cmbAction.Items.Add(new CmbObject((int)Actions.AUDIODOWN, RsmPSTxt.GetString("AUDIODOWN")));
                                    break;
                            }
                            cmbAction.Items.Add(new CmbObject((int)Actions.AUDIOMUTE, RsmPSTxt.GetString("AUDIOMUTE")));
                            cmbAction.Items.Add(new CmbObject((int)Actions.AUDIOLOFF, RsmPSTxt.GetString("AUDIOLOFF")));
                            cmbAction.Items.Add(new CmbObject((int)Actions.AUDIOKEY0, RsmPSTxt.GetString("AUDIOKEY0")));
                            cmbAction.Items.Add(new CmbObject((int)Actions.AUDIOKEY1, RsmPSTxt.GetString("AUDIOKEY1")));
                            cmbAction.Items.Add(new CmbObject((int)Actions.AUDIOKEY2, RsmPSTxt.GetString("AUDIOKEY2")));
                            cmbAction.Items.Add(new CmbObject((int)Actions.AUDIOKEY3, RsmPSTxt.GetString("AUDIOKEY3")));
                            cmbAction.Items.Add(new CmbObject((int)Actions.AUDIOKEY4, RsmPSTxt.GetString("AUDIOKEY4")));
                            cmbAction.Items.Add(new CmbObject((int)Actions.AUDIOKEY5, RsmPSTxt.GetString("AUDIOKEY5")));
                            cmbAction.Items.Add(new CmbObject((int)Actions.AUDIOKEY6, RsmPSTxt.GetString("AUDIOKEY6")));
                            cmbAction.Items.Add(new CmbObject((int)Actions.AUDIOKEY7, RsmPSTxt.GetString("AUDIOKEY7")));
                            cmbAction.Items.Add(new CmbObject((int)Actions.AUDIOKEY8, RsmPSTxt.GetString("AUDIOKEY8")));
                            cmbAction.Items.Add(new CmbObject((int)Actions.AUDIOKEY9, RsmPSTxt.GetString("AUDIOKEY9")));
                        }
                        break;
                    case (int)Functions.ADC:
                    case (int)Functions.ADC_32B:
                        // A load of -1 means no sensor is chosen, so the list stays empty.
                        if (mFncset.Load == -1)
                            break;
                        TTSensor sensor;
                        // If the sensor lookup throws for any reason, the method returns with an
                        // empty list and skips the closing step, so Enabled keeps whatever value
                        // it had.
                        try
                        {
                            sensor = tabel.Sensors[mFncset.Load];
                        }
                        catch(Exception ex)
                        {
                            string m_strMsg = ex.Message;
                            return;
                        }
                        // In Short mode under an LT_COMMAND parent with the Sens_Details option,
                        // the details entry is added and written into mFncset.Act so the closing
                        // loop selects it. Execution then continues, and more entries may follow.
                        if (mParentFnc == (int)Logic.LT_COMMAND && mParentOpt == (int)Actions.Sens_Details && FncSelectorMode == FncSelectorMode.Short)
                        {
                            cmbAction.Items.Add(new CmbObject((int)Actions.Sens_Details, RsmPSTxt.GetString("SENS_Details")));
                            mFncset.Act = (int)Actions.Sens_Details;
                        }
                        else if (mParentFnc == (int)Logic.LT_TEMP_COMMAND)
                        {
                            // A temperature-command parent only gets the state entry. The break
                            // skips every later sensor entry, including the GUIS ones.
                            cmbAction.Items.Add(new CmbObject((int)Actions.SENS_ISON, RsmPSTxt.GetString("IDS_TempState")));
                            break;
                        }
                        // Temperature sensors only get entries when they are controlled. An
                        // uncontrolled temperature sensor reaches the GUIS block with nothing
                        // added here.
                        if(sensor.IsTemperatureSensor()) {
                            if(sensor.IsControlled())
                            {
                                // A graphs parent with option 1 gets just these four entries, one
                                // of which is a Logic code used as an action code. The break skips
                                // the GUIS block below.
                                if(mParentFnc == (int)Logic.GRAPHS && mParentOpt == 1)
                                {
                                    cmbAction.Items.Add(new CmbObject((int)Actions.Comfort, RsmPSTxt.GetString("TEMPDAG")));
                                    cmbAction.Items.Add(new CmbObject((int)Actions.EconomyA, RsmPSTxt.GetString("TEMPNACHT")));
                                    cmbAction.Items.Add(new CmbObject((int)Actions.Continuous, RsmPSTxt.GetString("TEMPSTANDBY")));
                                    cmbAction.Items.Add(new CmbObject((int)Logic.TMP_TARGET_SETTEMP_C1, RsmPSTxt.GetString("TEMPMANUAL_TARGET")));
                                    break;
                                } else {
                                    // Code 104 is a literal. When no action is stored yet, 104 is
                                    // written into mFncset.Act so the closing loop selects this
                                    // entry by default.
                                    cmbAction.Items.Add(new CmbObject(104, RsmPSTxt.GetString("TEMPONOFF")));
                                    if (mFncset.Act == 0)
                                        mFncset.Act = 104;

                                    // A time-switch parent at index 1 gets only the three
                                    // day/night/standby combinations. Every other parent gets the
                                    // single-mode entries plus, outside GUIS, the extended set.
                                    if (mParentFnc == (int)Logic.TIMESWITCH && mParentIndex == 1)
                                    {
                                        cmbAction.Items.Add(new CmbObject((int)Actions.AUTO, RsmPSTxt.GetString("TEMPDAYNIGHT")));
                                        cmbAction.Items.Add(new CmbObject((int)Actions.DayStandby, RsmPSTxt.GetString("TEMPDAYSTANDBY")));
                                        cmbAction.Items.Add(new CmbObject((int)Actions.StandbyE, RsmPSTxt.GetString("TEMPSTANDBYNIGHT")));
                                    } else {
                                        cmbAction.Items.Add(new CmbObject((int)Actions.Comfort, RsmPSTxt.GetString("TEMPDAG")));
                                        cmbAction.Items.Add(new CmbObject((int)Actions.EconomyA, RsmPSTxt.GetString("TEMPNACHT")));
                                        cmbAction.Items.Add(new CmbObject((int)Actions.Continuous, RsmPSTxt.GetString("TEMPSTANDBY")));
                                        cmbAction.Items.Add(new CmbObject((int)Actions.Antifrost, RsmPSTxt.GetString("TEMPFROST")));
                                        if (view != Views.GUIS) {
                                            // The up and down entries are left out only when the
                                            // parent is LT_COMMAND and the option is Sens_Details
                                            // together. For example, LT_COMMAND with any other
                                            // option still gets them.
                                            if (mParentFnc != (int)Logic.LT_COMMAND || mParentOpt != (int)Actions.Sens_Details) {
                                                cmbAction.Items.Add(new CmbObject((int)Actions.UP, RsmPSTxt.GetString("TEMPUP")));
                                                cmbAction.Items.Add(new CmbObject((int)Actions.DOWN, RsmPSTxt.GetString("TEMPDOWN")));
                                            }
                                            cmbAction.Items.Add(new CmbObject((int)Actions.AUTO, RsmPSTxt.GetString("TEMPDAYNIGHT")));
                                            cmbAction.Items.Add(new CmbObject((int)Actions.DayStandby, RsmPSTxt.GetString("TEMPDAYSTANDBY")));
                                            cmbAction.Items.Add(new CmbObject((int)Actions.EconomyE, RsmPSTxt.GetString("TEMPSTANDBYNIGHT")));
                                            cmbAction.Items.Add(new CmbObject((int)Logic.TMP_TARGET_SETTEMP_C1, RsmPSTxt.GetString("TEMPMANUAL_TARGET")));
                                        }
                                    }
                                    // The window-open entry is only offered when the parent
                                    // function is a digital input.
                                    if (ParentFunctionIsDigitalInput())
                                        cmbAction.Items.Add(new CmbObject((int)Actions.AUTOWIND, RsmPSTxt.GetString("TEMPWINDOWOPEN")));
                                    
                                    if (sensor.IsMultiMode())
                                    {
                                        // The auto heat/cool entry needs the sensor to allow it
                                        // and either no table or a global delta temperature above
                                        // zero. Each of the other mode entries depends only on its
                                        // own sensor flag.
                                        if(sensor.AllowAutoHeatCool && (tabel == null || tabel.GlbVar.getDeltaTempVal() > 0f))
                                            cmbAction.Items.Add(new CmbObject((int)Actions.AUTOMODE, RsmPSTxt.GetString("TEMPAUTO")));
                                        if(sensor.AllowHeating)
                                            cmbAction.Items.Add(new CmbObject((int)Actions.HEATMODE, RsmPSTxt.GetString("TEMPHEAT")));
                                        if(sensor.AllowCooling)
                                            cmbAction.Items.Add(new CmbObject((int)Actions.COOLMODE, RsmPSTxt.GetString("TEMPCOOL")));
                                        if (sensor.AllowVentilation)
                                            cmbAction.Items.Add(new CmbObject((int)Actions.AUTOVENT, RsmPSTxt.GetString("TEMPVENT")));
                                        if (sensor.AllowDry)
                                            cmbAction.Items.Add(new CmbObject((int)Actions.DRY, RsmPSTxt.GetString("TEMPDRY")));
                                    }
                                    // Ventilation convectors add heat protection and a stop entry
                                    // ahead of the speed entries.
                                    if(sensor.GetSensType() == (int)SensorType.VENTILCONVECTOR)
                                    {
                                        cmbAction.Items.Add(new CmbObject((int)Actions.HEATPROT, RsmPSTxt.GetString("TEMPHEATP")));
                                        cmbAction.Items.Add(new CmbObject((int)Actions.SPEEDOFF, RsmPSTxt.GetString("TEMPSTOP")));
                                    }
                                    if (sensor.HasAutoSpeed)
                                        cmbAction.Items.Add(new CmbObject((int)Actions.SPEEDAUTO, RsmPSTxt.GetString("TEMPSPAUTO")));
                                    // A sensor with two speeds gets SPEED1 and SPEED3, skipping
                                    // the medium SPEED2. Three speeds get all three entries, and
                                    // any other count adds none.
                                    switch(sensor.SpeedCount)
                                    {
                                        case 2:
                                            cmbAction.Items.Add(new CmbObject((int)Actions.SPEED1, RsmPSTxt.GetString("TEMPSPLOW")));
                                            cmbAction.Items.Add(new CmbObject((int)Actions.SPEED3, RsmPSTxt.GetString("TEMPSPHIGH")));
                                            break;
                                        case 3:
                                            cmbAction.Items.Add(new CmbObject((int)Actions.SPEED1, RsmPSTxt.GetString("TEMPSPLOW")));
                                            cmbAction.Items.Add(new CmbObject((int)Actions.SPEED2, RsmPSTxt.GetString("TEMPSPMED")));
                                            cmbAction.Items.Add(new CmbObject((int)Actions.SPEED3, RsmPSTxt.GetString("TEMPSPHIGH")));
                                            break;
                                    }
                                    // Air-conditioning sensors get the seven fixed directions
                                    // followed by swing.
                                    if(sensor.GetSensType() == (int)SensorType.AIRCONDITION)
                                    {
                                        cmbAction.Items.Add(new CmbObject((int)Actions.DIRECTION0, RsmPSTxt.GetString("TEMPDIR0")));
                                        cmbAction.Items.Add(new CmbObject((int)Actions.DIRECTION1, RsmPSTxt.GetString("TEMPDIR1")));
                                        cmbAction.Items.Add(new CmbObject((int)Actions.DIRECTION2, RsmPSTxt.GetString("TEMPDIR2")));
                                        cmbAction.Items.Add(new CmbObject((int)Actions.DIRECTION3, RsmPSTxt.GetString("TEMPDIR3")));
                                        cmbAction.Items.Add(new CmbObject((int)Actions.DIRECTION4, RsmPSTxt.GetString("TEMPDIR4")));
                                        cmbAction.Items.Add(new CmbObject((int)Actions.DIRECTION5, RsmPSTxt.GetString("TEMPDIR5")));
                                        cmbAction.Items.Add(new CmbObject((int)Actions.DIRECTION6, RsmPSTxt.GetString("TEMPDIR6")));
                                        cmbAction.Items.Add(new CmbObject((int)Actions.DIRECTIONSWING, RsmPSTxt.GetString("TEMPDIRSWING")));
                                    }
                                    if (sensor.HasSwing)
                                        cmbAction.Items.Add(new CmbObject((int)Actions.DIRECTIONSWING, RsmPSTxt.GetString("TEMPDIRSWING")));
                                }
                            }
                        } else {
                            // A non-temperature sensor only gets entries when either of its first
                            // two function slots is above 0. The up, down and auto entries are
                            // further limited to non-time-switch parents outside GUIS.
                            if (  sensor.GetFnc(0) > 0
                                || sensor.GetFnc(1) > 0) {
                                cmbAction.Items.Add(new CmbObject(104, RsmPSTxt.GetString("TEMPONOFF")));
                                cmbAction.Items.Add(new CmbObject((int)Actions.Comfort,   RsmPSTxt.GetString("TEMPDAG")));
                                cmbAction.Items.Add(new CmbObject((int)Actions.EconomyA,  RsmPSTxt.GetString("TEMPNACHT")));
                                if (mParentFnc != (int)Logic.TIMESWITCH && view != Views.GUIS) {
                                    cmbAction.Items.Add(new CmbObject((int)Actions.UP,        RsmPSTxt.GetString("TEMPUP")));
                                    cmbAction.Items.Add(new CmbObject((int)Actions.DOWN,      RsmPSTxt.GetString("TEMPDOWN")));
                                    cmbAction.Items.Add(new CmbObject((int)Actions.AUTO,      RsmPSTxt.GetString("TEMPDAYNIGHT")));
                                }
                            }
                        }
                        // Under an LT_COMMAND parent with option 48 or 62, every sensor type
                        // except heated floor gets the Sens_Details code, labelled as the value.
                        if (mParentFnc == (int)Logic.LT_COMMAND && (mParentOpt == 48 || mParentOpt == 62) && (sensor.GetSensType() != (int)SensorType.HEATEDFLOOR))
                            cmbAction.Items.Add(new CmbObject((int)Actions.Sens_Details, RsmPSTxt.GetString("SENS_Value")));
                        // In the GUIS view, sensors also offer Logic codes for reading state and
                        // values, not just commands.
                        if (view == Views.GUIS)
                        {
                            if(sensor.IsTemperatureSensor())
                            {
                                // The measured-value entry is only added when the sensor has a
                                // measured value, while the target entry is always added for
                                // temperature sensors.
                                if (sensor.HasMeasuredValue)
                                    cmbAction.Items.Add(new CmbObject((int)Logic.TMP_CURRENT_TEMP, RsmPSTxt.GetString("TEMP_MEASURED")));
                                cmbAction.Items.Add(new CmbObject((int)Logic.TMP_TARGET, RsmPSTxt.GetString("IS_TEMPMANUAL_TARGET")));
                                if (sensor.IsCyladexTemperatureSensor())
                                {
                                    cmbAction.Items.Add(new CmbObject((int)Logic.TMP_HAS_HEAT_REQ, RsmPSTxt.GetString("TEMP_HEAT_REQUESTED")));
                                    cmbAction.Items.Add(new CmbObject((int)Logic.TMP_HAS_COOL_REQ, RsmPSTxt.GetString("TEMP_COOL_REQUESTED")));
                                }
                                if (sensor.GetSensType() == (int)SensorType.HEATINGP)
                                {
                                    // HEATINGP sensors get a second measured-value entry with a
                                    // different code, labelled with the measured-value text
                                    // followed by a plus sign.
                                    cmbAction.Items.Add(new CmbObject((int)Logic.TMP_CURRENT_TEMP_INT, string.Format("{0}+", RsmPSTxt.GetString("TEMP_MEASURED"))));
                                }
                            } else {
                                // Non-temperature sensors in GUIS offer their on/off state and
                                // their manual target.
                                cmbAction.Items.Add(new CmbObject((int)Logic.ONOFF, RsmPSTxt.GetString("IDS_TempState")));
                                cmbAction.Items.Add(new CmbObject((int)Logic.TMP_TARGET, RsmPSTxt.GetString("IS_MANUAL_TARGET")));
                            }
                        }
                        break;
                    case (int)Functions.CMP:
                        // Comparisons get a single result entry, which the closing step selects
                        // while leaving the box disabled.
                        cmbAction.Items.Add(new CmbObject((int)Actions.Calculation_Result, RsmPSTxt.GetString("Calculation_Result")));
                        break;
                    case (int)Functions.GUI:

                        try
                        {   
                            // A Centrale of 0 means the load indexes tabel.guis. The list is
                            // No_Change followed by one entry per page, each carrying the page's
                            // index and name, with labels from RsmGui.
                            if(mFncset.Centrale == 0)
                            {
                                DoipGuiTable g = tabel.guis[mFncset.Load];
                                cmbAction.Items.Add(new CmbObject((int)Actions.No_Change, RsmGui.GetString("No_Change")));
                                foreach (GuiPage p in g.mPages)
                                {
                                    cmbAction.Items.Add(new CmbObject(p.GetIndex(), p.mName));
                                }
                            }                            
                            else 
                            {
                                // TS_DISPLAY comes first for every non-zero Centrale. Further
                                // entries depend on the kind of input interface behind the
                                // selected load.
                                cmbAction.Items.Add(new CmbObject((int)Actions.TS_DISPLAY, RsmPSTxt.GetString("TS_DISPLAY")));
                                try
                                {                                    
                                    // The interface is found by the hash of a BusAdres built from
                                    // the selected item's central and load. Any failure in this
                                    // inner block is swallowed, leaving only TS_DISPLAY.
                                    SortItem sit = (SortItem)cmbLoad.SelectedItem;
                                    BusAdres adres = new BusAdres(sit.mCen, sit.GetLd());
                                    InputInterface bus = tabel.InputInterfaces[adres.GetHashCode()];
                                    if (bus.Kind == Interfaces.COMUNICATIONCENTER)
                                    {
                                        // The two camera entries are added once, as soon as one
                                        // door phone has a camera. The break prevents duplicates
                                        // when several do.
                                        foreach (TTVideoDoorPhone d in tabel.videoDoorPhones.Values)
                                        {
                                            if (d.HasCamera)
                                            {
                                                cmbAction.Items.Add(new CmbObject((int)Actions.TS_CAMERA, RsmPSTxt.GetString("TS_CAMERA")));
                                                cmbAction.Items.Add(new CmbObject((int)Actions.TS_CAMERA_MAIL, RsmPSTxt.GetString("TS_CAMERA_MAIL")));
                                                break;
                                            } 
                                        }
                                    }
                                    else if(bus is AURUS_OLED_Interface)
                                    {
                                        // An AURUS OLED interface gets only the goto entry besides
                                        // TS_DISPLAY.
                                        cmbAction.Items.Add(new CmbObject((int)Actions.TS_GOTO, RsmPSTxt.GetString("TS_GOTO")));
                                    }
                                    else if (bus.GetKind() == (int)Interfaces.OPUS232)
                                    {
                                        // OPUS232 uses the same any-camera test but offers
                                        // recording instead of mail.
                                        if (tabel.videoDoorPhones.Values.Any(x => x.HasCamera))
                                        {
                                            cmbAction.Items.Add(new CmbObject((int)Actions.TS_CAMERA, RsmPSTxt.GetString("TS_CAMERA")));
                                            cmbAction.Items.Add(new CmbObject((int)Actions.TS_CAMERA_RECORD, RsmPSTxt.GetString("TS_CAMERA_RECORD")));
                                        }
                                    }
                                } catch (Exception)
                                {
                                    // ignored
                                }
                            }
                        }
                        catch(Exception)
                        {
                        }
                        break;
                    case (int)Functions.LATCH:
                        // A latch under parent 60, or under parent 4 at index 0, returns with an
                        // empty list and skips the closing step, so Enabled keeps its earlier
                        // value.
                        if (mParentFnc == 60
                            || (mParentFnc == 4 && mParentIndex == 0))
                            return;
                        // Under an LT_COMMAND parent the order is the two toggles, set level, then
                        // the three fan-speed entries. Other parents only get set level.
                        if (mParentFnc == (int)Logic.LT_COMMAND)
                        {
                            cmbAction.Items.Add(new CmbObject((int)Actions.Dimmer_ONOFF, RsmPSTxt.GetString("IDS_DimToggleONOFF")));
                            cmbAction.Items.Add(new CmbObject((int)Actions.Dimmer_LVLOFF, RsmPSTxt.GetString("IDS_DimToggleLVLOFF")));
                        }
                        cmbAction.Items.Add(new CmbObject((int)Actions.Dimmer_Set_LVL, RsmPSTxt.GetString("IDS_DimSetLevel")));
                        if (mParentFnc == (int)Logic.LT_COMMAND)
                        {
                            cmbAction.Items.Add(new CmbObject((int)Actions.Dimmer_SetFANSPEED_NEXT, RsmPSTxt.GetString("DimFanSpeedNext")));
                            cmbAction.Items.Add(new CmbObject((int)Actions.Dimmer_SetFANSPEED_UP, RsmPSTxt.GetString("DimFanSpeedUp")));
                            cmbAction.Items.Add(new CmbObject((int)Actions.Dimmer_SetFANSPEED_DOWN, RsmPSTxt.GetString("DimFanSpeedDown")));
                        }
                        break;
                    case (int)Functions.LOCALMOOD:
                        // The screen device is cast directly, so a null lookup result passes
                        // through to the check below. A mood that is missing or not dimmable gets
                        // no entries.
                        var mood = (TTLocalMood) tabel.GetScreenDevice(mFncset.GetTTAdres());

                        if (mood == null || !mood.Dimmable)
                            break;
                        
                        if (mParentFnc == (int)Logic.LT_COMMAND)
                        {
                            cmbAction.Items.Add(new CmbObject((int)Actions.OnOff, RsmPSTxt.GetString("ToggleON_OFF")));
                            cmbAction.Items.Add(new CmbObject((int)Actions.Set_OUT_ON, RsmPSTxt.GetString("Set_LVL_ON")));
                            cmbAction.Items.Add(new CmbObject((int)Actions.Set_OUT_OFF, RsmPSTxt.GetString("Set_LVL_OFF")));
                            // The same odd-parent-index rule as the dimmer adds the up/down
                            // entries.
                            if (mParentIndex % 2 == 1)
                            {
                                cmbAction.Items.Add(new CmbObject((int)Actions.UpDown, RsmPSTxt.GetString("IDS_DimUpDown")));
                                cmbAction.Items.Add(new CmbObject((int)Actions.Up, RsmPSTxt.GetString("IDS_DimUp")));
                                cmbAction.Items.Add(new CmbObject((int)Actions.Down, RsmPSTxt.GetString("IDS_DimDown")));
                            }
                        }
                        // This branch is reached in the 1000 mode because the first switch lets
                        // LOCALMOOD through. It adds the toggle entry and the literal code 2
                        // entry.
                        if (mParentFnc == 1000)
                        {
                            cmbAction.Items.Add(new CmbObject((int) Actions.OnOff,
                                RsmPSTxt.GetString("IDS_DimToggleONOFF")));
                            cmbAction.Items.Add(new CmbObject(2, RsmPSTxt.GetString("IDS_DimUpDown")));
                        }
                        break;
                    case (int)Functions.FAN:
                        // Fans get the same two entries whatever the parent, including when they
                        // come through the 1000 mode.
                        cmbAction.Items.Add(new CmbObject((int) Actions.OnOff,
                            RsmPSTxt.GetString("IDS_DimToggleONOFF")));
                        cmbAction.Items.Add(new CmbObject(2, RsmPSTxt.GetString("IDS_DimUpDown")));
                        break;
                    case (int)Functions.DEVICE:
                        TTDevice device = tabel.GetDevice(mFncset.GetTTAdres());
                        if (device != null)
                        {
                            // The device supplies its own action list, which is copied into the
                            // box in its order. A missing device adds nothing.
                            List<CmbObject> actions = device.GetActions();
                            foreach (CmbObject o in actions)
                                cmbAction.Items.Add(o);
                        }
                        break;
                }
            }
            // The box is only usable when a load is chosen and there is a real choice. For
            // example, Load 3 with one entry stays locked, and Load 3 with four entries is
            // enabled.
            if (mFncset.Load != -1 && cmbAction.Items.Count > 1)
                cmbAction.Enabled = true;
            else
                cmbAction.Enabled = false;
            // A single entry is selected automatically. Otherwise the first entry whose code
            // equals mFncset.Act is selected, and if none matches, any selection made earlier in
            // the method stays.
            if (cmbAction.Items.Count == 1)
                cmbAction.SelectedIndex = 0;
            else
            {
                foreach (CmbObject obj in cmbAction.Items)
                {
                    if (obj.Index == mFncset.Act)
                    {
                        cmbAction.SelectedItem = obj;
                        break;
                    }
                }
            }
        }
    }
}
