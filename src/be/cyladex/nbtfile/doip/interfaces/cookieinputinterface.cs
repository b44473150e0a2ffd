/*
 * Describes a family of small button interface modules, distinguished by their Kind, as input
 * interfaces. For each Kind it sets how many inputs and sensors the module has, which button type
 * and feedback each index gets, its picture, its TDS number and how its buttons print. The counts
 * set in InitializeCounts bound the print loops and the remote-only indices. The start offsets
 * decide where the inputs and the sensor sit in the shared numbering.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.resources.Resources;
using be.cyladex.nbtfile.doip.buttons;
using be.cyladex.nbtbase.exceptions;
using be.cyladex.print.print;

namespace be.cyladex.nbtfile.doip.interfaces
{
    public class CookieInputInterface : InputInterface
    {
        internal CookieInputInterface(int kind, bool fillDefaults) : base(kind, fillDefaults)
        {
        }

        protected override void InitializeCounts()
        {
            // IRTDS12125 is not listed here, so it keeps the base counts; the print loop for
            // indices 4 up to mInpCount relies on those counts.
            if (Kind == Interfaces.TDS12124 || Kind == Interfaces.TDS12134)
                mInpCount = 4;
            else if (Kind == Interfaces.IRTDS12135)
            {
                mInpCount = 4;
                mSensCount = 1;
            }
            else if (Kind == Interfaces.TDS12301)
            {
                mInpCount = 1;
                mSensCount = 1;
            }
            else
                base.InitializeCounts();
        }

        protected override void SetStartOffsets_Internal(InputStartOffsets offsets)
        {
            InpStart = offsets.InpStart;
            // Only the two kinds that have a sensor take a sensor start. Other kinds keep whatever
            // SensStart they had.
            if (Kind == Interfaces.TDS12301 || Kind == Interfaces.IRTDS12135)
                SensStart = offsets.SensorStart;
        }

        internal override TTButton CreateButtonForIndex(int i)
        {
            if (Kind == Interfaces.TDS12124 || Kind == Interfaces.TDS12134)
                return new DigitalInputButton();

            // For every kind except the two plain ones, the first four indices are local inputs
            // that can also be triggered remotely. Any higher index has no physical input.
            if (i < 4)
                return new DigitalInputRemoteButton();

            return new RemoteOnlyButton();
        }

        internal override bool ButtonHasFeedBack(int i)
        {
            switch (Kind)
            {
                case Interfaces.IRTDS12135:
                case Interfaces.IRTDS12125:
                    // Feedback follows the physical inputs: IR kinds answer true for indices 0 to
                    // 3 and false for higher indices.
                    if (i < 4)
                        return true;
                    return false;
                default:
                    return false;
            }
        }
        
        public override bool HasAudSens()
        {
            switch (Kind)
            {
                case Interfaces.IRTDS12135:
                case Interfaces.IRTDS12125:
                    return true;
                default:
                    return false;
            }
        }

        public override Image GetImage(ResourceManager RsmPic)
        {
            Image img = null;
            switch (Kind)
            {
                case Interfaces.TDS12124:
                    img = (Image)RsmPic.GetObject("TDS12124");
                    break;
                case Interfaces.TDS12134:
                    img = (Image)RsmPic.GetObject("TDS12134");
                    break;
                case Interfaces.IRTDS12125:
                    img = (Image)RsmPic.GetObject("TDS12125");
                    break;
                case Interfaces.IRTDS12135:
                    img = (Image)RsmPic.GetObject("TDS12135");
                    break;
                case Interfaces.TDS12301:
                    img = (Image)RsmPic.GetObject("TDS12301");
                    break;
            }
            // An unlisted Kind returns null, so callers must allow for a missing picture.
            return img;
        }

        protected override void PrintButtons(PrintElement element, DoipTable tabel, int page)
        {
            switch (Kind)
            {
                case Interfaces.TDS12134:
                case Interfaces.TDS12124:
                    for (int i=0; i<4; i++)
                        PrintButton(element, i, true, true, false, true, true, true, tabel, "Input");
                    break;
                case Interfaces.IRTDS12135:
                case Interfaces.IRTDS12125:
                    for (int i = 0; i < 4; i++)
                        PrintButton(element, i, true, true, true, true, true, true, tabel, "Input");
                    // Indices 4 to 7 are remote-only buttons, so they print with the button flag
                    // off. IRTDS12135 has only its four inputs.
                    for (int i = 4; i < mInpCount; i++)
                        PrintButton(element, i, true, true, true, false, true, true, tabel, "Input");
                    break;
                case Interfaces.TDS12301:
                    // TDS12301 has a single input, printed with the button flag off, followed by
                    // its sensor line.
                    PrintButton(element, 0, true, true, true, false, true, true, tabel, "Input");
                    for (int i = 0; i < mSensCount; i++)
                        PrintSensButton(element, i, tabel);
                    break;
            }
        }

        protected void PrintSensButton(PrintElement element, int index, DoipTable tabel)
        {
            // The resource manager is built on each call; it supplies the localized sensor-zone
            // label.
            ResourceManager rsm = new ResourceManager("be.cyladex.resources.NBTRes.ProSoftRes", typeof(ProsoftNames).Assembly);
            element.AddBlankLine(6);
            // Sensors maps a sensor key to the slot it occupies here. The key is found by reverse
            // lookup on the slot, so an empty slot prints only the blank lines.
            if (Sensors.ContainsValue(index))
            {
                int key = Sensors.Keys[Sensors.IndexOfValue(index)];
                String sensorzonewago = TTSensor.getZoneAdres(key, tabel);
                element.AddData(rsm.GetString("IDS_Sensorzone") + " " + sensorzonewago + ":",
                    tabel.Sensors[key].Name, 3, 10);
            }
            element.AddBlankLine();
        }

        protected void PrintButton(PrintElement element, int index, bool kort, bool lang, bool remote, bool button,
            bool inverted, bool edge, DoipTable tabel, String knop)
        {
            // Labels the printed button one-based, so index 0 prints as "1".
            PrintButton(element, index, (index + 1).ToString(), kort, lang, remote, button, inverted, edge, tabel, knop);
           
        }

        protected void PrintButton(PrintElement element, int index, string printindex, bool kort, bool lang, bool remote, bool button,
            bool inverted, bool edge, DoipTable tabel, String knop)
        {
            var rsm = new ResourceManager("be.cyladex.resources.NBTRes.ProSoftRes", typeof(ProsoftNames).Assembly);
            // Adds the localized "Short:" and "Long:" labels, each with a trailing colon, and
            // hands them to the base printing overload.
            PrintButton(element, index, printindex, kort, lang, remote, button,
            inverted, edge, tabel, rsm.GetString("Short") + ":", rsm.GetString("Long") + ":", knop);
        }

        public override List<ConfigurableInputFunctions> ConfigurableFunctionsForInput(int inputNr, DefForm inputType)
        {
            // Every input of these modules offers only event triggering, whatever the input number
            // or type.
            return new List<ConfigurableInputFunctions> { ConfigurableInputFunctions.TrigEvent };
        }

        public override int GetTDS()
        {
            switch (Kind)
            {
                case Interfaces.IRTDS12125: return 12125;
                case Interfaces.IRTDS12135: return 12135;
                case Interfaces.TDS12124: return 12124;
                case Interfaces.TDS12134: return 12134;
                case Interfaces.TDS12301: return 12301;
            }

            // 0 means the Kind has no TDS number in this class.
            return 0;
        }

        public override bool IsValidAddress(BusAdres ba)
        {
            // Bus addresses 0 to 79 are accepted; 80 and above are rejected, for example 79 passes
            // and 80 fails.
            if (ba.AutobusAddress >= 80)
                return false;
            return true;
        }
    }
}
