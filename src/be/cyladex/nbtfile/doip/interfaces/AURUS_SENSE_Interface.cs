/*
 * Models a panel with nine inputs and two sensors, where the ninth input stands for a motion
 * detector owned by a MotionInterface. The class extends the base option line, option byte,
 * cloning, addressing and deletion steps so that the MotionInterface is carried along with the
 * interface. When the detector is linked, a function set is written only for the bistable ninth
 * button.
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
    public class AURUS_SENSE_Interface : AURUSInterface
    {
        public bool MotionDetectorFeedbackOnIRLed { get; set; }
        public MotionInterface MotionInterface { get; set; }
        /// <summary>
        /// The base constructor runs first, so mButtons must already hold nine entries. Those nine
        /// come from InitializeCounts and CreateButtonForIndex before index 8 is touched here.
        /// </summary>
        internal AURUS_SENSE_Interface(int kind, bool fillDefaults) 
            : base(kind, fillDefaults)
        {
            MotionDetectorFeedbackOnIRLed = true;
            //because of the way inputs swizzle up here, we actually need an input9 and remote input, but not a physical button. Everything else can stay the same. So input 9 is bistable.
            mButtons[8].IsBistable = true;
            MotionInterface = new MotionInterface(this);
        }

        protected override void InitializeCounts()
        {
            mInpCount = 9;
            mSensCount = 2;
        }

        /// <summary>
        /// Index mapping: 0 and 1 are touch buttons, 2 to 7 are remote-only buttons, and 8 or
        /// higher is the motion detector button with remote disabled.
        /// </summary>
        internal override TTButton CreateButtonForIndex(int i)
        {
            if (i < 2)
                return new TouchPanelButton();
            else if (i < 8)
                return new RemoteOnlyButton();
            else {
                //last button normaly a feedback only button, but yet another exception... since this last button is not a real hardware button, no locking needs to happen
                TTButton ttb = new MotionDetectorButton();
                ttb.EnableRemote = false;
                return ttb;
            }
        }

        /// <summary>
        /// Only the two touch panel buttons report feedback; the remote-only and motion detector
        /// buttons do not.
        /// </summary>
        internal override bool ButtonHasFeedBack(int i)
        {
            if (i < 2)
                return true;
            return false;
        }

        /// <summary>
        /// The base call always gets false for fixAudioZoneLoad, whatever the caller passed. The
        /// linked flag is read from sets[6] only when that field exists, and bool.Parse accepts the
        /// "True" or "False" text that GetOptionLine writes.
        /// </summary>
        protected override void ProcessStandardOptions(string[] sets, bool fixAudioZoneLoad = false)
        {
            base.ProcessStandardOptions(sets, false);
            if (sets.Length > 6)
                MotionInterface.DetectorLinkedWithOther = bool.Parse(sets[6]);
        }

        protected override string GetOptionLine()
        {
            return base.GetOptionLine() + ";" + MotionInterface.DetectorLinkedWithOther.ToString();
        }


        public override Image GetImage(ResourceManager RsmPic)
        {
            Image img = null;
            img = (Image)RsmPic.GetObject("TDS12025");
            return img;
        }

        public override object Clone()
        {
            AURUS_SENSE_Interface aurusSenseInterface = (AURUS_SENSE_Interface)base.Clone();
            aurusSenseInterface.MotionDetectorFeedbackOnIRLed = MotionDetectorFeedbackOnIRLed;
            aurusSenseInterface.MotionInterface = MotionInterface.Clone(aurusSenseInterface);
            return aurusSenseInterface;
        }

        public override Interface CreateCopy(BusAdres address, DoipTable table)
        {
            AURUS_SENSE_Interface aurusSenseInterface = (AURUS_SENSE_Interface)base.CreateCopy(address, table);
            aurusSenseInterface.MotionInterface = aurusSenseInterface.MotionInterface.Clone(aurusSenseInterface);

            return aurusSenseInterface;
        }

        /// <summary>
        /// A clear 0x80 bit turns the IR LED feedback off, but a set bit leaves the flag as it is.
        /// The flag starts as true from the constructor.
        /// </summary>
        public override void setOptions(int temp)
        {
            base.setOptions(temp);
            if ((temp & 0x80) == 0)
                MotionDetectorFeedbackOnIRLed = false;
        }

        /// <summary>
        /// Example: if the base byte is 0x05 and the feedback flag is on, the result is 0x85.
        /// </summary>
        public override byte getOptions()
        {
            byte temp = base.getOptions();
            if (MotionDetectorFeedbackOnIRLed)
                temp |= 0x80;
            return temp;
        }

        /// <summary>
        /// The MotionInterface gets the same address and table right after the base interface, so
        /// both stay in step.
        /// </summary>
        internal override void SetAddress(BusAdres address, DoipTable table)
        {
            base.SetAddress(address, table);
            MotionInterface.SetAddress(address, table);
        }

        /// <summary>
        /// Nothing is written unless the detector is linked, the button is the bistable one (index
        /// 8, set in the constructor) and a star light address exists. In that case one function
        /// set is written with that address's number and the 's' tag.
        /// </summary>
        internal override void WriteInternalButtonFunctionSets(TTButton sw, NbtStreamWriter stwr, DoipTable table)
        {
            if (MotionInterface.DetectorLinkedWithOther) 
            {
                //each pir sensor is linked with the corresponding pir button, so only pir button needs a function set
                if (sw.IsBistable)
                {
                    if (MotionInterface.StarLightMotionDetectorAddress != null)
                    {
                        WriteFncSet(new TTFncSet((byte)DigitalFunctions.STAR_LIGHT_MOTION_DETECTOR, MotionInterface.StarLightMotionDetectorAddress.mNr, 0), stwr, 's');
                    }
                }
            }
        }

        public override void PrepareForDelete(DoipTable table)
        {
            base.PrepareForDelete(table);
            MotionInterface.prepareForDelete(table);
        }

        /// <summary>
        /// Only input 8 offers the motion choices; every other input number gets NONE, and
        /// inputType is not consulted.
        /// </summary>
        public override List<ConfigurableInputFunctions> ConfigurableFunctionsForInput(int inputNr, DefForm inputType)
        {
            if (inputNr == 8)
                return new List<ConfigurableInputFunctions> { ConfigurableInputFunctions.MOTION_SENSOR, ConfigurableInputFunctions.MOTION_SENSOR_LINKED };
            return new List<ConfigurableInputFunctions> { ConfigurableInputFunctions.NONE };
        }
        #region implementation Interface members
        public override int GetTDS()
        {
            return 12025;
        }

        public override bool HasRotation()
        {
            return false;
        }
        #endregion
    }
}
