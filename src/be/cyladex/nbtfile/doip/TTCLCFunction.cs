/*
 * Holds the settings of a light-control function at function code 25 on a central unit: a light
 * sensor set, three light-source area sets, timing values, mode flags and control-loop choices.
 * The property setters ignore unchanged values. Otherwise they raise a change notification, except
 * ApplicationMode. The sensor and area setters also stamp a fixed NBT type letter on whatever set
 * they receive. GetAllFunctionSets and GetActiveLightAreas skip sets that are null or have Load
 * -1. The options are written as one semicolon-joined line and read back by position, which is why
 * the field order in GetSerializedNbtOptions and DeserializeNbtOptions must stay in step.
 */
using System;
using System.Collections.Generic;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.interfaces;
namespace be.cyladex.nbtfile.doip
{
    public class TTCLCFunction : TTScreenDevice, INbtOptionsSerializable
    {
        public const int DefaultCLCTargetLux = 108;
        public const int DefaultCLCSafetyTargetInLux = 81;

        /// <summary>
        /// The sensor and the three area sets each carry their own NbtType letter ('l', 'a', 'b',
        /// 'c'). The matching property setters reapply that letter to any set assigned later.
        /// </summary>
        private TTFncSet _lightSensor = new TTFncSet(20, -1, 1, 0, 0, 0)
        {
            NbtType = 'l',
            Lvl = 255
        };
        private TTFncSet _lightSourceArea1 = new TTFncSet(2, -1, 1, 0, 0, 0)
        {
            NbtType = 'a'
        };
        private TTFncSet _lightSourceArea2 = new TTFncSet(2, -1, 1, 0, 0, 0)
        {
            NbtType = 'b'
        };
        private TTFncSet _lightSourceArea3 = new TTFncSet(2, -1, 1, 0, 0, 0)
        {
            NbtType = 'c'
        };
        private TimeSpan _generalDelayTime;
        private TimeSpan _walkThroughDetectionTime;
        private TimeSpan _walkTroughDelayTime;
        private TimeSpan _safetyOffDelayTime;

        private bool _isWalkThroughEnabled;
        private bool _isSafetyModeEnabled;
        private bool _isSafetyOffModeEnabled;
        private bool _isCLCAlwaysOnEnabled;
        private bool _isCLCOffAfterDelayEnabled;

        private int _pidType;
        private PIDMode _pidMode;
        private CLCApplicationMode _applicationMode;
        private CLCSensorLocation _sensorLocation;
        
        /// <summary>
        /// Stays -1 until a caller or DeserializeNbtOptions sets it. It is written into the options
        /// line unchanged, so -1 can be saved and read back.
        /// </summary>
        private int _safetyTargetInLux = -1;
     
        public CLCApplicationMode ApplicationMode
        {
            get { return _applicationMode; }
            set
            {
                // Unlike the other setters, this one stores the value without calling
                // OnPropertyChanged.
                if (_applicationMode == value) return;
                _applicationMode = value;
            }
        }

        public TimeSpan GeneralDelayTime
        {
            get { return _generalDelayTime; }
            set { if (_generalDelayTime == value) return; _generalDelayTime = value; OnPropertyChanged("GeneralDelayTime"); }
        }
        public bool IsWalkThroughEnabled
        {
            get { return _isWalkThroughEnabled; }
            set { if (_isWalkThroughEnabled == value) return; _isWalkThroughEnabled = value; OnPropertyChanged("IsWalkThroughEnabled"); }
        }

        public bool IsSafetyModeEnabled
        {
            get { return _isSafetyModeEnabled; }
            set { if (_isSafetyModeEnabled == value) return; _isSafetyModeEnabled = value; OnPropertyChanged("IsSafetyModeEnabled"); }
        }

        public bool IsSafetyOffModeEnabled
        {
            get { return _isSafetyOffModeEnabled; }
            set { if (_isSafetyOffModeEnabled == value) return; _isSafetyOffModeEnabled = value; OnPropertyChanged("IsSafetyOffModeEnabled"); }
        }

        public bool IsCLCAlwaysOnEnabled
        {
            get { return _isCLCAlwaysOnEnabled; }
            set { if (_isCLCAlwaysOnEnabled == value) return; _isCLCAlwaysOnEnabled = value; OnPropertyChanged("IsCLCAlwaysOn"); }
        }

        public bool IsCLCOffAfterDelayEnabled
        {
            get { return _isCLCOffAfterDelayEnabled; }
            set { if (_isCLCOffAfterDelayEnabled == value) return; _isCLCOffAfterDelayEnabled = value; OnPropertyChanged("IsCLCOffAfterDelayEnabled"); }
        }

        public TTFncSet LightSensor
        {
            get { return _lightSensor; }
            set
            {
                // Null is accepted. A non-null set is itself modified: its NbtType becomes 'l',
                // whatever it was before.
                _lightSensor = value;
                if (_lightSensor != null) _lightSensor.NbtType = 'l';
                OnPropertyChanged("LightSensor");
            }
        }
        public TTFncSet LightSourceArea1
        {
            get { return _lightSourceArea1; }
            set
            {
                // The same pattern applies to all three areas: store the set, then force 'a', 'b'
                // or 'c' on it if it is not null.
                _lightSourceArea1 = value;
                if (_lightSourceArea1 != null) _lightSourceArea1.NbtType = 'a';
                OnPropertyChanged("LightSourceArea1");
            }
        }
        public TTFncSet LightSourceArea2
        {
            get { return _lightSourceArea2; }
            set
            {
                _lightSourceArea2 = value;
                if (_lightSourceArea2 != null) _lightSourceArea2.NbtType = 'b';
                OnPropertyChanged("LightSourceArea2");
            }
        }
        public TTFncSet LightSourceArea3
        {
            get { return _lightSourceArea3; }
            set
            {
                _lightSourceArea3 = value;
                if (_lightSourceArea3 != null) _lightSourceArea3.NbtType = 'c';
                OnPropertyChanged("LightSourceArea3");
            }
        }

        public int PidType
        {
            get { return _pidType; }
            set { if (_pidType == value) return; _pidType = value; OnPropertyChanged("PidType"); }
        }

        public PIDMode PidMode
        {
            get { return _pidMode; }
            set { if (_pidMode == value) return; _pidMode = value; OnPropertyChanged("PidMode"); }
        }

        public TimeSpan SafetyOffDelayTime
        {
            get { return _safetyOffDelayTime; }
            set
            {
                if (value == _safetyOffDelayTime) return;
                _safetyOffDelayTime = value;
                OnPropertyChanged("SafetyOffDelayTime");
            }
        }

        public int SafetyTargetInLux
        {
            get { return _safetyTargetInLux; }
            set { if (_safetyTargetInLux == value) return; _safetyTargetInLux = value; OnPropertyChanged("SafetyTargetInLux"); }
        }

        public CLCSensorLocation SensorLocation
        {
            get { return _sensorLocation; }
            set
            {
                if (value == _sensorLocation) return;
                _sensorLocation = value;
                OnPropertyChanged("SensorLocation");
            }
        }

        public TimeSpan WalkThroughDetectionTime
        {
            get { return _walkThroughDetectionTime; }
            set { if (_walkThroughDetectionTime == value) return; _walkThroughDetectionTime = value; OnPropertyChanged("WalkThroughDetectionTime"); }
        }

        public TimeSpan WalkTroughDelayTime
        {
            get { return _walkTroughDelayTime; }
            set { if (_walkTroughDelayTime == value) return; _walkTroughDelayTime = value; OnPropertyChanged("WalkTroughDelayTime"); }
        }

        /// <summary>
        /// Builds the address from the central unit, the fixed function code 25 and the load number
        /// ld. The same three parts are packed by GetHashCode and GenerateLookUpKey.
        /// </summary>
        public TTCLCFunction(string name, byte cen, short ld, int room, int icon)
            : base(name, new TTAdres(cen, (byte) 25, ld), room, icon)
        {
        }

        public string GetClcType()
        {
            // Type "B" when the general delay is exactly zero, "A" otherwise. For example, a 30 s
            // delay gives "A" and TimeSpan.Zero gives "B".
            return GeneralDelayTime.TotalMilliseconds == 0d ? "B" : "A";
        }

        public int GetActiveLightAreas()
        {
            // Counts only the area sets that exist and have a Load other than -1. The sensor is
            // not counted, so the result ranges from 0 to 3.
            int activeLightSourcesArea = 0;
            if (LightSourceArea1 != null && !(LightSourceArea1.Load == -1))
                ++activeLightSourcesArea;
            if (LightSourceArea2 != null && !(LightSourceArea2.Load == -1))
                ++activeLightSourcesArea;
            if (LightSourceArea3 != null && !(LightSourceArea3.Load == -1))
                ++activeLightSourcesArea;
            return activeLightSourcesArea;
        }

        public override IEnumerable<TTFncSet> GetAllFunctionSets()
        {
            // Builds a new list on each call, in this order: sensor, then areas 1 to 3. Each entry
            // is skipped when it is null or its Load is -1.
            var sets = new List<TTFncSet>();
            if (LightSensor != null && !(LightSensor.Load == -1))
                sets.Add(LightSensor);
            if (LightSourceArea1 != null && !(LightSourceArea1.Load == -1))
                sets.Add(LightSourceArea1);
            if (LightSourceArea2 != null && !(LightSourceArea2.Load == -1))
                sets.Add(LightSourceArea2);
            if (LightSourceArea3 != null && !(LightSourceArea3.Load == -1)) sets.Add(LightSourceArea3);
            return sets;
        }



        public override int GetHashCode()
        {
            // Packs the central unit into the top byte, the function into the next byte and the
            // load into the low 16 bits. For example, central 3, function 25 and load 7 give
            // 0x03190007 = 51970055. The load must stay within 0..65535 for the fields not to
            // overlap.
            return Centrale << 24 | Fnc << 16 | Load;
        }

        public static int GenerateLookUpKey(byte centralUnit, int load)
        {
            // Uses the same packing as GetHashCode with the function fixed at 25. A key for
            // central 3 and load 7 is therefore 51970055, equal to the hash of such an instance
            // with function 25.
            return centralUnit << 24 | 25 << 16 | load;
        }

        public override SortItem GetSortItem(int key, int cen)
        {
            // The sort item uses the address function code and number, the room, the icon and the
            // given central unit.
            return new SortItem(mAdres.mFnc, mAdres.mNr, Room, Icon, cen);
        }

        public override object Clone()
        {
            // The constructor rebuilds the address from Centrale and Load. The property setters
            // below then copy each setting onto the new object, raising change notifications
            // wherever a value differs from the clone's defaults.
            var clone = new TTCLCFunction(Name, Centrale, Load, Room, Icon);
            clone.ApplicationMode = ApplicationMode;
            clone.SensorLocation = SensorLocation;
            clone.GeneralDelayTime = GeneralDelayTime;
            clone.IsWalkThroughEnabled = IsWalkThroughEnabled;
            clone.IsSafetyModeEnabled = IsSafetyModeEnabled;
            clone.IsSafetyOffModeEnabled = IsSafetyOffModeEnabled;
            clone.IsCLCAlwaysOnEnabled = IsCLCAlwaysOnEnabled;
            clone.IsCLCOffAfterDelayEnabled = IsCLCOffAfterDelayEnabled;

            // Each set is rebuilt field by field into a new TTFncSet, and the property setter
            // re-stamps its type letter. When a source set is null, the clone keeps its own
            // default set from the field initializer rather than becoming null.
            if(LightSensor!= null)
            {
                clone.LightSensor = new TTFncSet();
                clone.LightSensor.Centrale = LightSensor.Centrale;
                clone.LightSensor.Load = LightSensor.Load;
                clone.LightSensor.mFnc = LightSensor.mFnc;
                clone.LightSensor.Lvl = LightSensor.Lvl;
                clone.LightSensor.Data = LightSensor.Data;
            }
            if (LightSourceArea1 != null)
            {
                clone.LightSourceArea1 = new TTFncSet();
                clone.LightSourceArea1.Centrale = LightSourceArea1.Centrale;
                clone.LightSourceArea1.Load = LightSourceArea1.Load;
                clone.LightSourceArea1.mFnc = LightSourceArea1.mFnc;
                clone.LightSourceArea1.Act = LightSourceArea1.Act;
                clone.LightSourceArea1.Lvl = LightSourceArea1.Lvl;
                clone.LightSourceArea1.Data = LightSourceArea1.Data;
            }
            if (LightSourceArea2 != null)
            {
                clone.LightSourceArea2 = new TTFncSet();
                clone.LightSourceArea2.Centrale = LightSourceArea2.Centrale;
                clone.LightSourceArea2.Load = LightSourceArea2.Load;
                clone.LightSourceArea2.mFnc = LightSourceArea2.mFnc;
                clone.LightSourceArea2.Act = LightSourceArea2.Act;
                clone.LightSourceArea2.Lvl = LightSourceArea2.Lvl;
                clone.LightSourceArea2.Data = LightSourceArea2.Data;
            }
            if (LightSourceArea3 != null)
            {
                clone.LightSourceArea3 = new TTFncSet();
                clone.LightSourceArea3.Centrale = LightSourceArea3.Centrale;
                clone.LightSourceArea3.Load = LightSourceArea3.Load;
                clone.LightSourceArea3.mFnc = LightSourceArea3.mFnc;
                clone.LightSourceArea3.Act = LightSourceArea3.Act;
                clone.LightSourceArea3.Lvl = LightSourceArea3.Lvl;
                clone.LightSourceArea3.Data = LightSourceArea3.Data;
            }

            // PidType, the PID mode and the remaining timings follow. SafetyTargetInLux is copied
            // even when it is still -1.
            clone.PidType = PidType;
            clone.PidMode = PidMode;
            clone.SafetyOffDelayTime = SafetyOffDelayTime;
            clone.SafetyTargetInLux = SafetyTargetInLux;
            clone.WalkThroughDetectionTime = WalkThroughDetectionTime;
            clone.WalkTroughDelayTime = WalkTroughDelayTime;

            return clone;
        }

        public string[] GetSerializedNbtOptions()
        {
            // Yields one line of 14 fields. Times are written as TotalSeconds, booleans as
            // True/False and enums as integers, and the line ends with a constant "1". PidType is
            // not part of the line. For example, mode 1, location 2 and a 30 s delay start the
            // line with "1;2;30;". Times must be whole seconds to survive the int.Parse on the way
            // back in.
            return new[]
            {
                 $"{(int)ApplicationMode};" +
                    $"{(int)SensorLocation};" +
                    $"{GeneralDelayTime.TotalSeconds};"+
                    $"{IsWalkThroughEnabled};"+
                    $"{WalkThroughDetectionTime.TotalSeconds};"+
                    $"{WalkTroughDelayTime.TotalSeconds};"+
                    $"{IsSafetyModeEnabled};"+
                    $"{SafetyTargetInLux};"+
                    $"{IsSafetyOffModeEnabled};"+
                    $"{SafetyOffDelayTime.TotalSeconds};" +
                    $"{IsCLCAlwaysOnEnabled};"+
                    $"{IsCLCOffAfterDelayEnabled};"+
                    $"{(int)PidMode};"+
                    "1"
            };
        }

       
        public void DeserializeNbtOptions(DoipTable table, string options)
        {
            // RemoveEmptyEntries drops empty fields, so an empty field moves every later value one
            // position to the left.
            string[] parts = options.Split(new[] {';'}, StringSplitOptions.RemoveEmptyEntries);
            // Each field is applied only if the line reaches its index, so a shorter line leaves
            // later settings unchanged. A part that fails to parse throws at that field, but the
            // fields already assigned before it remain set.
            if (parts.Length >= 1)
                ApplicationMode = (CLCApplicationMode) int.Parse(parts[0]);
            if (parts.Length > 1)
                SensorLocation = (CLCSensorLocation) int.Parse(parts[1]);
            if (parts.Length > 2)
                GeneralDelayTime = new TimeSpan(0, 0, 0, int.Parse(parts[2]));
            if (parts.Length > 3)
                IsWalkThroughEnabled = bool.Parse(parts[3]);
            if (parts.Length > 4)
                WalkThroughDetectionTime = new TimeSpan(0, 0, 0, int.Parse(parts[4]));
            if (parts.Length > 5)
                WalkTroughDelayTime = new TimeSpan(0, 0, 0, int.Parse(parts[5]));
            if (parts.Length > 6)
                IsSafetyModeEnabled = bool.Parse(parts[6]);
            if (parts.Length > 7)
                SafetyTargetInLux = int.Parse(parts[7]);
            if (parts.Length > 8)
                IsSafetyOffModeEnabled = bool.Parse(parts[8]);
            if (parts.Length > 9)
                SafetyOffDelayTime = new TimeSpan(0, 0, 0, int.Parse(parts[9]));
            if (parts.Length > 10)
                IsCLCAlwaysOnEnabled = bool.Parse(parts[10]);
            if (parts.Length > 11)
                IsCLCOffAfterDelayEnabled = bool.Parse(parts[11]);
            // Index 12 is the last field read. The trailing "1" at index 13 is ignored.
            if (parts.Length > 12)
                PidMode = (PIDMode)int.Parse(parts[12]);
        }

    }
}
