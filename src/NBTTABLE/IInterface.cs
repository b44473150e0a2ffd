/*
 * Models a bus interface of a given kind with eight switches, each holding an S and an L function
 * set along with key and remote enable flags. Construction creates eight empty switches and then
 * applies defaults for the kind through FillDefaultOptions; SetKind runs it again with the
 * previous kind, so presets set up for the LCD kinds can be undone. getOptions packs the IR and
 * beep flags into an option byte and setOptions unpacks it, except for kind 42, which keeps the
 * raw option value. ConvertToInputInterface rebuilds the data as an InputInterface and writes
 * sensor settings into the DoipTable; the remaining methods classify kinds by their code.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Resources;
using System.IO;
using be.cyladex.print.print;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.usercontrols;
using be.cyladex.nbtfile.doip;

namespace NBTTABLE
{
    #region IInterface
    /// <summary>
    /// Clone serializes the whole object, so Sw, BusAdres and the base class must all be
    /// serializable too.
    /// </summary>
    [Serializable()]
    public class IInterface : TTObject, System.ICloneable, IPrintable
    {
        private int mAudiozone;
        private int mSensorzone;
        /// <summary>
        /// After construction this array always has eight entries; getSw and SetFncSet also accept
        /// indexes 8 to 15 and fold them onto 0 to 7.
        /// </summary>
        private Sw[] switch_array;
        private bool IREnable;
        private bool BeepOnIR;

        /// <summary>
        /// Streams that lack the optional fields still deserialize, but BinaryFormatter runs no
        /// constructors or initializers, so the fields are then left at 0 or null rather than their
        /// initial values.
        /// </summary>
        [OptionalField]
        public int mOption;
        [OptionalField]
        public BusAdres mAdres = new BusAdres(65, 49, 48);
        /// <summary>
        /// The kind code selects the defaults in FillDefaultOptions, the option packing and every
        /// classification method.
        /// </summary>
        private int mKind;

        [OptionalField]
        public int mLatch = -1;
        #region implementation of IPrintable Members

        public int RequiredPages
        {
            get { return 1; }
        }


        #endregion
        /// <summary>
        /// Keeps the initial mAdres and an mLatch of -1; FillDefaultOptions must come last because
        /// it reads the switches and mAdres.
        /// </summary>
        public IInterface(string n, int k)
            : base(n)
        {
            mKind = k;
            mAudiozone = 0;
            mSensorzone = 0;
            IREnable = true;
            BeepOnIR = true;
            switch_array = new Sw[8];

            for (int i = 0; i < 8; i++)
                switch_array[i] = new Sw();            
            FillDefaultOptions(-1);
        }

        /// <summary>
        /// mAdres is assigned before FillDefaultOptions because kinds 5, 26 and 43 build their
        /// presets from mAdres.CentralUnit; a null ba throws there for those kinds.
        /// </summary>
        public IInterface(string n, int k, BusAdres ba, int latch)
            : base(n)
        {
            mKind = k;
            mLatch = latch;
            mAudiozone = 0;
            mSensorzone = 0;
            IREnable = true;
            BeepOnIR = true;
            switch_array = new Sw[8];
            for (int i = 0; i < 8; i++)
                switch_array[i] = new Sw();
            mAdres = ba;
            FillDefaultOptions(-1);
        }

        public IInterface Clone()
        {
            BinaryFormatter formatter = new BinaryFormatter();
            MemoryStream stream = new MemoryStream();
            formatter.Serialize(stream,this);

            stream.Position = 0;

            return (IInterface)formatter.Deserialize(stream);
        }

        public InputInterface ConvertToInputInterface(DoipTable dtable)
        {

            // Passes only the name, kind and address; the remaining values start at 0.
            InputInterface ii = InputInterface.CreateInputInterface(Name,this.mKind, mAdres, 0, 0, 0, 0, 0);
            ii.mAudiozone = this.mAudiozone;
            ii.mSensorzone = this.mSensorzone;
            // Any exception stops conversion at that switch; the partly filled interface is still
            // returned, with the IR and option settings copied.
            try
            {
                for (int i = 0; i < switch_array.Length; i++)
                {
                    // Chooses the conversion by the S function code alone; the L set is read only
                    // for sensors.
                    switch (switch_array[i].getSFnc())
                    {
                        case 20:
                            // Because << binds tighter than |, the key is Ld | (mCen << 12): Ld 3
                            // on central unit 1 gives 4096 | 3 = 4099. The next two lines use the
                            // same key to reach the sensor in the table.
                            ii.AddSensorKeyForIndex(switch_array[i].getSFncSet().GetLd() | switch_array[i].getSFncSet().mCen << 12, i);
                            // The sensor's system number comes from the L set's option and its
                            // external zone from the L set's load.
                            dtable.Sensors[switch_array[i].getSFncSet().GetLd() | switch_array[i].getSFncSet().mCen << 12].mSystemNr = switch_array[i].getLFncSet().GetOpt();
                            dtable.Sensors[switch_array[i].getSFncSet().GetLd() | switch_array[i].getSFncSet().mCen << 12].mExternalZoneNr = switch_array[i].getLFncSet().GetLd();
                            break;
                        case 31:
                            // Maps the audio zone, keyed by central unit and load, to the index of
                            // this switch.
                            ii.mAudZones.Add(TTAudioZone.GenerateLookUpKey((Byte)switch_array[i].getSFncSet().mCen,switch_array[i].getSFncSet().GetLd()), i);
                            break;
                        default:
                            // Every other code, including 0, becomes a button at the same index.
                            ii.ReplaceButtonForKey(i, this.switch_array[i].ConvertToTTButton(i, dtable, ii));
                            break;
                    }
                }
            }
            catch (Exception e)
            { 
            }
            // These statements run after the try block, so the IR, beep and option settings are
            // copied even when the loop stops early.
            ii.SetBeepOnIR(this.BeepOnIR);
            ii.SetIREnable(this.IREnable);
            ii.Option = mOption;
            return ii;
        }

        public void setAudiozone(int a) { mAudiozone = a; }
        public void setSensorzone(int s) { mSensorzone = s; }
        /// <summary>
        /// Also sets the remote-enable flag of all eight switches to the same value, so turning IR
        /// off disables remote control on every switch.
        /// </summary>
        public void SetIREnable(bool b) {IREnable=b;
        for (int i = 0; i < 8; i++) switch_array[i].SetRemoteEnable(IREnable); }
        public void SetBeepOnIR(bool b) { BeepOnIR=b; }
        public bool GetIREnable() { return IREnable; }
        public bool GetBeepOnIR() { return BeepOnIR; }
        /// <summary>
        /// For kind 42 the raw value is stored. For other kinds a cleared bit turns its flag off,
        /// while a set bit never turns it back on: temp 1 with both flags false leaves both false.
        /// Unlike SetIREnable, this does not change the switches' remote flags.
        /// </summary>
        public void setOptions(int temp) 
        {
            if (mKind == 42)
            {
                mOption = temp;
            }
            else
            {
                if ((temp & 1) == 0)
                    this.IREnable = false;
                if ((temp & 2) == 0)
                    this.BeepOnIR = false;
            }
        }
        /// <summary>
        /// Bit 0 is IREnable and bit 1 is BeepOnIR, so both on gives 3 and beep alone gives 2; for
        /// kind 42 the low byte of mOption is returned.
        /// </summary>
        public byte getOptions() 
        {
            if (mKind == 42)
                return (byte)mOption;
            byte temp = 0;
            
            if (IREnable)
                temp++;
            if (BeepOnIR)
                temp += 2;
            return temp;
        }
        /// <summary>
        /// Replaces the whole switch; the index must be 0 to 7 because no folding is done here.
        /// </summary>
        public void addSw(int index, FncSet s, FncSet l, string c, string et, string ed, bool re, bool ke, bool inv, bool bi)
        {
            switch_array[index] = new Sw(s, l, c, et, ed, re, ke, inv, bi);
        }
        /// <summary>
        /// 10 folds to 2; 16 or above, or a negative index, throws IndexOutOfRangeException.
        /// </summary>
        public Sw getSw(int i)
        {
            if (i > 7)
                i = i - 8;
            return switch_array[i];
        }

        #region SetFncSet
        /// <summary>
        /// Folds indexes the same way as getSw; s true replaces the S set, otherwise the L set.
        /// </summary>
        public void SetFncSet(int sw, bool s, FncSet fncset)
        {
            if (sw > 7)
            {
                sw = sw - 8;
            }
            if (s)
                switch_array[sw].SetSFncSet(fncset);
            else
                switch_array[sw].SetLFncSet(fncset);
        }
        #endregion

        public int getKind() { return mKind; }

        /// <summary>
        /// Row 0 holds the S function codes and row 1 the L codes, with one column per switch
        /// index.
        /// </summary>
        public int[,] getFncs()
        {
            int[,] x = new int[2, 8];

            for (int i = 0; i < 8; i++)
            {
                x[0, i] = switch_array[i].getSFnc();
                x[1, i] = switch_array[i].getLFnc();
            }

            return x;
        }


        public int GetAudioZone() { return mAudiozone; }
        public int GetSensorZone() { return mSensorzone; }
        /// <summary>
        /// Passes the old kind along so that FillDefaultOptions can undo presets belonging to kinds
        /// 5, 26 and 43.
        /// </summary>
        public void SetKind(int kind)
        {
            int oldkind = mKind;
            this.mKind = kind;
            FillDefaultOptions(oldkind);

        }
       

        /// <summary>
        /// When leaving kind 5, 26 or 43 for some other kind, this first re-enables every key and
        /// clears any S or L set with function code 30, the code their presets use. A move among
        /// those three kinds skips this reset, so switches the new kind does not rewrite keep their
        /// old presets and key flags. The -1 passed by the constructors never triggers it.
        /// </summary>
        private void FillDefaultOptions(int oldkind)
        {
            if ((oldkind == 5) || (oldkind == 26) || (oldkind == 43))
            {
                if (mKind != 5 && mKind != 26 && mKind != 43)
                // all options enable
                {
                    for (int i = 0; i < 8; i++)
                    {
                        this.switch_array[i].SetKeyEnable(true);
                        if (switch_array[i].getSFnc() == 30) switch_array[i].SetSFncSet(new FncSet());
                        if (switch_array[i].getLFnc() == 30) switch_array[i].SetLFncSet(new FncSet());
                    }

                }
            }
            // Several kinds only clear remote enable and leave the key flags as they were, kinds
            // 25 and 35 clear both, kind 21 changes nothing, and the default case turns both on
            // for all eight switches.
            switch (mKind)
            {
                case 21: // Outputobuttoninterface
                    // default option enable
                    break;
                case 17: // Protocolinterface
                case 18:// Remotecontrolinterface
                case 19:// multisensorinterface
                case 20:// multipurposeinterface
                    // disable remote enable
                    for (int i = 0; i < 8; i++)
                    {
                        this.switch_array[i].SetRemoteEnable(false);
                    }
                    break;
                case 9: // switchpaneldriver
                case 30:// driver60
                case 31:// driver120
                case 39:// master audio tp
                case 63:
                    for (int i = 0; i < 8; i++)
                    {
                        this.switch_array[i].SetRemoteEnable(false);
                    }
                    break;
                case 25:// sensorinterfaceip
                case 35:// audio sensor inerface
                    for (int i = 0; i < 8; i++)
                    {
                        this.switch_array[i].SetKeyEnable(false);
                        this.switch_array[i].SetRemoteEnable(false);
                    }
                    break;
                case 5:// LCD TP
                case 26:// LCDTP2+
                    for (int i = 0; i < 3; i++)
                    {
                        this.switch_array[i].SetKeyEnable(false);
                    }
                    // For kinds 5 and 26, keys 0 to 2 are switched off and switches 3 to 7 get
                    // code-30 presets on this interface's own central unit; switch 5 uses the same
                    // load for S and L.
                    this.switch_array[3].SetSFncSet(new FncSet(30, 2, mAdres.CentralUnit));
                    this.switch_array[4].SetSFncSet(new FncSet(30, 1, mAdres.CentralUnit));
                    this.switch_array[5].SetSFncSet(new FncSet(30, 3, mAdres.CentralUnit));
                    this.switch_array[5].SetLFncSet(new FncSet(30,3, mAdres.CentralUnit));
                    this.switch_array[3].SetLFncSet(new FncSet(30,8, mAdres.CentralUnit));
                    this.switch_array[4].SetLFncSet(new FncSet(30,7, mAdres.CentralUnit));
                    this.switch_array[6].SetSFncSet(new FncSet(30,4, mAdres.CentralUnit));
                    this.switch_array[6].SetLFncSet(new FncSet(30,9, mAdres.CentralUnit));
                    this.switch_array[7].SetSFncSet(new FncSet(30,5, mAdres.CentralUnit));
                    this.switch_array[7].SetLFncSet(new FncSet(30,6, mAdres.CentralUnit));
                    break;
                case 43: // LCD TP2
                    // Kind 43 presets the S set of all eight switches and the L set of four of
                    // them, and leaves the key flags untouched.
                    this.switch_array[2].SetSFncSet(new FncSet(30,8, mAdres.CentralUnit));
                    this.switch_array[1].SetSFncSet(new FncSet(30,9, mAdres.CentralUnit));
                    this.switch_array[0].SetSFncSet(new FncSet(30,7, mAdres.CentralUnit));
                    this.switch_array[3].SetSFncSet(new FncSet(30,1, mAdres.CentralUnit));
                    this.switch_array[6].SetSFncSet(new FncSet(30, 3, mAdres.CentralUnit));
                    this.switch_array[4].SetSFncSet(new FncSet(30, 4, mAdres.CentralUnit));
                    this.switch_array[5].SetSFncSet(new FncSet(30, 5, mAdres.CentralUnit));
                    this.switch_array[7].SetSFncSet(new FncSet(30, 2, mAdres.CentralUnit));
                    this.switch_array[3].SetLFncSet(new FncSet(30, 7, mAdres.CentralUnit));
                    this.switch_array[6].SetLFncSet(new FncSet(30, 3, mAdres.CentralUnit));
                    this.switch_array[5].SetLFncSet(new FncSet(30, 6, mAdres.CentralUnit));
                    this.switch_array[7].SetLFncSet(new FncSet(30, 8, mAdres.CentralUnit));
                    break;
                case 42: // CtrlMonitor
                    // getOptions returns this value unchanged for kind 42.
                    mOption = 0x01;
                    break;
                default:
                    // all options enable
                    for (int i = 0; i < 8; i++)
                    {
                        this.switch_array[i].SetRemoteEnable(true);
                    }
                    for (int i = 0; i < 8; i++)
                    {
                        this.switch_array[i].SetKeyEnable(true);
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns true for six kind codes; kinds 29, 32 and 33 count as LCD here although
        /// FillDefaultOptions gives them no presets.
        /// </summary>
        public bool IsLCDTP()
        {
            switch (mKind)
            {

                case (5)://LCD_TP
                case (26)://LCD_TP2
                case (29)://LCD_IP
                case (32)://LCD_TP_AUDIO
                case (33)://LCD_IP_AUDIO
                case (43)://LCD_TP2
                    return true;
            }
            return false;
        }

        /// <summary>
        /// A plain membership test on the kind code; every kind not listed returns false.
        /// </summary>
        internal bool IsBeepTP()
        {
            switch (mKind)
            {
                case 2:
                case 4:
                case 5:
                case 6:
                case 8:
                case 16:
                case 26:
                case 29:
                case 32:
                case 33:
                case 38:
                case 43:
                   return true;
            }
            return false;
        }

        /// <summary>
        /// A fixed lookup from kind to code. Some kinds share a code, such as 22 and 23, and any
        /// kind not listed returns 0.
        /// </summary>
        internal int getTDS()
        {
            switch (mKind)
            {
                case (42):
                    return 14060; //CtrlMntor
                case (11):
                    return 12308;
                case (247):
                    return 12309; //Master30
                case (12): // maybe replaced by QuadrisystemIO
                    return 12304;
                case (22):
                case (23):
                    return 14030;
                case (27): // Switchpack analog (old)
                case (28): // Switchpack analog
                    return 14035;
                case(25):
                    return 12140;
                case (35):
                    return 12142;
                case (9): // Switchpanel Driver
                    return 12118;
                case (30): // Driver60
                case (31): // Driver120
                    return 12116;
                case (63):// RelayBoard
                    return 12117;
                case(264):
                    return 12340;
                case (10): // IO8IP
                    return 12128;
                case (244): //Analogdriver
                    return 12124;
                case (220):
                    return 12134;
                case (245):
                    return 12125;
                case (221):
                    return 12135;
                case (34):
                    {
                        return 12127;
                    }
                case (24):
                    return 14020;
                case 32: // aurustftaudio
                    return 12061;
                case 6: // audio tp
                    return 12006;
                case 38:
                case 39:
                    return 12001;
                case 43:
                case 44:
                    return 12015;
                case (36):
                    return 14041;
                case (14): // IRInterface
                    return 14010;
                case (40)://Masterinterface_D
                case (41)://Slaveinterface_D
                    return 14036;
                case (15): // LogicInterface
                    return 14040;
                case (29): // lcdtp internetprotocol
                    return 12110;
                // alarms
                case (13): // AlarmClock
                    return 14000;
                // tp2008
                case (2):
                    return 12002;
                case (4):
                    return 12004;
                case (8):
                    return 12008;
                case (26):
                    return 12017;
                case (5):
                    return 12016;
                case (16):
                    return 12005;
                case (33): // internetprotcol audio
                    return 14050;
                case (37)://Masterinterface
                    return 14045;
                case (260)://foytovideointerface
                    return 12070;
                case (261)://CtrlSens16
                    return 16020;
            }
            return 0;
        }

        /// <summary>
        /// Only kinds 38, 39, 43 and 44 return true.
        /// </summary>
        public bool HasBeepOnIR()
        {
            switch (mKind)
            { 
                case 38:
                case 39:
                case 43:
                case 44:
                    return true;
                
            }
            return false;    
        }

        /// <summary>
        /// This method and HasAudSens test the same fourteen kinds as separate lists, so editing
        /// one does not change the other.
        /// </summary>
        public bool HasIRReceiver()
        {
            switch (mKind)
            {
                case (5)://LCD_TP
                case (6)://AUDIO_TP
                case (8)://ENERGY_INTERFACE
                case (10)://IO8IP
                case (16)://AUDIO_TP_2
                case (26)://LCD_TP2
                case (29)://LCD_IP
                case (32)://LCD_TP_AUDIO
                case (33)://LCD_IP_AUDIO
                case (34)://ENERGY_INTERFACE2
                case (38)://MASTER_AUDIO_TP2
                case (39)://MASTER_AUDIO_TP
                case (43)://LCD_TP2
                case (44): // Audio TP3
                    return true;
            }
            return false;
        }

        public bool HasAudSens()
        {
            switch (mKind)
            {
                case (5)://LCD_TP
                case (6)://AUDIO_TP
                case (8)://ENERGY_INTERFACE
                case (10)://IO8IP
                case (16)://AUDIO_TP_2
                case (26)://LCD_TP2
                case (29)://LCD_IP
                case (32)://LCD_TP_AUDIO
                case (33)://LCD_IP_AUDIO
                case (34)://ENERGY_INTERFACE2
                case (38)://MASTER_AUDIO_TP2
                case (39)://MASTER_AUDIO_TP
                case (43)://LCD_TP2
                case (44): // Audio TP3
                    return true;
            }
            return false;
        }

        #region IPrintable Members

        /// <summary>
        /// Writes nothing, although RequiredPages still reports one page.
        /// </summary>
        public void Print(PrintElement element, DoipTable tabel, int key, bool extended, int page)
        {
            
        }

        #endregion
    }
    #endregion
}
