using System;
using System.Collections.Generic;
using be.cyladex.nbtbase;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.print.print;
using be.cyladex.resources.NBTRes;
using be.cyladex.resources.Resources;
using be.cyladex.nbtfile.usercontrols;

namespace be.cyladex.nbtfile.doip
{
    /// <summary>
    /// Represents a motion detector connected to the Bus.
    /// </summary>
    public class TTMotionDetector : TTDevice, ICloneable, IPrintable
    {
        /// <summary>
        /// Busadress of the bus
        /// </summary>
        private BusAdres mInterfaceAddress;

       /// <summary>
       /// <see cref="TTFncSet"/> as the lighting condition for this instance.
       /// </summary>
        private TTFncSet mLightCondition;

        /// <inheritdoc />
        public int RequiredPages => 1;


        /// <summary>
        /// Get or set the busadress
        /// </summary>
        public BusAdres InterfaceAddress
        {
            get => mInterfaceAddress;
            set => mInterfaceAddress = value;
        }

        /// <summary>
        /// Get or set the output <see cref="TTFncSet"/>
        /// </summary>
        public TTFncSet Output { get; set; }

        /// <summary>
        /// Get or set the Light condition via  <see cref="TTFncSet"/>
        /// </summary>
        public TTFncSet LightCondition
        {
            get => mLightCondition;
            set
            {
                // Only a function set with function 20 is accepted. Null or any other function is
                // replaced by a new default set with function 20, so the getter never returns null
                // after construction.
                if (value == null || value.mFnc != 20)
                    mLightCondition = new TTFncSet(20, -1, 0, 28, 0, 0);
                else
                {
                    // An accepted set is changed in place to action 28 with condition 2, which
                    // also changes the caller's object.
                    value.Act = 28;
                    value.Condition = 2;
                    mLightCondition = value;
                }
            }
        }

        /// <summary>
        /// Get or set the extra condition
        /// </summary>
        public TTFncSet ExtraCondition { get; set; }


        /// <summary>
        /// Get or set the delay time (in seconds)
        /// <para></para><h3>Signature</h3><para></para>
        /// <c> public int Delay{get; set; }</c>
        /// </summary>
        public int Delay { get; set; }


        /// <summary>
        /// Gets or sets the base delay in seconds. (this is separate from the delay).
        /// <para></para><h3>Signature</h3><para></para>
        /// <c> public int BaseDelay{get; set; }</c>
        /// </summary>
        public int BaseDelay { get; set; }

        /// <summary>
        /// Create a new TTMotionDetector
        /// </summary>
        /// <param name="name">identifier</param>
        /// <param name="nr">identifier</param>
        /// <param name="output">Set outputCondition</param>
        /// <param name="light">Define lumosity condition to trigger sensor</param>
        /// <param name="extra">extra condition</param>
        /// <param name="delay">Delay time before releasing the output condition after last triggering.</param>
        public TTMotionDetector(string name, short nr, TTFncSet output, TTFncSet light, TTFncSet extra, int delay)
            : base(name, new TTAdres(0, 12, nr))
        {
            // LightCondition goes through its setter, so a light argument without function 20 is
            // replaced instead of stored.
            Output = output;
            LightCondition = light;
            ExtraCondition = extra;
            Delay = delay;
        }

        /// <summary>
        /// Create a new <see cref="TTMotionDetector"/>
        /// </summary>
        /// <param name="name"></param>
        /// <param name="nr"></param>
        /// <param name="address"></param>
        public TTMotionDetector(string name, short nr, BusAdres address)
            : this(name, nr, new TTFncSet(), new TTFncSet(), new TTFncSet(), 60)
        {
            // Each short constructor sets the output level to 3 on the new output set.
            Output.Lvl = 3;
            InterfaceAddress = address;
        }

        /// <summary>
        /// Create a new <see cref="TTMotionDetector"/>
        /// </summary>
        /// <param name="name"></param>
        /// <param name="nr"></param>
        public TTMotionDetector(string name, short nr)
            : this(name, nr, new TTFncSet(), new TTFncSet(), new TTFncSet(), 60)
        {
            Output.Lvl = 3;
        }

        /// <summary>
        /// Create a new <see cref="TTMotionDetector"/>
        /// </summary>
        /// <param name="name"></param>
        /// <param name="nr"></param>
        /// <param name="delay"></param>
        public TTMotionDetector(string name, short nr, int delay)
            : this(name, nr, new TTFncSet(), new TTFncSet(), new TTFncSet(), delay)
        {
            Output.Lvl = 3;
        }

        /// <inheritdoc />
        public override object Clone()
        {
            // All three function sets are cloned so the copy shares none of them. The bus address
            // is shared, not copied.
            var motionDetector = new TTMotionDetector(string.Copy(Name), mAdres.mNr, Output.Clone(),
                LightCondition.Clone(), ExtraCondition?.Clone(), Delay)
            {
                InterfaceAddress = InterfaceAddress,
                BaseDelay = BaseDelay
            };
            return motionDetector;
        }

        /// <summary>
        /// Check if there is a light condition present.
        /// <para></para><h3>Signature</h3><para></para>
        /// <c>public bool HasLightCondition()</c>
        /// </summary>
        /// <returns>
        /// TRUE: if the device has light condition set
        /// <para>FALSE: if the device does NOT has</para></returns>
        public bool HasLightCondition()
        {
            return FncSetHasDevice(LightCondition);
        }

        /// <summary>
        /// Check if there is an extra condition present.
        /// </summary>
        /// <returns></returns>
        public bool HasExtraCondition()
        {
            return FncSetHasDevice(ExtraCondition);
        }
        
        /// <summary>
        /// Check if there is an output present.
        /// <para></para><h3>Signature</h3><para></para>
        /// <c>public bool HasOutput()</c>
        /// </summary>
        /// <returns>
        /// TRUE: if the device has an output set
        /// <para>FALSE: if the device does NOT has</para></returns>
        public bool HasOutput()
        {
            return FncSetHasDevice(Output);
        }

        /// <summary>
        /// Check if the given fncSet is set and has a device
        /// <para></para><h3>Signature</h3><para></para>
        /// <c>private bool FncSetHasDevice(TTFncSet fs)</c>
        /// </summary>
        /// <param name="fs"></param>
        /// <returns></returns>
        private bool FncSetHasDevice(TTFncSet fs)
        {
            // Null counts as having no device, so the Has methods never throw on an unset
            // condition.
            if (fs == null) return false;
            return fs.HasDevice();
        }

        /// <inheritdoc />
        public override IEnumerable<TTFncSet> GetAllFunctionSets()
        {
            // The list may contain null entries for the extra condition or output when they were
            // set to null.
            return new List<TTFncSet>()
            {
                LightCondition,
                ExtraCondition,
                Output
            };
        }

        /// <inheritdoc />
        public void Print(PrintElement element, DoipTable tabel, int key, bool extended, int page)
        {
            ShortNames sn = new ShortNames();
           
            string comm = GetDisplayString(true, true, tabel);
            element.AddText(comm, 4, 1);
            element.AddBlankLine(6);

            FncSelector fs = new FncSelector();

            fs.setTables(tabel);
            fs.setParentFnc(12);
            fs.setParentIndex(3);
            fs.setFncSet(LightCondition, -1);
            string[] print = new string[3] {fs.GetLevelString(),sn.FncShort[LightCondition.mFnc],
                tabel.GetDisplayString(LightCondition) };
            element.AddText(print, new int[] { 10, 80, 120 }, 3);
            // The extra condition line is printed only when there is no interface address.
            if (mInterfaceAddress == null)
            {
                fs.setParentIndex(0);
                fs.setFncSet(ExtraCondition, -1);
                print = new string[3] {fs.GetLevelString(),sn.FncShort[ExtraCondition.mFnc],
                tabel.GetDisplayString(ExtraCondition) };
                element.AddText(print, new int[] { 10, 80, 120 }, 3);
            }
            // The selector is pointed at this detector before the output line so the delay text is
            // taken from it.
            fs.setParentIndex(1);//OUTPUTS
            fs.mFunction = this;
            fs.setFncSet(Output, -1);
            print = new string[4] {fs.GetLevelString(),sn.FncShort[Output.mFnc],
                tabel.GetDisplayString(Output), fs.GetDelayString() };
            element.AddText(print, new int[] { 10, 80, 120, 5 }, 3);
            element.AddBlankLine();
        }
    }
}
