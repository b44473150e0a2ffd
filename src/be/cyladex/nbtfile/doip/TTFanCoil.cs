/*
 * Models a fan coil unit as a multi-speed fan output with function code 22, plus its own heating,
 * cooling and ventilation flags, switch delays and valve protection. Clone builds a bare unit from
 * load and central unit, then CopyStateTo overwrites its defaults and gives it its own copy of
 * each function set. Print writes the display string, the allowed HVAC modes and a speed
 * description from resource strings. SupportsMode and GetSpeedCount turn a mode code or the
 * supported-speed setting into a flag or a step count.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using be.cyladex.nbtbase;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.print.print;
using be.cyladex.resources.NBTRes;
using be.cyladex.resources.Resources;
using be.cyladex.nbtfile.usercontrols;

namespace be.cyladex.nbtfile.doip
{
    ///<summary>
    ///Class represents a fan coil unit
    /// </summary>
    public class TTFanCoil : TTMultiSpeedFanBase
    {
        /// <summary>
        /// Lookup from control type to its localized label, exposed to callers through
        /// ControlTypes.
        /// </summary>
        public static readonly SortedList<int, string> mFcuTypes = new SortedList<int, string>
        {
            {(int) FanControlType._2PIPE, mRsmMan.GetString("FCU_2PIPE")},
            {(int) FanControlType._4PIPE, mRsmMan.GetString("FCU_4PIPE")}
        };

        /// <summary>
        /// The labels count steps including Off, matching the FAN_SPEEDS lists in the base class:
        /// NO_CONTROL lists Off and Full (two steps), _2STEPS lists three, and _3STEPS lists four.
        /// </summary>
        public static readonly SortedList<int, string> mSupportedSpeeds = new SortedList<int, string>
        {
            {(int) FanSupportedSpeeds.NO_CONTROL, mRsmMan.GetString("TWO_STEPS")},
            {(int) FanSupportedSpeeds._2STEPS, mRsmMan.GetString("TREE_STEPS")},
            {(int) FanSupportedSpeeds._3STEPS, mRsmMan.GetString("FOUR_STEPS")}
        };

        public override SortedList<int, string> ControlTypes => mFcuTypes;

        public bool FanCoolingAlwaysOn { get; set; }

        public bool FanHeatingAlwaysOn { get; set; }
        
        internal bool mAllowHeating = true;
        internal bool mAllowCooling = true;
        internal bool mAllowVentilation = true;
        internal int mSwitchOnDelay = 30;
        internal int mSwitchOffDelay = 90;
        internal bool mValveProtection = true;

        /// <summary>
        /// Room and icon are always 0 here and the function code is fixed at 22.
        /// </summary>
        public TTFanCoil(string name, short load, byte centralUnit, FanControlType ventControlType,
            FanSupportedSpeeds fanSupportedSpeeds) : base(name, load, 0, 0, centralUnit, 22,
            ventControlType, fanSupportedSpeeds)
        {
        }

        /// <summary>
        /// Defaults to a 4-pipe unit with three speed steps.
        /// </summary>
        public TTFanCoil(string name, short load, byte centralUnit)
            : this(name, load, centralUnit, FanControlType._4PIPE, FanSupportedSpeeds._3STEPS)
        {
        }

        /// <summary>
        /// Only Clone uses this; the empty name is replaced when CopyStateTo runs.
        /// </summary>
        private TTFanCoil(short load, byte centralUnit)
            : this("", load, centralUnit)
        {
        }

        public override bool IsSingleRoomDevice()
        {
            return false;
        }

        public override bool IsScreenAble()
        {
            return false;
        }

        /// <inheritdoc />
        internal override string GetDisplayString(bool addfunction, bool addNumber, DoipTable tabel)
        {
            var ret = GetDisplayStringStart(addfunction, addNumber, tabel);
            ret += Name;
            return ret.TrimEnd(Array.Empty<char>());
        }


        /// <inheritdoc />
        public override object Clone()
        {
            // The chained constructor sets 4-pipe and three steps, which CopyStateTo then replaces
            // with this unit's values.
            var fcu = new TTFanCoil(Load, Centrale);
            CopyStateTo(fcu);
            return fcu;
        }

        /// <summary>
        /// Function sets are added with SortedList.Add, which throws on a key that is already
        /// present, so the target must not already hold any of these keys; a unit fresh from the
        /// constructor starts with an empty list.
        /// </summary>
        internal void CopyStateTo(TTFanCoil fcu)
        {
            fcu.Name = Name;
            fcu.mValveProtection = mValveProtection;
            fcu.mVentControlType = mVentControlType;
            fcu.SupportedFanSpeeds = SupportedFanSpeeds;
            fcu.mSwitchOffDelay = mSwitchOffDelay;
            fcu.mSwitchOnDelay = mSwitchOnDelay;
            fcu.mAllowHeating = mAllowHeating;
            fcu.mAllowCooling = mAllowCooling;
            fcu.mAllowVentilation = mAllowVentilation;
            fcu.FanCoolingAlwaysOn = FanCoolingAlwaysOn;
            fcu.FanHeatingAlwaysOn = FanHeatingAlwaysOn;
            foreach (var fromFncSet in mFunctionSetList)
            {
                fcu.mFunctionSetList.Add(fromFncSet.Key, fromFncSet.Value.Clone());
            }
        }

        /// <summary>
        /// Print this instance
        /// </summary>
        /// <param name="element"></param>
        /// <param name="tabel"></param>
        /// <param name="key"></param>
        /// <param name="Extended"></param>
        /// <param name="page"></param>
        public override void Print(PrintElement element, DoipTable tabel, int key, bool Extended, int page)
        {
            var prosoftrm = new ResourceManager("be.cyladex.resources.NBTRes.ProSoftRes", typeof(ProsoftNames).Assembly);
            var rmman = new ResourceManager("be.cyladex.resources.Resources.InputDefForm", typeof(ProsoftNames).Assembly);

            element.AddText(GetDisplayString(true, true, tabel), 4, 1);
            element.AddBlankLine();
            element.AddBlankLine();

            // Each allowed mode adds its name and ", ". If both are allowed, "Heat, Cool, " is
            // trimmed to "Heat, Cool". If neither is allowed, the string stays empty.
            var modes = "";
            if (mAllowHeating)
                modes += rmman.GetString("ModeHeat") + ", ";
            if (mAllowCooling)
                modes += rmman.GetString("ModeCool") + ", ";
            if (modes.Length > 2)
                modes = modes.Substring(0, modes.Length - 2);
            element.AddData(rmman.GetString("HVAC_Modes") + " ", modes, 5,
                1);

            var speeds = "";
            // Any value without a case, such as _4STEPS, leaves the speed text empty.
            switch (mFanSupportedSpeeds)
            {
                case FanSupportedSpeeds.NO_CONTROL:
                    speeds = rmman.GetString("SPEED_NOCONTROL");
                    break;
                case FanSupportedSpeeds._2STEPS:
                    speeds = rmman.GetString("SPEED_LOWHIGH");
                    break;
                case FanSupportedSpeeds._3STEPS:
                    speeds = rmman.GetString("SPEED_LOWMEDHIGH");
                    break;
            }
            element.AddData(rmman.GetString("HVAC_Speeds") + " ", speeds, 5,
                1);
        }
        

        public bool SupportsMode(int mode)
        {
            // Only codes 96 (cooling) and 95 (heating) are recognized; every other code returns
            // false.
            if (mode == 96)
                return mAllowCooling;
            if (mode == 95)
                return mAllowHeating;
            return false;
        }

        internal int GetSpeedCount()
        {
            // Unlike the labels above, this count leaves out Off: _3STEPS gives 3, _2STEPS gives
            // 2, and every other setting gives 1.
            if (SupportedFanSpeeds == FanSupportedSpeeds._3STEPS) return 3;
            if (SupportedFanSpeeds == FanSupportedSpeeds._2STEPS) return 2;
            return 1;
        }
    }
}
