/*
 * Holds the settings shared by a whole installation: relay and long-press delays, fade times,
 * workday flags, heating and cooling types, temperature thresholds, hysteresis, installer and
 * customer text, the auto-start and service function sets, time zone, default colours and mail
 * settings. The constructor fills in defaults. Clone makes an independent copy by binary
 * serialization. The TDS getters turn the three float thresholds into bytes counted in half
 * degrees. Print writes a one-page summary from resource strings, and UpdateOldValues pulls part
 * of the settings over from another instance.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using System.IO;
using be.cyladex.resources.Resources;

using be.cyladex.nbtbase.classes;
using be.cyladex.print.print;
using be.cyladex.nbtfile.usercontrols;

using be.cyladex.nbtfile.doip;

namespace NBTTABLE
{
    /// <summary>
    /// Clone depends on BinaryFormatter, which throws SerializationException unless this class and
    /// every type it references, such as FncSet and Service, are marked serializable.
    /// </summary>
    [Serializable()]
    public class GlbVar : IPrintable
    {
        public int verwarming;
        public int koeling;
        public int hysHum;
        public int hysLux;
        public int outpWait;
        public int dlaLong;
        public int fadeIn;
        public int fadeOut;
        public int autoZomertijd;
        /// <summary>
        /// These three thresholds are private and are read and written only through the getter and
        /// setter pairs below; Print shows them in °C.
        /// </summary>
        private float vriesTemp;
        private float deltaTemp;
        private float analogDelta;
        /// <summary>
        /// Holds seven flags, Monday at index 0 through Sunday at index 6, as Print reads them; any
        /// nonzero value counts as a workday, and the default turns on Monday to Friday.
        /// </summary>
        public int[] workdays;
        public int[] TeltoString;
        public int[] TeltoNummer;
        public string adres1Ins;
        public string adres1Kl;
        public string adres2Ins;
        public string adres2Kl;
        public string nameIns;
        public string nameKl;
        public FncSet outpStart;
        public Service service;
        public int RequiredPages
        {
            get { return 1; }
        }


        #region Timezone

        /// <summary>
        /// The constructor replaces this initial value with ClsGlb.timezone.
        /// </summary>
        public string mTimeZone = "Europe/Brussels";
        #endregion 

        #region cellsupport

        /// <summary>
        /// The constructor fills this list with exactly ten colours, which matches the initial
        /// capacity.
        /// </summary>
        public List<Color> mColors = new List<Color>(10);
        
        public bool PcTime = false;
        public bool BlinkOnError=true;
        public string mSMTPServer ="";
        public string mEmailSenderAdres= "";
        public string mEmailSenderName= "";
        public int mSMTPPort=25;

        #endregion 
        public GlbVar()
        {
            workdays = new int[7] { 1, 1, 1, 1, 1, 0, 0 };
            adres1Ins = "";
            adres1Kl = "";
            adres2Ins = "";
            adres2Kl = "";
            nameIns = "";
            nameKl = "";
            hysHum = 5;
            hysLux = 5;
            vriesTemp = 5.0F;
            deltaTemp = 3.0F;
            analogDelta = 5.0F;
            TeltoString = new int[7];
            TeltoNummer = new int[7];
            outpWait = 25;
            dlaLong = 2;
            autoZomertijd = 1;
            fadeIn = 1;
            fadeOut = 3;
            outpStart = new FncSet();
            service = new Service(new FncSet(), 40);
            mTimeZone = ClsGlb.timezone;

            mColors.Add(Color.FromArgb(255, 255, 255));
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
        /// Builds a deep copy by serializing to memory and reading the result back, so the copy
        /// gets its own arrays, FncSets, Service and colour list; no constructor runs on the copy.
        /// </summary>
        public GlbVar Clone()
        {
            BinaryFormatter formatter = new BinaryFormatter();
            MemoryStream stream = new MemoryStream();
            formatter.Serialize(stream, this);

            // Deserialize reads from the current position, so the stream must be rewound after
            // writing or it would start at the end and fail.
            stream.Position = 0;

            return (GlbVar)formatter.Deserialize(stream);
        }

        public float getVriesTempVal() { return vriesTemp; }
        /// <summary>
        /// Stores the frost temperature in half degrees plus 80, truncated toward zero: 5.0 gives
        /// 10 + 80 = 90, and 5.3 gives (int)10.6 = 10, so also 90. Only values from -40 to 87.5
        /// fall inside the byte range.
        /// </summary>
        public byte getVriesTempTDS() { return (byte)((int)(2 * vriesTemp) + 80); }
        public float getAnalogDeltaVal() { return analogDelta; }
        /// <summary>
        /// Counts half degrees: 5.0 gives 10 and 2.7 gives 5.4, truncated to 5. Only values from 0
        /// to 127.5 fit in a byte.
        /// </summary>
        public byte getAnalogDeltaTDS() { return (byte)(2 * analogDelta); }
        public float getDeltaTempVal() { return deltaTemp; }
        public byte getDeltaTempTDS() { return (byte)(2 * deltaTemp); }
        /// <summary>
        /// The setters store the value exactly as given, with no range check or rounding; the
        /// half-degree rounding happens only in the TDS getters.
        /// </summary>
        public void SetDeltaTemp(float val) { deltaTemp = val; }
        public void SetAnalogDelta(float val) { analogDelta = val; }
        public void SetVriesTemp(float val) { vriesTemp = val; }

        #region IPrintable Members

        /// <summary>
        /// Writes four sections in a fixed order: specials, workdays, service and sensor. The key
        /// and page arguments are not used, and tabel.MakeString turns each function and load pair
        /// into text.
        /// </summary>
        public void Print(PrintElement element, DoipTable tabel, int key, bool extended, int page)
        {
            ResourceManager rmOptionForm = new ResourceManager("be.cyladex.resources.Resources.OptionForm", typeof(ProsoftNames).Assembly);
            ResourceManager rmMainForm = new ResourceManager("be.cyladex.resources.Resources.MainForm", typeof(ProsoftNames).Assembly);
            ResourceManager rm = new ResourceManager("be.cyladex.resources.NBTRes.ProSoftRes", typeof(ProsoftNames).Assembly);


            element.AddText(rmOptionForm.GetString("Specials"), 4, 1);
            element.AddBlankLine(6);

            element.AddData(rmOptionForm.GetString("RelDelay"), outpWait.ToString() + " mSec",3,10);
            if (extended)
            {
                // dlaLong counts half seconds, so 2 gives 1.0 s. The bus value is 1.5 s unless the
                // direct value is above 2.0 s, in which case it is 3.0 s; for example, dlaLong 5
                // gives 2.5 s direct and 3.0 s bus.
                float dlaLongres = (float)dlaLong / 2;
                float dlaLongdir = 1.5F;
                if (dlaLongres > 2.0F) dlaLongdir = 3.0F;
                element.AddData(rmOptionForm.GetString("BusLong"), dlaLongdir.ToString() + " s",3,10);
                element.AddData(rmOptionForm.GetString("DirectLong"), dlaLongres.ToString() + " s",3,10);

            }
            else
            {
                element.AddData(rmOptionForm.GetString("BusLong"), ((float)dlaLong / 2).ToString() + " Sec",3,10);
            }
            element.AddBlankLine();
            element.AddText(rmOptionForm.GetString("Workdays"), 4, 1);
            element.AddBlankLine(6);
            // The flags are read in order, index 0 as Monday through index 6 as Sunday.
            if (this.workdays[0] != 0)
                element.AddText(rmMainForm.GetString("Monday"),3,10);
            if (this.workdays[1] != 0)
                element.AddText(rmMainForm.GetString("Tuesday"),3,10);
            if (this.workdays[2] != 0)
                element.AddText(rmMainForm.GetString("Wednesday"),3,10);
            if (this.workdays[3] != 0)
                element.AddText(rmMainForm.GetString("Thursday"),3,10);
            if (this.workdays[4] != 0)
                element.AddText(rmMainForm.GetString("Friday"),3,10);
            if (this.workdays[5] != 0)
                element.AddText(rmMainForm.GetString("Saturday"),3,10);
            if (this.workdays[6] != 0)
                element.AddText(rmMainForm.GetString("Sunday"),3,10);
            element.AddBlankLine();
            element.AddText(rmOptionForm.GetString("Service"),4,1);
            element.AddBlankLine(6);
            element.AddData(rmOptionForm.GetString("AutoStart"), tabel.MakeString(outpStart.GetFnc(),outpStart.GetLd(),-1),3,10);
            element.AddData(rmOptionForm.GetString("NoActAlarm"), tabel.MakeString(service.GetAlarm().GetFnc(),service.GetAlarm().GetLd(),-1),3,10);
            // The picker is used only to format the no-action delay as text.
            IntervalPicker ip = new IntervalPicker();
            ip.SetInterval(service.GetNoActionDla());
            element.AddData(rmOptionForm.GetString("NoActionTimer"),ip.GetIntervalString(),3,10);
            element.AddBlankLine();
            element.AddText(rm.GetString("Sensor"), 4, 1);
            element.AddBlankLine(6);
            string type = "";
            // Only values 0 to 4 have a label; any other value prints as empty text.
            switch (this.verwarming)
            {
                case 0:
                    type = rmOptionForm.GetString("HEAT_STANDARD");
                    break;
                case 1:
                    type = rmOptionForm.GetString("HEAT_AIR");
                    break;
                case 2:
                    type = rmOptionForm.GetString("HEAT_RADIATOR15");
                    break;
                case 3:
                    type = rmOptionForm.GetString("HEAT_RADIATOR20");
                    break;
                case 4:
                    type = rmOptionForm.GetString("HEAT_UNDERFLOOR");
                    break;
            }

            element.AddData(rmOptionForm.GetString("HEAT_TYPE"),type,3,10);

            string cooling = "";
            // Only values 0 to 2 have a label; any other value prints as empty text.
            switch (this.koeling)
            { 
                case 0:
                    cooling = rmOptionForm.GetString("COOL_STANDARD");
                    break;
                case 1:
                    cooling = rmOptionForm.GetString("COOL_AIR10");
                    break;
                case 2:
                    cooling = rmOptionForm.GetString("COOL_AIR15");
                    break;
            }

            element.AddData(rmOptionForm.GetString("COOL_TYPE"), cooling, 3, 10);

            // float.ToString uses the current culture, so the decimal separator depends on the
            // machine's settings.
            element.AddData(rmOptionForm.GetString("Delta"),this.deltaTemp.ToString() + " °C",3,10);
            element.AddData(rmOptionForm.GetString("Frost"),this.vriesTemp.ToString() + " °C",3,10);
            element.AddData(rmOptionForm.GetString("Temp"),this.analogDelta.ToString() + " °C",3,10);
            element.AddData(rmOptionForm.GetString("Hyslight"),this.hysLux.ToString(),3,10);
            element.AddData(rmOptionForm.GetString("HysHum"),this.hysHum.ToString() + " %",3,10);
        }

        #endregion

        #region UpdateOldValues

        /// <summary>
        /// Copies the device settings but not the time zone, colours, PcTime, BlinkOnError or mail
        /// fields, which keep this instance's values. The arrays, FncSets and Service are assigned
        /// by reference, so after the call both instances share them and a change made through
        /// either one shows in both.
        /// </summary>
        internal void UpdateOldValues(GlbVar glbVar)
        {
            this.verwarming = glbVar.verwarming;
            this.koeling = glbVar.koeling;
            this.hysHum = glbVar.hysHum;
            this.hysLux = glbVar.hysLux;
            this.outpWait = glbVar.outpWait;
            this.dlaLong = glbVar.dlaLong;
            this.fadeIn = glbVar.fadeIn;
            this.fadeOut = glbVar.fadeOut;
            this.autoZomertijd = glbVar.autoZomertijd;
            this.vriesTemp = glbVar.vriesTemp;
            this.deltaTemp = glbVar.deltaTemp;
            this.analogDelta = glbVar.analogDelta;
            this.workdays = glbVar.workdays;
            this.TeltoString = glbVar.TeltoString;
            this.TeltoNummer = glbVar.TeltoNummer;
            this.adres1Ins = glbVar.adres1Ins;
            this.adres1Kl = glbVar.adres1Kl;
            this.adres2Ins = glbVar.adres2Ins;
            this.adres2Kl = glbVar.adres2Kl;
            this.nameIns = glbVar.nameIns;
            this.nameKl = glbVar.nameKl;
            this.outpStart = glbVar.outpStart;
            this.service = glbVar.service;

        }

        #endregion
    }
}
