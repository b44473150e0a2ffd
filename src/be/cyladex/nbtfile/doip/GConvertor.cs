/*
 * Converts configuration tables of interfaces, sensors, motors, audio zones, moods and function
 * sets between two object models, and upgrades saved tables to newer layouts. ConvertFncSet and
 * ConvertToFncSet translate one function set each way by moving values between function, load,
 * central unit, action and level, so the second mostly undoes the first. RecalTableToMicPlus
 * rewrites a Tables object in place. It first renumbers motors into the shared motorKeys map,
 * which RecalOldFncSet then reads while every stored function set is copied and remapped.
 * RecalTable parses the saved version of a DoipTable and runs each matching upgrade step in a
 * fixed order, and each step returns the same table.
 */
using be.cyladex.guitable.guitable;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.nbtfile.doip.motors;
using be.cyladex.nbtfile.users;
using Belvevik;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using static NBTTABLE.Tables;
using NBTTABLE;
using Message = NBTTABLE.Message;

namespace be.cyladex.nbtfile.doip
{
    /// <summary>
    /// All members are static, and motorKeys is the only state that outlives a call. The DoipTable
    /// upgrade path through RecalTable builds its own local maps instead of using it.
    /// </summary>
    public static class GConvertor
    {
        /// <summary>
        /// Maps an old motor key to its new motor key. In the function-103 case the value is the
        /// motor's direction load rather than a list key. RecalOldFncSet reads these values for
        /// functions 6, 17 and 55, and the Servus pass reads them for items with functions 6 and
        /// 55.
        /// </summary>
        static SortedList<int, int> motorKeys = new SortedList<int, int>();

        const int RecalAsTimed = 0;
        const int ReaclAsMotion = 1;

        /// <summary>
        /// Shortcut for a set that is not tied to a button: no button handling, address 0, short
        /// press, and the table form rather than the ini form.
        /// </summary>
        public static TTFncSet ConvertFncSet(FncSet fs, DoipTable tabel)
        {
            return ConvertFncSet(fs, false, 0, true, tabel);
        }

        /// <summary>
        /// Works on local copies of the set's fields and adjusts them per function number in the
        /// switch. It then applies the shared button level rule and builds a new TTFncSet, so fs
        /// itself is never modified. button selects the push-button reading of levels and actions,
        /// kort picks the short-press motor actions, adr is read only by function 30, and toIni
        /// strips central-unit bits from sensor loads for functions 65 and 28.
        /// </summary>
        internal static TTFncSet ConvertFncSet(FncSet fs, bool button, int adr, bool kort, DoipTable tabel, bool toIni)
        {
            int fnc = fs.GetFnc();
            int ld = fs.GetLd();
            // The level is narrowed to int here. Case 28 reads fs.GetLvl() again, so its sensor
            // scaling starts from the unnarrowed value.
            int lvl = (int)fs.GetLvl();
            int opt = fs.GetOpt();
            int act = 0;
            // The set's central unit, narrowed to a byte, is kept unless the case for the function
            // replaces or clears it.
            byte cen = (byte)fs.mCen;
            // Only function 217 fills this array; every other function passes null to the TTFncSet
            // constructor.
            byte[] outputData = null;
            switch (fs.GetFnc())
            {
                // For a button, the wanted level moves into the action and the level becomes 255.
                // For example, a button level of 0 gives action 0 and level 255. ConvertToFncSet
                // copies the action back into the level for buttons.
                case 1:
                    if (button)
                    {
                        act = lvl;
                        lvl = 255;
                    }
                    break;
                // Same button handling as function 1, but the central unit is cleared for these
                // functions whether or not the set belongs to a button.
                case 4:
                case 9:
                case 118:
                    if (button)
                    {
                        act = lvl;
                        lvl = 255;
                    }
                    cen = 0;
                    break;
                // Action 2 marks the plain dim form, which ConvertToFncSet tests before it maps a
                // percentage back to a dim value. For a button, the level passes through without
                // the percentage conversion.
                case 2:
                    act = 2;
                    if (!button) lvl = (byte)ProsoftClass.ConvertDimValToPerc(lvl);
                    break;
                // These functions are stored as function 2 with the original number kept in the
                // action. For example, function 18 becomes function 2 with action 18, and
                // ConvertToFncSet restores the function from actions 16, 18 and 19.
                case 16:
                case 18:
                case 19:
                    act = fnc;
                    fnc = 2;
                    break;
                case 217:
                    // Action 2 is the marker that ConvertToFncSet checks before it rebuilds the
                    // colour level from the three data bytes.
                    act = 2;
                    outputData = new byte[3];
                    // The 24-bit level is split into three bytes, high first; for example 0x12AB34
                    // gives 0x12, 0xAB, 0x34. Any non-zero colour then becomes level 255 so the
                    // output reads as on.
                    outputData[0] = (byte)((lvl & 0xFF0000) / 0x10000);
                    outputData[1] = (byte)((lvl & 0x00FF00) / 0x100);
                    outputData[2] = (byte)((lvl & 0x0000FF) / 0x01);
                    if (lvl != 0) lvl = 255;
                    break;
                // Function 65 is carried as function 20, with its option moved into the action and
                // then cleared. ConvertToFncSet reads any function 20 whose action is not 28 back
                // as 65 with that option.
                case 65:
                    fnc = 20;
                    act = opt;
                    opt = 0;
                    // Sensor loads carry the central unit in bit 12 in the table form; the ini
                    // form keeps only the low 12 bits.
                    if (toIni) ld = (short)(ld & 0x0FFF);
                    else ld = (short)(ld | 0x1000);
                    break;
                // Functions 20 and 31 pass through with their load, level and central unit
                // unchanged.
                case 20:
                case 31:
                    break;
                case 28:
                    fnc = 20;
                    // Action 28 tells ConvertToFncSet that this function 20 came from function 28,
                    // and that its level needs the reverse sensor scaling.
                    act = 28;
                    // Stays 0 when none of the three key forms is found in tabel.Sensors. No case
                    // of the scaling switch then matches, and the level passes through.
                    int stype = 0;
                    // The sensor key may be stored without a central-unit part, with it in bits 8
                    // and up (0x100), or in bits 12 and up (0x1000); each form is tried in that
                    // order, and the first one found supplies the sensor type.
                    if (tabel.Sensors.ContainsKey(ld))
                    {
                        stype = tabel.Sensors[ld].GetSensType();
                    }
                    else
                    {
                        if (tabel.Sensors.ContainsKey(ld | 0x100))
                        {
                            ld = (short)(ld | 0x100);
                            stype = tabel.Sensors[ld].GetSensType();
                        }
                        else
                        {
                            if (tabel.Sensors.ContainsKey(ld | 0x1000))
                            {
                                ld = (short)(ld | 0x1000);
                                stype = tabel.Sensors[ld].GetSensType();
                            }
                        }
                    }
                    // When writing to the ini form, only the low 12 bits of the load are kept,
                    // dropping any central-unit bits added above.
                    if (toIni) ld = (short)(ld & 0x0FFF);
                    // Sensor types that are not listed here keep the level as it was narrowed at
                    // the start.
                    switch (stype)
                    {
                        case 0x01:
                        case 0x06:
                        case 0x0C:
                        case 0x65:
                        case 0x68:
                        case 0x69:
                        case 0x6A:
                            // Example: level 10 on a sensor of these types is stored as 2*10+80 =
                            // 100; ConvertToFncSet reverses it as (100-80)/2 = 10.
                            lvl = (byte)((int)(2 * fs.GetLvl()) + 80);
                            break;
                        case 0x03:
                        case 0x04:
                        case 0x05:
                            // Logarithmic scale: level 99 gives round(log10(100)*40) = 80;
                            // ConvertToFncSet reverses it as 10^(80/40)-1 = 99.
                            lvl = (byte)(Math.Round(Math.Log10(fs.GetLvl() + 1) * 40, 0));
                            break;
                        default:
                            break;
                    }
                    break;
                // Function 66 becomes 31 with its option in the action, and the load keeps only
                // its low 8 bits, so 0x105 becomes 0x05. ConvertToFncSet puts the central unit
                // back into bits 8 and up when that key exists in audiozones.
                case 66:
                    fnc = 31;
                    act = opt;
                    opt = 0;
                    ld = (short)(ld & 0x00ff);
                    break;
                // Same option and load handling as function 66, but the function number is kept.
                // The default branch of ConvertToFncSet moves the action back into the option for
                // 119 and 129.
                case 119:
                case 129:
                    act = opt;
                    opt = 0;
                    ld = (short)(ld & 0x00ff);
                    break;
                case 6:
                case 55:
                case 103:
                    // The original function number is kept in the action, and ConvertToFncSet
                    // turns it back into the function for sets that are not buttons. The button
                    // branch below overwrites this action with a motor action.
                    act = fnc;
                    // A load found in the motor functions keeps function 6 and takes that motor's
                    // central unit; any other load falls back to function 103.
                    if (tabel.motorfncs.ContainsKey(ld))
                    {
                        fnc = 6;
                        // Here the central unit comes from the motor's direction set rather than
                        // from fs.
                        cen = tabel.motorfncs[ld].Direction.Centrale;
                    }
                    else
                    {
                        fnc = 103;
                    }

                    // For a button, the level selects the motor action: a short press gives 7 for
                    // 0xFF, 8 for 0 and 6 otherwise, and a long press gives 9, 10 or 0x11. The
                    // level then becomes 0xFF.
                    if (!button) lvl = (byte)ProsoftClass.ConvertDimValToPerc(lvl);
                    else
                    {
                        if (kort)
                        {
                            if (lvl == 0xFF) act = 0x07;
                            else if (lvl == 0x00) act = 0x08;
                            else act = 0x06;
                        }
                        else
                        {
                            if (lvl == 0xFF) act = 0x09;
                            else if (lvl == 0x00) act = 0x0A;
                            else act = 0x11;
                        }
                        lvl = 0xFF;
                    }
                    break;
                case 30:
                    // The old load moves into the action, and ConvertToFncSet moves it back into
                    // the load. The central unit taken from the address stays in the set.
                    act = ld;
                    // The central-unit number comes from the top four bits of the button address,
                    // and the low 12 bits become the load; for example adr 0x1023 gives central 1
                    // and load 0x023.
                    cen = (byte)((adr & 0xF000) >> 12);
                    ld = (short)(adr & 0xFFF);
                    break;
                case 51:
                    // Only the low 12 bits of the load are kept, so 0x1023 becomes 0x023.
                    // ConvertToFncSet later puts the set's central unit into bits 12 and up.
                    int key = fs.GetLd() & 0xfff;
                    ld = (short)key;
                    break;
                case 52:
                    break;
                case 14:
                    // The load moves into the action, and both load and central unit are cleared.
                    // ConvertToFncSet takes the load back from the action.
                    act = ld;
                    ld = 0;
                    cen = 0;
                    break;
                case 5:
                case 12:
                    // Functions 5 and 12 both become function 5, with the original number in the
                    // action. Function 12 survives the round trip because ConvertToFncSet sets the
                    // function from that action.
                    act = fnc;
                    fnc = 5;
                    cen = 0;
                    break;
                case 10:
                    try
                    {
                        // A mood missing from generalmoods raises an exception here, and the
                        // central unit then defaults to 1.
                        cen = tabel.generalmoods[ld].Centrale;
                    }
                    catch (Exception)
                    {
                        cen = 1;
                    }
                    break;
                case 53:
                    // The load moves into the action and becomes 0, but unlike function 14 the
                    // central unit is kept. ConvertToFncSet reads the load back from the action.
                    act = ld;
                    ld = 0;
                    break;
                case 22:
                    break;
                default:
                    // Every function number without a case above loses its central unit. Functions
                    // 22 and 52 have empty cases and keep theirs.
                    cen = 0;
                    break;
            }
            if (button)
            {
                // On buttons, level 3 in the old form becomes 0xFF in the new one; ConvertToFncSet
                // maps 255 back to 3 for the default and 10 branches.
                if (lvl == 3) lvl = 0xFF;
            }

            // Every field is cast to a byte or short here, so values outside those ranges wrap
            // silently.
            TTFncSet res = new TTFncSet((byte)fnc, (short)ld, cen, (byte)act, (byte)lvl, (byte)opt, outputData);
            // The auto-filled flag is copied, so the converted set keeps that marking.
            res.mAutoFilled = fs.mAutoFilled;
            return res;
        }

        /// <summary>
        /// Table form of the conversion: toIni is false, so sensor loads for function 65 get bit 12
        /// set and function 28 keeps any central-unit bits found by the lookup.
        /// </summary>
        public static TTFncSet ConvertFncSet(FncSet fs, bool button, int adr, bool kort, DoipTable tabel)
        {
            return ConvertFncSet(fs, button, adr, kort, tabel, false);
        }

        /// <summary>
        /// Reads a TTFncSet back into a new FncSet and leaves ttfs unchanged. button and kort must
        /// match how the set was produced, because the same action stands for a level on buttons
        /// and for a function number otherwise. Some cases look in the table's sensor, audio-zone
        /// and motor lists to put central-unit bits back into the load.
        /// </summary>
        public static FncSet ConvertToFncSet(TTFncSet ttfs, bool button, bool kort, DoipTable tabel)
        {
            // Any failure during the conversion, such as a sensor key that is not in the table,
            // yields an empty FncSet rather than an exception.
            try
            {
                int fnc = ttfs.mFnc;
                int ld = ttfs.Load;
                // The level is kept as a float, so the sensor scalings and the 24-bit colour level
                // are not narrowed on the way back.
                float lvl = ttfs.Lvl;
                int opt = ttfs.mOpt;
                int act = ttfs.Act;
                switch (ttfs.mFnc)
                {
                    // Reverse of the function 53 case in ConvertFncSet: the load comes back from
                    // the action.
                    case 53:
                        ld = act;
                        break;
                    case 1:
                    case 4:
                    case 9:
                    case 118:
                        // Buttons stored their level in the action, so it is copied back. Other
                        // sets keep the level as stored.
                        if (button)
                        {
                            lvl = act;
                        }
                        break;
                    case 2:
                        // Only a non-button set with action 2 holds a percentage to map back to a
                        // dim value. Otherwise, actions 16, 18 and 19 name the original function;
                        // for example, function 2 with action 18 reads back as function 18.
                        if (!button && ttfs.Act == 2)
                            lvl = (byte)ProsoftClass.ConvertPercToDimVal((int)lvl);
                        else if (act == 16 || act == 18 || act == 19) fnc = act;
                        break;
                    case 20:
                        if (act == 28)
                        {
                            fnc = 28;
                            // The central unit is folded back into bits 8 and up of the sensor
                            // key, which reverses the & 0x0FFF / 0x100 handling in ConvertFncSet.
                            ld |= ttfs.Centrale << 8;
                            int stype = tabel.Sensors[ld].GetSensType();
                            switch (stype)
                            {
                                case 0x01:
                                case 0x06:
                                case 0x0C:
                                case 0x65:
                                case 0x68:
                                case 0x69:
                                case 0x6A:
                                    lvl = (float)((lvl - 80) / 2);
                                    break;
                                case 0x03:
                                case 0x04:
                                case 0x05:
                                    lvl = (float)(Math.Pow(10, lvl / 40) - 1);
                                    break;
                            }
                        }
                        else
                        {
                            fnc = 65;
                            if (!tabel.Sensors.ContainsKey(ld))
                            {
                                // The central unit in bits 12 and up is added only when the bare
                                // load is unknown and the combined key exists.
                                if (tabel.Sensors.ContainsKey(ld | (ttfs.Centrale << 12))) ld |= (ttfs.Centrale << 12);
                            }
                            // The action goes back into the option, reversing the move made for
                            // function 65.
                            opt = act;
                        }
                        break;
                    case 31:
                        // Function 31 reads back as 66. For example, load 0x05 with central unit 1
                        // becomes 0x105 when that key exists in audiozones; otherwise the bare
                        // load stays.
                        fnc = 66;
                        if (!tabel.audiozones.ContainsKey(ld))
                        {
                            if (tabel.audiozones.ContainsKey(ld | (ttfs.Centrale << 8))) ld |= (ttfs.Centrale << 8);
                        }
                        opt = act;
                        break;
                    case 30:
                        // The load comes back from the action, and the central unit stays as
                        // stored in ttfs.
                        ld = act;
                        break;
                    case 51:
                        // The central unit goes into bits 12 and up whether or not the combined
                        // key exists anywhere. For example, load 0x023 with central unit 1 becomes
                        // 0x1023.
                        ld |= ttfs.Centrale << 12;
                        break;
                    case 14:
                        // Like function 53, the load is restored from the action.
                        ld = act;
                        break;
                    case 5:
                        // Function 5 reads back as the number kept in the action, so 5 and 12 are
                        // told apart again.
                        fnc = act;
                        break;
                    case 6:
                    case 103:
                        // A non-button set gets its dim value back from the percentage and its
                        // function from the action, so 6, 55 and 103 each return as they went in.
                        if (!button)
                        {
                            lvl = ProsoftClass.ConvertPercToDimVal((int)lvl);
                            fnc = act;
                        }
                        else
                        {
                            // Buttons always come back as function 6, and the action picks the
                            // level: 255 for on, 0 for off and 3 otherwise. For example,
                            // short-press action 8 gives level 0 and long-press action 0x11 gives
                            // level 3.
                            fnc = 6;
                            if (kort)
                            {
                                if (act == 7) lvl = 255;
                                else if (act == 8) lvl = 0;
                                else lvl = 3;
                            }
                            else
                            {
                                if (act == 9) lvl = 255;
                                else if (act == 10) lvl = 0;
                                else lvl = 3;
                            }
                        }
                        // Motor keys carry the central unit in bits 16 and up, matching the |
                        // 0x10000 keys that RecalAudSens builds.
                        int key = ld | (ttfs.Centrale << 16);
                        if (tabel.motorfncs.ContainsKey(key)) ld |= ttfs.Centrale << 16;
                        break;
                    case 217:
                        if (act == 2)
                        {
                            // The three colour bytes are rebuilt high first into a 24-bit level;
                            // this is the reverse of the split in ConvertFncSet.
                            lvl = (ttfs.Data[0] << 16) | (ttfs.Data[1] << 8) | (ttfs.Data[2]);
                        }
                        break;
                    case 10:
                        if (button)
                        {
                            if (lvl == 255) lvl = 3;
                        }
                        break;
                    default:
                        // Functions 119 and 129 get their option back from the action, reversing
                        // their case in ConvertFncSet.
                        if (fnc == 119 || fnc == 129) opt = act;
                        if (button)
                        {
                            if (lvl == 255) lvl = 3;
                        }
                        break;
                }
                // Functions not handled above reach this point with their stored load, option and
                // level.
                FncSet res = new FncSet(fnc, ld, opt, lvl, (int)ttfs.Centrale);
                res.mAutoFilled = ttfs.mAutoFilled;
                return res;
            }
            catch (Exception)
            {
                return new FncSet();
            }
        }

        /// <summary>
        /// Upgrades a legacy Tables object in place and returns the same object; null comes back as
        /// is. Both branches run in the same order. They renumber motors and fill motorKeys, set
        /// motor output runtimes, readdress and rekey outputs, and readdress inputs while remapping
        /// their button sets. Then they remap every other stored set, rekey Servus entries and
        /// inputs, tag message types, and replace the central units with one new central unit.
        /// </summary>
        public static Tables RecalTableToMicPlus(Tables tabel)
        {
            if (tabel != null)
            {
                // Systems 0 and 1 take the else branch, which spreads outputs over several local
                // boards; every other system puts them on fixed boards 0 and 1.
                if ((tabel.mSystem != 1) && (tabel.mSystem != 0))
                {
                    //Convert locals
                    tabel.mPortNr = 55955;
                    // motorKeys is static and shared: it maps old motor keys to new ones for
                    // RecalOldFncSet and the Servus items below, so it must be filled before those
                    // run, and concurrent conversions would corrupt it.
                    motorKeys.Clear();
                    // Only motors that are not function 103 are added here. When this list
                    // replaces motorfncs, the function-103 motors leave the table and survive only
                    // as entries in motorKeys.
                    ObjectList<int, MotorFnc> newMotorList = new ObjectList<int, MotorFnc>();
                    // Holds the latches of motor output interfaces (kinds 201 and 202). A motor
                    // key k belongs to latch (k - 1) / 4, so no key whose group is listed here is
                    // handed out.
                    List<int> usedMotorGroups = new List<int>();
                    //Recheck motor groups
                    foreach (OInterface o in tabel.ointerfaces.Values)
                    {
                        if (o.GetKind() == 202 || o.GetKind() == 201)
                        {
                            if (!usedMotorGroups.Contains(o.GetLatch())) usedMotorGroups.Add(o.GetLatch());
                            // Runtimes are reset so the loop below can tell which outputs got a
                            // value from a motor's power delay; outputs still at 0 afterwards
                            // default to 60.
                            for (int i = 0; i < 4; i++) o.GetOutput(i).mRuntime = 0;
                        }
                    }
                    foreach (KeyValuePair<int, MotorFnc> fnc in tabel.motorfncs)
                    {

                        if (fnc.Value.GetDirection().GetFnc() == 103)
                        {
                            // For function 103 the new key is the direction load itself, so
                            // references to this motor are pointed at its output number.
                            motorKeys.Add(fnc.Key, fnc.Value.GetDirection().GetLd());
                            // A function-103 motor load is numbered from 1 in groups of four
                            // outputs; for example load 6 maps to group 1, output 1.
                            int mgrp = (fnc.Value.GetDirection().GetLd() - 1) / 4;
                            int opnr = (fnc.Value.GetDirection().GetLd() - 1) % 4;
                            foreach (OInterface d in tabel.ointerfaces.Values)
                            {
                                if (d.GetKind() == 202 || d.GetKind() == 201)
                                {
                                    if (d.GetLatch() == mgrp)
                                    {
                                        if (d.GetOutput(opnr).mRuntime == 0) d.GetOutput(opnr).mRuntime = fnc.Value.GetPower().GetDla();
                                        // Only the first interface whose latch matches the group
                                        // gets the runtime, and an existing non-zero runtime is
                                        // never overwritten.
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            int nextFreeKey = -1;
                            // Free keys are searched from 1 to 87 in groups of four not taken by
                            // motor output interfaces; when none is found, key 88 wraps to 0,
                            // which is always accepted, and after that key 0 is reused, so a
                            // second overflow hits a duplicate key.
                            for (int key = 1; key <= 88; key++)
                            {
                                if (key == 88) { key = 0; }
                                // For example, with motor outputs on latches 0 and 1, keys 1 to 8
                                // fall in used groups 0 and 1. The first free key is then 9, the
                                // next 10, and so on.
                                if (!usedMotorGroups.Contains((key - 1) / 4) || key == 0)
                                {
                                    if (!newMotorList.ContainsKey(key) || key == 0)
                                    {
                                        nextFreeKey = key;
                                        break;
                                    }
                                }
                            }

                            // Motors without a direction load (-1) are dropped here, so they have
                            // no entry in motorKeys and their old references stay unchanged.
                            if (fnc.Value.GetDirection().GetLd() != -1)
                            {
                                motorKeys.Add(fnc.Key, nextFreeKey);
                                newMotorList.Add(nextFreeKey, fnc.Value);
                            }
                        }

                    }
                    // From here on, motorfncs holds the rebuilt list, which the later motor pass
                    // reads.
                    tabel.motorfncs = newMotorList;
                    foreach (OInterface o in tabel.ointerfaces.Values)
                    {
                        if (o.GetKind() == 202 || o.GetKind() == 201)
                        {
                            for (int i = 0; i < 4; i++) if (o.GetOutput(i).mRuntime == 0) o.GetOutput(i).mRuntime = 60;
                        }
                    }

                    //Vang functies op
                    foreach (OInterface o in tabel.ointerfaces.Values)
                    {
                        // Outputs get new bus addresses by kind. Each one is still found in the
                        // old list by its value, so this must run before the list is rekeyed
                        // below.
                        switch (o.GetKind())
                        {
                            case 101:
                            case 102:
                            case 103:
                                {
                                    // The new key is the old interface key plus 100, placed on
                                    // board 0; the lookup via IndexOfValue relies on each
                                    // interface object appearing once.
                                    o.mAdres = new BusAdres(1, 0, tabel.ointerfaces.Keys[tabel.ointerfaces.IndexOfValue(o)] + 100);
                                    break;
                                }
                            // Kinds 111 to 114 move only for latch 3 or 4; any other latch keeps
                            // the address it already had.
                            case 111:
                            case 112:
                            case 113:
                            case 114:
                                {
                                    if (o.GetLatch() == 3) o.mAdres = new BusAdres(1, 0, 103);
                                    if (o.GetLatch() == 4) o.mAdres = new BusAdres(1, 0, 104);
                                    break;
                                }
                            // Kind 131 goes to 105 for latch 0 and to 106 for every other latch.
                            case 131:
                                {
                                    if (o.GetLatch() == 0) o.mAdres = new BusAdres(1, 0, 105);
                                    else o.mAdres = new BusAdres(1, 0, 106);
                                    break;
                                }
                            default:
                                {
                                    o.mAdres = new BusAdres(1, 1, tabel.ointerfaces.Keys[tabel.ointerfaces.IndexOfValue(o)] + 100);
                                    break;
                                }
                        }
                    }
                    ObjectList<int, OInterface> newList1 = new ObjectList<int, OInterface>();
                    // Rekeying by address hash throws if two interfaces end up with the same
                    // address.
                    foreach (OInterface o in tabel.ointerfaces.Values) newList1.Add(o.mAdres.GetHashCode(), o);
                    tabel.ointerfaces = newList1;

                    foreach (IInterface i in tabel.iinterfaces.Values)
                    {
                        // Kind 1 goes to board 0 at address 0, kinds 17 to 21 keep their key on
                        // board 0, and all other kinds keep their key on board 1.
                        switch (i.getKind())
                        {
                            case 1: { i.mAdres = new BusAdres(1, 0, 0); break; }
                            case 17:
                            case 18:
                            case 19:
                            case 20:
                            case 21: { i.mAdres = new BusAdres(1, 0, tabel.iinterfaces.Keys[tabel.iinterfaces.IndexOfValue(i)]); break; }
                            default: { i.mAdres = new BusAdres(1, 1, tabel.iinterfaces.Keys[tabel.iinterfaces.IndexOfValue(i)]); break; }
                        }

                        // Every input has eight buttons. Each short and long set is replaced by
                        // what RecalOldFncSet returns, which is a remapped copy or, for function
                        // 52, another button's own set.
                        for (int j = 0; j < 8; j++)
                        {
                            i.getSw(j).SetSFncSet(RecalOldFncSet(i.getSw(j).getSFncSet(), tabel));
                            i.getSw(j).SetLFncSet(RecalOldFncSet(i.getSw(j).getLFncSet(), tabel));
                        }
                    }

                    foreach (LocalMood m in tabel.localmoods.Values)
                    {
                        // Local moods and timed local moods have ten outputs each.
                        for (int i = 0; i < 10; i++) m.SetOutput(i, RecalOldFncSet(m.GetOutput(i), tabel));
                    }
                    foreach (LocalMood m in tabel.timedlmoods.Values)
                    {
                        for (int i = 0; i < 10; i++) m.SetOutput(i, RecalOldFncSet(m.GetOutput(i), tabel));
                    }
                    foreach (GeneralMood m in tabel.generalmoods.Values)
                    {
                        // General moods have five extra function sets, which are remapped the same
                        // way.
                        for (int i = 0; i < 5; i++)
                        {
                            m.SetExtFncs(i, RecalOldFncSet(m.GetExtFncs(i), tabel));
                        }

                        int[] oldRelais;
                        // General moods are widened to 505 relay and dimmer slots; the new slots
                        // are filled with 3, the same filler used for unset entries.
                        int[] relais = new int[505];

                        oldRelais = m.GetRelais();

                        int[] dimmers = new int[505];

                        int[] oldDimmers = m.GetDimmers();
                        int slot = 0;
                        // For example, 200 old entries are copied into slots 0 to 199, and slots
                        // 200 to 504 get 3. An old array longer than 505 makes this copy throw.
                        for (slot = 0; slot < oldRelais.Length; slot++) relais[slot] = oldRelais[slot];
                        for (; slot < relais.Length; slot++) relais[slot] = 3;

                        slot = 0;
                        for (slot = 0; slot < oldDimmers.Length; slot++) dimmers[slot] = oldDimmers[slot];
                        for (; slot < dimmers.Length; slot++) dimmers[slot] = 3;

                        m.SetRelais(relais);
                        m.SetDimmers(dimmers);
                    }
                    foreach (Condition c in tabel.conditions.Values)
                    {
                        // Conditions have five outputs each.
                        for (int i = 0; i < 5; i++) c.SetOutput(i, RecalOldFncSet(c.GetOutput(i), tabel));
                    }
                    foreach (FanFnc f in tabel.fanfncs.Values)
                    {
                        f.SetOutpFan(RecalOldFncSet(f.GetOutpFan(), tabel));
                        // The fan output level is forced to 255 after the conversion, so
                        // RecalOldFncSet cannot override it.
                        f.GetOutpFan().SetLvl(255);
                        f.SetOutpLight(RecalOldFncSet(f.GetOutpLight(), tabel));
                    }
                    foreach (IfElseFnc f in tabel.ifelsefncs.Values)
                    {
                        // All three if-else sets go through RecalOldFncSet, the condition
                        // included.
                        f.SetCondition(RecalOldFncSet(f.GetCondition(), tabel));
                        f.SetConFalse(RecalOldFncSet(f.GetConFalse(), tabel));
                        f.SetConTrue(RecalOldFncSet(f.GetConTrue(), tabel));
                    }
                    foreach (ProcesFnc f in tabel.procesfncs.Values)
                    {
                        f.SetChk(RecalOldFncSet(f.GetChk(), tabel));
                        f.SetOutp(RecalOldFncSet(f.GetOutp(), tabel));
                    }
                    foreach (TimedFnc f in tabel.timedfncs.Values)
                    {
                        f.SetOutput(RecalOldFncSet(f.GetOutput(), tabel));
                    }
                    foreach (TransFnc f in tabel.transfncs.Values)
                    {
                        FncSet outp = f.GetOutput();
                        // The level is forced to 255 before RecalOldFncSet runs, so the copy it
                        // makes carries 255.
                        outp.SetLvl(255);
                        f.SetOutput(outp);
                        f.SetOutput(RecalOldFncSet(f.GetOutput(), tabel));
                    }
                    foreach (Clock f in tabel.clocks.Values)
                    {
                        f.mOutput = RecalOldFncSet(f.mOutput, tabel);
                    }
                    // This pass reads the rebuilt motorfncs, so function-103 motors are no longer
                    // in it.
                    foreach (MotorFnc f in tabel.motorfncs.Values)
                    {
                        // Only motors whose direction is function 1 have both of their function
                        // sets remapped.
                        if (f.GetDirection().GetFnc() == 1)
                        {
                            f.SetDirection(RecalOldFncSet(f.GetDirection(), tabel));
                            f.SetPower(RecalOldFncSet(f.GetPower(), tabel));
                        }
                    }
                    foreach (GuiTable t in tabel.guis)
                    {
                        foreach (Page ip in t.pages)
                        {
                            // The GUI port is set once per page, so a GUI with no pages keeps its
                            // old port.
                            t.mPortNr = 55956;
                            foreach (GuiItem gi in ip.items)
                            {
                                gi.mFncSet = RecalOldFncSet(gi.mFncSet, tabel);
                            }
                        }
                    }
                    // Each Servus has 8 pages of 50 items, and each item holds parallel fnc and
                    // load arrays. Loads of functions 6 and 55 are mapped through motorKeys, just
                    // like function sets of those functions.
                    foreach (Servus s in tabel.servussen.Values)
                    {
                        for (int page = 0; page < 8; page++)
                        {
                            for (int item = 0; item < 50; item++)
                            {
                                ItemList itemList = s.icons[page, item];
                                for (int fnc = 0; fnc < itemList.fnc.Length; fnc++)
                                {
                                    if (itemList.fnc[fnc] == 6 || itemList.fnc[fnc] == 55)
                                    {
                                        try
                                        {
                                            // Servus motor loads missing from motorKeys are left
                                            // unchanged.
                                            itemList.load[fnc] = motorKeys[itemList.load[fnc]];
                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }
                                }
                            }
                        }
                    }

                    //recreating service instrction keylist
                    SortedList<int, Servus> newServusList = new SortedList<int, Servus>();
                    // Servus keys are assumed to be raw numbers on bus 1, board 1.
                    for (int i = 0; i < tabel.servussen.Count; i++) newServusList.Add(new BusAdres(1, 1, tabel.servussen.Keys[i]).GetHashCode(), tabel.servussen.Values[i]);
                    tabel.servussen = newServusList;
                    //Creating new list

                    ObjectList<int, IInterface> newList2 = new ObjectList<int, IInterface>();
                    foreach (IInterface i in tabel.iinterfaces.Values)
                    {
                        // A duplicate address shows a message, and the second interface is dropped
                        // from the new list.
                        if (!newList2.ContainsKey(i.mAdres.GetHashCode())) newList2.Add(i.mAdres.GetHashCode(), i);
                        else MessageBox.Show("An error occured while importing interfaces");
                    }
                    tabel.iinterfaces = newList2;

                    // Every non-zero message type gets 0x1100 ORed in, so 0x05 becomes 0x1105;
                    // type 0 stays 0.
                    foreach (Message m in tabel.messages.Values)
                        if (m.GetTp() != 0) m.SetTp(0x1100 | m.GetTp());

                    // Any existing central units are discarded, and a single Centrale built with
                    // (1, 3) takes their place, keyed by its mNr.
                    tabel.centrales = new SortedList<int, Centrale>();
                    Centrale centrale = new Centrale(1, 3);
                    if (!(tabel.mIPaddress == "")) centrale.mIpAdres = tabel.mIPaddress;
                    tabel.centrales.Add(centrale.mNr, centrale);
                }
                else
                {
                    //Convert locals
                    tabel.mPortNr = 55955;
                    // This branch repeats the motor renumbering above, but it keeps motors without
                    // a direction load. Below, it also spreads outputs and inputs over numbered
                    // local boards.
                    motorKeys.Clear();
                    ObjectList<int, MotorFnc> newMotorList = new ObjectList<int, MotorFnc>();
                    List<int> usedMotorGroups = new List<int>();
                    //Recheck motor groups
                    foreach (OInterface o in tabel.ointerfaces.Values)
                    {
                        if (o.GetKind() == 202 || o.GetKind() == 201)
                        {
                            if (!usedMotorGroups.Contains(o.GetLatch())) usedMotorGroups.Add(o.GetLatch());
                            for (int i = 0; i < 4; i++) o.GetOutput(i).mRuntime = 0;
                        }
                    }
                    foreach (KeyValuePair<int, MotorFnc> fnc in tabel.motorfncs)
                    {
                        if (fnc.Value.GetDirection().GetFnc() == 103)
                        {
                            motorKeys.Add(fnc.Key, fnc.Value.GetDirection().GetLd());
                            int mgrp = (fnc.Value.GetDirection().GetLd() - 1) / 4;
                            int opnr = (fnc.Value.GetDirection().GetLd() - 1) % 4;
                            foreach (OInterface d in tabel.ointerfaces.Values)
                            {
                                if (d.GetKind() == 202 || d.GetKind() == 201)
                                {
                                    if (d.GetLatch() == mgrp)
                                    {
                                        if (d.GetOutput(opnr).mRuntime == 0) d.GetOutput(opnr).mRuntime = fnc.Value.GetPower().GetDla();
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {

                            int nextFreeKey = -1;
                            for (int key = 1; key <= 88; key++)
                            {
                                if (key == 88) { key = 0; }
                                if (!usedMotorGroups.Contains((key - 1) / 4) || key == 0)
                                {
                                    if (!newMotorList.ContainsKey(key) || key == 0)
                                    {
                                        nextFreeKey = key;
                                        break;
                                    }
                                }
                            }

                            // Motors are kept here whatever their direction load, so every motor
                            // that is not function 103 gets a new key.
                            motorKeys.Add(fnc.Key, nextFreeKey);
                            newMotorList.Add(nextFreeKey, fnc.Value);

                        }


                    }

                    tabel.motorfncs = newMotorList;
                    foreach (OInterface o in tabel.ointerfaces.Values)
                    {
                        if (o.GetKind() == 202 || o.GetKind() == 201)
                        {
                            for (int i = 0; i < 4; i++) if (o.GetOutput(i).mRuntime == 0) o.GetOutput(i).mRuntime = 60;
                        }
                    }




                    //Vang functies op
                    int boardAdress = 1;
                    int itemCount = 0;
                    // localNr is the local board being filled, and itemCount counts the entries on
                    // it. Outputs and inputs share this count, so inputs carry on from where the
                    // outputs stopped.
                    int localNr = 1;

                    // localNr and boardAdress both start at 1, so the count starts at 1, which
                    // reserves one slot on the first board.
                    if (localNr == boardAdress) itemCount++;

                    foreach (OInterface o in tabel.ointerfaces.Values)
                    {
                        switch (o.GetKind())
                        {
                            // Kinds 111 to 114 and 131 go to board 1 and do not count toward a
                            // board's items.
                            case 111:
                            case 112:
                            case 113:
                            case 114:
                                {
                                    // Latched outputs sit at fixed addresses on board 1: 167 plus
                                    // the latch for kinds 111 to 114, and 185 plus the latch for
                                    // kind 131.
                                    o.mAdres = new BusAdres(1, boardAdress, 167 + o.GetLatch());
                                    break;
                                }
                            case 131:
                                {
                                    o.mAdres = new BusAdres(1, boardAdress, 185 + o.GetLatch());
                                    break;
                                }
                            default:
                                {
                                    // Because itemCount starts at 1, the first board takes 30
                                    // default outputs and each later board takes 31. Outputs have
                                    // no board limit.
                                    o.mAdres = new BusAdres(1, localNr, tabel.ointerfaces.Keys[tabel.ointerfaces.IndexOfValue(o)] + 100);
                                    itemCount++;

                                    // After 31 items the next local board starts; for example 62
                                    // default outputs span boards 1 and 2.
                                    if (itemCount == 31)
                                    {
                                        localNr++;
                                        itemCount = 0;
                                    }

                                    break;
                                }
                        }

                    }
                    ObjectList<int, OInterface> newList1 = new ObjectList<int, OInterface>();
                    foreach (OInterface o in tabel.ointerfaces.Values) newList1.Add(o.mAdres.GetHashCode(), o);
                    tabel.ointerfaces = newList1;

                    foreach (IInterface i in tabel.iinterfaces.Values)
                    {
                        switch (i.getKind())
                        {
                            // Kind 1 goes to board 0 at address 0 and does not count toward any
                            // board.
                            case 1: { i.mAdres = new BusAdres(1, 0, 0); break; }

                            default:
                                {
                                    // A count of exactly 0 means the board just rolled over; these
                                    // input kinds are then kept on the previous board so they do
                                    // not start a new one.
                                    if (itemCount == 0)
                                        switch (i.getKind())
                                    {
                                        case 23:
                                        case 28:
                                        case 31:
                                        case 39:
                                        case 41:
                                        case 44:
                                            // These kinds are not counted, so several of them in a
                                            // row after a rollover all stay on the previous board.
                                            i.mAdres = new BusAdres(1, localNr - 1, tabel.iinterfaces.Keys[tabel.iinterfaces.IndexOfValue(i)]);
                                            break;
                                        default:
                                            i.mAdres = new BusAdres(1, localNr, tabel.iinterfaces.Keys[tabel.iinterfaces.IndexOfValue(i)]);
                                            itemCount++;
                                            break;
                                    }

                                    else
                                    {
                                        i.mAdres = new BusAdres(1, localNr, tabel.iinterfaces.Keys[tabel.iinterfaces.IndexOfValue(i)]);
                                        itemCount++;
                                    }

                                    if (itemCount == 31)
                                    {
                                        // Inputs never move past local board 4; once it fills,
                                        // extra inputs stay on board 4 and the count keeps rising
                                        // past 31.
                                        if (localNr < 4)
                                        {
                                            localNr++;
                                            itemCount = 0;
                                        }
                                    }

                                    break;
                                }
                        }

                        // Same button remapping as in the other branch, with the input list still
                        // under its old keys.
                        for (int j = 0; j < 8; j++)
                        {
                            i.getSw(j).SetSFncSet(RecalOldFncSet(i.getSw(j).getSFncSet(), tabel));
                            i.getSw(j).SetLFncSet(RecalOldFncSet(i.getSw(j).getLFncSet(), tabel));
                        }
                    }

                    foreach (LocalMood m in tabel.localmoods.Values)
                    {
                        for (int i = 0; i < 10; i++) m.SetOutput(i, RecalOldFncSet(m.GetOutput(i), tabel));
                    }
                    foreach (LocalMood m in tabel.timedlmoods.Values)
                    {
                        for (int i = 0; i < 10; i++) m.SetOutput(i, RecalOldFncSet(m.GetOutput(i), tabel));
                    }
                    foreach (GeneralMood m in tabel.generalmoods.Values)
                    {
                        for (int i = 0; i < 5; i++)
                        {
                            m.SetExtFncs(i, RecalOldFncSet(m.GetExtFncs(i), tabel));
                        }

                        int[] oldRelais;
                        int[] relais = new int[505];

                        oldRelais = m.GetRelais();

                        int[] dimmers = new int[505];

                        int[] oldDimmers = m.GetDimmers();
                        int slot = 0;
                        // Same widening as in the other branch: old entries first, then 3 up to
                        // slot 504.
                        for (slot = 0; slot < oldRelais.Length; slot++) relais[slot] = oldRelais[slot];
                        for (; slot < relais.Length; slot++) relais[slot] = 3;

                        slot = 0;
                        for (slot = 0; slot < oldDimmers.Length; slot++) dimmers[slot] = oldDimmers[slot];
                        for (; slot < dimmers.Length; slot++) dimmers[slot] = 3;

                        m.SetRelais(relais);
                        m.SetDimmers(dimmers);
                    }
                    foreach (Condition c in tabel.conditions.Values)
                    {
                        for (int i = 0; i < 5; i++) c.SetOutput(i, RecalOldFncSet(c.GetOutput(i), tabel));
                    }
                    foreach (FanFnc f in tabel.fanfncs.Values)
                    {
                        f.SetOutpFan(RecalOldFncSet(f.GetOutpFan(), tabel));
                        f.GetOutpFan().SetLvl(255);
                        f.SetOutpLight(RecalOldFncSet(f.GetOutpLight(), tabel));
                    }
                    foreach (IfElseFnc f in tabel.ifelsefncs.Values)
                    {
                        f.SetCondition(RecalOldFncSet(f.GetCondition(), tabel));
                        f.SetConFalse(RecalOldFncSet(f.GetConFalse(), tabel));
                        f.SetConTrue(RecalOldFncSet(f.GetConTrue(), tabel));
                    }
                    foreach (ProcesFnc f in tabel.procesfncs.Values)
                    {
                        f.SetChk(RecalOldFncSet(f.GetChk(), tabel));
                        f.SetOutp(RecalOldFncSet(f.GetOutp(), tabel));
                    }
                    foreach (TimedFnc f in tabel.timedfncs.Values)
                    {
                        f.SetOutput(RecalOldFncSet(f.GetOutput(), tabel));
                    }
                    foreach (TransFnc f in tabel.transfncs.Values)
                    {
                        FncSet outp = f.GetOutput();
                        outp.SetLvl(255);
                        f.SetOutput(outp);
                        f.SetOutput(RecalOldFncSet(f.GetOutput(), tabel));
                    }
                    foreach (Clock f in tabel.clocks.Values)
                    {
                        f.mOutput = RecalOldFncSet(f.mOutput, tabel);
                    }
                    // Unlike the other branch, this one has no pass over motorfncs for motors
                    // whose direction is function 1.
                    foreach (GuiTable t in tabel.guis)
                    {
                        foreach (Page ip in t.pages)
                        {
                            t.mPortNr = 55956;
                            foreach (GuiItem gi in ip.items)
                            {
                                gi.mFncSet = RecalOldFncSet(gi.mFncSet, tabel);
                            }
                        }
                    }
                    foreach (Servus s in tabel.servussen.Values)
                    {
                        for (int page = 0; page < 8; page++)
                        {
                            for (int item = 0; item < 50; item++)
                            {
                                ItemList itemList = s.icons[page, item];
                                for (int fnc = 0; fnc < itemList.fnc.Length; fnc++)
                                {
                                    if (itemList.fnc[fnc] == 6 || itemList.fnc[fnc] == 55)
                                    {
                                        try
                                        {
                                            itemList.load[fnc] = motorKeys[itemList.load[fnc]];
                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }
                                }
                            }
                        }
                    }

                    //recreating service instrction keylist
                    SortedList<int, Servus> newServusList = new SortedList<int, Servus>();
                    // Same rekeying as in the other branch: each old key becomes the hash of an
                    // address on bus 1, board 1.
                    for (int i = 0; i < tabel.servussen.Count; i++) newServusList.Add(new BusAdres(1, 1, tabel.servussen.Keys[i]).GetHashCode(), tabel.servussen.Values[i]);
                    tabel.servussen = newServusList;
                    //Creating new list

                    ObjectList<int, IInterface> newList2 = new ObjectList<int, IInterface>();
                    // Unlike the other branch, a duplicate address here throws.
                    foreach (IInterface i in tabel.iinterfaces.Values) newList2.Add(i.mAdres.GetHashCode(), i);
                    tabel.iinterfaces = newList2;

                    foreach (Message m in tabel.messages.Values)
                        if (m.GetTp() != 0) m.SetTp(0x1100 | m.GetTp());

                    tabel.centrales = new SortedList<int, Centrale>();
                    // This branch builds its single Centrale with (1, 5) instead of (1, 3).
                    Centrale centrale = new Centrale(1, 5);

                    // Using more than two local boards enables the AUTO_2 extension on the central
                    // unit.
                    if (localNr > 2)
                    {
                        centrale.mExtension = Centrale.AUTO_2;
                    }

                    if (!(tabel.mIPaddress == "")) centrale.mIpAdres = tabel.mIPaddress;
                    tabel.centrales.Add(centrale.mNr, centrale);
                }
            }
            return tabel;
        }

        /// <summary>
        /// Copies the function, load, option, level and GetDla of fncSet and sets central unit 1.
        /// Motor loads are mapped through motorKeys, so this must run only after
        /// RecalTableToMicPlus has filled that map for the current table.
        /// </summary>
        private static FncSet RecalOldFncSet(FncSet fncSet, Tables tabel)
        {
            // This builds a fresh copy with central unit 1, so the caller's set is not changed,
            // except for function 52.
            FncSet fs = new FncSet(fncSet.GetFnc(), fncSet.GetLd(), fncSet.GetOpt(), fncSet.GetLvl(), fncSet.GetDla(), 1);
            switch (fs.GetFnc())
            {
                case 51:
                    // Function 51 loads get 0x1100 ORed in, so 0x23 becomes 0x1123; message types
                    // receive the same tag.
                    fs.SetLd(0x1100 | fs.GetLd());
                    break;
                case 52:
                    // Function 52 is replaced by the short-press set of the referenced interface's
                    // button (level minus 1); the returned object is that button's own set, not a
                    // copy, and a missing interface throws.
                    IInterface i = tabel.iinterfaces[fs.GetLd()];
                    // Level 1 selects button 0, and level 8 selects button 7.
                    FncSet fsr = i.getSw((int)fs.GetLvl() - 1).getSFncSet();

                    return fsr;
                case 6:
                case 17:
                case 55:
                    try
                    {
                        // Motor loads unknown to motorKeys keep their old value.
                        fs.SetLd(motorKeys[fncSet.GetLd()]);
                    }
                    catch (KeyNotFoundException)
                    {
                    }
                    break;
                case 53:
                    // Functions 53 and 54, and any function without a case, keep the copied values
                    // unchanged.
                    break;
                case 54:
                    break;
            }
            return fs;
        }

        /// <summary>
        /// Upgrades a DoipTable in place for tables that RecalTable finds were saved as 3.0.0 build
        /// 34 or earlier. Motors are rekeyed, input interfaces get start numbers, and sensors and
        /// audio zones are renumbered and rekeyed by hash code. Every reference to them is then
        /// rewritten through the old-to-new maps built on the way. A null table is returned
        /// unchanged.
        /// </summary>
        private static DoipTable RecalAudSens(DoipTable tabel)
        {
            if (tabel != null)
            {
                // Maps each old motor key to its new key, so 5 maps to 0x10005. Function sets and
                // Servus items read it below.
                SortedList<int, int> motkeys = new SortedList<int, int>();


                TTDeviceList<int, TTMotorFnc> motorList = new TTDeviceList<int, TTMotorFnc>();
                for (int i = 0; i < tabel.motorfncs.Count; i++)
                {
                    // Every motor key gets central unit 1 in bits 16 and up; motkeys records old
                    // to new for the function sets.
                    motkeys.Add(tabel.motorfncs.Keys[i], tabel.motorfncs.Keys[i] | 0x10000);
                    tabel.motorfncs.Values[i].Centrale = 1;
                    motorList.Add(tabel.motorfncs.Keys[i] | 0x10000, tabel.motorfncs.Values[i]);
                }
                tabel.motorfncs = motorList;

                #region NieuweAudioZoneLijst

                // Separate running counters for input, sensor and audio-zone numbers, each
                // starting at 1.
                int inpAdr = 1;
                int senAdr = 1;
                int audioAdr = 1;
                if (tabel.InputInterfaces.Count > 0)
                {
                    foreach (InputInterface s in tabel.InputInterfaces.Values)
                    {
                        // Kinds outside these lists keep their start numbers unchanged. Kind 22
                        // takes both an audio-zone start and an input start.
                        switch (s.Kind)
                        {
                            #region Sensors
                            case (Interfaces)11:
                            case (Interfaces)12:
                            case (Interfaces)21:
                            case (Interfaces)42:
                            case (Interfaces)45:
                            case (Interfaces)49:
                            case (Interfaces)58:
                            case (Interfaces)59:
                            case (Interfaces)241:
                            case (Interfaces)246:
                            case (Interfaces)247:
                            case (Interfaces)256:
                            case (Interfaces)258:
                                {
                                    // Sensor, audio-zone and input start numbers are handed out in
                                    // interface order, each advancing by that interface's count;
                                    // for example two sensor interfaces with 4 and 3 sensors start
                                    // at 1 and 5.
                                    s.SensStart = senAdr;
                                    senAdr += s.mSensCount;
                                    break;
                                }
                            #endregion
                            #region Audio-Sensors
                            case (Interfaces)22:
                                {
                                    s.AudZoneStart = audioAdr;
                                    audioAdr += s.mAudZoneCount;

                                    s.InpStart = inpAdr;
                                    inpAdr += s.mInpCount;
                                    break;
                                }
                            #endregion
                            #region Audio
                            case (Interfaces)14:
                            case (Interfaces)15:
                            case (Interfaces)27:
                            case (Interfaces)36:
                            case (Interfaces)37:
                            case (Interfaces)40:
                            case (Interfaces)41:
                            case (Interfaces)46:
                            case (Interfaces)60:
                                {
                                    s.AudZoneStart = audioAdr;
                                    audioAdr += s.mAudZoneCount;
                                    break;
                                }
                            #endregion
                            #region Inputs
                            case (Interfaces)2:
                            case (Interfaces)4:
                            case (Interfaces)5:
                            case (Interfaces)6:
                            case (Interfaces)8:
                            case (Interfaces)9:
                            case (Interfaces)10:
                            case (Interfaces)13:
                            case (Interfaces)16:
                            case (Interfaces)17:
                            case (Interfaces)18:
                            case (Interfaces)19:
                            case (Interfaces)20:
                            case (Interfaces)23:
                            case (Interfaces)24:
                            case (Interfaces)25:
                            case (Interfaces)26:
                            case (Interfaces)28:
                            case (Interfaces)29:
                            case (Interfaces)30:
                            case (Interfaces)31:
                            case (Interfaces)32:
                            case (Interfaces)33:
                            case (Interfaces)34:
                            case (Interfaces)35:
                            case (Interfaces)38:
                            case (Interfaces)39:
                            case (Interfaces)43:
                            case (Interfaces)44:
                            case (Interfaces)55:
                            case (Interfaces)56:
                            case (Interfaces)57:
                            case (Interfaces)63:
                            case (Interfaces)220:
                            case (Interfaces)221:
                            case (Interfaces)244:
                            case (Interfaces)245:
                            case (Interfaces)264:
                                {
                                    s.InpStart = inpAdr;
                                    inpAdr += s.mInpCount;
                                    break;
                                }
                                #endregion
                        }
                    }

                }
                foreach (InputInterface s in tabel.InputInterfaces.Values)
                {
                    #region Sensors
                    if (s.mSensCount != 0)
                    {
                        // The interface's sensor map, from old table key to index, is copied
                        // before it is cleared, so it can be rebuilt from the renumbered sensors.
                        SortedList<int, int> sensKeys = new SortedList<int, int>();
                        for (int i = 0; i < s.Sensors.Count; i++)
                            sensKeys.Add(s.Sensors.Keys[i], s.Sensors.Values[i]);
                        s.Sensors.Clear();
                        for (int i = 0; i < sensKeys.Count; i++)
                        {
                            try
                            {
                                // When the full key is missing, the low 8 bits are tried; if that
                                // also fails, the sensor is skipped without an error.
                                if (tabel.Sensors.ContainsKey(sensKeys.Keys[i]))
                                {
                                    // The sensor number becomes the interface's start plus the
                                    // index; for example, start 5 and index 2 give 7. The hash on
                                    // the next line is read only after this assignment.
                                    tabel.Sensors[sensKeys.Keys[i]].mAdres.mNr = (short)(s.SensStart + sensKeys.Values[i]);
                                    s.AddSensorKeyForIndex(tabel.Sensors[sensKeys.Keys[i]].GetHashCode(), sensKeys.Values[i]);
                                }
                                else
                                {
                                    tabel.Sensors[(sensKeys.Keys[i] & 0xff)].mAdres.mNr = (short)(s.SensStart + sensKeys.Values[i]);
                                    s.AddSensorKeyForIndex(tabel.Sensors[(sensKeys.Keys[i] & 0xff)].GetHashCode(), sensKeys.Values[i]);
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    #endregion
                    #region Audio Zones
                    if (s.mAudZoneCount != 0)
                    {
                        // Audio zones follow the sensor pattern, but the new entries go straight
                        // into mAudZones, keyed by hash. A duplicate hash throws and is caught, so
                        // that zone drops out of the interface.
                        SortedList<int, int> audioKeys = new SortedList<int, int>();
                        for (int i = 0; i < s.mAudZones.Count; i++)
                            audioKeys.Add(s.mAudZones.Keys[i], s.mAudZones.Values[i]);
                        s.mAudZones.Clear();
                        for (int i = 0; i < audioKeys.Count; i++)
                        {
                            try
                            {
                                if (tabel.audiozones.ContainsKey(audioKeys.Keys[i]))
                                {
                                    tabel.audiozones[audioKeys.Keys[i]].mAdres.mNr = (short)(s.AudZoneStart + audioKeys.Values[i]);
                                    s.mAudZones.Add(tabel.audiozones[audioKeys.Keys[i]].GetHashCode(), audioKeys.Values[i]);
                                }
                                else
                                {
                                    tabel.audiozones[audioKeys.Keys[i] & 0xff].mAdres.mNr = (short)(s.AudZoneStart + audioKeys.Values[i]);
                                    s.mAudZones.Add(tabel.audiozones[audioKeys.Keys[i] & 0xff].GetHashCode(), audioKeys.Values[i]);
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    #endregion
                }

                TTDeviceList<int, TTSensor> senList = new TTDeviceList<int, TTSensor>();
                TTDeviceList<int, TTSensor> curSenList = tabel.Sensors;
                // Maps each old sensor key to its sensor's hash, which is also the sensor's key in
                // the rebuilt list.
                SortedList<int, int> curSenKeys = new SortedList<int, int>();
                for (int i = 0; i < curSenList.Count; i++)
                {
                    // curSenKeys maps old sensor keys to their hash codes; it must be built before
                    // function sets, rooms and LCD interfaces are remapped with it.
                    curSenKeys.Add(curSenList.Keys[i], curSenList.Values[i].GetHashCode());
                    senList.Add(curSenList.Values[i].GetHashCode(), curSenList.Values[i]);
                }
                tabel.Sensors = senList;

                TTDeviceList<int, TTAudioZone> audList = new TTDeviceList<int, TTAudioZone>();
                TTDeviceList<int, TTAudioZone> curAudList = tabel.audiozones;
                // The same old-key-to-hash map, built for audio zones.
                SortedList<int, int> curAudKeys = new SortedList<int, int>();
                for (int i = 0; i < curAudList.Count; i++)
                {
                    curAudKeys.Add(curAudList.Keys[i], curAudList.Values[i].GetHashCode());
                    try
                    {
                        // A duplicate audio-zone hash is rethrown here, which stops the whole
                        // conversion.
                        audList.Add(curAudList.Values[i].GetHashCode(), curAudList.Values[i]);
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
                tabel.audiozones = audList;

                foreach (InputInterface inp in tabel.InputInterfaces.Values)
                {
                    // Only interfaces without sensors have their button function sets remapped.
                    if (inp.mSensCount == 0)
                    {
                        for (int j = 0; j < inp.GetButtonCount(); j++)
                        {
                            TTButton b = inp.GetButtonAtIndex(j);

                            if (b != null)
                            {
                                b.SetSFncSet(RecalAudSensFncSet(b.getSFncSet(), curSenKeys, curAudKeys, motkeys));
                                b.SetLFncSet(RecalAudSensFncSet(b.getLFncSet(), curSenKeys, curAudKeys, motkeys));

                            }
                        }
                    }
                }

                #endregion
                #region Audio Rooms
                foreach (Room room in tabel.rooms.Values)
                {
                    // Each room has five sensor zones, and 0 means no zone, which is left alone.
                    for (int i = 0; i < 5; i++)
                    {
                        if (room.GetSensorZone(i) != 0)
                        {
                            try
                            {
                                room.SetSensorZone(i, curSenKeys[room.GetSensorZone(i)]);
                            }
                            catch (KeyNotFoundException)
                            {
                                // Zones that cannot be mapped are cleared to 0, not left pointing
                                // at a stale key.
                                room.SetSensorZone(i, 0);
                            }
                        }
                    }
                    // The room's audio zone is remapped the same way and cleared to 0 when its old
                    // key is unknown.
                    if (room.GetAudioZone() != 0)
                    {
                        try
                        {
                            room.SetAudioZone(curAudKeys[room.GetAudioZone()]);
                        }
                        catch (KeyNotFoundException)
                        {
                            room.SetAudioZone(0);
                        }
                    }
                }
                #endregion

                #region FunctionSets
                #region Outputs
                // The global start output and the service alarm are remapped like every other
                // stored set.
                tabel.GlbVar.outpStart = RecalAudSensFncSet(tabel.GlbVar.outpStart, curSenKeys, curAudKeys, motkeys);
                tabel.GlbVar.service.mAlarm = RecalAudSensFncSet(tabel.GlbVar.service.mAlarm, curSenKeys, curAudKeys, motkeys);
                #endregion
                #region LocalMoods

                foreach (TTLocalMood l in tabel.GetFunctionList(8).Values)
                {
                    // Local moods from function list 8 and timed local moods have ten outputs
                    // each.
                    for (int i = 0; i < 10; i++) l.mOutput[i] = RecalAudSensFncSet(l.mOutput[i], curSenKeys, curAudKeys, motkeys);
                }
                foreach (TTLocalMood l in tabel.timedlmoods.Values)
                {
                    for (int i = 0; i < 10; i++) l.mOutput[i] = RecalAudSensFncSet(l.mOutput[i], curSenKeys, curAudKeys, motkeys);
                }
                #endregion
                #region GeneralMoods
                foreach (TTGeneralMood g in tabel.generalmoods.Values)
                {
                    for (int i = 0; i < 5; i++)
                    {
                        g.SetExtFncs(i, RecalAudSensFncSet(g.GetExtFncs(i), curSenKeys, curAudKeys, motkeys));
                    }
                    // The widened arrays are collected per key and written back in a second loop,
                    // so the setters never run while g.mRlvl.Keys is being enumerated. For
                    // example, 100 old relays keep slots 0 to 99, and slots 100 to 504 get 3.
                    SortedList<int, int[]> localRelais = new SortedList<int, int[]>();
                    SortedList<int, int[]> localDimmers = new SortedList<int, int[]>();
                    foreach (int i in g.mRlvl.Keys)
                    {
                        int[] relais = new int[505];
                        int[] tmpRelais = g.GetRelais(i);
                        int[] dimmers = new int[505];
                        int[] tmpDimmers = g.GetDimmers(i);
                        int j = 0;
                        for (j = 0; j < tmpRelais.Length; j++) relais[j] = tmpRelais[j];
                        for (; j < relais.Length; j++) relais[j] = 3;
                        j = 0;
                        for (j = 0; j < tmpDimmers.Length; j++) dimmers[j] = tmpDimmers[j];
                        for (; j < dimmers.Length; j++) dimmers[j] = 3;
                        localRelais.Add(i, relais);
                        localDimmers.Add(i, dimmers);
                    }
                    foreach (int i in localRelais.Keys)
                    {
                        g.SetRelais(localRelais[i], i);
                        g.SetDimmers(localDimmers[i], i);
                    }
                }
                #endregion
                #region Conditions
                foreach (TTCondition c in tabel.conditions.Values)
                {
                    for (int i = 0; i < 5; i++) c.SetOutput(i, RecalAudSensFncSet(c.GetOutput(i), curSenKeys, curAudKeys, motkeys));
                }
                #endregion
                #region FanFunctions
                foreach (TTFanFnc f in tabel.fanfncs.Values)
                {
                    f.mOutpfan = RecalAudSensFncSet(f.mOutpfan, curSenKeys, curAudKeys, motkeys);
                    f.mOutplight = RecalAudSensFncSet(f.mOutplight, curSenKeys, curAudKeys, motkeys);
                }
                #endregion
                #region IfElse Functions
                foreach (TTIfElseFnc f in tabel.ifelsefncs.Values)
                {
                    f.mCondition = RecalAudSensFncSet(f.mCondition, curSenKeys, curAudKeys, motkeys);
                    f.mConfalse = RecalAudSensFncSet(f.mConfalse, curSenKeys, curAudKeys, motkeys);
                    f.mContrue = RecalAudSensFncSet(f.mContrue, curSenKeys, curAudKeys, motkeys);
                }
                #endregion
                #region Process Functions
                foreach (TTProcesFnc f in tabel.procesfncs.Values)
                {
                    f.mChk = RecalAudSensFncSet(f.mChk, curSenKeys, curAudKeys, motkeys);
                    f.mOutp = RecalAudSensFncSet(f.mOutp, curSenKeys, curAudKeys, motkeys);
                }
                #endregion
                #region Timed Functions
                foreach (TTTimedFnc f in tabel.timedfncs.Values)
                {
                    f.mOutput = RecalAudSensFncSet(f.mOutput, curSenKeys, curAudKeys, motkeys);
                }
                #endregion
                #region Trans Functions
                foreach (TTTransFnc f in tabel.transfncs.Values)
                {
                    // The level is set to 0xFF on the stored set itself before remapping, and
                    // RecalAudSensFncSet changes and returns that same object.
                    be.cyladex.nbtbase.classes.TTFncSet fs = f.mOutput;
                    fs.Lvl = 0xFF;
                    f.mOutput = RecalAudSensFncSet(fs, curSenKeys, curAudKeys, motkeys);
                }
                #endregion
                #region Clock Functions
                foreach (TTClockLine f in tabel.clocks.Values)
                {
                    f.mOutput = RecalAudSensFncSet(f.mOutput, curSenKeys, curAudKeys, motkeys);
                }
                #endregion
                #region Gui functions
                foreach (DoipGuiTable t in tabel.guis.Values)
                {
                    foreach (GuiPage ip in t.mPages)
                    {
                        // Every GUI with at least one page gets the new port, and its buttons'
                        // sets are remapped.
                        t.mPortNr = 55956;
                        foreach (GuiButton gi in ip.mItems)
                        {
                            gi.mFncSet = RecalAudSensFncSet(gi.mFncSet, curSenKeys, curAudKeys, motkeys);
                        }
                    }
                }
                #endregion
                #region Servus instructions
                foreach (Servus s in tabel.servussen.Values)
                {
                    for (int page = 0; page < 8; page++)
                    {
                        for (int item = 0; item < 50; item++)
                        {
                            ItemList itemList = s.icons[page, item];
                            for (int fnc = 0; fnc < itemList.fnc.Length; fnc++)
                            {
                                if (itemList.fnc[fnc] == 6 || itemList.fnc[fnc] == 55)
                                {
                                    try
                                    {
                                        // Servus loads of functions 6 and 55 go through motkeys,
                                        // and a missing key leaves the load as it was.
                                        itemList.load[fnc] = motkeys[itemList.load[fnc]];
                                    }
                                    catch (Exception)
                                    {
                                    }

                                }
                            }
                        }
                    }
                }
                #endregion
                #endregion
                #region Messages
                foreach (TTMessage m in tabel.messages.Values)
                {
                    // Each message of type 1 is attached to every input interface for which
                    // IsMessageTP is true, with a new LcdInfo for that key. Interfaces already
                    // listed are skipped.
                    if (m.mMessageType == 1)
                    {
                        for (int i = 0; i < tabel.InputInterfaces.Count; i++)
                        {
                            if (tabel.InputInterfaces.Values[i].IsMessageTP())
                            {
                                if (!m.mInterfaces.ContainsKey(tabel.InputInterfaces.Keys[i])) m.mInterfaces.Add(tabel.InputInterfaces.Keys[i], new LcdInfo(tabel.InputInterfaces.Keys[i], true));

                            }
                        }

                    }
                }
                #endregion

                #region aud sens interface and lcd switch conversion

                foreach (InputInterface inp in tabel.InputInterfaces.Values)
                {
                    // Only interfaces with an audio sensor have their sensor and audio zones
                    // remapped, and a key that cannot be found clears the zone to 0.
                    if (inp.HasAudSens())
                    {
                        if (inp.mSensorzone != 0)
                        {
                            try
                            {
                                // These zones are looked up with the central unit in bits 8 and up
                                // before being remapped.
                                inp.mSensorzone = curSenKeys[inp.mSensorzone | (inp.Address.CentralUnit << 8)];
                            }
                            catch (Exception)
                            {
                                inp.mSensorzone = 0;
                            }
                        }
                        if (inp.mAudiozone != 0)
                        {
                            try
                            {
                                inp.mAudiozone = curAudKeys[inp.mAudiozone | (inp.Address.CentralUnit << 8)];
                            }
                            catch (Exception)
                            {
                                inp.mAudiozone = 0;
                            }
                        }
                    }
                    // LCD interfaces check their display info against the table, which by now
                    // holds the rekeyed sensors and audio zones.
                    if (inp.IsLCDTP())
                    {
                        inp.CheckDisplayInfo(tabel);
                    }
                }
                #endregion
            }
            return tabel;
        }

        /// <summary>
        /// Changes fncSet in place and returns it. The first switch rewrites the load through the
        /// matching old-to-new map. The second sets the central unit from the function number
        /// alone.
        /// </summary>
        private static TTFncSet RecalAudSensFncSet(TTFncSet fncSet, SortedList<int, int> senskeys, SortedList<int, int> audkeys, SortedList<int, int> motKeys)
        {
            switch (fncSet.mFnc)
            {
                #region sens
                case 20:
                case 28:
                case 65:
                    try
                    {
                        int key = fncSet.Load;
                        // For example, load 5 is absent from senskeys while 0x105 is present, so
                        // it is looked up as 0x105 and replaced by the hash stored for it.
                        if (!senskeys.ContainsKey(key))
                        {
                            // The key is first tried as is and then with central unit 1 in bits 8
                            // and up; if neither is found, the load is left unchanged.
                            if (senskeys.ContainsKey(key | 0x100)) key |= 0x100;
                        }
                        fncSet.Load = (short)(senskeys[key]);
                    }
                    catch (KeyNotFoundException)
                    {
                    }
                    break;
                #endregion
                #region aud
                case 66:
                    try
                    {
                        int key = fncSet.Load;
                        // Audio loads of function 66 use the same two-step lookup against audkeys.
                        if (!audkeys.ContainsKey(key))
                        {
                            if (audkeys.ContainsKey(key | 0x100)) key |= 0x100;
                        }
                        fncSet.Load = (short)(audkeys[key]);
                    }
                    catch (KeyNotFoundException)
                    {
                    }
                    break;
                #endregion
                #region Motor
                case 6:
                case 17:
                case 55:
                    // Motor functions 6, 17 and 55 are mapped only when the load is a known old
                    // motor key; other loads stay as they are.
                    if (motKeys.ContainsKey(fncSet.Load))
                    {
                        fncSet.Load = (short)motKeys[fncSet.Load];
                    }

                    break;
                #endregion
                #region Unknown fnc no conversion
                case 51:
                    break;
                    #endregion
            }
            switch ((int)fncSet.mFnc)
            {
                #region centrale
                // After the first switch, the remapped function sets point at central unit 1 and
                // all the others at 0.
                case 1:
                case 2:
                case 6:
                case 10:
                case 16:
                case 17:
                case 18:
                case 19:
                case 20:
                case 28:
                case 51:
                case 55:
                case 65:
                case 66:
                case 103:
                case 1004:
                    fncSet.Centrale = 1;
                    break;
                #endregion
                default:
                    fncSet.Centrale = 0;
                    break;
            }
            return fncSet;
        }

        /// <summary>
        /// Upgrades a DoipTable saved by an older release. It reads mSaveVersion to decide which
        /// steps apply and returns the table that the last step returned.
        /// </summary>
        public static DoipTable RecalTable(DoipTable table)
        {
            string[] versionTmp = table.NbtMetaData.mSaveVersion.Split('.');
            int[] version = new int[versionTmp.Length];
            for (int i = 0; i < versionTmp.Length; i++)
            {
                try
                {
                    version[i] = Int32.Parse(versionTmp[i]);
                }
                catch (Exception)
                {
                }
            }


            // Version parts that fail to parse stay 0, and a save version with fewer than four
            // parts makes the indexing below throw, so the save version string is expected to have
            // at least four dot-separated numbers.
            if (version[0] == 3 && version[1] == 0 && version[2] == 0)
            {
                #region version3_0_0_x:
                // Tables saved as 3.0.0 build 34 or earlier get sensor, audio-zone and motor keys
                // rebuilt, and LCD functions adjusted; RecalAudSens must run first because it
                // rekeys the lists the later steps look up.
                if (version[3] <= 34)
                {
                    table = RecalAudSens(table);
                    table = RecalLcdFunctions(table);
                }

                #endregion 
            }
            // The version checks below are independent and cumulative: an old table passes every
            // matching step in this order, and each step expects the output of the steps before
            // it.
            if (version[0] == 3 && (version[1] < 4 || (version[1] == 4 && version[2] <= 6)))
            {
                #region version 3.4.6 and lower:
                // Timed functions used as motion become motion detectors before if-else conditions
                // get level 255.
                table = RecalTimedAndMotion(table);
                table = RecalIfThenElseCondition(table);
                #endregion
            }
            // Tables up to 3.4.10 have their cards turned into users.
            if (version[0] == 3 && (version[1] < 4 || (version[1] == 4 && version[2] <= 10)))
                table = RecalCardsToUsers(table);
            // Only 3.4.x up to 3.4.15 has its IP interfaces moved; 3.3 and lower do not match this
            // check.
            if (version[0] == 3 && version[1] == 4 && version[2] <= 15)
                table = CheckIPInterfaceAddresses(table);
            // Motor actions are recalculated for every 3.x table up to 3.5.4, including all of
            // 3.4.x and lower.
            if (version[0] == 3 && (version[1] <= 4 || (version[1] == 5 && version[2] <= 4)))
                table = RecalculateMotorActions(table);
            // Picos analog sensors are rekeyed for every 3.x table up to 3.5.15; this runs last,
            // after the motor step has already used the function-set list.
            if (version[0] == 3 && (version[1] <= 4 || (version[1] == 5 && version[2] <= 15)))
                table = RecalculatePicosSensors(table);
            return table;
        }

        /// <summary>
        /// Collects every PICOS_ANA input interface first and then rekeys the sensors of each one
        /// in turn.
        /// </summary>
        private static DoipTable RecalculatePicosSensors(DoipTable table)
        {
            List<InputInterface> picosAnalogIns = new List<InputInterface>();
            foreach (InputInterface iface in table.InputInterfaces.Values)
                if (iface.GetKind() == (int)Interfaces.PICOS_ANA) picosAnalogIns.Add(iface);

            foreach (InputInterface picosAnalogIn in picosAnalogIns)
                RecalculatePicosSensors(table, picosAnalogIn);

            return table;
        }

        private static void RecalculatePicosSensors(DoipTable table, InputInterface picosAnalogIn)
        {
            // Maps each old sensor key to the new sensor hash, and every later step in this method
            // looks keys up here.
            SortedList<int, int> oldSensorKeys = new SortedList<int, int>();
            foreach (KeyValuePair<int, int> sensKv in picosAnalogIn.Sensors)
            {
                int oldKey = sensKv.Key;
                // The old key carries the input number in bits 12 to 15; the pin value 0 becomes
                // sensor 1, and any other value becomes sensor 2.
                int inputNumber = (oldKey & 0xF000) >> 12;
                short sensNr = 2;
                if (sensKv.Value == 0)
                    sensNr = 1;
                // For example, old key 0x2003 with pin value 0 gives input 2 and sensor 1, and
                // TTSensor.GetHashCode(2, 1) becomes the new key.
                oldSensorKeys.Add(oldKey, TTSensor.GetHashCode((byte)inputNumber, sensNr));
            }

            SortedList<int, int> pinsToSensorMap = new SortedList<int, int>();
            // The interface's map is rebuilt with the new keys and the same pin values.
            // SortedList.Add throws if two old keys on one input resolve to the same sensor
            // number.
            foreach (KeyValuePair<int, int> sensKv in picosAnalogIn.Sensors)
                pinsToSensorMap.Add(oldSensorKeys[sensKv.Key], sensKv.Value);
            picosAnalogIn.Sensors = pinsToSensorMap;

            SortedList<int, TTSensor> sensSwap = new SortedList<int, TTSensor>();
            foreach (KeyValuePair<int, int> oldSensorKey in oldSensorKeys)
            {
                // Old keys with no sensor in the table are skipped here, but they still rewrite
                // references below.
                if (table.Sensors.ContainsKey(oldSensorKey.Key))
                {
                    TTSensor sensor = table.Sensors[oldSensorKey.Key];
                    table.Sensors.Remove(oldSensorKey.Key);
                    // Sensor numbers 1 and 2 swap; every number other than 1 becomes 1.
                    if (sensor.mAdres.mNr == 1) sensor.mAdres.mNr = 2;
                    else sensor.mAdres.mNr = 1;
                    // The swapped sensors are collected and added only after all removals, so a
                    // new key cannot collide with an old key that has not been removed yet.
                    sensSwap.Add(oldSensorKey.Value, sensor);
                }
            }
            foreach (KeyValuePair<int, TTSensor> swappedSensor in sensSwap)
                table.Sensors.Add(swappedSensor.Key, swappedSensor.Value);

            foreach (var fsKv in GetAllFunctionSets(table))
            {
                // Only function-20 sets are rekeyed here.
                if (fsKv.Key.mFnc == 20 && oldSensorKeys.ContainsKey(fsKv.Key.Load))
                    fsKv.Key.Load = (short)oldSensorKeys[fsKv.Key.Load];
            }
            // sensor zones
            foreach (Room room in table.rooms.Values)
            {
                // Room sensor zones that match an old key are replaced, and the others are left
                // unchanged.
                for (int i = 0; i < room.GetSensorZones().Length; i++)
                    if (oldSensorKeys.ContainsKey(room.GetSensorZone(i)))
                        room.SetSensorZone(i, oldSensorKeys[room.GetSensorZone(i)]);
            }

            // Every input interface, not just this one, has its LCD sensor keys and its sensor
            // zone remapped.
            foreach (InputInterface iface in table.InputInterfaces.Values)
            {
                if (iface.mSensorDisplayInfo != null)
                {
                    foreach (LcdInfo info in iface.mSensorDisplayInfo)
                        if (oldSensorKeys.ContainsKey(info.mKey)) info.mKey = oldSensorKeys[info.mKey];
                }
                if (oldSensorKeys.ContainsKey(iface.mSensorzone))
                    iface.mSensorzone = oldSensorKeys[iface.mSensorzone];
            }
        }

        /// <summary>
        /// Recalculates the action of every function-6 set found by GetAllFunctionSets. It then
        /// copies Room and Icon onto each motor from a screen device at the address of the motor's
        /// first function set.
        /// </summary>
        private static DoipTable RecalculateMotorActions(DoipTable table)
        {
            foreach (var fsKv in GetAllFunctionSets(table))
            {
                if (fsKv.Key.mFnc == 6)
                    RecalculateMotorActions(fsKv.Key, fsKv.Value, table);
            }

            foreach (TTMotorFnc dev in table.motorfncs.Values)
            {
                TTScreenDevice scrDev = table.GetScreenDevice(dev.FunctionSet1.GetTTAdres());
                if (scrDev != null)
                {
                    dev.Room = scrDev.Room;
                    dev.Icon = scrDev.Icon;
                }
            }
            return table;
        }

        /// <summary>
        /// device is the owner that GetAllFunctionSets recorded, and it is null for button, global
        /// and GUI sets; for action 55, those sets take the non-togglable branch.
        /// </summary>
        private static void RecalculateMotorActions(TTFncSet fs, TTDevice device, DoipTable table)
        {
            if (fs.Act == 55)
            {
                if (device != null && device.FunctionSetsAreTogglable())
                {
                    // For togglable devices, action 55 becomes action 11 with level 200 (from 0)
                    // or 201; for others it becomes level 100 from 0, or level 0.
                    if (fs.Lvl == 0)
                    {
                        fs.Act = 11;
                        fs.Lvl = 200;
                    }
                    else
                    {
                        fs.Act = 11;
                        fs.Lvl = 201;
                    }
                }
                else
                {
                    // For example, level 0 becomes action 11 with level 100, and any other level
                    // becomes action 11 with level 0.
                    if (fs.Lvl == 0)
                    {
                        fs.Lvl = 100;
                        fs.Act = 11;
                    }
                    else
                    {
                        fs.Lvl = 0;
                        fs.Act = 11;
                    }
                }
            }
            else
            {
                // Levels 1 to 20 on motors with a slat time become action 13; the cast throws if
                // the device at that address is not a motor.
                if (fs.Lvl >= 1 &&
                    fs.Lvl <= 20)
                {
                    TTMotorBase motor = (TTMotorBase)table.GetDevice(fs.GetTTAdres());
                    if (motor != null && motor.mTotalSlatTime > 0)
                    {
                        fs.Act = 13;
                    }
                }
            }
        }

        /// <summary>
        /// Gathers every function set in the table and maps it to the device that holds it. Button
        /// sets, the two global sets and GUI sets map to null.
        /// </summary>
        private static Dictionary<TTFncSet, TTDevice> GetAllFunctionSets(DoipTable table)
        {
            // The dictionary is keyed by function-set object, so the same set reached twice throws
            // in the plain Add calls; only AddDeviceFunctionSetsToList ignores duplicates.
            Dictionary<TTFncSet, TTDevice> functionSets = new Dictionary<TTFncSet, TTDevice>();
            //inputs
            foreach (InputInterface o in table.InputInterfaces.Values)
            {
                for (int i = 0; i < o.GetButtonCount(); i++)
                {
                    TTButton b = o.GetButtonAtIndex(i);
                    if (b != null)
                    {
                        functionSets.Add(b.getSFncSet(), null);
                        functionSets.Add(b.getLFncSet(), null);
                    }
                }
            }
            functionSets.Add(table.GlbVar.outpStart, null);
            functionSets.Add(table.GlbVar.service.mAlarm, null);

            // Device-owned sets go through AddDeviceFunctionSetsToList, so when two devices share
            // a set, the first one to add it is recorded as its owner.
            foreach (TTLocalMood m in table.GetFunctionList(8).Values) AddDeviceFunctionSetsToList(functionSets, m);
            foreach (TTLocalMood m in table.timedlmoods.Values) AddDeviceFunctionSetsToList(functionSets, m);
            foreach (TTLocalMood m in table.stepfuncties.Values) AddDeviceFunctionSetsToList(functionSets, m);
            foreach (TTGeneralMood m in table.generalmoods.Values) AddDeviceFunctionSetsToList(functionSets, m);
            foreach (TTCondition o in table.conditions.Values) AddDeviceFunctionSetsToList(functionSets, o);
            foreach (TTTimedFnc o in table.timedfncs.Values) AddDeviceFunctionSetsToList(functionSets, o);
            foreach (TTMotionDetector o in table.motionDetectors.Values) AddDeviceFunctionSetsToList(functionSets, o);
            foreach (TTRGBDimmer o in table.rgbDimmers.Values) AddDeviceFunctionSetsToList(functionSets, o);
            foreach (TTFanFnc o in table.fanfncs.Values) AddDeviceFunctionSetsToList(functionSets, o);
            foreach (TTTransFnc o in table.transfncs.Values) AddDeviceFunctionSetsToList(functionSets, o);
            foreach (TTVentilation o in table.ventfncs.Values) AddDeviceFunctionSetsToList(functionSets, o);
            foreach (TTFanCoil o in table.fanCoilFunctions.Values) AddDeviceFunctionSetsToList(functionSets, o);
            foreach (TTMotorFnc o in table.motorfncs.Values) AddDeviceFunctionSetsToList(functionSets, o);
            foreach (TTIfElseFnc o in table.ifelsefncs.Values) AddDeviceFunctionSetsToList(functionSets, o);
            foreach (TTProcesFnc o in table.procesfncs.Values) AddDeviceFunctionSetsToList(functionSets, o);

            foreach (TTClockLine o in table.clocks.Values) AddDeviceFunctionSetsToList(functionSets, o);
            //gui

            foreach (DoipGuiTable gui in table.guis.Values)
            {
                if (gui.TDS != 15101 || !gui.AutoGenerated)
                {
                    foreach (be.cyladex.guitable.guitable.GuiPage ts in gui.mPages)
                    {
                        foreach (GuiButton it in ts.mItems)
                            functionSets.Add(it.mFncSet, null);
                    }
                }
            }
            return functionSets;
        }

        private static void AddDeviceFunctionSetsToList(Dictionary<TTFncSet, TTDevice> functionSets, TTDevice dev)
        {
            IEnumerable<TTFncSet> fncSets = dev.GetAllFunctionSets();
            foreach (TTFncSet fs in fncSets)
            {
                try
                {
                    functionSets.Add(fs, dev);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Moves IP input interfaces whose autobus is below 5 onto autobus 5 and rekeys them.
        /// </summary>
        private static DoipTable CheckIPInterfaceAddresses(DoipTable table)
        {
            // Keys are collected first and changed in a second loop, because the collection cannot
            // be modified while it is being enumerated.
            List<int> changeKeys = new List<int>();
            foreach (KeyValuePair<int, InputInterface> inputIface in table.InputInterfaces)
            {
                // IP interfaces move to autobus 5, and the address is increased until it is free,
                // so no two interfaces share a key.
                if (inputIface.Value.IsIPInterface() && inputIface.Value.Address.Autobus < 5)
                {
                    changeKeys.Add(inputIface.Key);
                }
            }

            foreach (int key in changeKeys)
            {
                InputInterface iface = table.InputInterfaces[key];
                table.InputInterfaces.Remove(key);
                iface.Address.Autobus = 5;
                while (table.InputInterfaces.ContainsKey(iface.Address.GetHashCode())) iface.Address.AutobusAddress += 1;
                table.InputInterfaces.Add(iface.Address.GetHashCode(), iface);
            }

            return table;
        }

        private static DoipTable RecalCardsToUsers(DoipTable table)
        {
            SortedList<uint, List<TTCard>> cardsToUserDict = new SortedList<uint, List<TTCard>>();
            foreach (TTCard card in table.cards)
            {
                if (!cardsToUserDict.ContainsKey(card.ID))
                    cardsToUserDict.Add(card.ID, new List<TTCard>());
                // Cards are grouped by ID; each ID becomes one user named after its first card,
                // and access rules come from all of its cards.
                cardsToUserDict[card.ID].Add(card);
            }

            // The card readers are fetched once and used both to build access rules and to reset
            // their buttons at the end.
            List<CardInputInterface> cardInterfaces = table.GetCardReaders();
            foreach (KeyValuePair<uint, List<TTCard>> idCards in cardsToUserDict)
            {
                try
                {
                    User user = new User();
                    user.Name = idCards.Value[0].Name;
                    user.ProximityTag = idCards.Key;
                    foreach (TTCard card in idCards.Value)
                    {
                        user.AccessRules.AddRange(card.ConvertToAccessRules(cardInterfaces));
                    }
                    // A user that fails to be built or added is skipped without an error.
                    table.users.AddUser(user);
                }
                catch (Exception) { }
            }

            // The cards are cleared even when creating a user failed, and the long-press sets of
            // the first eight reader buttons are emptied.
            table.cards.Clear();
            foreach (var iface in cardInterfaces)
            {
                for (int i = 0; i < 8; i++)
                    iface.GetButtonAtIndex(i).SetLFncSet(new be.cyladex.nbtbase.classes.TTFncSet());
            }
            return table;
        }

        private static DoipTable RecalIfThenElseCondition(DoipTable table)
        {
            // Every if-else function with a condition gets condition level 255. An exception on
            // one of them is ignored, and the loop goes on.
            foreach (TTIfElseFnc i in table.ifelsefncs.Values)
            {
                try
                {
                    if (i.mCondition != null)
                        i.mCondition.Lvl = 255;
                }
                catch (Exception)
                {
                }
            }

            return table;
        }

        private static DoipTable RecalTimedAndMotion(DoipTable table)
        {
            // Index 0 records use as a timed function (fnc 5), and index 1 records use as motion
            // (fnc 12).
            SortedList<int, bool[]> timedToMotionFunction = new SortedList<int, bool[]>();
            // Every timed function starts with both flags false.
            foreach (KeyValuePair<int, TTTimedFnc> kv in table.timedfncs)
                timedToMotionFunction.Add(kv.Key, new bool[2]);

            try
            {
                // Each place that can reference a timed function is scanned: buttons, the two
                // global sets, local, timed and step moods, general moods, if-else outcomes,
                // process outputs and clocks. If-else conditions are not scanned.
                foreach (InputInterface i in table.InputInterfaces.Values)
                {
                    for (int j = 0; j < i.GetButtonCount(); j++)
                    {
                        TTButton b = i.GetButtonAtIndex(j);
                        if (b != null)
                        {
                            b.SetSFncSet(RecalFncSetToTimedOrMotion(b.getSFncSet(), timedToMotionFunction));
                            b.SetLFncSet(RecalFncSetToTimedOrMotion(b.getLFncSet(), timedToMotionFunction));
                        }
                    }
                }
                table.GlbVar.outpStart = RecalFncSetToTimedOrMotion(table.GlbVar.outpStart, timedToMotionFunction);
                table.GlbVar.service.mAlarm = RecalFncSetToTimedOrMotion(table.GlbVar.service.mAlarm, timedToMotionFunction);

                foreach (TTLocalMood l in table.GetFunctionList(8).Values)
                {
                    for (int i = 0; i < 10; i++) l.mOutput[i] = RecalFncSetToTimedOrMotion(l.mOutput[i], timedToMotionFunction);
                }

                foreach (TTLocalMood l in table.timedlmoods.Values)
                {
                    for (int i = 0; i < 10; i++) l.mOutput[i] = RecalFncSetToTimedOrMotion(l.mOutput[i], timedToMotionFunction);
                }

                foreach (TTLocalMood l in table.stepfuncties.Values)
                {
                    for (int i = 0; i < 10; i++) l.mOutput[i] = RecalFncSetToTimedOrMotion(l.mOutput[i], timedToMotionFunction);
                }

                foreach (TTGeneralMood g in table.generalmoods.Values)
                {
                    for (int i = 0; i < 5; i++) g.SetExtFncs(i, RecalFncSetToTimedOrMotion(g.GetExtFncs(i), timedToMotionFunction));
                }

                foreach (TTIfElseFnc f in table.ifelsefncs.Values)
                {
                    f.mConfalse = RecalFncSetToTimedOrMotion(f.mConfalse, timedToMotionFunction);
                    f.mContrue = RecalFncSetToTimedOrMotion(f.mContrue, timedToMotionFunction);
                }

                foreach (TTProcesFnc f in table.procesfncs.Values)
                {
                    f.mOutp = RecalFncSetToTimedOrMotion(f.mOutp, timedToMotionFunction);
                }

                foreach (TTClockLine c in table.clocks.Values)
                {
                    c.mOutput = RecalFncSetToTimedOrMotion(c.mOutput, timedToMotionFunction);
                }


                foreach (KeyValuePair<int, bool[]> kv in timedToMotionFunction)
                {
                    if (table.timedfncs.ContainsKey(kv.Key))
                    {
                        TTTimedFnc func = table.timedfncs[kv.Key];
                        if (kv.Value[1])
                        {
                            // A timed function used as motion gets a motion detector under the
                            // same key; the timed function is removed only if nothing uses it as
                            // timed.
                            TTMotionDetector motion = new TTMotionDetector(func.Name, func.Load, func.mOutput, new TTFncSet(), new TTFncSet(), func.mDelay);
                            // Adding a detector under a key already in motionDetectors throws, and
                            // the catch below returns the table with the work done so far.
                            table.motionDetectors.Add(kv.Key, motion);
                            if (!kv.Value[0])
                                table.timedfncs.Remove(kv.Key);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any failure returns the table as it stands, and RecalTable carries it into the next steps.
                return table;
            }

            return table;
        }

        /// <summary>
        /// Changes fncSet in place. Function 5 gets action 255 and marks its timed function as used
        /// as timed, function 12 marks it as used for motion, and any other function is returned
        /// untouched.
        /// </summary>
        private static TTFncSet RecalFncSetToTimedOrMotion(TTFncSet fncSet, SortedList<int, bool[]> timedRecalTable)
        {
            if (fncSet.mFnc == 5)
            {
                fncSet.Act = 255;
                SetTimedRecalTable(fncSet.Load, timedRecalTable, 0);
            }
            else if (fncSet.mFnc == 12)
            {
                SetTimedRecalTable(fncSet.Load, timedRecalTable, 1);
            }
            return fncSet;
        }

        /// <summary>
        /// Only keys already in the table are marked, so references to unknown timed functions are
        /// ignored.
        /// </summary>
        private static void SetTimedRecalTable(short key, SortedList<int, bool[]> timedRecalTable, int index)
        {
            try
            {
                if (timedRecalTable.ContainsKey(key))
                    timedRecalTable[key][index] = true;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Adjusts LCD-related functions for tables saved as 3.0.0 build 34 or earlier, after
        /// RecalAudSens has run. It first changes long-press sets on three LCD kinds, then clears
        /// central units on Servus room icons.
        /// </summary>
        private static DoipTable RecalLcdFunctions(DoipTable table)
        {
            foreach (InputInterface inp in table.InputInterfaces.Values)
            {
                switch (inp.Kind)
                {
                    case (be.cyladex.nbtbase.constants.Interfaces)5:
                    case (be.cyladex.nbtbase.constants.Interfaces)26:
                    case (be.cyladex.nbtbase.constants.Interfaces)43:
                        for (int btn = 0; btn < inp.GetButtonCount(); btn++)
                        {
                            TTButton b = inp.GetButtonAtIndex(btn);
                            if (b != null)
                            {
                                // A long-press function 30 with load 3 on these LCD kinds becomes
                                // load 11.
                                if (b.getLFnc() == 30 && b.getLFncSet().Load == 3) b.getLFncSet().Load = 11;
                            }
                        }
                        break;
                }
            }
            foreach (NBTTABLE.Servus s in table.servussen.Values)
            {
                for (int page = 0; page < 8; page++)
                {
                    // For each of the 8 pages, every room listed in s.rooms selects one icon item,
                    // and each function in that item is checked.
                    for (int itemNr = 0; itemNr < s.rooms.count; itemNr++)
                    {
                        // Room loads are numbered from 1; functions 8, 9 and 15 have their central
                        // unit cleared.
                        for (int item = s.rooms.load[itemNr] - 1, j = 0; j < s.icons[page, item].count; j++)
                        {
                            int functie = s.icons[page, item].fnc[j];
                            int last = s.icons[page, item].load[j];
                            int cen = s.icons[page, item].mCen[j];
                            switch (functie)
                            {
                                case 8:
                                case 9:
                                case 15:
                                    s.icons[page, item].mCen[j] = 0;
                                    break;
                            }
                        }
                    }
                }
            }
            return table;
        }
    }
}
