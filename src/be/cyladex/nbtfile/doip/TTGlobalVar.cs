/*
 * Holds installation-wide settings: output delays, long-press time, fade values, temperature
 * parameters, workdays and time zone, site addresses, e-mail server data, colour presets and the
 * start and service function sets. The constructor fills defaults, UpdateOldValues overwrites most
 * of them from the older table format, and Clone builds an independent copy. The temperature
 * parameters are stored in °C and turned into byte codes by the TDS getters. Print writes a
 * settings report to a PrintElement, reading some values from the table's own global instance and
 * printing the table's multimedia devices at the end. Several properties raise PropertyChanged,
 * but only when their value changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Collections.Generic;
using be.cyladex.nbtfile.interfaces;
using be.cyladex.nbtbase.classes;
using be.cyladex.print.print;
using be.cyladex.nbtfile.usercontrols;
using be.cyladex.resources.Resources;


namespace be.cyladex.nbtfile.doip
{   
    /// <summary>
    /// Settings object shared by the whole installation; it implements IPrintable for the report
    /// and INotifyPropertyChanged for the properties that raise events.
    /// </summary>
    public class TTGlobalVar : IPrintable, INotifyPropertyChanged
    {
        #region Local Variables

        /// <summary>
        /// Ten RGB colour presets; the constructor fills defaults, and the report draws one swatch
        /// per entry.
        /// </summary>
        public List<Color> mColors = new List<Color>(10);
        /// <summary>
        /// Default window from 07:00 to 19:00; changes made through CtcStartTime and CtcStopTime
        /// raise PropertyChanged, while writing these fields directly does not.
        /// </summary>
        private TimeSpan _ctcStartTime = new TimeSpan(7, 0, 0);
        private TimeSpan _ctcStopTime = new TimeSpan(19, 0, 0);

        /// <summary>
        /// Hysteresis values with a default of 5; Print shows hysHum with a "%" unit and hysLux
        /// without a unit.
        /// </summary>
        public int hysHum;
        public int hysLux;

        /// <summary>
        /// outpWait is printed in milliseconds (default 25); dlaLong counts half seconds, so the
        /// default of 2 prints as 1 s.
        /// </summary>
        public int outpWait;
        public int dlaLong;

        /// <summary>
        /// Fade defaults of 1 and 3; they are copied by Clone and UpdateOldValues but not printed.
        /// </summary>
        public int fadeIn;
        public int fadeOut;

        /// <summary>
        /// Default 1; it is copied along with the other settings but not printed.
        /// </summary>
        public int autoZomertijd;
        /// <summary>
        /// Read through getTimeZone, which writes the fallback back into this field when it is null
        /// or empty.
        /// </summary>
        string mTimeZone = "Europe/Brussels";
        /// <summary>
        /// When true, Print names the PC as the time source; otherwise it names the internet.
        /// </summary>
        public Boolean PcTime = false;
        public Boolean BlinkOnError = true;
        public Boolean EnableLogging = false;
        /// <summary>
        /// Password flags; Clone copies them, but no code shown here reads them.
        /// </summary>
        public Boolean mPwdProtect = false;
        public Boolean mEnablePwdReset = true;

        /// <summary>
        /// These can be null after UpdateOldValues when the stored value matches no known type.
        /// </summary>
        public HeatingSystemType verwarming;
        public CoolingSystemType koeling;
        /// <summary>
        /// Values in °C with defaults of 5, 0 and 2; they are private, so other code reaches them
        /// only through the get and Set methods or the TDS byte encodings below.
        /// </summary>
        float vriesTemp, deltaTemp, analogDelta;

        /// <summary>
        /// Seven ON/OFF entries, index 0 for Monday through index 6 for Sunday.
        /// </summary>
        public int[] workdays;

        /// <summary>
        /// Seven entries each, zero by default; Clone copies them element by element, while
        /// UpdateOldValues shares the source arrays.
        /// </summary>
        public int[] TeltoString;
        public int[] TeltoNummer;

        //Inside - Outside Address and Name
        public string adres1Ins;
        /// <summary>
        /// Like the other address and name strings, this must not be null when Clone runs, because
        /// string.Copy throws on null.
        /// </summary>
        public string adres1Kl;
        public string adres2Ins;
        public string adres2Kl;
        public string nameIns;
        public string nameKl;

        /// <summary>
        /// Printed as the "AutoStart" entry, using its function and load with central unit -1.
        /// </summary>
        public TTFncSet outpStart;

        /// <summary>
        /// The report reads its alarm function set and its no-action interval.
        /// </summary>
        public TTService service;
        #endregion


        /// <summary>
        /// Returning early on an equal value means that assigning the same time twice raises no
        /// event.
        /// </summary>
        public TimeSpan CtcStartTime
        {
            get { return _ctcStartTime; }
            set
            {
                if (_ctcStartTime == value) return;
                _ctcStartTime = value;
                OnPropertyChanged("CtcStartTime");
            }
        }

        public TimeSpan CtcStopTime
        {
            get { return _ctcStopTime; }
            set
            {
                if (_ctcStopTime == value) return;
                _ctcStopTime = value;
                OnPropertyChanged("CtcStopTime");
            }
        }


        /// <summary>
        /// On by default; changes are reported under AUTO_TEMP_ZONE_ON_PROPERTY.
        /// </summary>
        private bool mAutoTempZoneOn = true;
        public bool AutoTempZoneON
        {
            get { return mAutoTempZoneOn; }
            set
            {
                if (mAutoTempZoneOn != value)
                {
                    mAutoTempZoneOn = value;
                    OnPropertyChanged(AUTO_TEMP_ZONE_ON_PROPERTY);
                }
            }
        }

        /// <summary>
        /// Matches the property name, so handlers can compare PropertyChangedEventArgs.PropertyName
        /// with this constant.
        /// </summary>
        public const string AUTO_TEMP_ZONE_ON_PROPERTY = "AutoTempZoneON";

        /// <summary>
        /// The settings report is always counted as one page.
        /// </summary>
        public int RequiredPages
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// If Zero, the Auto mode is disabled
        /// </summary>
        public Boolean AutoModeEnabled
        {
            // A delta temperature of zero switches the auto mode off.
            get { return deltaTemp != 0; }
        }
        
        /// <summary>
        /// With deltaTemp at 0, a new instance starts with auto mode disabled.
        /// </summary>
        public TTGlobalVar()
        {
            // Monday to Friday start as workdays; Saturday and Sunday start as non-workdays.
            workdays = new int[] { 
                ClsGlb.ON, 
                ClsGlb.ON, 
                ClsGlb.ON, 
                ClsGlb.ON,
                ClsGlb.ON, 
                ClsGlb.OFF, 
                ClsGlb.OFF };
            // Empty strings rather than null, so Clone's string.Copy calls succeed on a fresh
            // instance.
            adres1Ins = "";
            adres1Kl = "";
            adres2Ins = "";
            adres2Kl = "";
            nameIns = "";
            nameKl = "";
            hysHum = 5;
            hysLux = 5;
            // The default frost temperature of 5 °C encodes to 90 through getVriesTempTDS.
            vriesTemp = 5;
            deltaTemp = 0;
            analogDelta = 2;
            // Both arrays start with seven zero entries.
            TeltoString = new int[7];
            TeltoNummer = new int[7];
            outpWait = 25;
            // 2 half seconds, so Print shows 1 s.
            dlaLong = 2;
            autoZomertijd = 1;
            fadeIn = 1;
            fadeOut = 3;
            outpStart = new TTFncSet();
            // The service starts with an empty alarm function set and an interval value of 40.
            service = new TTService(new TTFncSet(),40);
            // The field initializer's zone is overwritten here by the global default.
            mTimeZone = ClsGlb.timezone;

            //default color values       
            mColors.Add(Color.FromArgb(255, 255, 255));
            // After the white entry, nine more presets follow, giving the ten that match the
            // list's initial capacity.
            mColors.Add(Color.FromArgb(255, 0, 0));
            mColors.Add(Color.FromArgb(255, 127, 0));
            mColors.Add(Color.FromArgb(255, 255, 0));
            mColors.Add(Color.FromArgb(127, 255, 0));
            mColors.Add(Color.FromArgb(0, 255, 0));
            mColors.Add(Color.FromArgb(0, 255, 255));
            mColors.Add(Color.FromArgb(0, 0, 255));
            mColors.Add(Color.FromArgb(127, 0, 255));
            mColors.Add(Color.FromArgb(255, 0, 255));
        }

        /// <summary>
        /// Deep copy: arrays, the colour list and function sets are rebuilt so that editing the
        /// copy leaves this instance unchanged.
        /// </summary>
        public TTGlobalVar Clone()
        {
            // The copy starts from constructor defaults, and the lines below overwrite them with
            // this instance's values.
            TTGlobalVar copy = new TTGlobalVar();
            copy.adres1Ins = string.Copy(adres1Ins);
            copy.adres1Kl = string.Copy(adres1Kl);
            copy.adres2Ins = string.Copy(adres2Ins);
            copy.adres2Kl = string.Copy(adres2Kl);
            copy.analogDelta = analogDelta;
            copy.autoZomertijd = autoZomertijd;
            copy.BlinkOnError = BlinkOnError;
            copy.EnableLogging = EnableLogging;
            copy.deltaTemp = deltaTemp;
            copy.dlaLong = dlaLong;
            copy.fadeIn = fadeIn;
            copy.fadeOut = fadeOut;
            copy.hysHum = hysHum;
            copy.hysLux = hysLux;
            copy.koeling = koeling;
            copy.mColors = new List<Color>();
            // The ARGB round trip rebuilds each colour, keeping its alpha as well as its RGB
            // values.
            foreach (Color c in mColors) { copy.mColors.Add(Color.FromArgb(c.ToArgb())); }
            // The e-mail fields must not be null here; string.Copy throws ArgumentNullException on
            // null.
            copy.EmailSenderAdres = string.Copy(EmailSenderAdres);
            copy.EmailSenderName = string.Copy(EmailSenderName);
            copy.SmtpPort = SmtpPort;
            copy.SmtpServer = string.Copy(SmtpServer);
            copy.mTimeZone = string.Copy(mTimeZone);
            copy.nameIns = string.Copy(nameIns);
            copy.nameKl = string.Copy(nameKl);
            copy.outpStart = outpStart.Clone();
            copy.outpWait = outpWait;
            copy.PcTime = PcTime;
            copy.service = this.service.Clone();
            // Fresh arrays of the same length, so later edits to the copy leave this instance
            // unchanged.
            copy.TeltoNummer = new int[TeltoNummer.Length];
            for(int i = 0; i<TeltoNummer.Length; i++ ) copy.TeltoNummer[i] = TeltoNummer[i];
            copy.TeltoString = new int[TeltoString.Length];
            for (int i = 0; i < TeltoString.Length; i++) copy.TeltoString[i] = TeltoString[i];
            copy.verwarming = verwarming;
            copy.vriesTemp = vriesTemp;
            copy.workdays = new int[workdays.Length];
            for (int i = 0; i < workdays.Length; i++) copy.workdays[i] = workdays[i];
            copy.mPwdProtect = mPwdProtect;
            copy.EnableSunFunctionOverrule = EnableSunFunctionOverrule;
            copy.mEnablePwdReset = mEnablePwdReset;
            // Assigning through the properties raises PropertyChanged on the copy, but no handler
            // is attached to a new copy yet.
            copy.AutoTempZoneON = AutoTempZoneON;
            copy.CtcStartTime = CtcStartTime;
            copy.CtcStopTime = CtcStopTime;
            return copy;
        }

        #region get/set
        public float getVriesTempVal()
        {
            return vriesTemp;
        }
        /// <summary>
        /// Encodes the frost temperature as twice its value plus 80; for example 5 °C gives 2*5+80
        /// = 90. Values outside the byte range wrap around.
        /// </summary>
        public byte getVriesTempTDS()
        {
            // The cast truncates toward zero before the offset is added; for example 5.7 °C gives
            // 11.4, then 11, then 91, and -10 °C gives 60.
            return (byte)((int)(2 * vriesTemp) + 80);
        }

        public float getAnalogDeltaVal()
        {
            return analogDelta;
        }
        /// <summary>
        /// Encoded in half-degree steps; for example 2 °C gives 4.
        /// </summary>
        public byte getAnalogDeltaTDS()
        {
            // Truncates as well; for example 2.3 °C gives 4.6, which becomes 4.
            return (byte)(int)(2 * analogDelta);
        }
        public float getDeltaTempVal()
        {
            return deltaTemp;
        }
        /// <summary>
        /// Encoded in half-degree steps; for example 1.5 °C gives 3, and 0 keeps auto mode off.
        /// </summary>
        public byte getDeltaTempTDS()
        {
            // For example 0.7 °C gives 1.4, which becomes 1, so any value below 0.5 °C encodes as
            // 0, although AutoModeEnabled still reports true.
            return (byte)(int)(2 * deltaTemp);
        }

        /// <summary>
        /// The setters store the value without any range check; the TDS getters then encode
        /// whatever was stored.
        /// </summary>
        public void SetDeltaTemp(float val)
        {
            deltaTemp = val;
        }
        public void SetAnalogDelta(float val)
        {
            analogDelta = val;
        }
        public void SetVriesTemp(float val)
        {
            vriesTemp = val;
        }
        #endregion
        #region IPrintable Members

        /// <summary>
        /// Writes these sections in order: specials, time settings, service, sensor, optional
        /// e-mail, optional RGB colours, and finally the multimedia devices. The key, page and
        /// extended arguments are not passed on to the device prints.
        /// </summary>
        public void Print(PrintElement element, DoipTable tabel, int key, bool extended, int page)
        {
            // The resource managers are created on every call, one for each resource set the
            // report uses.
            ResourceManager rescOptForm = new ResourceManager(
                    "be.cyladex.resources.Resources.OptionForm", typeof(ProsoftNames).Assembly);
            ResourceManager rescMainForm = new ResourceManager(
                    "be.cyladex.resources.Resources.MainForm", typeof(ProsoftNames).Assembly);
            ResourceManager rescResTT = new ResourceManager(
                    "be.cyladex.resources.NBTRes.ProSoftRes", typeof(ProsoftNames).Assembly);

            element.AddText(rescOptForm.GetString("Specials"), 4, 1);
            element.AddBlankLine(6);
            // The relay delay is always printed, in both normal and extended mode.
            element.AddData(rescOptForm.GetString("RelDelay"), (this.outpWait).ToString() + " mSec", 3, 10);
            if (extended)
            {
                // dlaLong counts half seconds; for example 5 gives 2.5 s, and any value above 2 s
                // makes the bus long press 3 s instead of 1.5 s.
                float extLongDir = (float)dlaLong / 2.0f;
                float extLongBus = 1.5f;
                if (extLongDir > 2f) extLongBus = 3f;
                element.AddData(rescOptForm.GetString("BusLong"), extLongBus.ToString() + " s", 3, 10);
                element.AddData(rescOptForm.GetString("DirectLong"), extLongDir.ToString() + " s", 3, 10);
            }
            else
                element.AddData(rescOptForm.GetString("BusLong"), ((float)dlaLong / 2.0f).ToString() + " Sec", 3, 10);
            element.AddBlankLine();

            element.AddText(rescOptForm.GetString("TimeSettings"), 4, 1);
            element.AddBlankLine(6);

            // Days are listed Monday first, index 0 to 6; the trailing ", " is trimmed afterwards,
            // leaving an empty text when no day is a workday.
            string days = "";
            // Any value other than OFF counts as a workday here, while getClockTable chooses
            // TABLE1 only for ON.
            if (workdays[0] != ClsGlb.OFF) days += rescMainForm.GetString("Monday") + ", ";
            if (workdays[1] != ClsGlb.OFF) days += rescMainForm.GetString("Tuesday") + ", ";
            if (workdays[2] != ClsGlb.OFF) days += rescMainForm.GetString("Wednesday") + ", ";
            if (workdays[3] != ClsGlb.OFF) days += rescMainForm.GetString("Thursday") + ", ";
            if (workdays[4] != ClsGlb.OFF) days += rescMainForm.GetString("Friday") + ", ";
            if (workdays[5] != ClsGlb.OFF) days += rescMainForm.GetString("Saturday") + ", ";
            if (workdays[6] != ClsGlb.OFF) days += rescMainForm.GetString("Sunday") + ", ";
            // TrimEnd strips every trailing space and comma, removing the separator left after the
            // last day.
            days = days.TrimEnd(new char[] { ' ', ',' });
            element.AddText(rescOptForm.GetString("Workdays") + " " + days, 3, 10);

            // Time zone and time source are read from the table's global settings, not from this
            // instance.
            element.AddText(rescOptForm.GetString("TimeZone") + " " + tabel.GlbVar.mTimeZone, 3, 10);
            string sourcetime = rescOptForm.GetString("TimeInternet");
            if (tabel.GlbVar.PcTime)
                sourcetime = rescOptForm.GetString("TimePc");
            element.AddText(rescOptForm.GetString("TimeSynchronize") + " " + sourcetime, 3, 10);
            element.AddBlankLine();

            element.AddText(rescOptForm.GetString("Service"), 4, 1);
            element.AddBlankLine(6);
            // Central unit -1 is passed, so the text is built from the function and load alone.
            element.AddData(rescOptForm.GetString("AutoStart"), tabel.MakeString(outpStart.mFnc, outpStart.Load, -1), 3, 10);
            element.AddData(rescOptForm.GetString("NoActAlarm"), tabel.MakeString(service.mAlarm.mFnc, service.mAlarm.Load, -1), 3, 10);
            // A picker control is used only to format the no-action interval as text.
            IntervalPicker pkInterval = new IntervalPicker();
            pkInterval.SetInterval(service.mNoactiondla);
            element.AddData(rescOptForm.GetString("NoActionTimer"), pkInterval.GetIntervalString(), 3, 10);
            element.AddBlankLine();

            element.AddText(rescResTT.GetString("Sensor"), 4, 1);
            element.AddBlankLine(6);

            string heat = "";
            // An unmatched heating or cooling value prints an empty text; verwarming and koeling
            // must not be null, or .Value throws.
            switch (verwarming.Value)
            {
                case ClsGlb.HEAT_STANDARD:
                    heat = rescOptForm.GetString("HEAT_STANDARD");
                    break;
                case ClsGlb.HEAT_AIR:
                    heat = rescOptForm.GetString("HEAT_AIR");
                    break;
                case ClsGlb.HEAT_RADIATOR15:
                    heat = rescOptForm.GetString("HEAT_RADIATOR15");
                    break;
                case ClsGlb.HEAT_RADIATOR20:
                    heat = rescOptForm.GetString("HEAT_RADIATOR20");
                    break;
                case ClsGlb.HEAT_UNDERFLOOR:
                    heat = rescOptForm.GetString("HEAT_UNDERFLOOR");
                    break;
            }
            // A heating value that matches no case prints its label with an empty value.
            element.AddData(rescOptForm.GetString("HEAT_TYPE"), heat, 3, 10);

            string cool = "";
            switch (koeling.Value)
            {
                case ClsGlb.COOL_STANDARD:
                    cool = rescOptForm.GetString("COOL_STANDARD");
                    break;
                case ClsGlb.COOL_AIR10:
                    cool = rescOptForm.GetString("COOL_AIR10");
                    break;
                case ClsGlb.COOL_AIR15:
                    cool = rescOptForm.GetString("COOL_AIR15");
                    break;
                case ClsGlb.COOL_FLOOR20:
                    cool = rescOptForm.GetString("COOL_FLOOR20");
                    break;
                case ClsGlb.COOL_FLOOR30:
                    cool = rescOptForm.GetString("COOL_FLOOR30");
                    break;
            }
            element.AddData(rescOptForm.GetString("COOL_TYPE"), cool, 3, 10);
            // The three temperatures are printed as raw float text in °C, not in their byte
            // encodings.
            element.AddData(rescOptForm.GetString("Delta"), this.deltaTemp.ToString() + " °C", 3, 10);
            element.AddData(rescOptForm.GetString("Frost"), this.vriesTemp.ToString() + " °C", 3, 10);
            element.AddData(rescOptForm.GetString("Temp"), this.analogDelta.ToString() + " °C", 3, 10);
            element.AddData(rescOptForm.GetString("Hyslight"), this.hysLux.ToString() ?? "" , 3, 10);
            element.AddData(rescOptForm.GetString("HysHum"), this.hysHum.ToString() + " %", 3, 10);
            // The e-mail section is printed only when a server is set; SmtpServer must not be
            // null.
            if (!SmtpServer.Equals(""))
            {
                element.AddBlankLine();
                element.AddText(rescResTT.GetString("Email"), 4, 1);
                element.AddBlankLine(6);
                
                element.AddData(rescResTT.GetString("EmailDisplayName"), EmailSenderName, 3, 10);
                element.AddData(rescResTT.GetString("Emailaddress"), EmailSenderAdres, 3, 10);
                element.AddData(rescResTT.GetString("EmailServer"), SmtpServer, 3, 10);
                element.AddData(rescResTT.GetString("EmailServerport"), SmtpPort.ToString() ?? "" , 3, 10);
            }
            // Colour presets are printed only when the installation has RGB dimmers.
            if (tabel.rgbDimmers.Count > 0)
            {
                element.AddBlankLine();
                element.AddText(rescResTT.GetString("RGB_Colors"), 4, 1);
                element.AddBlankLine(6);
                // One 2-pixel pen is shared by all swatches.
                Pen p = new Pen(Brushes.Black);
                p.Width = 2f;
                foreach (Color rColor in mColors)
                {
                    // A new bitmap is built for each colour and handed to the print element.
                    Image rImage = new Bitmap(200, 15);
                    Graphics rImageGraphics = Graphics.FromImage(rImage);
                    // Each swatch is a 200 by 15 bitmap, filled with the preset colour and drawn
                    // with a 2-pixel black border inset by one pixel.
                    rImageGraphics.FillRectangle(new SolidBrush(rColor), new Rectangle(0, 0, 200, 15));
                    rImageGraphics.DrawRectangle(p, 1, 1, 198, 13);                    
                    element.AddImage(rImage, 200, 15);
                }
            }
            element.AddBlankLine();

            element.AddText(rescOptForm.GetString("TV_RADIO_CAM_DOORS"), 4, 1);
            element.AddBlankLine(6);

            // These section labels are fixed English texts, not resource strings.
            element.AddText("Radios", 3, 1);
            // Each collection prints itself, receiving the device type as the key argument.
            tabel.radios.Print(element, tabel, (ClsGlb.TYPE_MULTIMEDIA_AUDIO), true, 1);
            element.AddBlankLine(6);

            element.AddText("TV's", 3, 1);
            tabel.tvs.Print(element, tabel, (ClsGlb.TYPE_MULTIMEDIA_VIDEO), true, 1);
            element.AddBlankLine(6);

            element.AddText("Cameras", 3, 1);
            tabel.cameras.Print(element, tabel, (ClsGlb.TYPE_MULTIMEDIA_VIDEO_CAM), true);
            element.AddBlankLine(6);

            element.AddText("IP Cameras", 3, 1);
            // Video door phones are printed one by one under the IP camera type.
            foreach(TTVideoDoorPhone ipCam in tabel.videoDoorPhones.Values)
                ipCam.Print(element, tabel, (ClsGlb.TYPE_IP_CAMERA), true, 1);
        }

        #endregion

        /// <summary>
        /// Loads settings from the older table format; heating and cooling become null when no
        /// known type matches the stored value.
        /// </summary>
        internal void UpdateOldValues(NBTTABLE.GlbVar glbVar, DoipTable tabel, IHeatingSystemTypeService heatingTypes, ICoolingSystemTypeService coolingTypes)
        {
            // FirstOrDefault returns the first type whose Value equals the stored code, or the
            // default when none matches.
            verwarming = heatingTypes.GetHeatingSystemTypes().FirstOrDefault(x => x.Value == glbVar.verwarming);
            koeling = coolingTypes.GetCoolingSystemTypes().FirstOrDefault(x => x.Value == glbVar.koeling);
            hysHum = glbVar.hysHum;
            hysLux = glbVar.hysLux;
            outpWait = glbVar.outpWait;
            dlaLong = glbVar.dlaLong;
            fadeIn = glbVar.fadeIn;
            fadeOut = glbVar.fadeOut;
            autoZomertijd = glbVar.autoZomertijd;
            // The temperatures are taken in °C through the source's getters, not from its byte
            // encodings.
            vriesTemp = glbVar.getVriesTempVal();
            deltaTemp = glbVar.getDeltaTempVal();
            analogDelta = glbVar.getAnalogDeltaVal();
            // Array references are shared with the source rather than copied.
            workdays = glbVar.workdays;
            TeltoString = glbVar.TeltoString;
            TeltoNummer = glbVar.TeltoNummer;
            adres1Ins = glbVar.adres1Ins;
            adres1Kl = glbVar.adres1Kl;
            adres2Ins = glbVar.adres2Ins;
            adres2Kl = glbVar.adres2Kl;
            nameIns = glbVar.nameIns;
            nameKl = glbVar.nameKl;
            // The old function sets are converted against the given table, so the table must be
            // supplied.
            outpStart = GConvertor.ConvertFncSet(glbVar.outpStart, tabel);
            service = glbVar.service.ConvertToTTService(tabel);
        }

        #region workdays
        /// <summary>
        /// Falls back to the default zone when none is set, and stores that fallback.
        /// </summary>
        public String getTimeZone()
        {
            // Null and empty are both treated as unset.
            if (mTimeZone == null || mTimeZone.Equals(""))
                mTimeZone = "Europe/Brussels";

            return mTimeZone;
        }
        /// <summary>
        /// Null or empty input is ignored, so the stored zone is never cleared this way.
        /// </summary>
        public void setTimeZone(string tz)
        {
            // No validation beyond the empty check is done, so any non-empty text is accepted as a
            // zone.
            if (tz != null && !tz.Equals(""))
                mTimeZone = tz;
        }

        /// <summary>
        /// Maps a day constant to a workdays index: Sunday goes to SUNDAY_C, any other day to
        /// dayofweek - 1. A workday uses TABLE1, every other day TABLE2.
        /// </summary>
        public byte getClockTable(int dayofweek)
        {
            // For example, a day constant of 3 (when it is not SUNDAY) reads workdays[2]; SUNDAY
            // reads workdays[SUNDAY_C].
            int day = ClsGlb.SUNDAY_C;            
            if (dayofweek != ClsGlb.SUNDAY)
                day = dayofweek - 1;
            // Only an exact ON selects TABLE1; OFF or any other value gives TABLE2.
            if (workdays[day] == ClsGlb.ON)
                return ClsGlb.TABLE1;
            else
                return ClsGlb.TABLE2;
        }

        /// <summary>
        /// Returns one entry per weekday with the clock table that day uses.
        /// </summary>
        public SortedList<int, int> GetWorkWeekendDays()
        {
            // SortedList.Add throws on a duplicate key, so the seven day constants must be
            // distinct.
            SortedList<int, int> table = new SortedList<int, int>();
            table.Add(ClsGlb.MONDAY, getClockTable(ClsGlb.MONDAY));
            table.Add(ClsGlb.TUESDAY, getClockTable(ClsGlb.TUESDAY));
            table.Add(ClsGlb.WENSDAY, getClockTable(ClsGlb.WENSDAY));
            table.Add(ClsGlb.THURSDAY, getClockTable(ClsGlb.THURSDAY));
            table.Add(ClsGlb.FRIDAY, getClockTable(ClsGlb.FRIDAY));
            table.Add(ClsGlb.SATURDAY, getClockTable(ClsGlb.SATURDAY));
            table.Add(ClsGlb.SUNDAY, getClockTable(ClsGlb.SUNDAY));
            return table;
        }
        #endregion

        #region Sun Functions

        public static string ENABLE_SUN_FUNCTION_OVERRULE_PROPERTY = "EnableSunFunctionOverrule";

        /// <summary>
        /// On by default; changes are reported under ENABLE_SUN_FUNCTION_OVERRULE_PROPERTY.
        /// </summary>
        private bool mEnableSunFunctionOverrule = true;
        public bool EnableSunFunctionOverrule
        {
            get { return mEnableSunFunctionOverrule; }
            set
            {
                if (mEnableSunFunctionOverrule != value)
                {
                    mEnableSunFunctionOverrule = value;
                    OnPropertyChanged(ENABLE_SUN_FUNCTION_OVERRULE_PROPERTY);
                }
            }
        }

        /// <summary>
        /// String == compares by value, so assigning an equal string raises no event.
        /// </summary>
        public string SmtpServer
        {
            get { return _smtpServer; }
            set
            {
                if (value == _smtpServer) return;
                _smtpServer = value;
                OnPropertyChanged("SmtpServer");
            }
        }        
       
        public string EmailSenderAdres
        {
            get { return _emailSenderAdres; }
            set
            {
                if (_emailSenderAdres == value) return;
                _emailSenderAdres = value;
                OnPropertyChanged("EmailSenderAdres");
            }
        }
                       
        public string EmailSenderName
        {
            get { return _emailSenderName; }
            set
            {
                if (_emailSenderName == value) return;
                _emailSenderName = value;
                OnPropertyChanged("EmailSenderName");
            }
        }     

        /// <summary>
        /// Defaults to 25 through its backing field.
        /// </summary>
        public int SmtpPort
        {
            get { return _smtpPort; }
            set
            {
                if (_smtpPort == value) return;
                _smtpPort = value;
                OnPropertyChanged("SmtpPort");
            }
        }

        /// <summary>
        /// The empty defaults keep Print's SmtpServer check and Clone's string.Copy working until a
        /// null is assigned.
        /// </summary>
        private string _smtpServer = "";
        private string _emailSenderAdres = "";
        /// <summary>
        /// This backing field is public, so writing it directly skips PropertyChanged.
        /// </summary>
        public string _emailSenderName = "";
        private int _smtpPort = 25;

        /// <summary>
        /// Raised by the property setters with the property's name.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised only when a value actually changes, since each setter returns early on an equal
        /// value.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            // With no subscriber attached, the change is stored silently.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
