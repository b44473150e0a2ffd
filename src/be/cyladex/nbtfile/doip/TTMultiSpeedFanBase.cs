using System;
using System.Collections.Generic;
using System.Resources;
using be.cyladex.nbtbase;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.print.print;
using be.cyladex.resources.NBTRes;
using be.cyladex.resources.Resources;

namespace be.cyladex.nbtfile.doip
{
    /// <summary>
    /// Class is the base class for multi speed fans such as <see cref="TTFanCoil"/>
    /// </summary>
    public abstract class TTMultiSpeedFanBase : TTOutput, ICloneable, IPrintable
    {
        /// <summary>
        /// A sorted list of <see cref="TTFncSet"/>
        /// </summary>
        protected SortedList<int, TTFncSet> mFunctionSetList;
        /// <summary>
        /// The <see cref="FanControlType"/>
        /// </summary>
        protected FanControlType mVentControlType;
        /// <summary>
        /// The <see cref="FanSupportedSpeeds"/>
        /// </summary>
        protected FanSupportedSpeeds mFanSupportedSpeeds;

        /// <summary>
        /// Export the ControlTypes in a fore-easy way to display this inhe GUI
        /// </summary>
        public abstract SortedList<int, string> ControlTypes { get; }

        /// <summary>
        /// Get a string available Fan Speed by the give <see cref="FanSpeed"/>
        /// <para></para><h3>Signature</h3><para></para>
        /// public static string GetFanSpeedName(<see cref="FanSpeed"/> fanspeed)
        /// </summary>
        /// <param name="fanspeed"></param>
        /// <returns>String describing the speed without OFF at the end</returns>
        public static string GetFanSpeedName(FanSpeed fanspeed)
        {
            // An enum value that is missing from mSpeeds throws KeyNotFoundException.
            return mSpeeds[(int)fanspeed];
        }

        /// <summary>
        /// Get a string available Fan Speed by the give <see cref="FanSpeed"/>
        /// <para></para><h3>Signature</h3><para></para>
        /// public static string GetFanSpeedAndOffName(<see cref="FanSpeed"/> fanspeed)
        /// </summary>
        /// <param name="fanspeed"></param>
        /// <returns>String describing the speed with OFF at the end</returns>
        public static string GetFanSpeedAndOffName(FanSpeed fanspeed)
        {
            // An enum value that is missing from mSpeedsOff throws KeyNotFoundException.
            return mSpeedsOff[(int) fanspeed];
        }
        /// <inheritdoc />
        public int RequiredPages => 1;
        /// <summary>
        /// Get or set the <see cref="FanControlType"/> to <see cref="mVentControlType"/>
        /// <para></para><h3>Signature</h3><para></para>
        /// <c>public FanControlType VentilationControlType{ get; set }</c>
        /// </summary>
        public FanControlType VentilationControlType
        {
            get => mVentControlType;
            set => mVentControlType = value;
        }

        /// <summary>
        /// Get or set the <see cref="FanSupportedSpeeds"/> to <see cref="mFanSupportedSpeeds"/>
        /// <para></para><h3>Signature</h3><para></para>
        /// <c>public FanSupportedSpeeds SupportedFanSpeeds{ get; set }</c>
        /// </summary>
        public FanSupportedSpeeds SupportedFanSpeeds
        {
            get => mFanSupportedSpeeds;
            set => mFanSupportedSpeeds = value;
        }


        /// <summary>
        /// <para></para><h3>Signature</h3><para></para>
        /// <c>public SortedList&lt;int,TTFncSet&gt; FunctionSetList</c>
        /// </summary>
        public SortedList<int, TTFncSet> FunctionSetList => mFunctionSetList;

        /// <summary>
        /// These static fields are declared before the speed tables, so both managers exist when
        /// the tables below are built during static initialisation.
        /// </summary>
        protected static ResourceManager mRsmMan = new ResourceManager("be.cyladex.resources.Resources.ProsoftNames", typeof(ProsoftNames).Assembly);
        protected static ResourceManager mRsmPSTxt = new ResourceManager("be.cyladex.resources.NBTRes.ProSoftRes", typeof(ProSoftRes).Assembly);

        /// <summary>
        /// The medium label is a format string filled with an empty argument, so any placeholder in
        /// it is left empty.
        /// </summary>
        public static readonly Dictionary<int, string> mSpeeds = new Dictionary<int, string>
        {
            {(int) FanSpeed.Off, mRsmPSTxt.GetString("OFF")},
            {(int) FanSpeed.Low, mRsmPSTxt.GetString("DimFanLow")},
            {(int) FanSpeed.Med, string.Format(mRsmPSTxt.GetString("DimFanMed"), "")},
            {(int) FanSpeed.High, mRsmPSTxt.GetString("DimFanHigh")},
            {(int) FanSpeed.Full, mRsmPSTxt.GetString("DimFanFull")},
        };

        public static readonly Dictionary<int, string> mSpeedsOff = new Dictionary<int, string>
        {
            {(int) FanSpeed.Off, mRsmPSTxt.GetString("OFF")},
            {(int) FanSpeed.Low, mRsmPSTxt.GetString("DimFanLow_OFF")},
            {(int) FanSpeed.Med, string.Format(mRsmPSTxt.GetString("DimFanMed_OFF"), "")},
            {(int) FanSpeed.High, mRsmPSTxt.GetString("DimFanHigh_OFF")},
            {(int) FanSpeed.Full, mRsmPSTxt.GetString("DimFanFull_OFF")},
        };

        /// <summary>
        /// Every speed list starts with Off and ends with Full; the lists differ only in the steps
        /// between them.
        /// </summary>
        public static readonly Dictionary<FanSupportedSpeeds, List<FanSpeed>> FAN_SPEEDS =
            new Dictionary<FanSupportedSpeeds, List<FanSpeed>>
            {
                {
                    FanSupportedSpeeds._4STEPS,
                    new List<FanSpeed> {FanSpeed.Off, FanSpeed.Low, FanSpeed.Med, FanSpeed.High, FanSpeed.Full}
                },
                {
                    FanSupportedSpeeds._3STEPS,
                    new List<FanSpeed> {FanSpeed.Off, FanSpeed.Low, FanSpeed.Med, FanSpeed.Full}
                },
                {
                    FanSupportedSpeeds._2STEPS,
                    new List<FanSpeed> {FanSpeed.Off, FanSpeed.Low, FanSpeed.Full}
                },
                {
                    FanSupportedSpeeds.NO_CONTROL,
                    new List<FanSpeed> {FanSpeed.Off, FanSpeed.Full}
                }
            };


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="load"></param>
        /// <param name="room"></param>
        /// <param name="icon"></param>
        /// <param name="centralUnit"></param>
        /// <param name="function"></param>
        /// <param name="ventControlType"></param>
        /// <param name="fanSupportedSpeeds"></param>
        public TTMultiSpeedFanBase(string name, short load, int room, int icon, byte centralUnit, byte function,
            FanControlType ventControlType, FanSupportedSpeeds fanSupportedSpeeds)
            : base(name, icon, room, centralUnit, function, load, 0)
        {
            // Every fan starts with an empty function set list, so FunctionSetList is never null
            // after construction.
            mFunctionSetList = new SortedList<int, TTFncSet>();
            mVentControlType = ventControlType;
            mFanSupportedSpeeds = fanSupportedSpeeds;
        }


        /// <summary>
        /// Get the <see cref="TTFncSet"/> by give index
        /// <para></para><h3>Signature</h3><para></para>
        /// public TTFncSet <c>GetFunctionSet</c>(int key)
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public TTFncSet GetFunctionSet(int key)
        {
            // A missing key returns null rather than throwing, so callers must check the result
            // for null.
            try
            {
                return mFunctionSetList[key];
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <inheritdoc />
        public abstract void Print(PrintElement element, DoipTable tabel, int key, bool Extended, int page);

    }
}
