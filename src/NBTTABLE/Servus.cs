/*
 * Keeps a screen layout made of a room list, an 8 × 500 grid of per-room item lists grouped by
 * icon, and numeric settings, and turns it together with a DoipTable into byte tables.
 * CheckServusList rebuilds the layout from the table: it removes stale items, adds existing
 * functions through SetServusIconList and AddToServusList, syncs the rooms, and fills or clears
 * the group-3 TV, radio and camera lists that the table builders later test. GetServusTB (one
 * central) and GetServusTBv3 (centrals 1 to 10) emit blocks that start with 0x55 0xAA, 24-byte
 * name fields, the icon section from CreateServusIcons, an end marker and settings blocks.
 * GetTVIntTB builds a separate fixed-layout table whose texts use SetTvOsdText's character codes.
 * The version field picks the icon encoding, and Clone deep-copies the layout by serialization.
 */
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile.doip;
using be.cyladex.resources.Resources;
using System;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Windows.Forms;

namespace NBTTABLE
{
    /// <summary>
    /// Serializable so that Clone can deep-copy the whole layout, including the icon grid and the
    /// settings, with a BinaryFormatter round trip.
    /// </summary>
    [Serializable]
    public class Servus
    {
        /// <summary>Function codes of the items a servus screen lists (the Functions values).</summary>
        private enum Functionality
        {
            /// <summary>
            /// Each member takes its value from a Functions constant, so casting a member to int
            /// gives the raw function code that ItemList.fnc entries and DoipTable lookups are
            /// compared against.
            /// </summary>
            Relay = Functions.REL, Dimmer = Functions.DIM, Motor = Functions.MOTOR, CentralMood = Functions.LMD,
            CentralTLM = Functions.TLM, GroupMood = Functions.GMD, Flag = Functions.FLAG, Sensor = Functions.SENSOR,
            SourceVolume = Functions.AUDZONE, Room = Functions.ROOM
        }

        /// <summary>
        /// Room entries of the layout: parallel fnc, load and options arrays plus a count. Load
        /// holds the room number, and that number minus one indexes the second dimension of icons.
        /// Bit 0 of options hides a room.
        /// </summary>
        public ItemList rooms;
        /// <summary>
        /// Item lists indexed [icon group, room number − 1]. Groups 0 to 7 hold per-room items,
        /// except that group 3 uses slots 0, 1 and 2 for the TV, radio and camera lists.
        /// </summary>
        public ItemList[,] icons;
        /// <summary>
        /// Mask for the hidden bit in room and item options. Both constructors set it to 1, and
        /// CreateServusIcons, the room list writers and GetTVIntTB test against it.
        /// </summary>
        private int NOTVIS;
        /// <summary>
        /// Settings keyed 1 to 5 and filled with defaults by InitSettings. OptionalField lets a
        /// stream without this field deserialize, which leaves the list null until InitSettings
        /// runs again.
        /// </summary>
        [OptionalField]
        public SortedList<int, int> mSettings;
        /// <summary>
        /// Selects the icon section encoding in CreateServusIcons. Below 3 it uses the V1 lists
        /// with one-byte loads; otherwise it uses the V3 lists with 16-bit loads and central
        /// numbers. GetServusTBv3 does not change it.
        /// </summary>
        public int version = -1;

        /// <summary>
        /// Uses the given room and icon structures as they are, then adds any missing default
        /// settings.
        /// </summary>
        public Servus(ItemList r, ItemList[,] i)
        {
            rooms = r;
            icons = i;
            InitSettings();
            NOTVIS = 1;
        }

        public Servus()
        {
            NOTVIS = 1;
            // Capacity is 500 rooms and 8 × 500 icon lists. Every icon list is created up front,
            // so each index pair in that range refers to a list.
            rooms = new ItemList(500);
            icons = new ItemList[8, 500];
            for (int j = 0; j < 8; j++)
            {
                for (int n = 0; n < 500; n++)
                {
                    icons[j, n] = new ItemList();
                }
            }
            InitSettings();
        }

        /// <summary>
        /// Creates the settings list when it is absent and adds defaults only for missing keys.
        /// Values that are already set or deserialized are kept, so the method can run any number
        /// of times.
        /// </summary>
        public void InitSettings()
        {
            if (mSettings == null) mSettings = new SortedList<int, int>();
            InitKey(1, 2000);
            InitKey(2, 100);
            InitKey(3, 3);
            InitKey(4, 2);
            InitKey(5, 1);
        }

        private void InitKey(int key, int value)
        {
            if (!mSettings.ContainsKey(key)) mSettings.Add(key, value);
        }
        /// <summary>
        /// Builds the V3 table: per-central sensor blocks, then per-central outputs, dimmers,
        /// motors and audio zones, then the global rooms, fixed texts and the function 8, 9, 10 and
        /// 15 groups. After that come the icon section, optional TV, radio and camera data, an end
        /// marker and two settings blocks. Returns null when more than 2000 named items were
        /// counted.
        /// </summary>
        public List<byte> GetServusTBv3(DoipTable tabel)
        {
            // Counts every name written by the item loops, but not the TV, radio and camera
            // entries. The total is compared with 2000 at the end.
            int i = 0;
            List<byte> SERVUSTB = new List<byte>();
            // Centrals 1 to 10 each get a central header, a function-20 header, and one record per
            // number up to the last number that FindLastFunction reports for that central.
            for (byte c = 1; c <= 10; c++)
            {
                SendCentralUnitHeader(SERVUSTB, c);
                int fnc = 20;
                short last = SetServusHeaderv3(SERVUSTB, fnc, tabel, c);
                for (int l = 1; l <= last; l++)
                {
                    // Sensor keys put the central above bit 12 and the sensor number below it.
                    // Example: central 3, number 5 gives 5 | (3 << 12) = 0x3005.
                    SetServusName(SERVUSTB, fnc, l | (c << 12), tabel,c);
                    if (tabel.Sensors.ContainsKey(l | (c << 12)))
                    {
                        int type = tabel.Sensors[l | (c << 12)].GetSensType();
                        string name = tabel.Sensors[l | (c << 12)].Name;
                        // Type mapping: 102 and 107 become 7, and 6 and 101 become 129. Every
                        // other code keeps only its low three bits, so 13 becomes 5. Any type that
                        // ends up as 7, such as 15, also takes the analogue branch below.
                        if (type == 102) type = 7;
                        if (type == 107) type = 7; // Water waarde 107 
                        if (type == 6 || type == 101) type = 129; else type &= 7;
                        // Bit 7 is set when either of the sensor's first two function slots is
                        // non-zero. Type 129 already has that bit, so those sensors produce the
                        // same byte either way.
                        if (tabel.Sensors[l | (c << 12)].GetFnc(0) == 0 && tabel.Sensors[l | (c << 12)].GetFnc(1) == 0) SERVUSTB.Add((byte)type); else SERVUSTB.Add((byte)(type | 128));
                        // Analogue sensors add signal type, minimum, maximum, decimals and a unit
                        // of exactly five characters as UTF-16LE, which is 10 bytes.
                        if (type == 7)
                        {
                            TTSensor sens = tabel.Sensors[l | (c << 12)];
                            SERVUSTB.Add((byte)sens.mSignalType);
                            SERVUSTB.AddRange(BitConverter.GetBytes(sens.mMinimum));
                            SERVUSTB.AddRange(BitConverter.GetBytes(sens.mMaximum));
                            SERVUSTB.Add((byte)sens.mDecimals);
                            // The unit is trimmed, then cut or space-padded to five characters so
                            // that the unit field always has the same length.
                            string tmpUnit = sens.mUnit.Trim();
                            if (tmpUnit.Length > 5) tmpUnit = tmpUnit.Substring(0, 5);
                            else tmpUnit = tmpUnit.PadRight(5, ' ');
                            SERVUSTB.AddRange(Encoding.Unicode.GetBytes(tmpUnit));
                        }
                        else
                        {
                            // Non-analogue sensors get 20 zero bytes where the analogue fields
                            // would be.
                            SERVUSTB.AddRange(new byte[20]);
                        }
                    }
                    else
                    {
                        // Numbers without a sensor get 21 zero bytes: one for the missing type
                        // byte plus the 20 detail bytes.
                        SERVUSTB.AddRange(new byte[21]);
                    }
                    i++;
                }
            }
            // Second pass over centrals 1 to 10: a central header, then function groups 1, 2, 103
            // and 31, each written as a header plus names 1 to last with plain numbers as loads.
            for (byte c = 1; c <= 10; c++)
            {
                SendCentralUnitHeader(SERVUSTB, c);
                // Outputs
                int fnc = 1;
                short last = SetServusHeaderv3(SERVUSTB, fnc, tabel, c);
                for (int l = 1; l <= last; l++)
                {
                    SetServusName(SERVUSTB, fnc, l, tabel,c);
                    i++;
                }
                // Dimmers
                fnc = 2;
                last = SetServusHeaderv3(SERVUSTB, fnc, tabel, c);
                for (int l = 1; l <= last; l++)
                {
                    SetServusName(SERVUSTB, fnc, l, tabel,c);
                    i++;
                }
                // Motoren
                fnc = 103;
                // SetServusListV3 also writes 103 in place of 55, so V3 icon entries and this name
                // block use the same motor code.
                last = SetServusHeaderv3(SERVUSTB, fnc, tabel, c);
                for (int l = 1; l <= last; l++)
                {
                    SetServusName(SERVUSTB, fnc, l, tabel,c);
                    i++;
                }
                // Audio Zone
                fnc = 31;
                last = SetServusHeaderv3(SERVUSTB, fnc, tabel, c);
                for (int l = 1; l <= last; l++)
                {
                    SetServusName(SERVUSTB, fnc, l, tabel,c);
                    i++;
                }
            }
            // The central-0 header introduces the blocks that follow, which are not tied to a
            // central.
            SendCentralUnitHeader(SERVUSTB, 0);
            // Rooms 
            int function = 101;
            // Room names 1 to lastnr are looked up with central -1.
            short lastnr = SetServusHeaderv3(SERVUSTB, function, tabel,0);
            for (int l = 1; l <= lastnr; l++)
            {
                SetServusName(SERVUSTB, function, l, tabel,-1);
                i++;
            }
            // Interior text
            function = 158;
            // The marker and function byte are written by hand like a header, followed by the
            // fixed 16-bit value 5 and then six resource names.
            SERVUSTB.Add(0x55); SERVUSTB.Add(0xAA); SERVUSTB.Add((byte)function);
            // reset
            SERVUSTB.Add(0x00); SERVUSTB.Add(0x05);
            // set
            ResourceManager ResManager = new ResourceManager("be.cyladex.resources.Resources.Servus", typeof(ProsoftNames).Assembly);
            // Each string is looked up in the named resource set in the assembly of ProsoftNames
            // and written as a 24-byte name field.
            SetServusName(SERVUSTB, ResManager.GetString("TV"));
            SetServusName(SERVUSTB, ResManager.GetString("RADIO"));
            SetServusName(SERVUSTB, ResManager.GetString("CAMERA"));
            SetServusName(SERVUSTB, ResManager.GetString("CAM_CAPT"));
            SetServusName(SERVUSTB, ResManager.GetString("INTERCOM"));
            SetServusName(SERVUSTB, ResManager.GetString("REGIMES"));

            // Pulscounters
            function = 8;
            // Unlike the room loop, these loops run from 0 to lastnr inclusive, so lastnr + 1
            // names are written, starting with load 0.
            lastnr = SetServusHeaderv3(SERVUSTB, function, tabel,0);
            for (int l = 0; l <= lastnr; l++)
            {
                SetServusName(SERVUSTB, function, l, tabel,-1);
                i++;
            }
            // Waterberekeningen
            function = 9;
            lastnr = SetServusHeaderv3(SERVUSTB, function, tabel,0);
            for (int l = 0; l <= lastnr; l++)
            {
                SetServusName(SERVUSTB, function, l, tabel,-1);
                i++;
            }
            // Generale Mood
            function = 10;
            lastnr = SetServusHeaderv3(SERVUSTB, function, tabel,0);
            for (int l = 0; l <= lastnr; l++)
            {
                // Moods and flags are named with central 1, while pulse counters and the
                // function-9 group use -1.
                SetServusName(SERVUSTB, function, l, tabel,1);
                i++;
            }
            // Vlag
            function = 15;
            lastnr = SetServusHeaderv3(SERVUSTB, function, tabel,0);
            for (int l = 0; l <= lastnr; l++)
            {
                SetServusName(SERVUSTB, function, l, tabel,1);
                i++;
            }
            // The format of the icon section follows the version field, not which of the two table
            // builders is running.
            CreateServusIcons(SERVUSTB, tabel);

            // These blocks are written only when CheckServusList left a TV, radio or camera entry
            // in the first slot of icons[3, 0], [3, 1] or [3, 2]. A type other than 29 or 32
            // clears those slots.
            if (icons[3, 0].fnc[0] == 155)
            {
                function = 155;
                // The byte-sized SetServusHeader is used here with central 1, so the count is an
                // 8-bit value and the loop variable is a byte.
                lastnr = SetServusHeader(SERVUSTB, function, tabel,1);
                for (byte l = 0; l <= lastnr; l++)
                {
                    SetServusName(SERVUSTB, function, l, tabel,-1);
                    // Each TV entry is its name followed by its frequency as a big-endian 16-bit
                    // value. Example: 0x1234 gives 0x12 then 0x34.
                    SERVUSTB.Add((byte)((tabel.tvs.frequentie[l] & 0xFF00) / 256));
                    SERVUSTB.Add((byte)(tabel.tvs.frequentie[l] & 0xFF));
                }
            }
            if (icons[3, 1].fnc[0] == 156 || icons[3, 1].fnc[0] == 153)
            {
                function = 156;
                lastnr = SetServusHeader(SERVUSTB, function, tabel,1);
                for (byte l = 0; l <= lastnr; l++)
                {
                    SetServusName(SERVUSTB, function, l, tabel,-1);
                    SERVUSTB.Add((byte)((tabel.radios.frequentie[l] & 0xFF00) / 256));
                    SERVUSTB.Add((byte)(tabel.radios.frequentie[l] & 0xFF));
                }
            }
            if (icons[3, 2].fnc[0] == 157)
            {
                function = 157;
                lastnr = SetServusHeader(SERVUSTB, function, tabel,1);
                for (byte l = 0; l <= lastnr; l++)
                {
                    SetServusName(SERVUSTB, function, l, tabel,-1);
                    SERVUSTB.Add((byte)((tabel.cameras.frequentie[l] & 0xFF00) / 256));
                    SERVUSTB.Add((byte)(tabel.cameras.frequentie[l] & 0xFF));
                    // After the name and frequency, a camera entry adds function, central, a
                    // big-endian 16-bit load and two DTMF strings of five ASCII bytes each.
                    SERVUSTB.Add((byte)tabel.cameras.fnc[l]);
                    SERVUSTB.Add((byte)tabel.cameras.cen[l]);
                    SERVUSTB.Add((byte)((tabel.cameras.ld[l] & 0xFF00) >> 8));
                    SERVUSTB.Add((byte)(tabel.cameras.ld[l] & 0xFF));
                    SetTableText(SERVUSTB, tabel.cameras.dtmfdoor[l], 5);
                    SetTableText(SERVUSTB, tabel.cameras.dtmftalk[l], 5);
                }
            }
            // A five-byte end marker separates the item data from the settings blocks.
            SERVUSTB.Add(0x55); SERVUSTB.Add(0xAA); SERVUSTB.Add(0xFF); SERVUSTB.Add(0xAA); SERVUSTB.Add(0x55);

            // Settings block 0x0001 carries the values under keys 1 to 5. mSettings must contain
            // those keys, which InitSettings guarantees.
            int[] values = new int[5];
            values[0] = mSettings[1];
            values[1] = mSettings[2];
            values[2] = mSettings[3];
            values[3] = mSettings[4];
            values[4] = mSettings[5];
            SetServusSetting(0x0001, values, SERVUSTB);
            // Block 0x0100 holds 31 texts of eight 32-bit values each, 248 values in all. text[31]
            // is never filled or sent.
            values = new int[248];
            string[] text = new string[32];
            text[0] = ResManager.GetString("AUTOMATIC");
            text[1] = ResManager.GetString("WORKDAY");
            text[2] = ResManager.GetString("WEEKEND");
            text[3] = ResManager.GetString("PRES_SIMULATION");
            text[4] = ResManager.GetString("NONE");
            text[5] = ResManager.GetString("CUSTOM");
            // Regime labels 7 to 10 are literal strings and are not taken from the resources.
            text[6] = "regime 7";
            text[7] = "regime 8";
            text[8] = "regime 9";
            text[9] = "regime 10";
            text[10] = ResManager.GetString("AUTO");
            text[11] = ResManager.GetString("COOL");
            text[12] = ResManager.GetString("HEAT");
            text[13] = ResManager.GetString("HEATP");
            text[14] = ResManager.GetString("VENT");
            text[15] = ResManager.GetString("STOP");
            List<int> Keys = new List<int>();
            // Input interfaces for which IsAVSoftInterface is true contribute keys from their
            // audio zone lists. When at least one key is found, the source labels come from the
            // audio zone with the smallest collected key.
            foreach (InputInterface input in tabel.InputInterfaces.Values)
            {
                if (input.IsAVSoftInterface())
                {
                    for (int i1 = 0; i1 < input.mAudZones.Count; i1++) Keys.Add(input.mAudZones.Keys[0]);
                }
            }
            if (Keys.Count > 0)
            {
                Keys.Sort();
                TTAudioZone zone = tabel.audiozones[Keys[0]];
                // Each of that zone's eight inputs is named after the audio source found by
                // central and number through GenerateLookUpKey if it is available. An unavailable
                // input gets a numbered placeholder instead.
                if (zone.mInputs[0].Available) text[16] = tabel.Audsources[TTAudioSource.GenerateLookUpKey((byte)zone.mInputs[0].CentralNr, zone.mInputs[0].Nr)].Name; else text[16] = "SOURCE 1";
                if (zone.mInputs[1].Available) text[17] = tabel.Audsources[TTAudioSource.GenerateLookUpKey((byte)zone.mInputs[1].CentralNr, zone.mInputs[1].Nr)].Name; else text[17] = "SOURCE 2";
                if (zone.mInputs[2].Available) text[18] = tabel.Audsources[TTAudioSource.GenerateLookUpKey((byte)zone.mInputs[2].CentralNr, zone.mInputs[2].Nr)].Name; else text[18] = "SOURCE 3";
                if (zone.mInputs[3].Available) text[19] = tabel.Audsources[TTAudioSource.GenerateLookUpKey((byte)zone.mInputs[3].CentralNr, zone.mInputs[3].Nr)].Name; else text[19] = "SOURCE 4";
                if (zone.mInputs[4].Available) text[20] = tabel.Audsources[TTAudioSource.GenerateLookUpKey((byte)zone.mInputs[4].CentralNr, zone.mInputs[4].Nr)].Name; else text[20] = "SOURCE 5";
                if (zone.mInputs[5].Available) text[21] = tabel.Audsources[TTAudioSource.GenerateLookUpKey((byte)zone.mInputs[5].CentralNr, zone.mInputs[5].Nr)].Name; else text[21] = "SOURCE 6";
                if (zone.mInputs[6].Available) text[22] = tabel.Audsources[TTAudioSource.GenerateLookUpKey((byte)zone.mInputs[6].CentralNr, zone.mInputs[6].Nr)].Name; else text[22] = "SOURCE 7";
                if (zone.mInputs[7].Available) text[23] = tabel.Audsources[TTAudioSource.GenerateLookUpKey((byte)zone.mInputs[7].CentralNr, zone.mInputs[7].Nr)].Name; else text[23] = "SOURCE 8";

            }
            else
            {
                // Without such an interface, the eight source labels come from the resources.
                text[16] = ResManager.GetString("TUNER");
                text[17] = ResManager.GetString("CD");
                text[18] = ResManager.GetString("TAPE");
                text[19] = ResManager.GetString("VIDEO");
                text[20] = ResManager.GetString("AUX");
                text[21] = ResManager.GetString("SOURCE6");
                text[22] = ResManager.GetString("SOURCE7");
                text[23] = ResManager.GetString("SOURCE8");
            }
            text[24] = ResManager.GetString("ON_OFF");
            text[25] = ResManager.GetString("SENS_EXIT");
            text[26] = ResManager.GetString("MIC");
            text[27] = ResManager.GetString("OH");
            text[28] = ResManager.GetString("VOLUME");
            text[29] = ResManager.GetString("WIPE_SCREEN");
            text[30] = ResManager.GetString("CONF_ON");
            // Each text is cut to 16 characters and encoded as UTF-16LE into a zeroed 32-byte
            // buffer, so shorter texts end in zero bytes.
            for (int i1 = 0; i1 <= 30; i1++)
            {
                string tmp = text[i1];
                if (tmp.Length > 16) tmp = tmp.Substring(0, 16);
                byte[] b = Encoding.Unicode.GetBytes(tmp);
                byte[] t = new byte[32];
                b.CopyTo(t, 0);
                // Each value takes four buffer bytes, ordered so that after SetServusSetting
                // writes the value big-endian, every character comes out high byte first. Example:
                // "AB" gives bytes 41 00 42 00, value 0x00410042, written as 00 41 00 42.
                for (int p = 0; p < 8; p++)
                {
                    // A byte of 0x80 or more multiplied by 0x1000000 reaches the sign bit. In the
                    // default unchecked context the bit pattern is kept, and that pattern is what
                    // gets written.
                    values[i1 * 8 + p] += t[p * 4] * 0x10000;
                    values[i1 * 8 + p] += t[p * 4 + 1] * 0x1000000;
                    values[i1 * 8 + p] += t[p * 4 + 2];
                    values[i1 * 8 + p] += t[p * 4 + 3] * 0x100;
                }
            }

            SetServusSetting(0x0100, values, SERVUSTB);
            // Three 0xFF bytes close the table.
            SERVUSTB.Add(0xff); SERVUSTB.Add(0xff); SERVUSTB.Add(0xff);
            // With more than 2000 counted names the method returns null instead of a table, so
            // callers must handle a null result.
            if (i > 2000)
            {
                return null;
            }

            return SERVUSTB;
        }
        #region Servusv3 methodes 
        /// <summary>
        /// Central header: marker 0x55 0xAA, code 250, then the central number as one byte.
        /// </summary>
        private void SendCentralUnitHeader(List<byte> SERVUSTB, int i)
        {
            SERVUSTB.Add(0x55); SERVUSTB.Add(0xAA);
            SERVUSTB.Add(250);
            SERVUSTB.Add((byte)i);
        }
        /// <summary>
        /// V3 header: marker, function byte, then the last number that FindLastFunction reports for
        /// this function on central cen, as a big-endian 16-bit value. Example: 300 gives 0x01
        /// 0x2C. The same number is returned as the loop bound.
        /// </summary>
        private short SetServusHeaderv3(List<byte> SERVUSTB, int fnc, DoipTable tabel, byte cen)
        {
            short last = (short)tabel.FindLastFunction(fnc, cen);

            SERVUSTB.Add(0x55); SERVUSTB.Add(0xAA);
            SERVUSTB.Add((byte)fnc);
            SERVUSTB.Add((byte)((last & 0xFF00) >> 8));
            SERVUSTB.Add((byte)(last & 0xFF));
            return last;
        }
        /// <summary>
        /// Writes one room's items of an icon group as four-byte V3 entries. A count byte is
        /// inserted afterwards at the position where the entries start.
        /// </summary>
        private void SetServusListV3(List<byte> SERVUSTB, byte TmpIcon, int TmpRoom)
        {
            int PosAntal = SERVUSTB.Count;
            int antal = 0;
            for (int i = 0; i < icons[TmpIcon, TmpRoom].count; i++)
            {
                // Entries with option bit 0 set are left out.
                if ((icons[TmpIcon, TmpRoom].options[i] & 1) == 0)
                {
                    // Function 55 is sent as 103.
                    if (icons[TmpIcon, TmpRoom].fnc[i] == 55) SERVUSTB.Add((byte)103); else SERVUSTB.Add((byte)icons[TmpIcon, TmpRoom].fnc[i]);
                    // Sensor and audio zone entries send 0 as the high load byte. All other
                    // functions send both bytes of the load.
                    if (icons[TmpIcon, TmpRoom].fnc[i] == (int)Functionality.Sensor || icons[TmpIcon, TmpRoom].fnc[i] == (int)Functionality.SourceVolume) SERVUSTB.Add((byte)0); else SERVUSTB.Add((byte)((icons[TmpIcon, TmpRoom].load[i] & 0xFF00) >> 8));
                    SERVUSTB.Add((byte)(icons[TmpIcon, TmpRoom].load[i] & 0xFF));
                    // A central of -1 is replaced by 0 in the stored list itself, so the change
                    // stays in the layout.
                    if (icons[TmpIcon, TmpRoom].mCen[i] == -1) icons[TmpIcon, TmpRoom].mCen[i] = 0;
                    // The last byte packs the central into the high nibble and the options into
                    // the low nibble. Example: central 2 with options 4 gives 0x24. Options must
                    // stay below 16 for the two nibbles to stay apart.
                    byte b = (byte)((icons[TmpIcon, TmpRoom].mCen[i] << 4) | icons[TmpIcon, TmpRoom].options[i]);
                    SERVUSTB.Add(b);
                    antal++;
                }
            }

            // The count byte is the number of entries minus one. With no entries it is 0, followed
            // by one all-zero entry, so every list holds at least one entry.
            if (antal == 0)
            {
                SERVUSTB.Insert(PosAntal, (byte)0);
                SERVUSTB.Add(0x00); SERVUSTB.Add(0x00); SERVUSTB.Add(0x00); SERVUSTB.Add(0x00);
            }
            else { SERVUSTB.Insert(PosAntal, (byte)(antal - 1)); }
        }
        /// <summary>
        /// Writes the visible room list for one icon group: code 154, icon number, 0, an inserted
        /// count byte, then fnc, a big-endian 16-bit load and options for each room.
        /// </summary>
        private void SetServusRoomListV3(List<byte> SERVUSTB, byte TmpIcon, DoipTable tabel)
        {
            SERVUSTB.Add(0x55); SERVUSTB.Add(0xAA);
            SERVUSTB.Add(154);
            SERVUSTB.Add(TmpIcon);
            SERVUSTB.Add(0);
            int PosAntal = SERVUSTB.Count;
            byte antal = 0;
            // Only the first FindLastFunction(Room) entries of the room list are scanned. A room
            // is sent only if its hidden bit is clear and its load is positive.
            for (int i = 0; i < tabel.FindLastFunction((int)Functionality.Room); i++)
            {
                if ((rooms.options[i] & NOTVIS) == 0 && rooms.load[i] > 0)
                {
                    SERVUSTB.Add((byte)rooms.fnc[i]);
                    SERVUSTB.Add((byte)((rooms.load[i] & 0xFF00) >> 8));
                    SERVUSTB.Add((byte)(rooms.load[i] & 0xFF));
                    SERVUSTB.Add((byte)rooms.options[i]);
                    antal++;
                }
            }

            if (antal == 0)
            {
                SERVUSTB.Insert(PosAntal, (byte)0);
                SERVUSTB.Add(0x00); SERVUSTB.Add(0x00); SERVUSTB.Add(0x00); SERVUSTB.Add(0x00);
            }
            else
            {
                SERVUSTB.Insert(PosAntal, (byte)(antal - 1));
            }
        }
        #endregion
        /// <summary>
        /// Builds the V1 table for a single central: 8-bit headers from SetServusHeader, the name
        /// groups, three-byte sensor details, the icon section, optional TV, radio and camera data,
        /// and the same settings blocks with four values in block 0x0001.
        /// </summary>
        public List<byte> GetServusTB(DoipTable tabel, byte central)
        {
            List<byte> SERVUSTB = new List<byte>();
            // rooms
            int function = 101;
            byte last = SetServusHeader(SERVUSTB, function, tabel, central);
            // SetServusHeader has already reduced the room count by one, so looping from 1 to last
            // + 1 writes every room from 1 to the original count.
            for (byte l = 1; l <= last + 1; l++)
            {
                SetServusName(SERVUSTB, function, l, tabel, -1);
            }
            // First
            function = 101;
            // A hand-written block with function 101 and two fixed bytes comes before the six
            // fixed texts.
            SERVUSTB.Add(0x55); SERVUSTB.Add(0xAA);
            SERVUSTB.Add((byte)function);
            SERVUSTB.Add(0x33);
            SERVUSTB.Add(0x38);
            // Here comes the string
            ResourceManager ResManager = new ResourceManager("be.cyladex.resources.Resources.Servus", typeof(ProsoftNames).Assembly);
            SetServusName(SERVUSTB, ResManager.GetString("TV"));
            SetServusName(SERVUSTB, ResManager.GetString("RADIO"));
            SetServusName(SERVUSTB, ResManager.GetString("CAMERA"));
            SetServusName(SERVUSTB, ResManager.GetString("CAM_CAPT"));
            SetServusName(SERVUSTB, ResManager.GetString("INTERCOM"));
            SetServusName(SERVUSTB, ResManager.GetString("REGIMES"));
            // next are the buttongroups
            // Pulscounters
            function = 8;
            last = SetServusHeader(SERVUSTB, function, tabel, central);
            // Most V1 groups loop from 0 to last, writing last + 1 names and starting with load 0.
            for (byte l = 0; l <= last; l++)
            {
                SetServusName(SERVUSTB, function, l, tabel, -1);
            }
            // Outputs
            function = 1;
            last = SetServusHeader(SERVUSTB, function, tabel, central);
            for (byte l = 0; l <= last; l++)
            {
                SetServusName(SERVUSTB, function, l, tabel, (int)central);
            }
            // Dimmers
            function = 2;
            last = SetServusHeader(SERVUSTB, function, tabel, central);
            for (byte l = 0; l <= last; l++)
            {
                SetServusName(SERVUSTB, function, l, tabel, (int)central);
            }
            // Waterberekeningen
            function = 9;
            last = SetServusHeader(SERVUSTB, function, tabel, central);
            for (byte l = 0; l <= last; l++)
            {
                SetServusName(SERVUSTB, function, l, tabel, -1);
            }
            // Generale Mood
            function = 10;
            last = SetServusHeader(SERVUSTB, function, tabel, central);
            for (byte l = 0; l <= last; l++)
            {
                SetServusName(SERVUSTB, function, l, tabel, (int)central);
            }
            // Motoren
            function = 55;
            last = SetServusHeader(SERVUSTB, function, tabel, central);
            for (byte l = 0; l <= last; l++)
            {
                SetServusName(SERVUSTB, function, l, tabel, (int)central);
            }
            // Sensoren
            function = 20;
            last = SetServusHeader(SERVUSTB, function, tabel, central);
            // Sensor and audio zone loads are combined with central << 12, as in the V3 sensor
            // keys.
            int add = (central << 12);
            for (byte l = 1; l <= last + 1; l++)
            {
                SetServusName(SERVUSTB, function, l | add, tabel, (int)central);
                if (tabel.Sensors.ContainsKey(l | add))
                {
                    byte type;
                    // Sensor type 6 or 101 becomes 0x81, and other types keep their low three
                    // bits. The type byte is followed by the day and night bytes, three bytes per
                    // sensor. Numbers without a sensor get three zeros.
                    if (tabel.Sensors[l | add].GetSensType() == 6 || tabel.Sensors[l | add].GetSensType() == 101) type = 0x81; else type = (byte)((tabel.Sensors[l | add].GetSensType()) & 0x7);
                    if (tabel.Sensors[l | add].GetFnc(0) == 0 && tabel.Sensors[l | add].GetFnc(1) == 0) SERVUSTB.Add(type); else SERVUSTB.Add((byte)(type | 0x80));
                    SERVUSTB.Add(tabel.Sensors[l | add].GetDayByte());
                    SERVUSTB.Add(tabel.Sensors[l | add].GetNightByte());
                }
                else
                {
                    for (int i12 = 0; i12 < 3; i12++) SERVUSTB.Add(0x00);
                }
            }
            // Audio Zone
            function = 31;
            last = SetServusHeader(SERVUSTB, function, tabel, central);
            for (byte l = 1; l <= last + 1; l++)
            {
                SetServusName(SERVUSTB, function, l | add, tabel, (int)central);
            }
            //  Vlag
            function = 15;
            last = SetServusHeader(SERVUSTB, function, tabel, central);
            for (byte l = 0; l <= last; l++)
            {
                SetServusName(SERVUSTB, function, l, tabel, (int)central);
            }
            // now the icons
            CreateServusIcons(SERVUSTB, tabel);

            if (icons[3, 0].fnc[0] == 155)
            {
                function = 155;
                last = SetServusHeader(SERVUSTB, function, tabel, central);
                for (byte l = 0; l <= last; l++)
                {
                    SetServusName(SERVUSTB, function, l, tabel, -1);
                    SERVUSTB.Add((byte)((tabel.tvs.frequentie[l] & 0xFF00) / 256));
                    SERVUSTB.Add((byte)(tabel.tvs.frequentie[l] & 0xFF));
                }
            }
            if (icons[3, 1].fnc[0] == 156 || icons[3, 1].fnc[0] == 153)
            {
                function = 156;
                last = SetServusHeader(SERVUSTB, function, tabel, central);
                for (byte l = 0; l <= last; l++)
                {
                    SetServusName(SERVUSTB, function, l, tabel, -1);
                    SERVUSTB.Add((byte)((tabel.radios.frequentie[l] & 0xFF00) / 256));
                    SERVUSTB.Add((byte)(tabel.radios.frequentie[l] & 0xFF));
                }
            }
            if (icons[3, 2].fnc[0] == 157)
            {
                function = 157;
                last = SetServusHeader(SERVUSTB, function, tabel, central);
                for (byte l = 0; l <= last; l++)
                {
                    SetServusName(SERVUSTB, function, l, tabel, -1);
                    SERVUSTB.Add((byte)((tabel.cameras.frequentie[l] & 0xFF00) / 256));
                    SERVUSTB.Add((byte)(tabel.cameras.frequentie[l] & 0xFF));
                    SERVUSTB.Add((byte)tabel.cameras.fnc[l]);
                    // V1 cameras carry the function and a one-byte load, without the central byte
                    // used in V3.
                    SERVUSTB.Add((byte)tabel.cameras.ld[l]);
                    SetTableText(SERVUSTB, tabel.cameras.dtmfdoor[l], 5);
                    SetTableText(SERVUSTB, tabel.cameras.dtmftalk[l], 5);
                }
            }
            SERVUSTB.Add(0x55); SERVUSTB.Add(0xAA); SERVUSTB.Add(0xFF); SERVUSTB.Add(0xAA); SERVUSTB.Add(0x55);

            // V1 sends only the first four settings.
            int[] values = new int[4];
            values[0] = mSettings[1];
            values[1] = mSettings[2];
            values[2] = mSettings[3];
            values[3] = mSettings[4];
            SetServusSetting(0x0001, values, SERVUSTB);
            values = new int[248];
            string[] text = new string[32];
            text[0] = ResManager.GetString("AUTOMATIC");
            text[1] = ResManager.GetString("WORKDAY");
            text[2] = ResManager.GetString("WEEKEND");
            text[3] = ResManager.GetString("PRES_SIMULATION");
            text[4] = ResManager.GetString("NONE");
            text[5] = ResManager.GetString("CUSTOM");
            text[6] = "regime 7";
            text[7] = "regime 8";
            text[8] = "regime 9";
            text[9] = "regime 10";
            text[10] = ResManager.GetString("AUTO");
            text[11] = ResManager.GetString("COOL");
            text[12] = ResManager.GetString("HEAT");
            text[13] = ResManager.GetString("HEATP");
            text[14] = ResManager.GetString("VENT");
            text[15] = ResManager.GetString("STOP");
            // V1 always takes the source labels from the resources.
            text[16] = ResManager.GetString("TUNER");
            text[17] = ResManager.GetString("CD");
            text[18] = ResManager.GetString("TAPE");
            text[19] = ResManager.GetString("VIDEO");
            text[20] = ResManager.GetString("AUX");
            text[21] = ResManager.GetString("SOURCE6");
            text[22] = ResManager.GetString("SOURCE7");
            text[23] = ResManager.GetString("SOURCE8");
            text[24] = ResManager.GetString("ON_OFF");
            text[25] = ResManager.GetString("SENS_EXIT");
            text[26] = ResManager.GetString("MIC");
            text[27] = ResManager.GetString("OH");
            text[28] = ResManager.GetString("VOLUME");
            text[29] = ResManager.GetString("WIPE_SCREEN");
            text[30] = ResManager.GetString("CONF_ON");
            for (int i1 = 0; i1 <= 30; i1++)
            {
                string tmp = text[i1];
                if (tmp.Length > 16) tmp = tmp.Substring(0, 16);
                byte[] b = Encoding.Unicode.GetBytes(tmp);
                byte[] t = new byte[32];
                b.CopyTo(t, 0);
                for (int p = 0; p < 8; p++)
                {
                    values[i1 * 8 + p] += t[p * 4] * 0x10000;
                    values[i1 * 8 + p] += t[p * 4 + 1] * 0x1000000;
                    values[i1 * 8 + p] += t[p * 4 + 2];
                    values[i1 * 8 + p] += t[p * 4 + 3] * 0x100;
                }
            }
            SetServusSetting(0x0100, values, SERVUSTB);
            SERVUSTB.Add(0xff); SERVUSTB.Add(0xff); SERVUSTB.Add(0xff);

            return SERVUSTB;
        }

        /// <summary>
        /// Writes a settings block: a 16-bit big-endian address, a count byte, then each value as
        /// four big-endian bytes. The count is values.Length cast to a byte, so 248 fits, but 256
        /// or more would wrap.
        /// </summary>
        private void SetServusSetting(int adres, int[] values, List<byte> SERVUSTB)
        {
            SERVUSTB.Add((byte)((adres & 0xFF00) / 256));
            SERVUSTB.Add((byte)(adres & 0xFF));
            SERVUSTB.Add((byte)values.Length);
            for (int i = 0; i < values.Length; i++)
            {
                // 0xFF000000 is a uint literal, so the expression is evaluated as long with
                // values[i] sign-extended. The mask still isolates the top byte: for -1 the result
                // is 0xFF.
                SERVUSTB.Add((byte)((values[i] & 0xFF000000) / 0x1000000));
                SERVUSTB.Add((byte)((values[i] & 0x00FF0000) / 0x10000));
                SERVUSTB.Add((byte)((values[i] & 0x0000FF00) / 0x100));
                SERVUSTB.Add((byte)(values[i] & 0x000000FF));
            }
        }
        /// <summary>
        /// Writes text as exactly MaxLen ASCII bytes: trailing whitespace is trimmed, the text is
        /// cut at MaxLen and then zero-padded. Encoding.ASCII replaces characters outside ASCII
        /// with '?'.
        /// </summary>
        private void SetTableText(List<byte> SERVUSTB, string text, int MaxLen)
        {
            int r;
            byte[] name = Encoding.ASCII.GetBytes(text.TrimEnd(null));
            r = name.Length;
            if (r > MaxLen) r = MaxLen;

            for (int l = 0; l < r; l++) SERVUSTB.Add(name[l]);
            for (int l = r; l < MaxLen; l++) SERVUSTB.Add(0);
        }
        /// <summary>
        /// Writes the icon section. Groups 0, 1, 2, 4, 5 and 7 each get a room list block and then
        /// a 201 block with each room's item list. Three group-3 blocks follow for TV, radio and
        /// camera; the camera block appears only when the first camera has a frequency.
        /// </summary>
        private void CreateServusIcons(List<byte> SERVUSTB, DoipTable tabel)
        {

            byte iconnr = 0;
            for (int i = 0; i < 6; i++)
            {
                switch (i)
                {
                    case 0:
                        iconnr = 0;
                        break;
                    case 1:
                        iconnr = 1;
                        break;
                    case 2:
                        iconnr = 2;
                        break;
                    case 3:
                        iconnr = 4;
                        break;
                    case 4:
                        iconnr = 5;
                        break;
                    case 5:
                        iconnr = 7;
                        break;
                }

                // The version field picks the encoder for both the room list and the item lists.
                if(version < 3) SetServusRoomList(SERVUSTB, iconnr, tabel);
                else SetServusRoomListV3(SERVUSTB, iconnr, tabel);

                SERVUSTB.Add(0x55); SERVUSTB.Add(0xAA);
                SERVUSTB.Add((byte)201);
                SERVUSTB.Add(iconnr);
                SERVUSTB.Add((byte)0x0);
                // Once the rooms are written, the room-count byte is inserted at this position,
                // again as count minus one.
                int PosAntal = SERVUSTB.Count;
                byte antal = 0;
                if (version < 3)
                {
                    // V1 writes one list for every room index below the room count, hidden or not,
                    // indexing icons by the position r.
                    int antRooms = tabel.FindLastFunction((int)Functionality.Room);
                    for (int r = 0; r < antRooms; r++)
                    {
                        SetServusList(SERVUSTB, iconnr, r);
                        antal++;
                    }
                }
                else
                {
                    // V3 writes lists only for visible rooms and indexes icons by room number − 1,
                    // matching the rooms that SetServusRoomListV3 sent.
                    for (int r = 0; r < tabel.FindLastFunction((int)Functionality.Room); r++)
                    {
                        if ((rooms.options[r] & NOTVIS) == 0 && rooms.load[r] > 0)
                        {
                            SetServusListV3(SERVUSTB, iconnr, rooms.load[r] - 1);
                            antal++;
                        }
                    }
                }
                // If no room list was written, no count byte is inserted, so the block ends right
                // after its 0 byte.
                if (antal > 0) SERVUSTB.Insert(PosAntal, (byte)(antal - 1));
            }
            iconnr = 3;
            SERVUSTB.Add(0x55); SERVUSTB.Add(0xAA);
            SERVUSTB.Add((byte)201);
            SERVUSTB.Add(iconnr);
            SERVUSTB.Add((byte)0x0);
            // Group-3 blocks carry fixed selector bytes instead of an inserted count and contain a
            // single list: slot 0 for TV, 1 for radio, 2 for camera.
            SERVUSTB.Add((byte)0);
            if(version < 3) SetServusList(SERVUSTB, iconnr, 0);
            else SetServusListV3(SERVUSTB, iconnr, 0);

            iconnr = 3;
            SERVUSTB.Add(0x55); SERVUSTB.Add(0xAA);
            SERVUSTB.Add((byte)201);
            SERVUSTB.Add(iconnr);
            SERVUSTB.Add((byte)0x1);
            SERVUSTB.Add((byte)0x1);
            if(version < 3) SetServusList(SERVUSTB, iconnr, 1);
            else SetServusListV3(SERVUSTB, iconnr, 1);
            // The camera block is written only when the first camera frequency is positive.
            if (tabel.cameras.frequentie[0] > 0)
            {
                iconnr = 3;
                SERVUSTB.Add(0x55); SERVUSTB.Add(0xAA);
                SERVUSTB.Add((byte)201);
                SERVUSTB.Add(iconnr);
                SERVUSTB.Add((byte)0x2);
                SERVUSTB.Add((byte)0x2);
                if(version < 3) SetServusList(SERVUSTB, iconnr, 2);
                else SetServusListV3(SERVUSTB, iconnr, 2);
            }
        }
        /// <summary>
        /// V1 counterpart of SetServusListV3, with three-byte entries: function, one load byte and
        /// options.
        /// </summary>
        private void SetServusList(List<byte> SERVUSTB, byte TmpIcon, int TmpRoom)
        {
            int PosAntal = SERVUSTB.Count;
            int antal = 0;
            for (int i = 0; i < icons[TmpIcon, TmpRoom].count; i++)
            {
                if ((icons[TmpIcon, TmpRoom].options[i] & 1) == 0)
                {
                    // Functions 20, 31 and 6 send their load minus one. All other loads are sent
                    // as they are, cut to one byte.
                    SERVUSTB.Add((byte)icons[TmpIcon, TmpRoom].fnc[i]);
                    // Sensor uitzondering
                    if (icons[TmpIcon, TmpRoom].fnc[i] == 20 || icons[TmpIcon, TmpRoom].fnc[i] == 31 || icons[TmpIcon, TmpRoom].fnc[i] == 6)
                        SERVUSTB.Add((byte)(icons[TmpIcon, TmpRoom].load[i] - 1));
                    else
                        SERVUSTB.Add((byte)icons[TmpIcon, TmpRoom].load[i]);
                    SERVUSTB.Add((byte)icons[TmpIcon, TmpRoom].options[i]);
                    antal++;
                }
            }

            // As in V3, the inserted count byte is the number of entries minus one. An empty list
            // becomes count 0 plus one zero entry, here three bytes long.
            if (antal == 0)
            {
                SERVUSTB.Insert(PosAntal, (byte)0);
                SERVUSTB.Add(0x00); SERVUSTB.Add(0x00); SERVUSTB.Add(0x00);
            }
            else { SERVUSTB.Insert(PosAntal, (byte)(antal - 1)); }
        }
        /// <summary>
        /// V1 room list with the same header and visibility test as the V3 version. Each room is
        /// written as fnc, load − 1 as a single byte, and options.
        /// </summary>
        private void SetServusRoomList(List<byte> SERVUSTB, byte TmpIcon, DoipTable tabel)
        {
            // First
            SERVUSTB.Add(0x55); SERVUSTB.Add(0xAA);
            SERVUSTB.Add(154);
            SERVUSTB.Add(TmpIcon);
            SERVUSTB.Add(0);
            int PosAntal = SERVUSTB.Count;
            byte antal = 0;
            for (int i = 0; i < tabel.FindLastFunction((int)Functionality.Room); i++)
            {
                if ((rooms.options[i] & NOTVIS) == 0 && rooms.load[i] > 0)
                {
                    SERVUSTB.Add((byte)rooms.fnc[i]);
                    SERVUSTB.Add((byte)(rooms.load[i] - 1));
                    SERVUSTB.Add((byte)rooms.options[i]);
                    antal++;
                }
            }

            if (antal == 0)
            {
                SERVUSTB.Insert(PosAntal, (byte)0);
                SERVUSTB.Add(0x00); SERVUSTB.Add(0x00); SERVUSTB.Add(0x00);
            }
            else
            {
                SERVUSTB.Insert(PosAntal, (byte)(antal - 1));
            }
        }
        /// <summary>
        /// Looks up the name for function, load and central in the table, drops trailing whitespace
        /// and writes it as a 24-byte name field.
        /// </summary>
        private void SetServusName(List<byte> SERVUSTB, int fnc, int ld, DoipTable tabel, int cen)
        {
            string name = tabel.GetName(fnc, ld, cen).TrimEnd(null);
            SetServusName(SERVUSTB, name);
        }

        /// <summary>
        /// Every name field is 24 bytes. If any character is above 0xFF, the field is 0xFF 0xFF,
        /// then up to 20 bytes of UTF-16LE (ten characters), then zero padding. Otherwise each
        /// character is written as one byte, cut at 24 and zero-padded. Example: "Keuken" gives six
        /// bytes and 18 zeros.
        /// </summary>
        private void SetServusName(List<byte> SERVUSTB, string tempName)
        {
            int r;
            bool uni = false;
            char[] chars = tempName.ToCharArray();
            foreach (char c in chars) if (c > 0xFF) { uni = true; break; }
            if (uni)
            {
                byte[] name = Encoding.Unicode.GetBytes(tempName);
                r = name.Length;
                if (r > 20) r = 20;
                SERVUSTB.Add(0xFF); SERVUSTB.Add(0xFF);
                for (int l = 0; l < r; l++) SERVUSTB.Add(name[l]);
                for (int l = r; l < 22; l++) SERVUSTB.Add(0);
            }
            else
            {
                r = chars.Length;
                if (r > 24) r = 24;
                for (int l = 0; l < r; l++) SERVUSTB.Add((byte)chars[l]);
                for (int l = r; l < 24; l++) SERVUSTB.Add(0);
            }
        }
        /// <summary>
        /// V1 header: marker, function byte, a 0 byte, then the last number as one byte. The byte
        /// cast keeps only the low eight bits of FindLastFunction's result. For rooms (101) a
        /// non-zero value is reduced by one before it is written and returned.
        /// </summary>
        private byte SetServusHeader(List<byte> SERVUSTB, int fnc, DoipTable tabel, byte central)
        {
            byte last = (byte)tabel.FindLastFunction(fnc, central);

            SERVUSTB.Add(0x55); SERVUSTB.Add(0xAA);
            SERVUSTB.Add((byte)fnc);
            SERVUSTB.Add(0);
            if (fnc == 101 && last > 0) last--;
            SERVUSTB.Add(last);
            return last;
        }
        /// <summary>
        /// Brings the layout in line with the table. It can first clear the layout, then drops
        /// items whose device is gone or fails FunctionTest and re-adds items through
        /// SetServusIconList. It also fills or clears the group-3 lists according to type, removes
        /// rooms that no longer exist, appends missing rooms and restores default settings.
        /// </summary>
        public void CheckServusList(bool Create, DoipTable tabel, int type)
        {
            int fnc = 0; int ld = 0; int cen = 0;
            if (Create)
            {
                // Create resets the first 50 rooms and, for each of them, the count and first
                // entry of all eight icon groups. Later entries keep their old values but lie
                // beyond count.
                for (int i = 0; i < 50; i++)
                {
                    rooms.fnc[i] = 0;
                    rooms.load[i] = 0;
                    rooms.options[i] = 0;
                    rooms.count = 0;
                    for (int j = 0; j < 8; j++)
                    {
                        icons[j, i].count = 0;
                        icons[j, i].fnc[0] = 0;
                        icons[j, i].load[0] = 0;
                        icons[j, i].options[0] = 0;
                        icons[j, i].mCen[0] = 0;
                    }

                }
            }

            for (int iconnr = 0; iconnr < 8; iconnr++)
            {
                for (int roomnr = 0; roomnr < rooms.count; roomnr++)
                {
                    // Icons are reached through each room's number minus one, not through its
                    // position in the room list.
                    int roomIndex = rooms.load[roomnr] - 1;                    
                    for (int l = 0; l < icons[iconnr, roomIndex].count; l++)
                    {
                        fnc = icons[iconnr, roomIndex].fnc[l];
                        ld = icons[iconnr, roomIndex].load[l];
                        cen = icons[iconnr, roomIndex].mCen[l];
                        if (fnc == (int)Functionality.Sensor)
                        {
                            // Sensor loads are combined with the central, as in the table's sensor
                            // keys, before the device lookup.
                            ld |= (cen << 12);
                        }
                        if (fnc > 0)
                        {
                            if (tabel.TryGetDevice(cen, fnc, ld) == null)
                            {
                                RemoveFromList(iconnr, roomIndex, l);
                                // After a removal the following entries shift down, so l is
                                // decremented to check the entry that moved into this slot.
                                l--;
                            }
                            else
                            {
                                if (!tabel.FunctionTest(fnc, ld,iconnr ,(roomIndex+1), cen))
                                {
                                    // this will remove from list. (Sensors)
                                    RemoveFromList(iconnr, roomIndex, l);
                                    l--;
                                }
                            }
                        }
                    }
                }


            }

            // Motors always visible
            for (int i = 1; i <= tabel.Centrales.Count; i++)
            {
                // For each central from 1 to Centrales.Count, motors run from 0 to below
                // GetMaxMotor, dimmers from 0 to GetMaxDimmer inclusive, and relays from 1 to
                // GetMaxRelais. SetServusIconList adds only functions that exist and have a room
                // and a mapped icon.
                for (int j = 0; j < tabel.GetMaxMotor(); j++) SetServusIconList("LIGHT", (int)Functionality.Motor, j, tabel, i);
                for (int j = 0; j <= tabel.GetMaxDimmer(); j++) SetServusIconList("LIGHT", (int)Functionality.Dimmer, j, tabel, i);
                for (int j = 1; j <= tabel.GetMaxRelais(); j++) SetServusIconList("LIGHT", (int)Functionality.Relay, j, tabel, i);
                foreach (int moods in tabel.generalmoods.Keys) SetServusIconList("LIGHT", (int)Functionality.GroupMood, moods, tabel, i);
                int nr = 0;
                foreach (InputInterface inputInterface in tabel.InputInterfaces.Values)
                {
                    if (inputInterface.Kind == Interfaces.doCNT && inputInterface.Address.CentralUnit == i) nr += 128;
                    else if (inputInterface.Kind == Interfaces.doIRT && inputInterface.Address.CentralUnit == i) nr += 50;
                }
                // Sensors are passed with GetHashCode() as their load.
                foreach (TTSensor sens in tabel.Sensors.Values)
                {
                    if (sens.Centrale == i)
                        if (sens.IsPulseCounter() == false)
                            SetServusIconList("SENS", (int)Functionality.Sensor, sens.GetHashCode(), tabel, i);
                }
            }
            // Each audio zone is offered with its key and its own central.
            for (int i = 0; i < tabel.audiozones.Count; i++)
                SetServusIconList("AUDIO", (int)Functionality.SourceVolume,tabel.audiozones.Keys[i], tabel, tabel.audiozones.Values[i].Centrale);
            // Central moods, TLM entries and flags are offered with central 0. AddToServusList
            // treats central 0 as matching an existing entry with the same function and load on
            // any central.
            for (int i = 0; i < tabel.GetMaxLMD(); i++) SetServusIconList("LIGHT", (int)Functionality.CentralMood, i, tabel, 0);
            for (int i = 0; i < tabel.GetMaxTLM(); i++) SetServusIconList("LIGHT", (int)Functionality.CentralTLM, i, tabel, 0);
            for (int i = 0; i < tabel.GetMaxFlag(); i++) SetServusIconList("LIGHT", (int)Functionality.Flag, i, tabel, 0);
            foreach (KeyValuePair<int, TTGeneralMood> mood in tabel.generalmoods) SetServusIconList("LIGHT", (int)Functionality.GroupMood, mood.Value.mAdres.mNr, tabel, 0);

            // Type 29 fills the TV and radio lists and type 32 clears them; both then add cameras.
            // Any other type clears all three group-3 lists.
            if ((type == 29) || (type == 32))
            {
                if (type == 29)
                {
                    for (int i = 0; i < 50; i++) SetServusIconList("TV", 155, i, tabel, 0);
                    for (int i = 0; i < 50; i++)
                    {
                        if (tabel.FunctionExist(156, i, 0))
                        {
                            // If any function 156 exists among numbers 0 to 49, one function-153
                            // entry with load 50 is added ahead of the radio entries.
                            SetServusIconList("RADIO", 153, 50, tabel, 0);
                            break;
                        }
                    }
                    for (int i = 0; i < 50; i++) SetServusIconList("RADIO", 156, i, tabel, 0);
                }
                else
                {
                    for (int i = 0; i < 2; i++)
                    {
                        // Clearing sets only the function codes of the first 50 entries to 0 and
                        // leaves the counts as they are. A fnc[0] of 0 is what stops both table
                        // builders from writing the TV, radio or camera data.
                        for (int i2 = 0; i2 < 50; i2++) icons[3, i].fnc[i2] = 0;
                    }
                }
                for (int i = 0; i < 50; i++) SetServusIconList("CAMERA", 157, i, tabel, 0);
            }
            else
            {
                for (int i = 0; i < 3; i++)
                {
                    for (int i2 = 0; i2 < 50; i2++) icons[3, i].fnc[i2] = 0;
                }
            }


            // Rooms whose function no longer exists are removed by shifting later rooms down. i is
            // decremented so the room that moved into this slot is checked too.
            for (int i = 0; i < rooms.count; i++)
            {
                fnc = rooms.fnc[i];
                ld = rooms.load[i];
                if (!tabel.FunctionExist(fnc, ld, -1))
                {
                    rooms.count--;
                    for (int j = i; j < rooms.count; j++)
                    {
                        rooms.fnc[j] = rooms.fnc[j + 1];
                        rooms.load[j] = rooms.load[j + 1];
                        rooms.options[j] = rooms.options[j + 1];
                    }
                    rooms.fnc[rooms.count] = 0;
                    i--;
                }
            }


            // Rooms of the table from its second key onward that are not yet listed are appended
            // with function Room. Key index 0 of tabel.rooms is never considered.
            for (int i = 1; i < tabel.rooms.Count; i++)
            {
                bool bTemp = false;
                // A room counts as present when an entry has function 101 and the same room number
                // as its load.
                for (int j = 0; j < rooms.count; j++) if (rooms.fnc[j] == 101 && rooms.load[j] == tabel.rooms.Keys[i]) bTemp = true;
                if (!bTemp)
                {
                    rooms.fnc[rooms.count] = (int)Functionality.Room;
                    rooms.load[rooms.count] = tabel.rooms.Keys[i];
                    // The new room stays visible while getVisibleRoomCount is 50 or less;
                    // otherwise it gets the hidden bit. The count is taken after this entry's fnc
                    // is set, so it can include the entry itself. Bit 1 is cleared in both cases.
                    if (getVisibleRoomCount() <= 50) rooms.options[rooms.count] &= 0xFE; else rooms.options[rooms.count] |= NOTVIS;
                    rooms.options[rooms.count] &= 0xFD;
                    rooms.count++;
                }
            }
            // Settings are topped up last, so a layout deserialized without settings gets its
            // defaults here.
            InitSettings();
        }

        /// <summary>
        /// Scans the whole fnc array, not just the first count entries, and counts Room entries
        /// whose option bit 0 is clear.
        /// </summary>
        public int getVisibleRoomCount()
        {
            int visibleRooms = 0;
            for (int i = 0; i < rooms.fnc.Length; i++)
            {
                if (rooms.fnc[i] == (int)Functionality.Room && (rooms.options[i] & 1) == 0) visibleRooms++;
            }
            return visibleRooms;
        }

        /// <summary>
        /// Removes entry j from icons[i, r] by shifting later entries down. Only the function of
        /// the freed slot is zeroed; its load, options and central keep their old values.
        /// </summary>
        private void RemoveFromList(int i, int r, int j)
        {
            icons[i, r].count--;
            for (int k = j; k < icons[i, r].count; k++)
            {
                icons[i, r].fnc[k] = icons[i, r].fnc[k + 1];
                icons[i, r].load[k] = icons[i, r].load[k + 1];
                icons[i, r].options[k] = icons[i, r].options[k + 1];
                icons[i, r].mCen[k] = icons[i, r].mCen[k + 1];
            }
            icons[i, r].fnc[icons[i, r].count] = 0;
        }
        /// <summary>
        /// Adds one function to the icon lists if it exists in the table. The icon kind string
        /// decides the group and the room slots it goes into.
        /// </summary>
        private void SetServusIconList(string icon, int fnc, int ld, DoipTable tabel, int cen)
        {
            int im, RoomNr, iconNr = -1;
            string naam = tabel.GetName(fnc, ld, cen);
            if (tabel.FunctionExist(fnc, ld, cen))
            {
                im = tabel.GetIconNr(fnc, ld, cen);
                switch (icon)
                {
                    case "LIGHT":
                        RoomNr = tabel.GetRoomNr(fnc, ld, cen);
                        if (RoomNr > 0)
                        {
                            // Light-type functions are placed by the table's image number: 2 goes
                            // to group 0, 1 to group 4, 7 to group 5, and 6 and 8 to group 1.
                            // Other image numbers, and room numbers of 0 or less, are not added.
                            if (im == 2) iconNr = 0;
                            else if (im == 1) iconNr = 4;
                            else if (im == 7) iconNr = 5;
                            else if (im == 8) iconNr = 1;
                            else if (im == 6) iconNr = 1;
                            if (iconNr >= 0)
                            {
                                AddToServusList(iconNr, RoomNr, fnc, ld, cen);
                            }
                        }
                        break;
                    case "AUDIO":
                        // An audio zone is added to group 7 of every room whose audio zone equals
                        // ld. The zone's own load and central are used instead of ld and cen.
                        foreach (int rnr in tabel.rooms.Keys)
                            if (tabel.rooms[rnr].GetAudioZone() == ld)
                            {
                                iconNr = 7;
                                TTAudioZone zone = tabel.audiozones[ld];
                                AddToServusList(iconNr, rnr, fnc, zone.Load, zone.Centrale);
                            }
                        break;
                    // TV, radio and camera items go to group 3 in room slots 1, 2 and 3, which are
                    // icons[3, 0], [3, 1] and [3, 2].
                    case "TV":
                        iconNr = 3; RoomNr = 1;
                        AddToServusList(iconNr, RoomNr, fnc, ld, cen);
                        break;
                    case "RADIO":
                        iconNr = 3;
                        RoomNr = 2;
                        AddToServusList(iconNr, RoomNr, fnc, ld, cen);
                        break;
                    case "CAMERA":
                        iconNr = 3;
                        RoomNr = 3;
                        AddToServusList(iconNr, RoomNr, fnc, ld, cen);
                        break;
                    case "SENS":
                        // A sensor is added to group 2 of every room that has ld in any of its
                        // five sensor zones.
                        foreach (int rnr in tabel.rooms.Keys)
                            if (
                                (tabel.rooms[rnr].GetSensorZone(0) == ld) ||
                                (tabel.rooms[rnr].GetSensorZone(1) == ld) ||
                                (tabel.rooms[rnr].GetSensorZone(2) == ld) ||
                                (tabel.rooms[rnr].GetSensorZone(3) == ld) ||
                                (tabel.rooms[rnr].GetSensorZone(4) == ld)
                            )
                            {
                                iconNr = 2;
                                AddToServusList(iconNr, rnr, fnc, ld, cen);
                            }
                        break;
                }
            }
        }
        /// <summary>
        /// Appends an item unless an equal one is already present. An entry matches when function
        /// and load agree and its central equals cen, or cen is -1 or 0. Example: adding relay 5 on
        /// central 2 next to relay 5 on central 1 adds a second entry; adding it with central 0
        /// does not.
        /// </summary>
        private void AddToServusList(int iconNr, int RoomNr, int fnc, int ld, int cen)
        {
            for (int i = 0; i < icons[iconNr, RoomNr - 1].count; i++)
                if ((icons[iconNr, RoomNr - 1].fnc[i] == fnc) &&
                    (icons[iconNr, RoomNr - 1].load[i] == ld) &&
                    (!((icons[iconNr, RoomNr - 1].mCen[i] != cen) &&
                    (cen != -1)) || (cen == 0)))
                    return;

            // Each list holds at most 50 items; further additions are dropped without notice.
            if (icons[iconNr, RoomNr - 1].count < 50)
            {
                int slot = icons[iconNr, RoomNr - 1].count;
                icons[iconNr, RoomNr - 1].fnc[slot] = fnc;
                icons[iconNr, RoomNr - 1].load[slot] = ld;
                // A new slot starts visible, with bits 0 and 1 cleared. Bit 2 is set only for
                // function 15 in group 1 and is cleared otherwise.
                icons[iconNr, RoomNr - 1].options[slot] &= 0xFE;
                icons[iconNr, RoomNr - 1].options[slot] &= 0xFD;
                if (iconNr == 1 && fnc == 15) icons[iconNr, RoomNr - 1].options[slot] |= 4; else icons[iconNr, RoomNr - 1].options[slot] &= 0xFB;
                icons[iconNr, RoomNr - 1].mCen[slot] = cen;
                icons[iconNr, RoomNr - 1].count = slot + 1;
            }
        }

        /// <summary>
        /// Builds the fixed-layout table for the input interface stored under Key. It holds a
        /// four-byte tag, per-group and per-room index ranges into an item list, room names, fixed
        /// texts, one entry per button, a 201-step lux scale and a 33-byte record per item. All
        /// texts use the character codes of SetTvOsdText.
        /// </summary>
        public List<byte> GetTVIntTB(DoipTable tabel, int Key)
        {
            ResourceManager ResManager = new ResourceManager("be.cyladex.resources.NBTRes.TvInterface", typeof(ProsoftNames).Assembly);
            List<byte> fnclist = new List<byte>();
            List<byte> loadlist = new List<byte>();
            List<byte> optionlist = new List<byte>();
            List<byte> cenlist = new List<byte>();
            List<byte> roomloads = new List<byte>();
            List<byte> roomoptions = new List<byte>();
            List<byte> TVTABEL = new List<byte>();
            int iconnr = 0;
            int roomnr = 0;
            int start = 0;
            int eind = 0;
            int ld = 0;
            int fnc = 0;

            // Eerste item is een null
            fnclist.Add(0);
            // Item index 0 holds an all-zero entry and index 1 the first camera, so room items
            // start at index 2.
            loadlist.Add(0);
            optionlist.Add(0);
            cenlist.Add(0);
            SetTableText(TVTABEL, "TV01", 4);

            // zichtbare rooms
            for (int i = 0; i < 50; i++)
            {
                // Only the first 50 room entries are considered. Visible Room entries with a
                // positive load are kept in their list order.
                if ((rooms.options[i] & NOTVIS) == 0 && rooms.load[i] > 0 && rooms.fnc[i] == 101)
                {
                    roomloads.Add((byte)rooms.load[i]);
                    roomoptions.Add((byte)rooms.options[i]);
                }
            }

            fnclist.Add((byte)tabel.cameras.fnc[0]);
            loadlist.Add((byte)tabel.cameras.ld[0]);
            optionlist.Add(2);
            cenlist.Add(0);

            // Icons Tabel
            for (int i = 0; i < 6; i++)
            {
                // The group order here is 0, 4, 1, 5, 2, 7, which differs from the order in
                // CreateServusIcons.
                switch (i)
                {
                    case 0:
                        iconnr = 0;
                        break;
                    case 1:
                        iconnr = 4;
                        break;
                    case 2:
                        iconnr = 1;
                        break;
                    case 3:
                        iconnr = 5;
                        break;
                    case 4:
                        iconnr = 2;
                        break;
                    case 5:
                        iconnr = 7;
                        break;
                }
                // Each group gets exactly 50 room slots of four bytes: the big-endian start and
                // end item indexes. Both are 0 when the room is absent or adds no items. Example:
                // a room whose items land at indexes 2 to 4 gives start 2 and end 4.
                for (int r = 0; r < 50; r++)
                {
                    if (r < roomloads.Count)
                    {
                        roomnr = roomloads[r] - 1;
                        start = fnclist.Count;
                        if (roomloads[r] > 0)
                        {
                            for (int j = 0; j < icons[iconnr, roomnr].count; j++)
                            {
                                if ((icons[iconnr, roomnr].options[j] & NOTVIS) == 0)
                                {
                                    // Past 600 items a message box is shown and the item is not
                                    // added.
                                    if (fnclist.Count > 600) MessageBox.Show("To much items!");
                                    else
                                    {
                                        fnclist.Add((byte)icons[iconnr, roomnr].fnc[j]);
                                        loadlist.Add((byte)icons[iconnr, roomnr].load[j]);
                                        optionlist.Add((byte)icons[iconnr, roomnr].options[j]);
                                        cenlist.Add((byte)icons[iconnr, roomnr].mCen[j]);
                                    }
                                }
                            }
                        }
                        if (fnclist.Count == start)
                        {
                            start = 0;
                            eind = 0;
                        }
                        else eind = fnclist.Count - 1;
                    }
                    else
                    {
                        start = 0;
                        eind = 0;
                    }
                    TVTABEL.Add((byte)((start & 0xFF00) / 256));
                    TVTABEL.Add((byte)(start & 0xFF));
                    TVTABEL.Add((byte)((eind & 0xFF00) / 256));
                    TVTABEL.Add((byte)(eind & 0xFF));
                }
            }

            // Room namen
            for (int r = 0; r < 50; r++)
            {
                // Room records are 33 bytes: 24 OSD characters, six zeros, then 101, the room
                // number and the options. Unused slots are 33 zero bytes.
                if (r < roomloads.Count)
                {
                    if (roomloads[r] > 0)
                    {
                        SetTvOsdText(TVTABEL, tabel.MakeString(new SortItem(101, (int)roomloads[r], 1), false), 24);
                        for (int z = 0; z < 6; z++) TVTABEL.Add(0);
                        TVTABEL.Add(101);
                        TVTABEL.Add(roomloads[r]);
                        TVTABEL.Add(roomoptions[r]);
                    }
                }
                else
                {
                    for (int z = 0; z <= 32; z++) TVTABEL.Add(0);
                }
            }

            // Teksten
            string[] iconTexts = { "ICON1", "ICON2", "ICON3", "ICON4", "ICON5", "ICON6", "SPECICON1", "SPECICON2", "SPECICON3", "SPECICON4", "SPECICON5", "USER1", "USER2", "USER3" };
            // The text area has a fixed layout. It starts with 41 texts of 25 characters: icon,
            // special and user labels, colours, beeps and '?' fillers. Then come 20 texts of 11
            // and 42 of 29 characters, looked up by numbered keys such as TEXT01 or TEXT2801.
            foreach (string key in iconTexts) SetTvOsdText(TVTABEL, ResManager.GetString(key), 25);
            for (int q = 0; q < 7; q++) SetTvOsdText(TVTABEL, "?", 25);
            SetTvOsdText(TVTABEL, ResManager.GetString("COLOR1"), 25);
            SetTvOsdText(TVTABEL, ResManager.GetString("COLOR2"), 25);
            SetTvOsdText(TVTABEL, ResManager.GetString("COLOR3"), 25);
            for (int q = 0; q < 2; q++) SetTvOsdText(TVTABEL, "?", 25);
            SetTvOsdText(TVTABEL, ResManager.GetString("BEEP1"), 25);
            SetTvOsdText(TVTABEL, ResManager.GetString("BEEP2"), 25);
            SetTvOsdText(TVTABEL, ResManager.GetString("BEEP3"), 25);
            for (int q = 0; q < 12; q++) SetTvOsdText(TVTABEL, "?", 25);
            for (int t = 1; t <= 20; t++) SetTvOsdText(TVTABEL, ResManager.GetString("TEXT" + t.ToString("00")), 11);
            for (int t = 1; t <= 42; t++) SetTvOsdText(TVTABEL, ResManager.GetString("TEXT28" + t.ToString("00")), 29);

            // Knoppen
            for (int b = 0; b < tabel.InputInterfaces[Key].GetButtonCount(); b++)
            {
                // Each non-null button adds a four-byte entry. Null buttons add nothing, so
                // entries exist only for the buttons that are present.
                TTButton btn = tabel.InputInterfaces[Key].GetButtonAtIndex(b);
                if (btn != null)
                {
                    ld = btn.getSFncSet().Load;
                    // The button's function code selects the item function and icon. Codes 1, 2,
                    // 8, 9 and 10 keep their code and take the icon from the table's image number.
                    // 6 becomes function 55 with icon 3, 66 becomes 31 with icon 6, and 65 becomes
                    // 20 with icon 5. All other codes give function 0 and icon 0.
                    switch (btn.getSFnc())
                    {
                        case 1:
                        case 2:
                        case 8:
                        case 9:
                        case 10:
                            fnc = btn.getSFnc();
                            // Image numbers map 2 to 1, 1 to 2, 7 to 4 and 8 to 3; every other
                            // number maps to 0.
                            switch (tabel.GetIconNr(fnc, ld, btn.getSFncSet().Centrale))
                            {
                                case 2:
                                    iconnr = 1;
                                    break;
                                case 1:
                                    iconnr = 2;
                                    break;
                                case 7:
                                    iconnr = 4;
                                    break;
                                case 8:
                                    iconnr = 3;
                                    break;
                                default:
                                    iconnr = 0;
                                    break;
                            }
                            break;
                        case 3:
                        case 4:
                        case 5:
                        case 7:
                        case 14:
                        case 53:
                        case 54:
                            fnc = 0;
                            iconnr = 0;
                            break;
                        case 6:
                            fnc = 55;
                            iconnr = 3;
                            break;
                        case 66:
                            fnc = 31;
                            iconnr = 6;
                            // Audio zone loads are stored one lower in the function list.
                            ld--;
                            break;
                        case 65:
                            fnc = 20;
                            iconnr = 5;
                            break;
                        default:
                            iconnr = 0;
                            fnc = 0;
                            ld = 0;
                            break;
                    }
                    // The item is looked up by function and load alone. If it is absent, it is
                    // appended with options 0 and the interface's central, and pos then equals its
                    // new index.
                    int pos = 0;
                    for (; pos < fnclist.Count; pos++)
                    {
                        if (fnclist[pos] == fnc && loadlist[pos] == ld) break;
                    }
                    if (pos == fnclist.Count)
                    {
                        if (fnclist.Count > 600) MessageBox.Show("To much items");
                        else
                        {
                            fnclist.Add((byte)fnc);
                            loadlist.Add((byte)ld);
                            optionlist.Add(0);
                            cenlist.Add((byte)tabel.InputInterfaces[Key].Address.CentralUnit);
                        }
                    }
                    // Entry layout: big-endian 16-bit item index, the table's room number raised
                    // to 0 if negative, then the icon number.
                    TVTABEL.Add((byte)((pos & 0xFF00) / 256));
                    TVTABEL.Add((byte)(pos & 0xFF));
                    roomnr = tabel.GetRoomNr(fnc, ld, tabel.InputInterfaces[Key].Address.CentralUnit);
                    if (roomnr < 0) roomnr = 0;
                    TVTABEL.Add((byte)roomnr);
                    TVTABEL.Add((byte)iconnr);
                }
            }

            // Lux waarden
            for (double i = 0.0; i <= 200.0; i++)
            {
                string value = "";
                // Lux scale of 201 entries for i = 0 to 200, with y = 10^(i/40) − 1, each
                // formatted to six characters. Examples: i = 0 gives "0.00Lx", i = 40 gives "
                // 9.0Lx", i = 80 gives "  99Lx" and i = 200 gives "99999L".
                double y = Math.Pow(10, i / 40.0) - 1;
                // The format strings fill four characters before "Lx". From 10000 upward the five
                // digits leave room only for "L".
                if (y < 1.0) value = y.ToString("0.00") + "Lx";
                else if (y < 10.0) value = y.ToString(" 0.0") + "Lx";
                else if (y < 21.0) value = y.ToString("00.0") + "Lx";
                else if (y < 100.0) value = y.ToString("  00") + "Lx";
                else if (y < 1000.0) value = y.ToString(" 000") + "Lx";
                else if (y < 10000.0) value = y.ToString("0000") + "Lx";
                else value = y.ToString("00000") + "L";
                SetTvOsdText(TVTABEL, value, 6);
            }

            // Functie namen
            for (int i = 0; i < fnclist.Count; i++)
            {
                // Each item becomes a 33-byte record: 24 OSD characters of its name, six detail
                // bytes, then function, load and options.
                switch (fnclist[i])
                {
                    case 20:
                        // Sensor names and details are looked up with load | (central << 12). The
                        // detail bytes are 0, 50, 90, type, day and night, and the load is sent
                        // minus one.
                        int sensKey = loadlist[i] | (cenlist[i] << 12);
                        SetTvOsdText(TVTABEL, tabel.GetName(fnclist[i], sensKey, cenlist[i]), 24);
                        TVTABEL.Add(0);
                        TVTABEL.Add(50);
                        TVTABEL.Add(90);
                        byte type;
                        // Here the 0x81 test uses the type's low three bits, so any type whose low
                        // bits are 6 qualifies, as well as 101.
                        if ((tabel.Sensors[sensKey].GetSensType() & 0x7) == 6 || tabel.Sensors[sensKey].GetSensType() == 101) type = 0x81; else type = (byte)(tabel.Sensors[sensKey].GetSensType() & 0x7);
                        if (tabel.Sensors[sensKey].GetFnc(0) == 0 && tabel.Sensors[sensKey].GetFnc(1) == 0) TVTABEL.Add(type); else TVTABEL.Add((byte)(type | 0x80));
                        TVTABEL.Add(tabel.Sensors[sensKey].GetDayByte());
                        TVTABEL.Add(tabel.Sensors[sensKey].GetNightByte());
                        TVTABEL.Add(fnclist[i]);
                        TVTABEL.Add((byte)(loadlist[i] - 1));
                        TVTABEL.Add(optionlist[i]);
                        break;
                    case 31:
                        // Audio zone names are looked up with load | (central << 8), and the load
                        // is sent minus one.
                        int zoneKey = loadlist[i] | (cenlist[i] << 8);
                        SetTvOsdText(TVTABEL, tabel.GetName(fnclist[i], zoneKey, cenlist[i]), 24);
                        for (int z = 0; z < 6; z++) TVTABEL.Add(0);
                        TVTABEL.Add(fnclist[i]);
                        TVTABEL.Add((byte)(loadlist[i] - 1));
                        TVTABEL.Add(optionlist[i]);
                        break;
                    default:
                        // Other items, including the empty entry at index 0, are named directly
                        // from their function, load and central.
                        SetTvOsdText(TVTABEL, tabel.GetName(fnclist[i], loadlist[i], cenlist[i]), 24);
                        for (int z = 0; z < 6; z++) TVTABEL.Add(0);
                        TVTABEL.Add(fnclist[i]);
                        TVTABEL.Add(loadlist[i]);
                        TVTABEL.Add(optionlist[i]);
                        break;
                }
            }
            return TVTABEL;
        }

        /// <summary>
        /// Writes Text as exactly MaxLen code bytes: trailing whitespace is trimmed, the text is
        /// cut at MaxLen, each character is mapped to its code plus one, and zero bytes fill the
        /// rest. The added one means no character byte is 0, the padding value.
        /// </summary>
        private void SetTvOsdText(List<byte> TVTABEL, string Text, int MaxLen)
        {
            int len = Text.TrimEnd(null).Length;
            if (len > MaxLen) len = MaxLen;
            int l = 0;
            for (; l < len; l++)
            {
                char ch = Text[l];
                int code;
                // Digits map to 0 to 9, A to Z to 12 to 37, and a to z to 42 to 67. Example: "A1"
                // becomes 13, 2 after the added one.
                if (ch >= '0' && ch <= '9') code = ch - '0';
                else if (ch >= 'A' && ch <= 'Z') code = 12 + (ch - 'A');
                else if (ch >= 'a' && ch <= 'z') code = 42 + (ch - 'a');
                else
                {
                    switch (ch)
                    {
                        case '-': code = 10; break;
                        case ' ': code = 11; break;
                        case ':': code = 38; break;
                        case ',':
                        case '.': code = 39; break;
                        case '/': code = 40; break;
                        case '\'': code = 41; break;
                        case 'à': code = 68; break;
                        case 'â': code = 69; break;
                        case 'ä': code = 70; break;
                        case 'á': code = 71; break;
                        case 'é': code = 72; break;
                        case 'è': code = 73; break;
                        case 'ë': code = 74; break;
                        case 'ê': code = 75; break;
                        case 'ì': code = 76; break;
                        case 'î': code = 77; break;
                        case 'ï': code = 78; break;
                        case 'í': code = 79; break;
                        case 'ò': code = 80; break;
                        case 'ô': code = 81; break;
                        case 'ö': code = 82; break;
                        case 'ó': code = 83; break;
                        case 'ù': code = 84; break;
                        case 'û': code = 85; break;
                        case 'ü': code = 86; break;
                        case 'ú': code = 87; break;
                        case 'Ä': code = 88; break;
                        case 'Ö': code = 89; break;
                        case 'Ü': code = 90; break;
                        case 'ç': code = 91; break;
                        case 'ß': code = 92; break;
                        case 'ñ': code = 93; break;
                        case '+': code = 94; break;
                        case '*': code = 95; break;
                        case '»': code = 97; break;
                        case '«': code = 98; break;
                        case 'Å': code = 105; break;
                        case 'å': code = 106; break;
                        case 'É': code = 107; break;
                        case 'Ñ': code = 109; break;
                        case '?': code = 112; break;
                        case '_': code = 114; break;
                        case '=': code = 120; break;
                        case '&': code = 121; break;
                        case '>': code = 122; break;
                        case '<': code = 123; break;
                        case '^': code = 124; break;
                        case '|': code = 125; break;
                        case '$': code = 126; break;
                        case '@': code = 127; break;
                        // Characters without a code are written as a space.
                        default: code = 11; break;
                    }
                }
                TVTABEL.Add((byte)(code + 1));
            }
            for (int p = l; p < MaxLen; p++) TVTABEL.Add(0);
        }

        public Servus Clone()
        {
            // Deep-copies the layout by serializing it into memory with BinaryFormatter and
            // reading it back. Every object reachable from the fields must be serializable.
            BinaryFormatter bf = new BinaryFormatter();
            MemoryStream ms = new MemoryStream();
            bf.Serialize(ms, this);
            // The stream is rewound before reading, because Serialize leaves its position at the
            // end.
            ms.Position = 0;
            return (Servus)bf.Deserialize(ms);
        }
    }
}
