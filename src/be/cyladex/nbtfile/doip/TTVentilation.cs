/*
 * Multi-speed ventilation device with function code 19, built on TTMultiSpeedFanBase. Two static
 * tables map the control-type and supported-speed enum values to printed labels.
 * UpdateAmountOfRelais rebuilds the function-set list from the control type. Print writes the
 * display string, the two labels, and then either the output interface of the ceiling fan (for
 * TDS13522) or one line per function set whose function code is nonzero.
 */
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile.usercontrols;
using System.Collections.Generic;
using System.Resources;

namespace be.cyladex.nbtfile.doip
{
    public class TTVentilation : TTMultiSpeedFanBase
    {
        /// <summary>
        /// Print indexes these tables with the integer value of FanControlType and
        /// FanSupportedSpeeds, so the keys 101 to 103 and 1 to 4 must match those enum values; a
        /// missing key throws KeyNotFoundException.
        /// </summary>
        public static readonly SortedList<int, string> mFanTypes = new SortedList<int, string> { { 101, "TDS13522" },
            { 102, mRsmMan.GetString("AC_MOTOR_OR") }, { 103, mRsmMan.GetString("ELECTRONIC_CONTROL_AND") } };

        public static readonly SortedList<int, string> mSupportedSpeeds = new SortedList<int, string> { { 1, mRsmMan.GetString("TWO_STEPS") }, { 2, mRsmMan.GetString("TREE_STEPS") }, { 3, mRsmMan.GetString("FOUR_STEPS") }, { 4, mRsmMan.GetString("FIVE_STEPS") } };

        public override SortedList<int, string> ControlTypes
        {
            get
            {
                return mFanTypes;
            }
        }

        public TTVentilation(string name, short load, int room, int icon, byte centralUnit, FanControlType ventControlType, FanSupportedSpeeds fanSupportedSpeeds)
            : base(name, load, room, icon, centralUnit, 19, ventControlType, fanSupportedSpeeds)
        { }

        /// <summary>
        /// Defaults to room 0, icon 6, TDS13522 control and five speeds.
        /// </summary>
        public TTVentilation(string name, short load, byte centralUnit)
            : this(name, load, 0, 6, centralUnit, FanControlType.TDS13522, FanSupportedSpeeds.FIVE_STEPS)
        { }

        /// <summary>
        /// The option value sent to the screen is the supported-speeds enum value cast to ushort.
        /// </summary>
        public override ushort GetScreenOptionShort(bool demo)
        {
            return (ushort)mFanSupportedSpeeds;
        }

        public void UpdateAmountOfRelais()
        {
            // Clearing first lets this method run more than once; otherwise SortedList.Add would
            // throw ArgumentException on keys that are already present.
            mFunctionSetList.Clear();
            List<FanSpeed> list = TTMultiSpeedFanBase.FAN_SPEEDS[mFanSupportedSpeeds];
            if (mVentControlType == FanControlType.TDS13522)
            {
                // TDS13522 always gets exactly three sets, keyed 1, 2 and 4.
                mFunctionSetList.Add(1, new TTFncSet(1, 1, mAdres.Centrale, 0, 255, 0));
                mFunctionSetList.Add(2, new TTFncSet(1, 2, mAdres.Centrale, 0, 255, 0));
                mFunctionSetList.Add(4, new TTFncSet(1, 3, mAdres.Centrale, 0, 255, 0));
            }
            else
            {
                foreach (FanSpeed item in list)
                {
                    // Each nonzero speed value becomes a key, and speed 0 is skipped. A speed that
                    // appears twice in the list would make Add throw.
                    int speed = (int)item;
                    if (speed != 0)
                    {
                        mFunctionSetList.Add(speed, new TTFncSet(1, (short)0, mAdres.Centrale, 0, 255, 0));
                    }
                }
            }
        }

        /// <summary>
        /// Adds five fan icons to the base list in the order shown.
        /// </summary>
        public override List<Icons> GetSupportedIcons()
        {
            List<Icons> supportedIcons = base.GetSupportedIcons();
            supportedIcons.Add(Icons.FAN_FIRST);
            supportedIcons.Add(Icons.FAN_SECOND);
            supportedIcons.Add(Icons.FAN_SIXTH);
            supportedIcons.Add(Icons.FAN_ELEVENTH);
            supportedIcons.Add(Icons.FAN_SEVENTH);
            return supportedIcons;
        }

        /// <summary>
        /// Replaces the list the constructor built with clones of each function set, so edits to
        /// the copy's sets leave the original unchanged.
        /// </summary>
        public override object Clone()
        {
            TTVentilation tTVentilation = new TTVentilation(string.Copy(Name), mAdres.mNr, Room, Icon, mAdres.Centrale, mVentControlType, mFanSupportedSpeeds);
            tTVentilation.mPower = mPower;
            tTVentilation.mFunctionSetList = new SortedList<int, TTFncSet>();
            foreach (KeyValuePair<int, TTFncSet> mFunctionSet in mFunctionSetList)
            {
                tTVentilation.mFunctionSetList.Add(mFunctionSet.Key, (TTFncSet)mFunctionSet.Value.Clone());
            }
            return tTVentilation;
        }

        public override IEnumerable<TTFncSet> GetAllFunctionSets()
        {
            // Returns the list's live Values collection, not a snapshot.
            return mFunctionSetList.Values;
        }

        public override bool CanUseCoupledOledButtons(Actions act, bool shortFunction)
        {
            // Any action may use coupled OLED buttons when a short function is set.
            return shortFunction;
        }

        public override void Print(print.print.PrintElement element, DoipTable tabel, int key, bool Extended, int page)
        {
            ShortNames shortNames = new ShortNames();
            ResourceManager resourceManager = new ResourceManager("be.cyladex.resources.NBTRes.ProSoftRes", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
            string displayString = GetDisplayString(true, true, tabel);
            element.AddText(displayString, 4, 1);
            element.AddBlankLine(6);
            // The control-type and speed labels are printed at relative positions 10 and 300.
            string[] data = new string[2]
            {
                ControlTypes[(int)VentilationControlType],
                mSupportedSpeeds[(int)SupportedFanSpeeds]
            };
            int[] realtivePositions = new int[2]
            {
                10,
                300
            };
            element.AddText(data, realtivePositions, 3);
            if (VentilationControlType == FanControlType.TDS13522)
            {
                OutputInterface interfaceFromCeilingFan = tabel.GetInterfaceFromCeilingFan(key);
                // When the table has no ceiling-fan interface for this key, no interface line is
                // printed.
                if (interfaceFromCeilingFan != null)
                {
                    data = new string[2]
                    {
                        interfaceFromCeilingFan.Address.ToString(),
                        interfaceFromCeilingFan.Name
                    };
                    element.AddText(data, realtivePositions, 3);
                }
            }
            else
            {
                foreach (TTFncSet value in mFunctionSetList.Values)
                {
                    // Sets with function code 0 are skipped. The others print level, abbreviation
                    // and table text at positions 10, 80 and 120.
                    if (value.mFnc != 0)
                    {
                        FncSelector fncSelector = new FncSelector();
                        fncSelector.setTables(tabel);
                        fncSelector.setFncSet(value, -1);
                        data = new string[3]
                        {
                            fncSelector.GetLevelString(),
                            shortNames.FncShort[value.mFnc],
                            tabel.MakeString(value.mFnc, value.Load, value.Centrale)
                        };
                        element.AddText(data, new int[3]
                        {
                            10,
                            80,
                            120
                        }, 3);
                    }
                }
            }
            element.AddBlankLine();
        }
    }
}
