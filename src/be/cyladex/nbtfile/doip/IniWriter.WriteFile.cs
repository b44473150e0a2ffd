/*
 * Serializes a whole DoipTable into a line-based text file named local.ini under DirName through
 * one NbtStreamWriter, writing the header, a single "G" record of global settings, and then one
 * section per object collection in a fixed order. Each object is written as a leading record,
 * usually an "F" record, followed by its "o" option lines, its function-set lines from WriteFncSet
 * and an optional "v" voice-name line. The trailing lines carry no key of their own, so they
 * belong to the record that precedes them. WriteLocalMood is shared by the local-mood loop and by
 * WriteLocalMoodDimmers, which runs for each motion detector just before that detector is written.
 * Writing is not read-only: it sets motor indexes, astro-clock function-set types and
 * motion-detector outputs, and runs message LCD checks on the table.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtfile.doip.groups;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.nbtfile.doip.motors;
using be.cyladex.nbtfile.interfaces;
using Image = System.Drawing.Image;
using static NBTTABLE.TTObject;
using TTObject = NBTTABLE.TTObject;

namespace be.cyladex.nbtfile.doip
{
    public partial class IniWriter : be.cyladex.nbtbase.interfaces.ILogProvider, IDisposable
    {
        #region Private Functions

        /// <summary>
        /// Returns false only when an IOException escapes, after showing a message box; any other
        /// exception type propagates to the caller. The filename argument goes only to the metadata
        /// header, while tofile only decides whether flags and messages look up their central unit.
        /// </summary>
        private bool WriteFile(DoipTable tabel, string filename, bool tofile)
        {
            // Open IniFile (output file)
            try
            {
                // The output path is always DirName plus local.ini, whatever filename is passed.
                // Finish at the end of the try block is the only place the writer is closed.
                var stwr = new NbtStreamWriter(DirName + @"\local.ini");

                // Write File Header Info
                tabel.NbtMetaData.WriteToNbt(stwr, filename);

                // Write global variables (day/nightsettings)
                TTGlobalVar mv = tabel.GlbVar;
                // Seven weekday entries, indexes 0 to 6, are copied so they can be spliced into
                // the middle of the "G" record after fadeOut.
                List<object> WorkDays = new List<object>();

                // nb workdays.
                for (int t = 0; t < 7; t++)
                    WorkDays.Add(mv.workdays[t]);

                // Both settings are narrowed to a byte, and the record writes heating before
                // cooling, the reverse of the order these two locals are declared in.
                var mkoel = (byte)mv.koeling.Value;
                var mver = (byte)tabel.GlbVar.verwarming.Value;
                List<object> GObjects = new List<object>();
                // The field order in GObjects is the layout of the "G" record, so adding, removing
                // or reordering an entry shifts every later field for whatever reads the file.
                GObjects.AddRange(new object[]{"G",(mver),(mkoel),mv.getAnalogDeltaTDS(),
                    mv.getDeltaTempTDS(),mv.getVriesTempTDS(),
                    mv.hysHum,mv.hysLux,mv.outpWait,mv.dlaLong,
                    mv.fadeIn,mv.fadeOut});

                GObjects.AddRange(WorkDays);
                // The six TeltoNummer elements are joined with no separator into a single field,
                // so the digit groups cannot be split apart again from this value alone.
                GObjects.AddRange(new object[]{
                    mv.autoZomertijd,mv.nameKl,mv.nameIns,mv.adres1Kl,
                    mv.adres2Kl,mv.adres1Ins,mv.adres2Ins,
                    string.Format("{0}{1}{2}{3}{4}{5}",
                        mv.TeltoNummer[0],
                        mv.TeltoNummer[1],
                        mv.TeltoNummer[2],
                        mv.TeltoNummer[3],
                        mv.TeltoNummer[4],
                        mv.TeltoNummer[5]),
                    mv.service.mNoactiondla,mv.PcTime, mv.getTimeZone(),mv.BlinkOnError,mv.SmtpServer,mv.SmtpPort,
                    mv.EmailSenderAdres, mv.EmailSenderName, mv.EnableLogging, mv.mPwdProtect, mv.mEnablePwdReset,
                    mv.EnableSunFunctionOverrule, mv.AutoTempZoneON
                    });

                // WriteData receives the whole list as one record, which is why the workdays had
                // to be merged in order before this call.
                stwr.WriteData(GObjects);

                // write the outputpars
                WriteFncSet(mv.outpStart, stwr, 'a');
                // The two global function sets are written right after the "G" record with the tag
                // characters 'a' and 's' to tell them apart.
                WriteFncSet(mv.service.mAlarm, stwr, 's');

                // custum user colors
                for (int t = 0; t < mv.mColors.Count; t++)
                {
                    // One line per custom colour, made of the index and the three channel values,
                    // so index 2 set to pure red becomes "C;2;255;0;0".
                    Color col = mv.mColors[t];
                    stwr.WriteLine("C;" + t.ToString() + ";" + col.R.ToString()
                        + ";" + col.G.ToString() + ";" + col.B.ToString());
                }

                // koel en verw periode
                stwr.WriteLine("D;" + tabel.GlbVar.CtcStartTime.TotalSeconds.ToString() + ";" + tabel.GlbVar.CtcStopTime.TotalSeconds.ToString());


                // Write Energy Management
                tabel.mEnergyManagement.WriteToNbt(stwr, tabel);

                // Write interfaces
                foreach (OutputInterface interf in tabel.ointerfaces.Values)
                {
                    // An Opus dimmer interface with the Option flag set on both relay 0 and relay
                    // 4 is left out entirely, including its "I" record, relays, dimmers and
                    // motors.
                    bool isOk = true;
                    if (interf.GetKind() == (byte)OutputInterface.ConnectionTypes.OpusDimmerInterface)
                        if (interf.mRelays[0].Option && interf.mRelays[4].Option)
                            isOk = false;

                    if (isOk)
                    {
                        // The "I" record holds the interface kind, name, three address parts and
                        // the start numbers of each object range, and the per-object lines below
                        // depend on those start values.
                        stwr.WriteData(new object[]{
                        "I",
                        interf.GetKind(),
                        interf.Name,
                        interf.Address.CentralUnit,
                        interf.Address.Autobus,
                        interf.Address.AutobusAddress,
                        interf.mRelStart,
                        interf.mDimStart,
                        interf.mMotStart,
                        interf.InpStart,
                        interf.SensStart,
                        interf.AudZoneStart,
                        interf.AudSourceStart,
                        interf.OtherDeviceStart,
                        interf.mFanStart,
                            interf.mRgbStart,
                            interf.mTcStart,
                            interf.mDimCount});

                        // Only the V2 dimmer interface gets an extra "o" line, a bit mask of the
                        // Option flags of the dimmers with keys 0 to 7.
                        if (interf.GetKind() == (byte)OutputInterface.ConnectionTypes.OpusDimmerInterfaceV2)
                        {
                            int dimmerBits = 0;
                            for (int i = 0; i < 8; i++)
                            {
                                // Bit i is set when dimmer i has Option set, so Option on dimmers
                                // 0 and 2 gives 1 + 4 = 5 and the line "o;5".
                                if (interf.mDimmers[i].Option) dimmerBits |= (1 << i);
                            }
                            stwr.WriteLine("o;" + dimmerBits.ToString());
                        }

                        // relays
                        foreach (KeyValuePair<int, TTRelay> kvp in interf.mRelays)
                        {
                            // The name passes through CheckName together with the "<NOT USED>"
                            // fallback before it goes into the relay line.
                            string relname = stwr.CheckName(kvp.Value.Name, "<NOT USED>");
                            // The fourth field is the global relay number, the interface's
                            // mRelStart plus the local key, so mRelStart 16 and key 3 give 19.
                            stwr.WriteLine("+;" + kvp.Key.ToString() + ";" + ((int)TTObject.ObjectTypes.Relay).ToString()
                                + ";" + ((int)(interf.mRelStart + kvp.Key)).ToString() + ";" + relname
                                + ";" + kvp.Value.Icon.ToString() + ";" + kvp.Value.Room.ToString() + ";" + kvp.Value.mPower.ToString()
                                + ";" + kvp.Value.Option.ToString());

                            // The voice-name line must come straight after its relay line, since
                            // it has no key of its own.
                            if (!string.IsNullOrEmpty(kvp.Value.VoiceFriendlyName)) stwr.WriteLine("v;" + kvp.Value.VoiceFriendlyName);
                        }

                        // dimmers
                        foreach (KeyValuePair<int, TTDimmer> kvp in interf.mDimmers)
                        {
                            string dimmname = stwr.CheckName(kvp.Value.Name, "<NOT USED>");
                            // The PowerFet test runs before any test on the interface kind, so a
                            // PowerFet dimmer always gets the lamp-type and edge fields. Otherwise
                            // a V3 interface adds the Option flag, an OLED interface adds the RGB
                            // and tunable-white flags, and every other interface writes only the
                            // base fields.
                            if (kvp.Value is TTPowerFetDimmer)
                            {
                                TTPowerFetDimmer dim = kvp.Value as TTPowerFetDimmer;
                                // When there is no curve type, zeros go in the curve id and value
                                // positions so the line keeps the same field count.
                                if (dim.CurveType != null)
                                    stwr.WriteLine("+;" + kvp.Key.ToString() + ";" + ((int)TTObject.ObjectTypes.Dimmer).ToString()
                                        + ";" + ((int)(interf.mDimStart + kvp.Key)).ToString() + ";" + dimmname
                                        + ";" + kvp.Value.MinimumDimLevel.ToString() + ";" + kvp.Value.Icon.ToString() + ";" + kvp.Value.Room.ToString()
                                        + ";" + kvp.Value.mPower.ToString() + ";" + dim.LampTypeId.ToString()
                                        + ";" + ((int)dim.EdgeType).ToString() + ";" + dim.CurveType.Id.ToString()
                                        + ";" + dim.CurveType.Value.ToString());
                                else
                                    stwr.WriteLine("+;" + kvp.Key.ToString() + ";" + ((int)TTObject.ObjectTypes.Dimmer).ToString()
                                        + ";" + ((int)(interf.mDimStart + kvp.Key)).ToString() + ";" + dimmname
                                        + ";" + kvp.Value.MinimumDimLevel.ToString() + ";" + kvp.Value.Icon.ToString() + ";" + kvp.Value.Room.ToString()
                                        + ";" + kvp.Value.mPower.ToString() + ";" + dim.LampTypeId.ToString()
                                        + ";" + ((int)dim.EdgeType).ToString() + ";" + 0.ToString()
                                        + ";" + 0.ToString());
                            }
                            else if (interf.GetKind() == (int)OutputInterface.ConnectionTypes.OpusDimmerInterfaceV3)
                                stwr.WriteLine("+;" + kvp.Key.ToString() + ";" + ((int)TTObject.ObjectTypes.Dimmer).ToString()
                                    + ";" + ((int)(interf.mDimStart + kvp.Key)).ToString() + ";" + dimmname
                                    + ";" + kvp.Value.MinimumDimLevel.ToString() + ";" + kvp.Value.Icon.ToString() + ";" + kvp.Value.Room.ToString()
                                    + ";" + kvp.Value.mPower.ToString() + ";" + kvp.Value.Option.ToString());
                            else if (interf.GetKind() == (byte)OutputInterface.ConnectionTypes.OledInterface)
                                stwr.WriteLine("+;" + kvp.Key.ToString() + ";" + ((int)TTObject.ObjectTypes.Dimmer).ToString()
                                    + ";" + ((int)(interf.mDimStart + kvp.Key)).ToString() + ";" + dimmname
                                    + ";" + kvp.Value.MinimumDimLevel.ToString() + ";" + kvp.Value.Icon.ToString() + ";" + kvp.Value.Room.ToString()
                                    + ";" + kvp.Value.mPower.ToString() + ";" + kvp.Value.SupportRgb.ToString()
                                    + ";" + kvp.Value.SupportTunableWhite.ToString());
                            else
                                stwr.WriteLine("+;" + kvp.Key.ToString() + ";" + ((int)TTObject.ObjectTypes.Dimmer).ToString()
                                    + ";" + ((int)(interf.mDimStart + kvp.Key)).ToString() + ";" + dimmname
                                    + ";" + kvp.Value.MinimumDimLevel.ToString() + ";" + kvp.Value.Icon.ToString() + ";" + kvp.Value.Room.ToString()
                                    + ";" + kvp.Value.mPower.ToString());

                            // The voice name follows the dimmer line in the same way as it does
                            // for relays.
                            if (!string.IsNullOrEmpty(kvp.Value.VoiceFriendlyName)) stwr.WriteLine("v;" + kvp.Value.VoiceFriendlyName);

                        }

                        // motors
                        foreach (KeyValuePair<int, TTMotor> kvp in interf.mMotors)
                        {
                            // The interface key is set on the motor before WriteToNbt is called,
                            // so the index is current when the motor writes itself.
                            kvp.Value.SetMotorIndexOnInterface(kvp.Key);
                            kvp.Value.WriteToNbt(stwr, tabel);

                            if (!string.IsNullOrEmpty(kvp.Value.VoiceFriendlyName)) stwr.WriteLine("v;" + kvp.Value.VoiceFriendlyName);
                        }
                    }
                }

                // Write inputs
                foreach (InputInterface interf in tabel.InputInterfaces.Values)
                {
                    // Each input interface writes its own record first, and any option lines and
                    // component lines are appended after it.
                    interf.WriteToNbt(stwr, tabel);

                    // Only interfaces that implement INbtOptionsSerializable add "o" lines, one
                    // per string returned, and a null array adds none.
                    if (interf is INbtOptionsSerializable)
                    {
                        // Write Extension Options
                        string[] serializedOptions = ((INbtOptionsSerializable)interf).GetSerializedNbtOptions();
                        if (serializedOptions != null)
                        {
                            foreach (string option in serializedOptions)
                            {
                                stwr.WriteLine("o;" + option);
                            }
                        }
                    }

                    // Component serialization runs last, after the option lines of the same
                    // interface.
                    if (interf is INbtComponentsSerializer) ((INbtComponentsSerializer)interf).SerializeComponents(stwr, tabel);
                }

                // Write localmoods
                foreach (KeyValuePair<int, TTLocalMood> kvp in tabel.localmoods)
                {
                    TTLocalMood lm = kvp.Value;
                    // WriteLocalMood writes the mood, then a dimmer-group reference if a dimmer
                    // group has the same key, then the voice name.
                    WriteLocalMood(stwr, tabel, kvp);
                }

                // Write dimmer groups
                foreach (KeyValuePair<int, TTDimGroup> kvp in tabel.dimmerGroups)
                {
                    TTDimGroup dg = kvp.Value;
                    // Each dimmer group is written as an "F" record, then one function set per
                    // member dimmer, then one "-" line for each sub-group.
                    stwr.WriteData(new object[] { "F", 13, kvp.Key, dg.Name });
                    foreach (TTFncSet set in dg.Dimmers)
                    {
                        WriteFncSet(set, stwr);
                    }

                    foreach (KeyValuePair<int, TTDimGroup> kvp2 in dg.SubDimGroups)
                    {
                        // The sub-group line uses the parent group's Centrale and the sub-group
                        // key, with the remaining fields fixed, the same form WriteLocalMood uses.
                        stwr.WriteData(new object[] { "-", "d", 13, dg.Centrale, kvp2.Key, 0, 0xff, 0, "False" });
                    }
                }

                // Write counterfunctions
                foreach (KeyValuePair<int, TTLocalMood> kvp in tabel.timedlmoods)
                {
                    TTLocalMood lm = kvp.Value;
                    List<int> posl = new List<int>();

                    // Timed moods have ten output slots, and posl records the indexes for which
                    // WriteFncSet reported true.
                    stwr.WriteData(new object[] { "F", 9, kvp.Key, lm.Name, lm.mToggle });
                    for (int t = 0; t < 10; t++)
                    {
                        if (WriteFncSet(lm.mOutput[t], stwr)) posl.Add(t);
                    }
                    string filler = "";
                    // Delays are added only for slots that were written, so outputs written at
                    // slots 0 and 3 give "o;room;icon;d0;d3" and the delays stay lined up with the
                    // written outputs.
                    for (int t = 0; t < 10; t++) if (posl.Contains(t)) filler += ";" + lm.mDelay[t].ToString();
                    stwr.WriteLine("o;" + lm.Room.ToString() + ";" + lm.Icon.ToString() + filler);

                    // Name
                    if (!string.IsNullOrEmpty(lm.VoiceFriendlyName)) stwr.WriteLine("v;" + lm.VoiceFriendlyName);
                }

                // Write sequence functions
                foreach (KeyValuePair<int, TTLocalMood> kvp in tabel.stepfuncties)
                {
                    TTLocalMood lm = kvp.Value;
                    // Sequence functions write their "o" line before the ten outputs and add no
                    // delays, unlike the timed moods above.
                    stwr.WriteData(new object[] { "F", 118, kvp.Key, lm.Name, lm.mToggle });
                    stwr.WriteLine("o;" + lm.Room.ToString() + ";" + lm.Icon.ToString());
                    for (int t = 0; t < 10; t++)
                    {
                        WriteFncSet(lm.mOutput[t], stwr);
                    }

                    // Name
                    if (!string.IsNullOrEmpty(lm.VoiceFriendlyName)) stwr.WriteLine("v;" + lm.VoiceFriendlyName);
                }

                // Write generalmoods
                foreach (KeyValuePair<int, TTGeneralMood> kvp in tabel.generalmoods)
                {
                    TTGeneralMood lm = kvp.Value;
                    // The general-mood record holds the Centrale and the GetGlobal value, and the
                    // "o" line gives room and icon.
                    stwr.WriteData(new object[] { "F", 10, kvp.Key, lm.Name, lm.Centrale, lm.GetGlobal() });
                    stwr.WriteLine("o;" + lm.Room.ToString() + ";" + lm.Icon.ToString());
                    // Levels are stored per area, and every relay and dimmer number from 1 up to
                    // the table maximum is checked within each area.
                    foreach (int area in lm.mRlvl.Keys)
                    {
                        for (short t = 1; t <= tabel.GetMaxRelais(); t++)
                        {
                            // A level of 3 is skipped, and so is a relay with an empty name in
                            // that area. Any other value becomes an 'r' function set carrying the
                            // level.
                            if (lm.GetRlvl(t, area) != 3)
                                if (tabel.GetName((byte)ObjectTypes.Relay, t, area) != "")
                                    WriteFncSet(
                                        new TTFncSet((byte)ObjectTypes.Relay, t, (byte)area, (byte)0,
                                            (byte)lm.GetRlvl(t, area), (byte)0), stwr, 'r');
                        }
                        for (short t = 1; t <= tabel.GetMaxDimmer(); t++)
                        {
                            // Dimmers follow the same skip rules, and their last byte packs fadeIn
                            // plus sixteen times fadeOut, so fadeIn 2 and fadeOut 3 give 50. The
                            // two fields share one byte only while each is below 16.
                            if (lm.GetDlvl(t, area) != 3)
                                if (tabel.GetName((byte)ObjectTypes.Dimmer, t, area) != "")
                                    WriteFncSet(
                                        new TTFncSet((byte)ObjectTypes.Dimmer, t, (byte)area, (byte)2,
                                            (byte)lm.GetDlvl(t, area),
                                            (byte)(tabel.GlbVar.fadeIn + (tabel.GlbVar.fadeOut * 16))), stwr, 'd');
                        }
                    }
                    // There are five extra function slots, and only those with a non-zero mFnc are
                    // written.
                    for (int t = 0; t < 5; t++)
                        if (lm.GetExtFncs(t).mFnc != 0) WriteFncSet(lm.GetExtFncs(t), stwr);

                    // Name
                    if (!string.IsNullOrEmpty(lm.VoiceFriendlyName)) stwr.WriteLine("v;" + lm.VoiceFriendlyName);
                }

                // Write RGB Dimmer Fields
                foreach (KeyValuePair<int, TTRGBDimmerBase> dimmer in tabel.rgbDimmers)
                {
                    // Write Base Element
                    stwr.WriteData(new object[]{"F", (byte) ObjectTypes.RgbDimmer, dimmer.Value.Load, dimmer.Value.Name, dimmer.Value.Centrale,
                        dimmer.Value.NbtType });

                    // Write Extension Options
                    string[] serializedOptions = dimmer.Value.GetSerializedNbtOptions();
                    // A null option array writes no "o" lines, and then the function sets follow,
                    // each with its own NbtType as the tag.
                    if (serializedOptions != null)
                    {
                        foreach (string option in serializedOptions)
                        {
                            stwr.WriteLine("o;" + option);
                        }
                    }

                    // The function-set tags come from each set's NbtType, so the object controls
                    // how its sets are told apart in the file.
                    foreach (TTFncSet set in dimmer.Value.GetAllFunctionSets()) WriteFncSet(set, stwr, set.NbtType);

                    // Name
                    if (!string.IsNullOrEmpty(dimmer.Value.VoiceFriendlyName)) stwr.WriteLine("v;" + dimmer.Value.VoiceFriendlyName);
                }

                // Write TwoChannel Dimmer Fields
                foreach (KeyValuePair<int, TTCDimmerBase> dimmer in tabel.tcDimmers)
                {
                    // Write Base Element
                    stwr.WriteData(new object[]{"F", (byte) ObjectTypes.TcDimmer, dimmer.Value.Load, dimmer.Value.Name, dimmer.Value.Centrale,
                        dimmer.Value.NbtType });

                    // Write Extension Options
                    string[] serializedOptions = dimmer.Value.GetSerializedNbtOptions();
                    if (serializedOptions != null)
                    {
                        foreach (string option in serializedOptions)
                        {
                            stwr.WriteLine("o;" + option);
                        }
                    }

                    foreach (TTFncSet set in dimmer.Value.GetAllFunctionSets()) WriteFncSet(set, stwr, set.NbtType);

                    // Name
                    if (!string.IsNullOrEmpty(dimmer.Value.VoiceFriendlyName)) stwr.WriteLine("v;" + dimmer.Value.VoiceFriendlyName);
                }

                // Write MotorGroup Fields
                foreach (KeyValuePair<int, TTMotorGroup> dimmer in tabel.motorGroups)
                {
                    // Write Base Element
                    stwr.WriteData(new object[]{"F", dimmer.Value.Fnc, dimmer.Value.Load, dimmer.Value.Name, dimmer.Value.Centrale});

                    // Write Extension Options
                    string[] serializedOptions = dimmer.Value.GetSerializedNbtOptions();
                    if (serializedOptions != null)
                    {
                        foreach (string option in serializedOptions)
                        {
                            stwr.WriteLine("o;" + option);
                        }
                    }

                    // Motor, two-channel and RGB groups write their own Fnc value as the record
                    // code, with no voice-name line.
                    foreach (TTFncSet set in dimmer.Value.GetAllFunctionSets()) WriteFncSet(set, stwr, set.NbtType);
                }

                // Write TwoChannelMotorGroup Fields
                foreach (KeyValuePair<int, TTTCDimmerGroup> dimmer in tabel.twGroups)
                {
                    // Write Base Element
                    stwr.WriteData(new object[] { "F", dimmer.Value.Fnc, dimmer.Value.Load, dimmer.Value.Name, dimmer.Value.Centrale });

                    // Write Extension Options
                    string[] serializedOptions = dimmer.Value.GetSerializedNbtOptions();
                    if (serializedOptions != null)
                    {
                        foreach (string option in serializedOptions)
                        {
                            stwr.WriteLine("o;" + option);
                        }
                    }

                    foreach (TTFncSet set in dimmer.Value.GetAllFunctionSets()) WriteFncSet(set, stwr, set.NbtType);
                }

                // Write RgbMotorGroup Fields
                foreach (KeyValuePair<int, TTRgbDimmerGroup> dimmer in tabel.rgbGroups)
                {
                    // Write Base Element
                    stwr.WriteData(new object[] { "F", dimmer.Value.Fnc, dimmer.Value.Load, dimmer.Value.Name, dimmer.Value.Centrale });

                    // Write Extension Options
                    string[] serializedOptions = dimmer.Value.GetSerializedNbtOptions();
                    if (serializedOptions != null)
                    {
                        foreach (string option in serializedOptions)
                        {
                            stwr.WriteLine("o;" + option);
                        }
                    }

                    foreach (TTFncSet set in dimmer.Value.GetAllFunctionSets()) WriteFncSet(set, stwr, set.NbtType);
                }

                // Write transition functions
                foreach (KeyValuePair<int, TTTransFnc> kvp in tabel.transfncs)
                {
                    TTTransFnc tr = kvp.Value;
                    // A transition function is just its record plus the single output set.
                    stwr.WriteData(new object[] { "F", 11, kvp.Key, tr.Name });
                    WriteFncSet(tr.mOutput, stwr);
                }

                // Write countdown functions
                foreach (KeyValuePair<int, TTTimedFnc> kvp in tabel.timedfncs)
                {
                    TTTimedFnc tr = kvp.Value;
                    stwr.WriteData(new object[] { "F", 5, kvp.Key, tr.Name });
                    WriteFncSet(tr.mOutput, stwr);
                    // The countdown delay goes after room and icon on the "o" line, which follows
                    // the output set.
                    stwr.WriteLine("o;" + tr.Room.ToString() + ";" + tr.Icon.ToString() + ";" + tr.mDelay.ToString());

                    // Name
                    if (!string.IsNullOrEmpty(tr.VoiceFriendlyName)) stwr.WriteLine("v;" + tr.VoiceFriendlyName);
                }

                // Write motion detectors
                foreach (KeyValuePair<int, TTMotionDetector> kvp in tabel.motionDetectors)
                {
                    TTMotionDetector md = kvp.Value;
                    // This runs before the detector record because it can write an extra local
                    // mood and replace md.Output, which the WriteFncSet call below then writes.
                    WriteLocalMoodDimmers(stwr, tabel, md);

                    stwr.WriteData(new object[] { "F", 12, kvp.Key, md.Name });
                    // The light and extra conditions appear only when present, tagged 'l' and 'c',
                    // and come before the output set.
                    if (md.HasLightCondition()) WriteFncSet(md.LightCondition, stwr, 'l');
                    if (md.HasExtraCondition()) WriteFncSet(md.ExtraCondition, stwr, 'c');
                    WriteFncSet(md.Output, stwr);
                    // The delay field is BaseDelay plus Delay, for example 30 + 15 = 45. Without
                    // an interface address the line still ends with an empty field after the
                    // semicolon.
                    if (md.InterfaceAddress != null)
                        stwr.WriteLine("o;" + (md.BaseDelay + md.Delay).ToString() + ";" + md.InterfaceAddress.GetNbtString());
                    else
                        stwr.WriteLine("o;" + (md.BaseDelay + md.Delay).ToString() + ";");
                }

                // Write clc functions
                foreach (KeyValuePair<int, TTCLCFunction> kvp in tabel.clcFunctions)
                {
                    TTCLCFunction clc = kvp.Value;
                    // The record carries the active light areas and the CLC type, and the function
                    // sets and options follow in that order.
                    stwr.WriteData(new object[] { "F", 25, kvp.Key, clc.Name, clc.Centrale, clc.Load, clc.Room, clc.Icon, clc.GetActiveLightAreas(), clc.GetClcType() });
                    foreach (TTFncSet set in clc.GetAllFunctionSets())
                    {
                        WriteFncSet(set, stwr, set.NbtType);
                    }
                    // The options are fetched again for the loop after this null check.
                    string[] cstoptions = clc.GetSerializedNbtOptions();
                    if (cstoptions != null)
                    {
                        foreach (string option in clc.GetSerializedNbtOptions())
                            stwr.WriteLine("o;" + option);
                    }

                    // Name
                    if (!string.IsNullOrEmpty(clc.VoiceFriendlyName)) stwr.WriteLine("v;" + clc.VoiceFriendlyName);
                }

                // Write daylight curves
                foreach (KeyValuePair<int, TTDaylightSinusCurveFunction> kvp in tabel.daylightCurves)
                {
                    TTDaylightSinusCurveFunction daylightFnc = kvp.Value;
                    // The last field is the number of function sets, and it must match the set
                    // lines written right after it.
                    stwr.WriteData(new object[] { "F", 26, kvp.Key, daylightFnc.Name, daylightFnc.Centrale, daylightFnc.Load, daylightFnc.CurveType, daylightFnc.GetAllFunctionSets().Count() });

                    foreach (TTFncSet set in daylightFnc.GetAllFunctionSets()) WriteFncSet(set, stwr, set.NbtType);
                    // The option array is iterated here with no null check, unlike the other
                    // sections.
                    foreach (string option in daylightFnc.GetSerializedNbtOptions()) stwr.WriteLine("o;" + option);
                }

                // Write if-then-else functions
                foreach (KeyValuePair<int, TTIfElseFnc> kvp in tabel.ifelsefncs)
                {
                    TTIfElseFnc ie = kvp.Value;
                    stwr.WriteData(new object[] { "F", 4, kvp.Key, ie.Name });
                    // The then and else sets are written only when the condition set reports that
                    // it was written, so a condition that was not written leaves the record with
                    // no branches.
                    if (WriteFncSet(ie.mCondition, stwr, 'i'))
                    {
                        WriteFncSet(ie.mContrue, stwr, 't');
                        WriteFncSet(ie.mConfalse, stwr, 'e');
                    }
                }

                // Write conditions
                foreach (KeyValuePair<int, TTCondition> kvp in tabel.conditions)
                {
                    TTCondition tr = kvp.Value;
                    List<int> posl = new List<int>();
                    // Conditions have five outputs, and the logic values are gathered for the
                    // written slots only, in the same way as the timed-mood delays.
                    stwr.WriteData(new object[] { "F", 60, kvp.Key, tr.Name });

                    for (int t = 0; t < 5; t++)
                    {
                        if (WriteFncSet(tr.GetOutput(t), stwr)) posl.Add(t);
                    }
                    // The line starts as a bare "o", so slots 0 and 2 written give
                    // "o;logic0;logic2", and no written slots give just "o".
                    string filler = "o";
                    for (int t = 0; t < 5; t++) if (posl.Contains(t)) filler += ";" + tr.GetLogic(t).ToString();
                    stwr.WriteLine(filler);
                }

                // Write processing functions
                foreach (KeyValuePair<int, TTProcesFnc> kvp in tabel.procesfncs)
                {
                    TTProcesFnc pr = kvp.Value;
                    stwr.WriteData(new object[] { "F", 3, kvp.Key, pr.Name });
                    // The check set and the output set are tagged 'c' and 'o', and the two
                    // settings follow on the "o" line.
                    WriteFncSet(pr.mChk, stwr, 'c');
                    WriteFncSet(pr.mOutp, stwr, 'o');
                    stwr.WriteLine("o;" + pr.GetSetting(0).ToString() + ";" + pr.GetSetting(1).ToString());
                }

                // Write calculations
                foreach (KeyValuePair<int, TTCalculation> kvp in tabel.calculations)
                {
                    TTCalculation calculation = kvp.Value;
                    // Calculations write themselves completely and add no voice name, unlike motor
                    // functions below.
                    calculation.WriteToNbt(stwr, tabel);
                }

                foreach (KeyValuePair<int, TTMotorFnc> kvp in tabel.motorfncs)
                {
                    TTMotorFnc fnc = kvp.Value;
                    fnc.WriteToNbt(stwr, tabel);

                    // Name
                    if (!string.IsNullOrEmpty(fnc.VoiceFriendlyName)) stwr.WriteLine("v;" + fnc.VoiceFriendlyName);
                }

                // Write fan functions
                foreach (KeyValuePair<int, TTFanFnc> kvp in tabel.fanfncs)
                {
                    TTFanFnc rv = kvp.Value;
                    stwr.WriteData(new object[] { "F", 7, kvp.Key, rv.Name });
                    // The fan set is written only when the light set reports that it was written,
                    // and the "o" line with setting and delay is written in either case.
                    if (WriteFncSet(rv.mOutplight, stwr, 'l')) WriteFncSet(rv.mOutpfan, stwr, 'f');
                    stwr.WriteLine("o;" + rv.mSetting.ToString() + ";" + rv.mDelay.ToString());
                }

                // Write ventilation functions
                foreach (KeyValuePair<int, TTVentilation> kvp in tabel.ventfncs)
                {
                    TTVentilation vent = kvp.Value;
                    stwr.WriteData(new object[] { "F", 19, kvp.Key, vent.Name, vent.Centrale });
                    stwr.WriteLine("o;" + vent.Room.ToString() + ";" + vent.Icon.ToString() + ";" + ((int)vent.VentilationControlType).ToString()
                        + ";" + ((int)vent.SupportedFanSpeeds).ToString());
                    // The tag of each set is the character '0' plus its key, so key 2 gives '2'.
                    // Keys of 10 and above fall past the digits, and 10 gives ':'.
                    foreach (KeyValuePair<int, TTFncSet> set in vent.FunctionSetList) WriteFncSet(set.Value, stwr, (char)('0' + set.Key));

                    // Name
                    if (!string.IsNullOrEmpty(vent.VoiceFriendlyName)) stwr.WriteLine("v;" + vent.VoiceFriendlyName);
                }

                // Write fancoil functions
                foreach (KeyValuePair<int, TTFanCoil> kvp in tabel.fanCoilFunctions)
                {
                    TTFanCoil fanCoil = kvp.Value;
                    stwr.WriteData(new object[] { "F", 22, kvp.Key, fanCoil.Name, fanCoil.Centrale });
                    // Every fan-coil setting goes into one "o" record through WriteData instead of
                    // a hand-built line, and the function sets follow with the same digit tags as
                    // ventilation.
                    stwr.WriteData(new object[] { "o", (int)fanCoil.VentilationControlType, (int)fanCoil.SupportedFanSpeeds,
                        fanCoil.mSwitchOnDelay, fanCoil.mSwitchOffDelay, fanCoil.mValveProtection, fanCoil.mAllowHeating,
                        fanCoil.mAllowCooling, fanCoil.mAllowVentilation, fanCoil.FanHeatingAlwaysOn, fanCoil.FanCoolingAlwaysOn });
                    foreach (KeyValuePair<int, TTFncSet> set in fanCoil.FunctionSetList) WriteFncSet(set.Value, stwr, (char)('0' + set.Key));

                    // Name
                    if (!string.IsNullOrEmpty(fanCoil.VoiceFriendlyName)) stwr.WriteLine("v;" + fanCoil.VoiceFriendlyName);
                }

                // Write flags
                foreach (KeyValuePair<int, TTFlag> kvp in tabel.flags)
                {
                    TTFlag flag = kvp.Value;
                    // The central unit defaults to 1, and a lookup happens only when writing with
                    // tofile false and more than one Centrale exists.
                    byte flagCentr = 1;
                    if (!tofile)
                    {
                        if (tabel.Centrales.Count > 1)
                        {
                            // The key passed to ZoekCentrale is found by the position of this
                            // flag's value in tabel.flags, which gives kvp.Key as long as the same
                            // flag object is not stored under two keys.
                            flagCentr = (byte)ZoekCentrale(15, tabel.flags.Keys[tabel.flags.IndexOfValue(flag)], tabel, 0);
                        }
                    }
                    stwr.WriteData(new object[] { "F", 15, kvp.Key, flag.Name, flagCentr });
                    stwr.WriteLine("o;" + flag.Room.ToString() + ";" + flag.Icon.ToString());

                    // Name
                    if (!string.IsNullOrEmpty(flag.VoiceFriendlyName)) stwr.WriteLine("v;" + flag.VoiceFriendlyName);
                }

                // Write messages
                foreach (KeyValuePair<int, TTMessage> kvp in tabel.messages)
                {
                    TTMessage msg = kvp.Value;
                    byte centr = 1;
                    // Messages of type 2 skip the LCD check and the central-unit lookup and use
                    // the e-mail form of the "o" line further down.
                    if (!(msg.mMessageType == 2))
                    {
                        // CheckLcdInfo runs on the message against the table's input interfaces
                        // and guis before mInterfaces is read below.
                        msg.CheckLcdInfo(tabel.InputInterfaces, tabel.guis, true);

                        if (!tofile)
                        {
                            if ((tabel.Centrales.Count > 1) && (msg.mInterfaces != null) && (msg.mInterfaces.Count > 0))
                            {
                                // The central unit is the top four bits of the first LCD interface
                                // key, so a key of 0x2013 gives 2.
                                centr = (byte)((msg.mInterfaces.Values[0].mKey & 0xF000) >> 12);
                            }
                        }

                    }
                    stwr.WriteData(new object[] { "F", 54, kvp.Key, msg.Name, msg.mMessageType, centr });
                    // Both texts are padded with spaces to at least 16 characters, and PadRight
                    // leaves longer texts as they are.
                    int msgtxtlen = 16;
                    int msgtxt2len = 16;
                    string text1 = msg.GetText1().PadRight(msgtxtlen, ' ');
                    string text2 = msg.GetText2().PadRight(msgtxt2len, ' ');
                    string extLine = "o;" + text1 + ";" + text2 + ";";
                    if (!(msg.mMessageType == 2))
                    {
                        // Only visible LCD entries contribute their keys, each followed by a
                        // semicolon, and the beep count closes the line.
                        foreach (LcdInfo li in msg.mInterfaces.Values)
                        {
                            if (li.mVisible)
                            {
                                extLine += li.mKey.ToString() + ";";
                            }
                        }
                        extLine += msg.GetBeeps().ToString();
                    }
                    else
                    {
                        // Line breaks are replaced after padding, so "ab\r\ncd" is padded to 16
                        // and then becomes "ab#cd" followed by ten spaces, 15 characters in all.
                        text2 = msg.GetText2().PadRight(msgtxt2len, ' ').Replace("\r\n", "#");
                        extLine = "o;" + text1 + ";" + text2 + ";";
                        // Each e-mail address is followed by a semicolon, so the line always ends
                        // with one.
                        foreach (string adres in msg.mEMailAdressen) extLine += adres + ";";
                    }

                    stwr.WriteLine(extLine);
                }

                foreach (var kvp in tabel.AstroClocks)
                {
                    TTAstroClock ac = kvp.Value;

                    // The record gives the number of event actions and the maximum, with latitude
                    // and longitude formatted through CoordinatesFormatter.
                    stwr.WriteData(new object[] { "F", (byte)ObjectTypes.ASTRONOMY_CLOCK, kvp.Value.Load, ac.Name, kvp.Value.Centrale, kvp.Value.EventAction.Length, kvp.Value.Latitude.ToString(TTAstroClock.CoordinatesFormatter), kvp.Value.Longitude.ToString(TTAstroClock.CoordinatesFormatter), kvp.Value.MaximumEventActions });

                    string settings = "";
                    // Sunrise sets are numbered from 'A' and sunset sets from 'a'. Both counters
                    // step on every sunrise or sunset entry, so each letter encodes the entry's
                    // position.
                    int sunRiseConditionId = 'A';
                    int sunSetConditionId = 'a';
                    // For entries SUNRISE, SUNSET, SUNRISE the types become 'A', 'b' and 'C'. An
                    // entry of any other event keeps its NbtType, moves neither counter and adds
                    // no setting, but its set is still written.
                    foreach (var entry in ac.EventAction)
                    {
                        if (entry.Item1 == TTAstroClock.Events.SUNRISE)
                        {
                            entry.Item3.NbtType = (char)sunRiseConditionId; 
                            sunRiseConditionId++;
                            sunSetConditionId++;
                            // Joining onto an empty string adds a leading separator, so the
                            // settings build up as ";x;y" and the final line reads "o;x;y".
                            settings = string.Join(";", settings, entry.Item2); 
                        }
                        else if (entry.Item1 == TTAstroClock.Events.SUNSET)
                        {
                            entry.Item3.NbtType = (char) sunSetConditionId; 
                            sunSetConditionId++;
                            sunRiseConditionId++;
                            settings = string.Join(";", settings, entry.Item2); 
                        }
                        WriteFncSet(entry.Item3, stwr, entry.Item3.NbtType);
                    }
                    // With no sunrise or sunset entries the line is a bare "o".
                    stwr.WriteLine("o" + settings);
                }

                // last end of file and close file
                stwr.Finish();

            }
            catch (IOException)
            {
                // Only IOException is caught here, and the message box is shown on the calling
                // thread.
                MessageBox.Show("Could not write to file");
                return false;
            }
            // Everything is done, return
            return true;
        }

        /// <summary>
        /// Writes one local mood as its "F" record with the Dimmable flag, then room and icon, then
        /// all ten output slots, then the dimmer-group reference and the voice name. It is used
        /// both for the table's local moods and for the moods built for motion detectors.
        /// </summary>
        private void WriteLocalMood(NbtStreamWriter stwr, DoipTable tabel, KeyValuePair<int, TTLocalMood> kvp)
        {
            TTLocalMood lm = kvp.Value;
            // The order here is fixed: "F", then "o", then outputs, then the "-" line, then "v".
            stwr.WriteData(new object[] { "F", 8, kvp.Key, lm.Name, lm.mToggle, lm.Dimmable });
            stwr.WriteLine("o;" + lm.Room.ToString() + ";" + lm.Icon.ToString());
            for (int t = 0; t < 10; t++)
            {
                WriteFncSet(lm.mOutput[t], stwr);
            }

            // The reference is written only when tabel.dimmerGroups has an entry with this mood's
            // key, and it uses the mood's own Centrale and key.
            if (tabel.dimmerGroups.ContainsKey(kvp.Key))
            {
                TTDimGroup dg = tabel.dimmerGroups[kvp.Key];
                stwr.WriteData(new object[] { "-", "d", 13, lm.Centrale, kvp.Key, 0, 0xff, 0, "False" });
            }

            // Name
            if (!string.IsNullOrEmpty(lm.VoiceFriendlyName)) stwr.WriteLine("v;" + lm.VoiceFriendlyName);
        }

        /// <summary>
        /// Builds a local mood from every dimmer on a ceiling sensor whose star-light motion
        /// detector address equals this detector's address. When at least one dimmer matches, it
        /// writes that mood and points the detector's Output at it.
        /// </summary>
        private void WriteLocalMoodDimmers(NbtStreamWriter stwr, DoipTable tabel, TTMotionDetector motionDetector)
        {
            int cnt = 0;
            // The mood number is 5000 plus the detector number, so detector 3 gives local mood
            // 5003, which is the number used in both the written mood and the new output set.
            short localmoodnr = (short)(5000 + motionDetector.mAdres.mNr);
            TTLocalMood lm = new TTLocalMood("DimmerLocalMood", localmoodnr, 0x08);

            // This set is assigned to the detector only when at least one dimmer matches, so a
            // detector with no matches keeps its output.
            TTFncSet lmfnc = new TTFncSet((byte)ObjectTypes.LocalMood, localmoodnr, 0);

            foreach (InputInterface interf in tabel.InputInterfaces.Values)
            {
                if (interf is CEILING_SENSOR_Interface)
                {
                    CEILING_SENSOR_Interface CEIL = (interf as CEILING_SENSOR_Interface);

                    if (CEIL != null)
                    {
                        // A sensor matches only when its detector address is not null and equals
                        // this detector's mAdres.
                        if (CEIL.MotionInterface.StarLightMotionDetectorAddress != null && CEIL.MotionInterface.StarLightMotionDetectorAddress.Equals(motionDetector.mAdres))
                        {
                            var star = StarLights.Get(CEIL);
                            // Each matched sensor adds one dimmer set at the sensor's central
                            // unit, with level 100 and the fixed bytes 0x02 and 0x30.
                            TTFncSet dimmerSet = new TTFncSet((byte)ObjectTypes.Dimmer, star.DimmerNr, (byte)CEIL.Address.CentralUnit, 0x02, 100, 0x30);
                            // Matches fill the output slots in order from slot 0.
                            lm.mOutput[cnt] = dimmerSet;
                            cnt++;
                        }
                    }
                }
            }

            if (cnt > 0)
            {
                // The synthetic mood is written before the caller writes the detector record, so
                // it appears in the file ahead of the detector that uses it.
                WriteLocalMood(stwr, tabel, new KeyValuePair<int, TTLocalMood>(localmoodnr, lm));
                // Replacing Output changes the detector in the table itself, not only what goes to
                // the file, so the change is still there after the write.
                motionDetector.Output = lmfnc;
            }
        }


        #endregion

    }
}
