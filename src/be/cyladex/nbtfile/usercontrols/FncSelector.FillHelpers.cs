/*
 * Fills the combo boxes and the delay picker of a function selector control from a function set.
 * It covers motor level lists whose labels depend on the view and the motor type, temperature
 * target levels, audio and other-device action entries, fade durations and the delay. setFncSet
 * clones the incoming set into mFncset, then refills the function, load, action and level lists
 * and the delay, with mEventStarted held true while it runs. setTables and setSensorZones store
 * their data and then refill through setFncSet when a set is already loaded. The getters hand the
 * edited set back, either as it is or converted to a FncSet.
 */
using System;
using System.Linq;
using System.Data;
using System.Reactive.Linq;
using System.Resources;
using System.Windows.Forms;
using be.cyladex.irtable.irtable;
using be.cyladex.irtable.irtable.serialtype;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.groups;
using be.cyladex.nbtfile.doip.motors;

#pragma warning disable 1591

namespace be.cyladex.nbtfile.usercontrols
{
    public partial class FncSelector : UserControl
    {
        private bool ParentIsAurusTFT()
        {
            // True only for parent function 100 with parent option 51; every other pair yields
            // false.
            if (this.mParentFnc == 100 && this.mParentOpt == 51) return true;
            else return false;
        }

        /// <summary>
        /// Only appends entries to cmbLevel and never clears it, so each case adds to whatever the
        /// list already holds. For a motor group, the motor used is the device at the address of
        /// the group's first function set. The group must hold at least one set, because First
        /// throws on an empty sequence.
        /// </summary>
        private void FillLevelComboboxForMotor(Views view)
        {
            TTMotorBase motor;

            TTDevice device = this.tabel.GetDevice(this.mFncset.GetTTAdres());
            if (device is TTMotorGroup)
            {
                motor = (TTMotorBase)this.tabel.GetDevice(((TTMotorGroup)device).GetAllFunctionSets().First().GetTTAdres());
            }
            else
            {
                motor = this.GetCurrentMotor();
            }

            // The motor type's zero and hundred texts label the end positions in several cases
            // below.
            MotorType t = this.GetMotorTypeForMotor(motor);
            string zero = t.ZeroText;
            string hundred = t.HundredText;

            switch ((Actions)this.mFncset.Act)
            {
                case Actions.MotorOpenClose:
                case Actions.MotorSlatOpenClose:
                    // Aurus and Enervit get both toggle lists: levels 100 down to 0 suffixed with
                    // the zero text, then 201, 101 to 199 and 200 suffixed with the hundred text.
                    // Other views get a plain 100 down to 0 list.
                    if (view == Views.Aurus)
                    {
                        this.FillLevelComboboxForMotorGoToPositionToggle(motor);
                        this.FillLevelComboboxForMotorGoToPositionToggleDOWN(motor);
                    }

                    else if (view == Views.Enervit)
                    {
                        this.FillLevelComboboxForMotorGoToPositionToggle(motor);
                        this.FillLevelComboboxForMotorGoToPositionToggleDOWN(motor);
                    }

                    else
                    {
                        this.FillLevelComboboxForMotorGoToPosition(motor);
                    }
                    break;

                //up toggle
                case Actions.MotorUp:
                case Actions.MotorSlatUp:
                    if (view == Views.Aurus)
                    {
                        // Aurus offers one entry, level 100, labelled start/stop.
                        this.cmbLevel.Items.Add(new CmbObject(100, RsmPSTxt.GetString("START_STOP")));
                    }
                    else if (view == Views.Enervit)
                    {
                        // Enervit shows the full toggle list only when the stored level lies
                        // strictly between 0 and 100, or when Shift is held during the fill. With
                        // Lvl 50 that is 101 entries labelled like "37% / stop". With Lvl 0 or
                        // 100, and Shift not held, it is the single start/stop entry.
                        if ((this.mFncset.Lvl > 0 && this.mFncset.Lvl < 100) || Control.ModifierKeys.HasFlag(Keys.Shift))
                        {
                            // A null motor skips the per-level support check, so every level from
                            // 100 to 0 gets a plain percent label.
                            this.FillLevelComboboxForMotorGoToPositionToggle(null, RsmPSTxt.GetString("MOTOR_STOP"));
                        }
                        else
                        {
                            this.cmbLevel.Items.Add(new CmbObject(100, RsmPSTxt.GetString("START_STOP")));
                        }
                    }
                    else if (view == Views.IoPerComfort)
                    {
                        // Uses on = 255 and off = 0 instead of a position list.
                        this.cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON")));
                        this.cmbLevel.Items.Add(new CmbObject(0, RsmPSTxt.GetString("OFF")));

                        this.cmbLevel.Enabled = true;
                    }
                    else
                    {
                        // Gives 100 labelled "100%", 99 to 1 as plain percents, and 0 labelled
                        // with the stop text.
                        this.FillLevelComboboxForMotorGoToPosition(RsmPSTxt.GetString("MOTOR_STOP"), "100%");
                    }
                    break;

                //down toggle
                case Actions.MotorDown:
                case Actions.MotorSlatDown:
                    if (view == Views.Aurus)
                    {
                        // Level 100 carries the motor type's zero text, because this action moves
                        // towards the zero end.
                        this.cmbLevel.Items.Add(new CmbObject(100, zero + " / " + RsmPSTxt.GetString("MOTOR_STOP")));
                    }
                    else if (view == Views.Enervit)
                    {
                        this.FillLevelComboboxForMotorGoToPositionToggle(null, RsmPSTxt.GetString("MOTOR_STOP"));
                    }
                    else
                    {
                        // A single null argument selects the motor overload with step 1, which
                        // produces 100 down to 0 as plain percent labels.
                        this.FillLevelComboboxForMotorGoToPosition(null);
                    }
                    break;

                case Actions.MotorPositionDown:
                case Actions.MotorSlatPositionDown:
                    if (view == Views.Aurus)
                    {
                        // Same single level 100 as the down case, but labelled with the hundred
                        // text.
                        this.cmbLevel.Items.Add(new CmbObject(100, hundred + " / " + RsmPSTxt.GetString("MOTOR_STOP")));
                    }
                    else if (view == Views.Enervit)
                    {
                        this.FillLevelComboboxForMotorGoToPositionToggle(null, RsmPSTxt.GetString("MOTOR_STOP"));
                    }
                    else
                    {
                        this.FillLevelComboboxForMotorGoToPosition(null);
                    }
                    break;

                //go to position
                case Actions.MotorGotoPosition:
                case Actions.MotorSlatGotoPosition:
                    // Passing true for the slat flag makes the suffixes fixed "0%" and "100%"
                    // instead of the motor type texts, and names the levels as slat positions.
                    if (view == Views.Enervit)
                    {
                        this.FillLevelComboboxForMotorGoToPositionToggle(motor, 1, true);
                        this.FillLevelComboboxForMotorGoToPositionToggleDOWN(motor, 1, true);
                    }
                    else
                    {
                        this.FillLevelComboboxForMotorGoToPosition(motor, 1, true);
                    }
                    
                    break;

                //delta go-to-position
                case Actions.MotorDeltaGotoPosition:
                case Actions.MotorSlatDeltaGotoPosition:
                    if (view == Views.Enervit)
                    {
                        // Delta steps run from 20 down to 1, so the first entry is the largest
                        // step.
                        for (int i = 20; i > 0; i--)
                            this.cmbLevel.Items.Add(new CmbObject(i, i.ToString() + "% / " + RsmPSTxt.GetString("MOTOR_STOP")));
                    }
                    else
                    {
                        for (int i = 20; i > 0; i--)
                            this.cmbLevel.Items.Add(new CmbObject(i, i.ToString() + "%"));
                    }

                    this.cmbLevel.Enabled = true;
                    break;

                //calibrate motor && slat
                case Actions.MotorCalibration:
                case Actions.MotorSlatCalibration:
                    if (motor != null)
                    {
                        // Calibration offers 202 for the zero limit switch and 203 for the hundred
                        // limit switch. An end is listed only if its switch has a load and it is
                        // not the level already stored. Example: Lvl 202 with both switches loaded
                        // lists only 203. A null motor leaves the list empty, and the box is then
                        // disabled.
                        if (motor.LimitSwitchZero.Load > 0 && this.mFncset.Lvl != 202) this.cmbLevel.Items.Add(new CmbObject(202, zero));
                        if (motor.LimitSwitchHundred.Load > 0 && this.mFncset.Lvl != 203) this.cmbLevel.Items.Add(new CmbObject(203, hundred));
                    }

                    this.cmbLevel.Enabled = (this.cmbLevel.Items.Count > 0) ? true : false;
                    break;

                //stop motor
                case Actions.MotorStop:
                    if (view == Views.Aurus)
                    {
                        // Aurus offers only the on/off entry at 255. Enervit adds a 0 entry. Other
                        // views use plain on and off.
                        this.cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON_OFF")));
                    }
                    else if (view == Views.Enervit)
                    {
                        this.cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON_OFF")));
                        this.cmbLevel.Items.Add(new CmbObject(0, RsmPSTxt.GetString("OFF_OFF")));
                    }
                    else
                    {
                        this.cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON")));
                        this.cmbLevel.Items.Add(new CmbObject(0, RsmPSTxt.GetString("OFF")));
                    }

                    this.cmbLevel.Enabled = (this.cmbLevel.Items.Count > 0) ? true : false;
                    break;
            }
        }

        /// <summary>
        /// 100 is labelled with the hundred text and 0 with the zero text. Levels 99 to 1 go
        /// through the helper with no motor, so they read "99%" to "1%".
        /// </summary>
        private void FillLevelComboboxForMotorGoToPosition(string zero, string hundred)
        {
            this.cmbLevel.Enabled = true;
            this.cmbLevel.Items.Add(new CmbObject(100, hundred));

            for (int i = 99; i > 0; i--) this.AddItempToLevelComboboxForMotorGoToPosition(i, null);

            this.cmbLevel.Items.Add(new CmbObject(0, zero));
        }
        /// <summary>
        /// Walks from 100 down to 0 in steps of step. Step 25 gives 100, 75, 50, 25 and 0. Step
        /// must be at least 1, or the loop never reaches below 0. Levels the motor does not support
        /// are skipped.
        /// </summary>
        private void FillLevelComboboxForMotorGoToPosition(TTMotorBase motor, int step = 1, bool isSletPosition = false)
        {
            this.cmbLevel.Enabled = true;

            for (int i = 100; i >= 0; i = i - step) this.AddItempToLevelComboboxForMotorGoToPosition(i, motor, null, isSletPosition);
        }
        private void FillLevelComboboxForMotorGoToPositionToggle(TTMotorBase motor, int step = 1, bool isSletPosition = false)
        {
            // The suffix comes from the motor type's zero text, which feeds the overload below.
            string offText = GetMotorTypeForMotor(motor).ZeroText;
            FillLevelComboboxForMotorGoToPositionToggle(motor, offText, step, isSletPosition);
        }

        private void FillLevelComboboxForMotorGoToPositionToggle(TTMotorBase motor, string offText, int step = 1, bool isSletPosition = false)
        {
            this.cmbLevel.Enabled = true;
            // Each entry is suffixed " / " plus the off text, or " / 0%" for slat positions.
            for (int i = 100; i >= 0; i = i - step) this.AddItempToLevelComboboxForMotorGoToPosition(i, motor, " / " + (isSletPosition ? "0%" : offText), isSletPosition);
        }

        /// <summary>
        /// Adds, in this order: 201, then 101 up to 199 in steps of step, then 200. With step 1
        /// that gives 201, 101, 102, … 199, 200. Every entry is suffixed with the hundred text, or
        /// "100%" for slat positions.
        /// </summary>
        private void FillLevelComboboxForMotorGoToPositionToggleDOWN(TTMotorBase motor, int step = 1, bool isSletPosition = false)
        {
            string hunText = GetMotorTypeForMotor(motor).HundredText;
            AddItempToLevelComboboxForMotorGoToPosition(201, motor, " / " + (isSletPosition ? "100%" : hunText), isSletPosition);

            for (int i = 101; i < 200; i = i + step)
                this.AddItempToLevelComboboxForMotorGoToPosition(i, motor, " / " + (isSletPosition ? "100%" : hunText), false);

            AddItempToLevelComboboxForMotorGoToPosition(200, motor, " / " + (isSletPosition ? "100%" : hunText), isSletPosition);
        }

        private void AddItempToLevelComboboxForMotorGoToPosition(int level, TTMotorBase motor, string appendText = null, bool isSletPosition = false)
        {
            string name;
            // Without a motor the label is just the level with "%". With a motor, levels it does
            // not support are dropped and the motor supplies the name.
            if (motor == null) name = level.ToString() + "%";
            else
            {
                if (!motor.SupportsLvlGoToPostion(level)) return;
                name = motor.GetNameForLevel(level, isSletPosition);
            }

            if (appendText != null) name += appendText;

            this.cmbLevel.Items.Add(new CmbObject(level, name));
        }

        /// <summary>
        /// Lists targets from the sensor's minimum to its maximum. Each label is i / 10 − 273 with
        /// one decimal, so 2930 shows as 20.0.
        /// </summary>
        private int FillManualTargetLevel(TTSensor sens)
        {
            int fromVal = sens.GetMinimumTdsTarget();
            int toVal = sens.GetMaxTdsTarget();

            // The step is at least 1, so a StepSize of 0 lists every value.
            for (int i = fromVal; i <= toVal; i += Math.Max(1, sens.StepSize))
                this.cmbLevel.Items.Add(new CmbObject(i, DudObject.StaticToString((float)((i / 10.0) - 273.0), 1)));

            // Packs Lvl into the low byte and mOpt into the next byte. Lvl 0x72 with mOpt 0x0B
            // gives 0x0B72 = 2930.
            return this.mFncset.Lvl | (this.mFncset.mOpt << 8);
        }

        /// <summary>
        /// The zone is located by the position of its hash code in the device's zone list; IndexOf
        /// gives −1 when the zone is absent. Each action is offered only when the amplifier has a
        /// code for it on that zone.
        /// </summary>
        private void AddAudioVolumeActions(SerialTypeAmplifier at, TTSerialDevice audDev, TTAudioZone zone, Views view)
        {
            // IoPerComfort gets no volume up or down entries, only volume set.
            if (view != Views.IoPerComfort)
            {
                //volume up & down
                if (at.GetZoneCodeFor(Actions.AudioVolumeUp, audDev.mZones.IndexOf(zone.GetHashCode()), true) != null)
                    this.cmbAction.Items.Add(new CmbObject((int)Actions.AudioVolumeUp, RsmPSTxt.GetString("AUDIOUP")));

                if (at.GetZoneCodeFor(Actions.AudioVolumeDown, audDev.mZones.IndexOf(zone.GetHashCode()), true) != null)
                    this.cmbAction.Items.Add(new CmbObject((int)Actions.AudioVolumeDown, RsmPSTxt.GetString("AUDIODOWN")));
            }

            //volume set
            if (at.GetZoneCodeFor(Actions.AudioVolumeSet, audDev.mZones.IndexOf(zone.GetHashCode()), true) != null)
                this.cmbAction.Items.Add(new CmbObject((int)Actions.AudioVolumeSet, RsmPSTxt.GetString("AUDIO_VOL_SET")));
        }

        /// <summary>
        /// Maps input numbers 1 to 8 to their play actions; any other number gives −1.
        /// </summary>
        private int InputNrToSourcePlay(int i)
        {
            switch (i)
            {
                case 1: return (int)Actions.AudioInput1Play;
                case 2: return (int)Actions.AudioInput2Play;
                case 3: return (int)Actions.AudioInput3Play;
                case 4: return (int)Actions.AudioInput4Play;
                case 5: return (int)Actions.AudioInput5Play;
                case 6: return (int)Actions.AudioInput6Play;
                case 7: return (int)Actions.AudioInput7Play;
                case 8: return (int)Actions.AudioInput8Play;
                default: return -1;
            }
        }

        /// <summary>
        /// Maps input numbers 1 to 8 to their source actions; any other number gives −1.
        /// </summary>
        private int InputNrToSource(int i)
        {
            switch (i)
            {
                case 1: return (int)Actions.AudioSource1;
                case 2: return (int)Actions.AudioSource2;
                case 3: return (int)Actions.AudioSource3;
                case 4: return (int)Actions.AudioSource4;
                case 5: return (int)Actions.AudioSource5;
                case 6: return (int)Actions.AudioSource6;
                case 7: return (int)Actions.AudioSource7;
                case 8: return (int)Actions.AudioSource8;
                default: return -1;
            }
        }

        /// <summary>
        /// Input 5 maps to AudioTuner rather than to a fifth extra source. Numbers outside 1 to 8
        /// give −1.
        /// </summary>
        private int InputNrToExtraSource(int i)
        {
            switch (i)
            {
                case 1: return (int)Actions.AudioSource1Extra;
                case 2: return (int)Actions.AudioSource2Extra;
                case 3: return (int)Actions.AudioSource3Extra;
                case 4: return (int)Actions.AudioSource4Extra;
                case 5: return (int)Actions.AudioTuner;
                case 6: return (int)Actions.AudioSource6Extra;
                case 7: return (int)Actions.AudioSource7Extra;
                case 8: return (int)Actions.AudioSource8Extra;
                default: return -1;
            }
        }

        /// <summary>
        /// True when the source type has a code for the action at the source's number on its
        /// device.
        /// </summary>
        private bool CheckHasSrcCodeFor(Actions code, TTAudioSource src, SerialTypeSource at)
        {
            SerialCode sc = at.GetSourceCodeForAction(code, src.mNrOnDev, false);
            if (sc == null) return false;
            else return true;
        }

        private void CheckAddSrcCodeFor(Actions prosoftaction, TTAudioSource src, SerialTypeAV at, string resname)
        {
            // The cast throws InvalidCastException when at is not a SerialTypeSource.
            SerialCode sc = ((SerialTypeSource)at).GetSourceCodeForAction(prosoftaction, src.mNrOnDev, false);
            if (sc != null)
            {
                // A non-empty DispName from the code wins; otherwise the localized resource text
                // is used.
                if (sc.DispName == null || sc.DispName.Equals(""))
                    this.cmbAction.Items.Add(new CmbObject((int)prosoftaction, RsmPSTxt.GetString(resname)));
                else
                    this.cmbAction.Items.Add(new CmbObject((int)prosoftaction, sc.DispName ));
            }
        }

        private bool CheckHasOtherCodeFor(Actions prosoftaction, SerialType st)
        {
            // True when the serial type defines an "other" code for the action.
            SerialCode sc = st.GetOtherCodeForAction(prosoftaction);
            if (sc == null) return false;
            else return true;
        }

        private void CheckAddOtherCodeFor(Actions prosoftaction, TTOtherDevice src, SerialType at, string resname, int resnr)
        {
            SerialCode sc = at.GetOtherCodeForAction(prosoftaction);
            if (sc != null)
            {
                // Without a DispName, the resource text is used as a format string, and its {0}
                // receives resnr.
                if (sc.DispName == null || sc.DispName.Equals(""))
                    this.cmbAction.Items.Add(new CmbObject((int)prosoftaction, string.Format(RsmPSTxt.GetString(resname), resnr)));
                else
                    this.cmbAction.Items.Add(new CmbObject((int)prosoftaction, sc.DispName ));
            }
        }

        /// <summary>
        /// Both boxes list 16 durations at indices 0 to 15. Fade-in is read from the low nibble of
        /// mOpt and fade-out from the high nibble. Example: mOpt 0x52 selects fade-in 2 (2 s) and
        /// fade-out 5 (7 s).
        /// </summary>
        public void fillcmbFade(Views view)
        {
            this.FadeEnabled = true;

            cmbFadeIn.Text = "";
            cmbFadeIn.Items.Clear();
            cmbFadeIn.Items.Add(new CmbObject(0, "0,5 " + RsmPSTxt.GetString("Seconds")));
            cmbFadeIn.Items.Add(new CmbObject(1, "  1 " + RsmPSTxt.GetString("Seconds")));
            cmbFadeIn.Items.Add(new CmbObject(2, "  2 " + RsmPSTxt.GetString("Seconds")));
            cmbFadeIn.Items.Add(new CmbObject(3, "  3 " + RsmPSTxt.GetString("Seconds")));
            cmbFadeIn.Items.Add(new CmbObject(4, "  4 " + RsmPSTxt.GetString("Seconds")));
            cmbFadeIn.Items.Add(new CmbObject(5, "  7 " + RsmPSTxt.GetString("Seconds")));
            cmbFadeIn.Items.Add(new CmbObject(6, " 10 " + RsmPSTxt.GetString("Seconds")));
            cmbFadeIn.Items.Add(new CmbObject(7, " 15 " + RsmPSTxt.GetString("Seconds")));
            cmbFadeIn.Items.Add(new CmbObject(8, " 30 " + RsmPSTxt.GetString("Seconds")));
            cmbFadeIn.Items.Add(new CmbObject(9, "  1 " + RsmPSTxt.GetString("Minutes")));
            cmbFadeIn.Items.Add(new CmbObject(10, "  2 " + RsmPSTxt.GetString("Minutes")));
            cmbFadeIn.Items.Add(new CmbObject(11, "  5 " + RsmPSTxt.GetString("Minutes")));
            cmbFadeIn.Items.Add(new CmbObject(12, " 10 " + RsmPSTxt.GetString("Minutes")));
            cmbFadeIn.Items.Add(new CmbObject(13, " 15 " + RsmPSTxt.GetString("Minutes")));
            cmbFadeIn.Items.Add(new CmbObject(14, " 30 " + RsmPSTxt.GetString("Minutes")));
            cmbFadeIn.Items.Add(new CmbObject(15, "  1 " + RsmPSTxt.GetString("Hours")));
            int nopeFadeIn;
            // With no load, or with parent function 1000, the box is disabled and shows index 1 (1
            // s).
            if (mFncset.Load == -1 || this.mParentFnc == 1000)
            {
                nopeFadeIn = 1;
                cmbFadeIn.Enabled = false;
            }
            else
            {
                nopeFadeIn = mFncset.mOpt & 15;
                cmbFadeIn.Enabled = true;
            }
            // Selects the entry whose Index matches. If none matches, the selection is left as it
            // was.
            for (int i = 0; i < cmbFadeIn.Items.Count; i++)
            {
                if (((CmbObject) cmbFadeIn.Items[i]).Index == nopeFadeIn) cmbFadeIn.SelectedIndex = i;
            }


            cmbFadeOut.Text = "";
            cmbFadeOut.Items.Clear();
            cmbFadeOut.Items.Add(new CmbObject(0, "0,5 " + RsmPSTxt.GetString("Seconds")));
            cmbFadeOut.Items.Add(new CmbObject(1, "  1 " + RsmPSTxt.GetString("Seconds")));
            cmbFadeOut.Items.Add(new CmbObject(2, "  2 " + RsmPSTxt.GetString("Seconds")));
            cmbFadeOut.Items.Add(new CmbObject(3, "  3 " + RsmPSTxt.GetString("Seconds")));
            cmbFadeOut.Items.Add(new CmbObject(4, "  4 " + RsmPSTxt.GetString("Seconds")));
            cmbFadeOut.Items.Add(new CmbObject(5, "  7 " + RsmPSTxt.GetString("Seconds")));
            cmbFadeOut.Items.Add(new CmbObject(6, " 10 " + RsmPSTxt.GetString("Seconds")));
            cmbFadeOut.Items.Add(new CmbObject(7, " 15 " + RsmPSTxt.GetString("Seconds")));
            cmbFadeOut.Items.Add(new CmbObject(8, " 30 " + RsmPSTxt.GetString("Seconds")));
            cmbFadeOut.Items.Add(new CmbObject(9, "  1 " + RsmPSTxt.GetString("Minutes")));
            cmbFadeOut.Items.Add(new CmbObject(10, "  2 " + RsmPSTxt.GetString("Minutes")));
            cmbFadeOut.Items.Add(new CmbObject(11, "  5 " + RsmPSTxt.GetString("Minutes")));
            cmbFadeOut.Items.Add(new CmbObject(12, " 10 " + RsmPSTxt.GetString("Minutes")));
            cmbFadeOut.Items.Add(new CmbObject(13, " 15 " + RsmPSTxt.GetString("Minutes")));
            cmbFadeOut.Items.Add(new CmbObject(14, " 30 " + RsmPSTxt.GetString("Minutes")));
            cmbFadeOut.Items.Add(new CmbObject(15, "  1 " + RsmPSTxt.GetString("Hours")));

            int nopeFadeOut;
            if (mFncset.Load == -1 || mParentFnc == 1000)
            {
                // The disabled default for fade-out is index 3 (3 s).
                nopeFadeOut = 3;
                cmbFadeOut.Enabled = false;
            }
            else
            {
                // Example: mOpt 0xA7 gives (0xA0) / 16 = 10, which selects "2 Minutes".
                nopeFadeOut = (mFncset.mOpt & 240) / 16;
                cmbFadeOut.Enabled = true;
            }
            for (int i = 0; i < cmbFadeOut.Items.Count; i++)
            {
                if (((CmbObject) cmbFadeOut.Items[i]).Index == nopeFadeOut) cmbFadeOut.SelectedIndex = i;
            }
        }

        /// <summary>
        /// The picker shows the delay in seconds as a time of day added to midnight. Example: 3725
        /// shows as 1:02:05.
        /// </summary>
        public void fillDla()
        {
            dateTimePicker1.Value = new DateTime(2000, 1, 1, 0, 0, 0);

            if (this.mFunction != null)
            {
                // The 100000 default exceeds the 43200 limit, so an unrecognised function type
                // leaves the picker at 0:00:00.
                int delay = 100000;
                // GetType is compared exactly, so subclasses of these types fall through to the
                // default.
                if (this.mFunction.GetType() == typeof(TTLocalMood))
                    delay = ((TTLocalMood)this.mFunction).mDelay[this.mParentIndex];

                else if (this.mFunction.GetType() == typeof(TTTimedFnc))
                    delay = ((TTTimedFnc)this.mFunction).mDelay;

                else if (this.mFunction.GetType() == typeof(TTMotionDetector))
                    delay = ((TTMotionDetector)this.mFunction).Delay;

                else if (this.mFunction.GetType() == typeof(TTFanFnc))
                    delay = ((TTFanFnc)this.mFunction).mDelay;

                // Only delays of at most 43200 seconds (12 hours) are shown; larger values leave
                // the picker at midnight.
                if (delay <= 43200)
                    dateTimePicker1.Value = dateTimePicker1.Value.AddSeconds(delay); ;
            }

            // The delay can be edited only when a load is chosen.
            if (this.mFncset.Load == -1)
            {
                dateTimePicker1.Enabled = false;
            }
            else
            {
                dateTimePicker1.Enabled = true;
            }

        }

        public void setTables(DoipTable t)
        {
            tabel = t;
            // Storing the table first matters, because setFncSet does nothing while the table is
            // null.
            if (mFncset != null) setFncSet(mFncset);
        }

        public void setSensorZones(TTDeviceList<int, TTSensor> sensors)
        {
            if (this.tabel != null)
            {
                // Replaces the table's sensors with a clone of the given list. The call is ignored
                // entirely when no table has been set.
                this.tabel.Sensors = sensors.Clone();
                if (this.mFncset != null) this.setFncSet(this.mFncset);
            }
        }

        public void setParentFnc(int fnc)
        {
            mParentFnc = fnc;
        }

        public void setParentFncKey(int key)
        {
            mParentFncKey = key;
        }

        public void setParentIndex(int index)
        {
            mParentIndex = index;
        }

        public int GetParentIndex()
        {
            return mParentIndex;
        }

        public void setParentOpt(int opt)
        {
            mParentOpt = opt;
        }

        public void setParentBusAdres(BusAdres adr)
        {
            this.mParentBusAdres = adr;
        }

        public void setFncSet(FncSet f)
        {
            // Converts to the internal TTFncSet using the current table, then takes the normal
            // fill path.
            setFncSet(GConvertor.ConvertFncSet(f, this.tabel));
        }

        public void setFncSet(TTFncSet f, int eventTrigger = -1)
        {
            // Without a table the call is ignored and mFncset stays unchanged.
            if (tabel == null) return;
            mEventStarted = true;
            try
            {
                // The control edits its own clone, so the caller's set is not touched until it is
                // read back.
                mFncset = f.Clone();
                fillcmbFunction();
                var v = GetView();
                try
                {
                    // With no function or no load, the control's own centrale is used. A set from
                    // a different centrale falls back to 0. If filling the load list throws, it is
                    // retried with 0.
                    if (mFncset.mFnc == 0 || mFncset.Load == -1)
                    {
                        fillcmbLoad(mCentrale, v);
                    }
                    else if (mCentrale != mFncset.Centrale)
                    {
                        fillcmbLoad(0, v);
                    }
                    else fillcmbLoad(mFncset.Centrale, v);
                }
                catch (Exception)
                {
                    fillcmbLoad(0, v);
                }
                var nope = cmbLoad.SelectedIndex;

                //when the load is changed, the hexcode will be filled again because the cmbAction it already filled
                if (eventTrigger != 7) fillcmbAction(v);

                fillcmbLvl(v);
                fillDla();
            }
            catch (Exception)
            {
                // Any failure during the fill restarts it with an empty TTFncSet.
                setFncSet(new TTFncSet());
            }

            if (this.LayOut == FncSelector.LAYOUT_CONDITION || this.LayOut == LAYOUT_DUAL_LINE_CONDITION)
            {
                // Bindings are cleared before being added again, because WinForms rejects a second
                // binding to the same property.
                this.btnCondition.DataBindings.Clear();
                this.btnCondition.DataBindings.Add("Text", this.mFncset, "ConditionString");
                this.btnCondition.DataBindings.Add("Enabled", this.mFncset, "EnableCondition");
            }

            // mEventStarted is cleared only after the fill and the bindings are done.
            mEventStarted = false;
        }

        public FncSet GetFncSet()
        {
            // Converts the current set back to a FncSet with the current table.
            return GConvertor.ConvertToFncSet(this.GetTTFncSet(), false, true, this.tabel);
        }

        public TTFncSet GetTTFncSet()
        {
            // Returns the control's own instance, so any change the caller makes also changes the
            // control's state.
            return this.mFncset;
        }

        public bool GetNewFncSet()
        {
            // Reads and resets the flag, so only the first call after it is raised returns true.
            bool n = mNewFncSet;
            mNewFncSet = false;
            return n;
        }

        public string GetLevelString()
        {
            try
            {
                // Gives an empty string when nothing is selected.
                if (cmbLevel.SelectedItem == null) return "";
                return cmbLevel.SelectedItem.ToString();
            }
            catch (NullReferenceException)
            {
                return "";
            }
        }

        public string GetDelayString()
        {
            // Produces text like "1h 2m 5s", with no zero padding.
            return
                dateTimePicker1.Value.Hour.ToString() + "h " + dateTimePicker1.Value.Minute.ToString() + "m " +
                dateTimePicker1.Value.Second.ToString() + "s";
        }

        public string GetOptionString()
        {
            try
            {
                // Gives an empty string when no action is selected or reading the selection
                // throws.
                if (cmbAction.SelectedItem == null) return "";
                return cmbAction.SelectedItem.ToString();
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}
