/*
 * AURUSInterface models a touch-panel input interface, and its Kind selects per-model behaviour:
 * how many buttons are physical touch buttons and how many are remote-only, which buttons give
 * feedback, which picture and TDS number apply, and whether the panel rotates. One brightness byte
 * travels with the base options. GetOptionLine writes it as the last field, ProcessStandardOptions
 * reads it back from field 5, and the day and night accessors split it into nibbles. Clone carries
 * that byte into the copy, while CreateCopy drops the sensor links. Printing lists every button
 * and then one block per sensor position.
 */
using System.Drawing;
using System.Resources;
using System.Collections.Generic;
using be.cyladex.resources.Resources;
using be.cyladex.nbtfile.doip.buttons;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtbase.exceptions;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtfile.screentables;
using be.cyladex.nbtfile.exceptions;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtbase.classes;
using be.cyladex.print.print;
using be.cyladex.nbtfile;
using be.cyladex.nbtbase;

namespace be.cyladex.nbtfile.doip.interfaces
{
    public class AURUSInterface : InputInterface
    {
        /// <summary>
        /// Packs two 4-bit LED levels, day in the high nibble and night in the low nibble. It
        /// starts at 0, so both levels are off until they are set or loaded.
        /// </summary>
        protected byte mLedBrightness = 0x00;

        internal AURUSInterface(int kind, bool fillDefaults) 
            : base(kind, fillDefaults) 
        {
        }

        protected override void InitializeCounts()
        {
            // The base runs first so its counts exist, then only the sensor count is overridden:
            // Aurus_Oled gets 3 and every other kind gets 1.
            base.InitializeCounts();
            switch (Kind)
            {
                case Interfaces.Aurus_Oled:
                    mSensCount = 3;
                    break;
                default:
                    mSensCount = 1;
                    break;
            }
        }

        protected override void SetStartOffsets_Internal(InputStartOffsets offsets)
        {
            // Only the sensor and input start positions are taken from the offsets.
            SensStart = offsets.SensorStart;
            InpStart = offsets.InpStart;
        }

        internal override TTButton CreateButtonForIndex(int i)
        {
            // These limits match those in ButtonHasFeedBack. An index below the limit is a touch
            // button and one at or above it is remote-only. For example, Aurus_DUO index 1 is a
            // touch button and index 2 is remote-only. Kinds not listed here always get a touch
            // button.
            switch (Kind)
            {
                case Interfaces.Custom :
                    if (i >= 1)
                        return new RemoteOnlyButton();
                    break;
                case Interfaces.Aurus_DUO:
                    if (i >= 2)
                        return new RemoteOnlyButton();
                    break;
                case Interfaces.Aurus_MINI:
                case Interfaces.AURUS_SECR:
                    if (i >= 4)
                        return new RemoteOnlyButton();
                    break;
                case Interfaces.Aurus_Oled :
                    if (i >= 6)
                        return new RemoteOnlyButton();
                    break;
            }
            return new TouchPanelButton();
        }

        public override Interface CreateCopy(BusAdres address, DoipTable table)
        {
            AURUSInterface aurusInterface = (AURUSInterface)base.CreateCopy(address, table);
            // Sensor links are cleared on copy so two interfaces never share one sensor.
            aurusInterface.Sensors.Clear(); //kopies of these, don't make any sense, so better clear them
            return aurusInterface;
        }

        internal override bool IsBeepTP()
        {
            return true;
        }

        internal override bool ButtonHasFeedBack(int i)
        {
            // Returns true for the same touch-button indices that CreateButtonForIndex gives a
            // TouchPanelButton.
            switch (Kind)
            {
                case Interfaces.Custom :
                    if (i < 1)
                        return true;
                    break;
                case Interfaces.Aurus_DUO:
                    if (i < 2)
                        return true;
                    break;
                case Interfaces.Aurus_MINI :
                case Interfaces.AURUS_SECR:
                    if (i < 4)
                        return true;
                    break;
                case Interfaces.Aurus_Oled:
                    if (i < 6)
                        return true;
                    break;
            }
            // Remote-only indices and kinds not in the switch fall back to the base decision
            // instead of returning false.
            return base.ButtonHasFeedBack(i);
        }

        public override bool HasBeepOnIR()
        {
            return true;
        }

        public override bool HasAudSens()
        {
            return true;
        }

        public override int getLedsOn()
        {
            // The high nibble holds the day LED level and the low nibble the night level, e.g.
            // 0x3A gives day 0x30 and night 0x0A.
            return mLedBrightness & (0xF0);
        }

        public override void setLedsOn(int val)
        {
            // val is OR-ed in unshifted, so it must already sit in the high nibble; low bits in
            // val would change the night level.
            mLedBrightness = (byte)((mLedBrightness & (0x0F)) | val);
        }

        protected override void ProcessStandardOptions(string[] sets, bool fixAudioZoneLoad = false)
        {
            base.ProcessStandardOptions(sets, fixAudioZoneLoad); //don't skip 4, as it is ALSO processed
            // Field 5 carries the whole brightness byte and is optional for shorter lines;
            // byte.Parse throws on values above 255.
            if (sets.Length > 5)
                setLedSettings(byte.Parse(sets[5]));
        }

        public override int getLedsNight()
        {
            return mLedBrightness & (0x0F);
        }

        public override void setLedsNight(int val)
        {
            // val must fit in 0x0F; any higher bits would change the day level.
            mLedBrightness = (byte)((mLedBrightness & (0xF0)) | val);
        }

        public override byte getLedSettings()
        {
            // Returns the combined byte, both nibbles together, as written to and read from the
            // option line.
            return mLedBrightness;
        }

        public override void setLedSettings(byte val)
        {
            // Replaces both levels at once, unlike the nibble setters, which keep the other half.
            mLedBrightness = val;
        }

        public override Image GetImage(ResourceManager RsmPic)
        {
            Image img = null;
            // Kinds not listed leave img null, so callers receive null. For Aurus_DUO and
            // Aurus_MINI, Orientation 0 selects the image ending in D and any other value selects
            // the one ending in R.
            switch (Kind)
            {
                case Interfaces.Custom :
                    img = (Image)RsmPic.GetObject("TDS12019");
                    break;
                case Interfaces.Aurus_DUO :
                    if (Orientation == 0)
                        img = (Image)RsmPic.GetObject("TDS12020D");
                    else
                        img = (Image)RsmPic.GetObject("TDS12020R");
                    break;
                case Interfaces.Aurus_MINI :
                    if (Orientation == 0)
                        img = (Image)RsmPic.GetObject("TDS12021D");
                    else
                        img = (Image)RsmPic.GetObject("TDS12021R");
                    break;
                case Interfaces.AURUS_SECR:
                    img = (Image)RsmPic.GetObject("TDS12024");
                    break;
                case Interfaces.Aurus_Oled:
                    img = (Image)RsmPic.GetObject("TDS12027");
                    break;
            }
            return img;
        }

        protected override void PrintButtons(PrintElement element, DoipTable tabel, int page)
        {
            // Button indices run 0..Count-1, which assumes the button keys are contiguous from 0.
            // Each sensor index is then passed as a position that PrintSensButton looks up among
            // the values of Sensors.
            for (int i = 0; i < mButtons.Count; i++)
                PrintButton(element, i, true, true, true, true, false, false, tabel, page);
            for(int i = 0; i < Sensors.Count; i++)
                PrintSensButton(element, i, tabel);
        }

        protected void PrintSensButton(PrintElement element, int index, DoipTable tabel)
        {
            ResourceManager RsmSta = new ResourceManager(@"be.cyladex.resources.NBTRes.ProSoftRes", typeof(ProsoftNames).Assembly);
            element.AddBlankLine(6);
            // Sensors maps a sensor key to a position; positions with no sensor print only blank
            // lines.
            if (Sensors.ContainsValue(index))
            {
                // IndexOfValue finds the first key mapped to this position, so if two sensors
                // share a position only the first one is printed.
                int sensorKey = Sensors.Keys[Sensors.IndexOfValue(index)];
                string adres = TTSensor.getZoneAdres(sensorKey, tabel);

                element.AddData(RsmSta.GetString("IDS_Sensorzone") + " " + adres + ":", 
                    tabel.Sensors[sensorKey].Name, 3, 10);
            }
            element.AddBlankLine();
        }

        public override object Clone()
        {
            // The brightness byte is copied onto the clone explicitly, so both LED levels carry
            // over.
            AURUSInterface aurusInterface = (AURUSInterface)base.Clone();
            aurusInterface.mLedBrightness = mLedBrightness;
            return aurusInterface;
        }

        public override List<ConfigurableInputFunctions> ConfigurableFunctionsForInput(int inputNr, DefForm inputType)
        {
            // Only plain inputs get the base list of configurable functions; any other input type
            // offers just NONE.
            if (inputType == DefForm.Input)
                return base.ConfigurableFunctionsForInput(inputNr, inputType);
            return new List<ConfigurableInputFunctions> { ConfigurableInputFunctions.NONE};
        }
        #region implementation Interface members
        public override int GetTDS()
        {
            // The number returned here matches the picture name chosen in GetImage. Kinds not
            // handled give 0.
            switch (Kind)
            {
                case Interfaces.Custom :
                    return 12019;
                case Interfaces.Aurus_DUO :
                    return 12020;
                case Interfaces.Aurus_MINI :
                    return 12021;
                case Interfaces.AURUS_SECR:
                    return 12024;
                case Interfaces.Aurus_Oled:
                    return 12027;
            }
            return 0;
        }

        public override bool HasRotation()
        {
            // Only DUO and MINI report rotation, and these are the two kinds whose image depends
            // on Orientation.
            switch (Kind)
            {
                case Interfaces.Aurus_DUO :
                case Interfaces.Aurus_MINI :
                    return true;
            }
            return false;
        }
        #endregion

        public int GetInternalTempSensorKey()
        {
            // The first sensor key is taken as the internal sensor; 0 means there is none.
            if (Sensors.Count > 0)
                return Sensors.Keys[0];
            return 0;
        }

        protected override string GetOptionLine()
        {
            // Appends the brightness byte as field 5, read back by ProcessStandardOptions.
            return base.GetOptionLine() + ";" + getLedSettings().ToString();
        }
        
    }
}
