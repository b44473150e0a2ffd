/*
 * Models a touch-panel interface with an OLED display, plus the abstract OLED base class it
 * extends. The four-temp type has touch buttons 0–3 and remote-only buttons 4–7, and it seeds
 * default function sets for them. It also packs display settings and per-button actions into a
 * binary block, but only when a temperature sensor is chosen for display. The base class keeps the
 * display timeout, the feedback-LED flag and lists of sensor and audio-zone display entries. It
 * fills these from NBT option lines, and WriteDisplayInfo writes them back out in the same line
 * prefixes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using be.cyladex.nbtbase.classes;
using be.cyladex.print.print;
using System.Drawing;
using be.cyladex.nbtfile.classes;
using System.Resources;
using be.cyladex.nbtfile.doip.buttons;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.GZip;

namespace be.cyladex.nbtfile.doip.interfaces
{
    /*
     * Tip bij het toevoegen van een nieuw aurus type:
     * 
     * Maak een kopie van de cyladex class voor het aurus type dat gelijkend is
     * In fillDefualtFunctionSets(); is te zien welke combinaties het minimaal moet bevatten
     * 
     * */
    /*=======================================
     * AURUS 4 TEMP BASED ON
     =======================================*/
    public class AURUS_4_TEMP_Interface : AURUS_OLED_BASE
    {
        public AURUS_4_TEMP_Interface(int kind, bool fillDefaults)
            : base(kind, fillDefaults)
        {
        }

        /// <summary>
        /// CreateButtons calls this for indices 0 to 7. Indices below 4 get touch-panel buttons and
        /// all higher ones get remote-only buttons.
        /// </summary>
        internal override TTButton CreateButtonForIndex(int i)
        {
            if (i < 4)
                return new TouchPanelButton();
            return new RemoteOnlyButton();
        }

        /// <summary>
        /// Only the four touch-panel buttons, indices 0–3, report feedback.
        /// </summary>
        internal override bool ButtonHasFeedBack(int i)
        {
            if (i < 4)
            {
                return true;
            }
            return false;
        }

        public override bool IsMessageTP()
        {
            return false;
        }

        public override Image GetImage(ResourceManager RsmPic)
        {
            return (Image)RsmPic.GetObject("TDS12026");
        }

        public override int GetTDS()
        {
            return 12026;
        }

        protected override void InitializeCounts()
        {
            mInpCount = 9;
            mSensCount = 1;
        }

        protected override void PrintButtons(PrintElement element, DoipTable tabel, int page)
        {
            // Prints all eight buttons, 0 to 7, with the same flag pattern, then one sensor button
            // per entry in Sensors.
            for (int i = 0; i <= 7; i++)
            {
                PrintButton(element, i, true, true, true, true, false, false, tabel, page);
            }           
            for (int sIndex = 0; sIndex < Sensors.Count; sIndex++)           
                PrintSensButton(element, sIndex, tabel);
        }

        /// <summary>
        /// Every default uses function 30 on the central unit. Buttons 0 and 1 get only a
        /// long-press set, while 2 and 3 get both short and long. Their loads (30, 64, 22, 21, 31,
        /// 104) all appear in the display-action list, so GetDisplayAction can encode them.
        /// </summary>
        public override void FillDefaultFunctionSets()
        {
            //Aurus4temp buttons out of the box
            mButtons[0].SetLFncSet(new TTFncSet(30, (short)30, (byte)Address.CentralUnit, 0, 255, 0, true));
            mButtons[1].SetLFncSet(new TTFncSet(30, (short)64, (byte)Address.CentralUnit, 0, 255, 0, true));
            mButtons[2].SetSFncSet(new TTFncSet(30, (short)22, (byte)Address.CentralUnit, 0, 255, 0));
            mButtons[3].SetSFncSet(new TTFncSet(30, (short)21, (byte)Address.CentralUnit, 0, 255, 0));
            mButtons[2].SetLFncSet(new TTFncSet(30, (short)31, (byte)Address.CentralUnit, 0, 255, 0));
            mButtons[3].SetLFncSet(new TTFncSet(30, (short)104, (byte)Address.CentralUnit, 0, 255, 0));
        }

        /// <summary>
        /// Adds 104 to the base actions, matching the default long press of button 3.
        /// </summary>
        protected override List<int> GetDisplayActions()
        {
            List<int> list = base.GetDisplayActions();
            list.Add(104);
            return list;
        }

        /// <summary>
        /// Byte 0 is always the interface type 0. Without a visible temperature sensor the block is
        /// just [0, 0]. Otherwise it continues with the temperature scale, the sensor's screen
        /// bytes, the timeout, a flags byte, then two action bytes for each of buttons 0–3 (eight
        /// bytes).
        /// </summary>
        protected override List<byte> GetInterfaceDataBinary(DoipTable tabel)
        {
            List<byte> data = new List<byte>();
            data.Add(0);//Interfacetype
            //Is er wel 1 sensor aanwezig
            TTSensor s = (TTSensor)tabel.GetDevice(new TTAdres(20, GetDisplaySensorKey()));
            if (s == null || !s.IsTemperatureSensor())
            {
                data.Add(0);//Volgende array size
                return data;
            }
            else
            {
                data.Add((byte)ClsGlb.GetTempScale());//Locale settings
                data.AddRange(s.mAdres.GetScreenBytes());//Display scrren Number
                data.Add((byte)GetDisplayTimeOut());//Timeout
                
                // Called before the multi-mode and multi-speed flags are read from the sensor.
                s.UpdateOutput(tabel);
                // Bit 0 is multi-mode, bit 1 is multi-speed and bit 2 is always set. A multi-mode
                // sensor without multi-speed gives 1 | 4 = 5.
                byte false_byte = 0;
                if (s.IsMultiMode()) false_byte = 1;                
                if (s.IsMultiSpeed())
                    false_byte |= 2;
                false_byte |= 4;//Meteo toestaan

                data.Add(false_byte);
                //Add behavior info voor alle 4 knoppen
                for (int i = 0; i < 4; i++)
                    data.AddRange(GetDisplayActions(mButtons[i]));
                return data;
            }
        }

        /// <summary>
        /// Short-press action comes first, then long-press. A null button still contributes two
        /// zero bytes, so the block length stays fixed.
        /// </summary>
        private IEnumerable<byte> GetDisplayActions(TTButton btn)
        {
            byte[] data = new byte[2];
            if (btn == null) return data;
            data[0] = GetDisplayAction(btn.getSFncSet());
            data[1] = GetDisplayAction(btn.getLFncSet());
            return data;
        }

        /// <summary>
        /// Only function 30 yields an action, and its load is cast to a byte, so load 104 stays 104
        /// and loads above 255 keep only their low byte. Any other function yields 0.
        /// </summary>
        private byte GetDisplayAction(TTFncSet fs)
        {
            if (fs.mFnc == 30)
            {
                return (byte)fs.Load; //Omzetting nodig van short to byte
            }
            return 0;
        }

        /// <summary>
        /// Key 0 doubles as "no display sensor".
        /// </summary>
        public bool HasDisplaySensor()
        {
            return GetDisplaySensorKey() != 0;
        }

        /// <summary>
        /// After the base inputs, writes one extra entry for index 101 on input InpStart + 8. That
        /// is the ninth input, matching mInpCount 9, and it gets a fixed function set 30/125
        /// written with 'k'.
        /// </summary>
        internal override void WriteDigInputs(NbtStreamWriter stwr, bool kort, bool lang, DoipTable table)
        {
            base.WriteDigInputs(stwr, kort, lang, table);
            stwr.WriteLine("+;101;" + 52 + ";" + (InpStart + 8) + "; ;true;true;false;false; ; ;false");
            WriteFncSet(new TTFncSet(30, (short)125, 0), stwr, 'k');
        }

        /// <summary>
        /// CreateButtons only creates 0–7, so for 101 a new NoOptionsButton is returned on each
        /// call when the base has none. It is not stored.
        /// </summary>
        public override TTButton GetButtonAtIndex(int index)
        {
            TTButton button = base.GetButtonAtIndex(index);
            if (index == 101 && button == null) return new NoOptionsButton();
            return button;
        }
    }

    /*=======================================
     * OLED BASIS BASED ON
     =======================================*/
    public abstract class AURUS_OLED_BASE : AURUSInterface
    {
        public AURUS_OLED_BASE(int kind, bool fillDefaults) : base(kind, fillDefaults)
        {
            // The sensor list starts empty. The audio list stays null until an audio option line
            // adds to it.
            mSensorDisplayInfo = new List<LcdInfo>();
        }

        public int GetDisplayTimeOut()
        {
            return mDisplayTimeOut;
        }

        protected override void CreateButtons()
        {
            // Existing keys are skipped, so buttons already loaded survive repeated calls.
            for (int i = 0; i <= 7; i++)
            {
                if (!mButtons.ContainsKey(i))
                    mButtons.Add(i, CreateButtonForIndex(i));
            }
        }

        /// <summary>
        /// Accepts 0 or 1–60. Anything else, for example 90 or −5, leaves the previous timeout
        /// unchanged.
        /// </summary>
        public void SetDisplayTimeOut(int timeout)
        {
            if (timeout == 0) mDisplayTimeOut = 0;
            else if (timeout > 0 && timeout <= 60) mDisplayTimeOut = timeout;
        }

        public override bool IsLCDTP()
        {
            return true;
        }

        protected override List<int> GetDisplayActions()
        {
            var displayActions = new List<int>();
            displayActions.Add(21);
            displayActions.Add(22);
            displayActions.Add(64);
            displayActions.Add(50);
            displayActions.Add(30);
            displayActions.Add(52);
            displayActions.Add(55);
            displayActions.Add(31);
            return displayActions;
        }

        /// <summary>
        /// Lines whose second field is "d" are ignored. Any other line has its third field parsed
        /// as a sensor key.
        /// </summary>
        public override void ProcessDisplayInfo(string[] data)
        {
            if (!data[1].Equals("d"))//Mag geen display option zijn!
                AddSensorDisplayInfo(int.Parse(data[2]));
        }

        protected override void ProcesOptionLineFromNbt(DoipTable table, string[] sets, int version, bool fixAudioZoneLoad = false)
        {
            // Field 1 picks the option kind: "a" for audio zone, "t" for timeout and LED, anything
            // else goes to the base class.
            if (sets[1].Equals("a"))
            {
                //Ophaalen van de aduiozone indien deze bestaat
                if(fixAudioZoneLoad && version == 3)
                {
                    var setList = new List<string>();
                    setList.Add(sets[0]);
                    setList.Add(sets[1]);
                    // In version-3 files, field 2 packs two values. The low byte is the central
                    // and the high byte is the load, so 770 (0x0302) gives central 2 and load 3.
                    int shortLoad = int.Parse(sets[2]);
                    int centrale = shortLoad & 0xff;
                    int load = (shortLoad & 0xff00) >> 8;
                    if (table.audiozones.ContainsKey(TTAudioZone.GenerateLookUpKey((byte)load, centrale)))
                    {
                        setList.Add(load.ToString());
                        setList.Add(centrale.ToString());
                    }                    
                    else if(table.Centrales.Count == 1 && table.audiozones.ContainsKey(TTAudioZone.GenerateLookUpKey(1, shortLoad)))
                    {

                        setList.Add(1.ToString());
                        setList.Add(shortLoad.ToString());
                    }
                    else
                        return;
                    sets = setList.ToArray();
                }
                // Field 2 is the load and field 3 the central. Keys for zones not present in the
                // table are silently ignored.
                int key = TTAudioZone.GenerateLookUpKey(byte.Parse(sets[2]), int.Parse(sets[3]));
                if (table.audiozones.ContainsKey(key))
                {
                    if (mAudioDisplayInfo == null) mAudioDisplayInfo = new List<LcdInfo>();
                    mAudioDisplayInfo.Add(new LcdInfo(key));
                }
            }
            else if (sets[1].Equals("t"))//Displaytimeout -- feedbackLed
            {
                // The timeout goes through the 0–60 check, and field 3 must parse as a bool or an
                // exception is raised.
                SetDisplayTimeOut(int.Parse(sets[2]));
                mFeedBackLedsOFF = bool.Parse(sets[3]);
            }
            else
            {
                base.ProcesOptionLineFromNbt(table,sets, version, fixAudioZoneLoad);
            }
        }
        internal override void WriteDisplayInfo(NbtStreamWriter stwr, DoipTable table)
        {
            // Header line carrying the address hash and name, followed by "o;l" sensor lines,
            // "o;a" audio lines and a final "o;t" timeout line.
            stwr.WriteLine("+;" + 1 + ";" + 16 + ";" + Address.GetHashCodeNC() + ";Display on " + Name);
            CheckDisplayInfo(table);
            if (mSensorDisplayInfo != null)
            {
                for (int a = 0; a < mSensorDisplayInfo.Count; a++)
                {
                    if (mSensorDisplayInfo[a].mVisible)
                        stwr.WriteLine("o;l;" + mSensorDisplayInfo[a].mKey);
                }
            }
            if (mAudioDisplayInfo != null)
            {
                for (int a = 0; a < mAudioDisplayInfo.Count; a++)
                {
                    // A key missing from table.audiozones throws here, and only that entry is
                    // skipped.
                    try
                    {
                        if (mAudioDisplayInfo[a].mVisible)
                        {
                            TTAudioZone zone = table.audiozones[mAudioDisplayInfo[a].mKey];
                            stwr.WriteLine("o;a;" + zone.Centrale + ";" + zone.Load);
                        }
                    }
                    catch (Exception)
                    {
                        //Gebeurd wanneer er via de import opties zones zijn geimporteert die de gebruiker anders wenst
                    }
                }
            }
            stwr.WriteLine("o;t;" + GetDisplayTimeOut() + ";" + mFeedBackLedsOFF);
        }

        /// <summary>
        /// Returns the first visible entry's key cast to short, or 0 when the list is null or
        /// nothing is visible.
        /// </summary>
        public short GetDisplaySensorKey()
        {
            if (mSensorDisplayInfo == null) return 0;
            foreach(var si in mSensorDisplayInfo)
                if (si.mVisible) return (short)si.mKey;
            return 0;
        }

        public void ClearDisplaySensor()
        {
            if (mSensorDisplayInfo == null) return;
            foreach (var si in mSensorDisplayInfo)
               si.mVisible = false;            
        }

        /// <summary>
        /// Rebuilds the list with the chosen key first and every other sensor after it, all marked
        /// visible. Because the chosen key is first, GetDisplaySensorKey returns it.
        /// </summary>
        public void SetDisplaySensor(int key)
        {
            mSensorDisplayInfo = new List<LcdInfo>();
            mSensorDisplayInfo.Add(new LcdInfo(key,true));
            for(int i = 0; i < Sensors.Count; i++)
            {
                if (Sensors.Keys[i] == key) continue;
                mSensorDisplayInfo.Add(new LcdInfo(Sensors.Keys[i],true));
            }
        }

    }
}
