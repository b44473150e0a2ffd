/*
 * Models a motor that is driven through up to three relay function sets instead of a dedicated
 * motor output, addressed with function 6. MotorFunctionType sets how many of those sets apply:
 * one for START_STOP, two for POWER_AND_DIRECTION and UP_DOWN, and three for UP_DOWN_STOP. It also
 * limits which actions, positions, level indications, arrows and printed lines are allowed. The
 * NBT round trip writes an "F" definition line with the centrale and number packed into one value,
 * the relay sets under keys '1' to '3' and an option line ending with the function type. Reading
 * also accepts the keys 'd' and 'p' and a two-field option line.
 */
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile.classes;
using be.cyladex.print.print;
using be.cyladex.resources.Resources;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Resources;
using String = System.String;

namespace be.cyladex.nbtfile.doip.motors
{
	public class TTMotorFnc : TTMotorBase, ICloneable, IPrintable
	{
        /// <summary>Function code of a motor function (the parent code FormMotors gives its selector).</summary>
        private enum Key { MotorFunction = 6 }

		#region Public functions
		#region Properties
		/// <summary>
		/// Each setter goes through GetFunctionSetAsNoneNullFunctionSet, so the stored set is never
		/// null and always has function 1.
		/// </summary>
		public TTFncSet FunctionSet1 { get { return mFunctionSet1; } set { mFunctionSet1 = GetFunctionSetAsNoneNullFunctionSet(value); } }
		public TTFncSet FunctionSet2 { get { return mFunctionSet2; } set { mFunctionSet2 = GetFunctionSetAsNoneNullFunctionSet(value); } }
		public TTFncSet FunctionSet3 { get { return mFunctionSet3; } set { mFunctionSet3 = GetFunctionSetAsNoneNullFunctionSet(value); } }
		/// <summary>
		/// Direction and Power are aliases for the first two relay sets.
		/// </summary>
		internal TTFncSet Direction { get { return FunctionSet1; } set { FunctionSet1 = value; } }
		internal TTFncSet Power { get { return FunctionSet2; } set { FunctionSet2 = value; } }

		public override bool CanInvertDirection
		{
			get { return false; }
		}

		
        public MotorFunctionTypes MotorFunctionType
        {
            get { return mMotorFunctionType; }
            // Choosing START_STOP while position indication is set drops back to level indication,
            // matching SupportsLevelIndication.
            set
            {
                mMotorFunctionType = value;
                if (mMotorFunctionType == MotorFunctionTypes.START_STOP && this.LevelIndication == MotorLevelIndicationTypes.Position)
                    this.LevelIndication = MotorLevelIndicationTypes.Level;
            }
        }
		#endregion Properties

		/// <summary>
		/// A null set, or a set whose function is anything other than 1, is replaced by a new set
		/// with function 1, number -1 and centrale 0, the same value the fields start with.
		/// </summary>
		private TTFncSet GetFunctionSetAsNoneNullFunctionSet(TTFncSet fncSet)
		{
			if (fncSet == null || fncSet.mFnc != 1)
				return new TTFncSet((byte)1, -1, (byte) 0);
			else
				return fncSet;
		}
		
		#region Constructors
		public TTMotorFnc()
			: this("", 0, 0, 0, 0, 0, 0, 0)
		{
		}

		/// <summary>
		/// Defaults to POWER_AND_DIRECTION with three empty sets; the property setters then replace
		/// these unless an empty set already has function 1.
		/// </summary>
		public TTMotorFnc(string name, int icon, int room, byte centrale, short load,
						int power, int pulsetime, int runtime)
            : this(name, icon, room, centrale, load, power, MotorFunctionTypes.POWER_AND_DIRECTION,
					new TTFncSet(), new TTFncSet(), new TTFncSet(),
					MotorType.GetDefaultMotorType(), pulsetime, runtime, runtime, false, false, MotorLevelIndicationTypes.Level,
					0, 0, new TTFncSet(), 100, 300, 1200,
					new TTFncSet(), 0, 1800, new TTFncSet(), new TTFncSet(), 0, 100)
        {
        }
		#endregion

		#region "Private attributen"
        private TTFncSet mFunctionSet1 = new TTFncSet((byte)1, -1, (byte)0);
        private TTFncSet mFunctionSet2 = new TTFncSet((byte)1, -1, (byte)0);
        private TTFncSet mFunctionSet3 = new TTFncSet((byte)1, -1, (byte)0);

        private MotorFunctionTypes mMotorFunctionType = MotorFunctionTypes.POWER_AND_DIRECTION;

        #endregion
        public TTMotorFnc(string name, int icon, int room, byte centrale, short load, int power, 
            MotorFunctionTypes functionType, TTFncSet relay1, TTFncSet relay2, TTFncSet relay3,
            MotorType motorType, int pulsetime, int runtimeUp, int runtimeDown, bool invertDirection, bool autoAdjustRuntimes, 
            MotorLevelIndicationTypes levelIndication, int correctionZero, int correctionHundred, TTFncSet functionSetSun, int positionSun, int actionDelay, int minimumHoldTimeSun,
            TTFncSet functionSetWind, int positionWind, int minimumHoldTimeWind, TTFncSet limitSwitchZero, TTFncSet limitSwitchHundred, int positionUp, int positionDown)
            : base(name, new TTAdres(centrale, (byte)Key.MotorFunction, load), room, icon, power, motorType, pulsetime, runtimeUp,
                runtimeDown, invertDirection, autoAdjustRuntimes, levelIndication, correctionZero, correctionHundred, functionSetSun, positionSun, actionDelay, 
				minimumHoldTimeSun, functionSetWind, positionWind, minimumHoldTimeWind, limitSwitchZero, limitSwitchHundred, 
			    positionUp, positionDown)
        {
            // Runs after the base constructor has set the level indication, so a START_STOP motor
            // built with position indication ends up with level indication.
            MotorFunctionType = functionType;

            FunctionSet1 = relay1;
            FunctionSet2 = relay2;
            FunctionSet3 = relay3;
        }

		#region Methods				

        public override object Clone()
        {
			// The name is copied with string.Copy, and the slat time is passed in the pulsetime
			// position.
			return new TTMotorFnc(string.Copy(Name), Icon, Room, Centrale, Load, mPower, MotorFunctionType,
								FunctionSet1, FunctionSet2, FunctionSet3, mMotorType, mTotalSlatTime, mRuntimeUp, mRuntimeDown, mInvertDirection, mAutoAdjustRunTimes,
								LevelIndication, mCorrectionZero, mCorrectionHundred, mFunctionSetSun, mPositionSun, mActionDelay, mMinimumHoldTimeSun, mFunctionSetWind, mPositionWind, 
								mMinimumHoldTimeWind, LimitSwitchZero, LimitSwitchHundred, mPositionUp, mPositionDown);
        }

		
        public override int GetHashCode()
        {
			// Packs the centrale above bit 16 and the number below it; e.g. centrale 2 and number
			// 5 give 0x20005 (131077).
			return (mAdres.Centrale << 16 | mAdres.mNr) ;
        }

		protected override  void WriteMotorDefinitionLine(NbtStreamWriter stwr, DoipTable table)
		{
			string Nm = stwr.CheckName(this.Name, "Motor function " + this.mAdres.mNr.ToString());

            //basicaly we return 
            //F;fouticeLijn;undefinedIo;label;CentralAdres
            stwr.WriteData(new object[] { "F", (int)mAdres.mFnc, (int)(mAdres.Centrale<<16 | mAdres.mNr), Nm, mAdres.Centrale });
		}
		
        protected override void WriteFunctionSets(NbtStreamWriter stwr, DoipTable table)
        {
            base.WriteFunctionSets(stwr, table);
            // Keys '1', '2' and '3' are the ones ProcesFunctionSetFromNbt maps back to the three
            // relay sets.
            mFunctionSet1.WriteToNbt(stwr, '1');
            mFunctionSet2.WriteToNbt(stwr, '2');
            mFunctionSet3.WriteToNbt(stwr, '3');
		}
		  
        public override void InitFromNbt(string line, int version)
        {
            string[] sets = line.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

			// Masks the packed value to its low 16 bits (131077 gives 5); the centrale is taken
			// from the separate field at index 4 instead.
			mAdres.mFnc = (byte)Key.MotorFunction;
			mAdres.mNr = (short)(int.Parse(sets[2]) & 0x0000ffff);
			
			
			mAdres.Centrale = (byte.Parse(sets[4]));
			Name = sets[3];

        }

		protected override void ProcesFunctionSetFromNbt(string[] sets, int version)
		{
            // 'd' and 'p' are accepted as alternative keys for sets 1 and 2; any other key is
            // passed to the base class.
            switch (sets[1])
            {
                case "d":
                case "1":
                    FunctionSet1 =  new TTFncSet(sets, true);
                    break;
                case "p":
                case "2":
                    FunctionSet2 = new TTFncSet(sets, true);
                    break;
                case "3":
                    FunctionSet3 = new TTFncSet(sets, true);
                    break;
                default:
                    { base.ProcesFunctionSetFromNbt(sets, version);}
                    break;
            }
		}
		protected override List<object> GetOptionLineData()
		{
			List<object> data = base.GetOptionLineData();
			// The function type goes last, as an int, which is where ProcesOptionLineFromNbt reads
			// it.
			data.Add((int)MotorFunctionType);
			
			return data;
		}

        protected override int ProcesOptionLineFromNbt(string[] sets, int version)
        {
            // A two-field option line holds only a runtime: it is used for both directions, with
            // level indication and POWER_AND_DIRECTION, and 2 is returned.
            if (sets.Length == 2)
            {
                mRuntimeUp = int.Parse(sets[1]);
				mRuntimeDown = mRuntimeUp;
				LevelIndication = MotorLevelIndicationTypes.Level;
                MotorFunctionType = MotorFunctionTypes.POWER_AND_DIRECTION;
                return 2;
            }
            else
            {
				// The base reads its fields (passed 1), and the function type follows at b+1.
				int b= ProcesBaseOptionLineFromNbt(sets, version, 1);

                MotorFunctionType = (MotorFunctionTypes)int.Parse(sets[b+1]);
				return b+1;
            }
        }

		public override IEnumerable<TTFncSet> GetAllFunctionSets()
		{
			// The cast requires the base to return a List<TTFncSet>; the three relay sets are
			// appended after the base sets.
			List<TTFncSet> list = (List<TTFncSet>)base.GetAllFunctionSets();
			list.AddRange(this.GetOutputFunctionSets());
			return list;
		}
		
		private List<TTFncSet> GetOutputFunctionSets()
		{
			List<TTFncSet> list = new List<TTFncSet>();
			list.Add(this.FunctionSet1);
			list.Add(this.FunctionSet2);
			list.Add(this.FunctionSet3);
			return list;
		}
		public override int GetArrowForScreen(Arrows arrow)
		{
			// START_STOP motors get arrow value 0 for every arrow.
			if (this.mMotorFunctionType == MotorFunctionTypes.START_STOP)	return 0;
			else return  base.GetArrowForScreen(arrow);
		}
		
		internal override int getMotorFunctionType()
		{
			return (int)mMotorFunctionType;
		}
		
		#endregion Methods
		
		internal override string GetDisplayString(bool addfunction, bool addNumber, DoipTable tabel)
		{
			return base.GetDisplayString(addfunction, addNumber, tabel);
		}
		
		internal override bool SupportsLevelIndication(MotorLevelIndicationTypes motorLevelIndicationType)
		{
			// Position indication is refused only for START_STOP; every other combination is
			// allowed.
			if ((motorLevelIndicationType == MotorLevelIndicationTypes.Position) && this.MotorFunctionType == MotorFunctionTypes.START_STOP)
				return false;
			else
				return true;
		}

        /// <summary>
        /// Runtime adjustment is not offered for function-driven motors.
        /// </summary>
        public override bool CanAdjustRuntimes
        {
            get { return false; }
        }

		internal override bool SupportsAction(Actions action) 
		{
			// START_STOP allows only Down, Up, Sun, Wind and Level. With this class's
			// SupportsLvlGoToPostion, levels 0 and 100 both pass, so Level is accepted.
			if (this.MotorFunctionType == MotorFunctionTypes.START_STOP)
			{
			    switch (action)
			    {
			        case Actions.Down:
			        case Actions.Up:
                        case Actions.Sun:
                        case Actions.Wind:
					    return true;
                    case Actions.Level:
                        if (this.SupportsLvlGoToPostion(0) || this.SupportsLvlGoToPostion(100))
                            return true;
						else
							return false;
			        default :
				    return false ;
			    }
			}
            else
			    return base.SupportsAction(action);
		}	
		
		internal override bool SupportsLvlGoToPostion(int level)
		{
			if (this.MotorFunctionType == MotorFunctionTypes.START_STOP)
			{
                // A START_STOP motor can only go to the end positions 0 and 100.
                if (level == 100)
                    return true;
                else if (level == 0)
                    return true;
                else
                    return false;
			}
			else
			    return base.SupportsLvlGoToPostion(level);
		}

        public override bool IsDirectionEnabled()
		{
			// START_STOP has no direction relay; every other type has one.
			if (mMotorFunctionType == MotorFunctionTypes.START_STOP)
			    return false;
			else
			    return true;
		}

		
		#region print					
		protected override void PrintDescription(ResourceManager rsm, PrintElement element, DoipTable tabel)
		{
			
            base.PrintDescription(rsm, element, tabel);
			
			// The relay labels come from the TwoFunctionForm resources, separate from the rsm
			// passed in.
			ResourceManager Rsm = new ResourceManager("be.cyladex.resources.Resources.TwoFunctionForm", typeof(ProsoftNames).Assembly);
			
			// Set 1 is always printed, set 2 for every type except START_STOP, and set 3 only for
			// UP_DOWN_STOP.
			element.AddText(new string[] { GetFunctionText1(Rsm), tabel.GetDisplayString(this.mFunctionSet1) }, new int[] { 20, 8 });

            if (MotorFunctionType != MotorFunctionTypes.START_STOP)
				element.AddText(new string[] { GetFunctionText2(Rsm), tabel.GetDisplayString(this.mFunctionSet2) }, new int[] { 20, 8 });
			
			if (MotorFunctionType == MotorFunctionTypes.UP_DOWN_STOP)
				element.AddText(new string[] { GetFunctionText3(Rsm), tabel.GetDisplayString(this.mFunctionSet3) }, new int[] { 20, 8 });
		}
		protected override void PrintRunTimes(ResourceManager rsm, PrintElement element, DoipTable tabel)
		{
			// START_STOP prints one runtime, taken from mRuntimeDown, under the single-relay
			// label.
			if (mMotorFunctionType == MotorFunctionTypes.START_STOP)
			{
                element.AddText(new string[] {
					rsm.GetString("lblRuntimeSingleRelay.Text"), GetPrintTextForTime(mRuntimeDown),}, new int[] { 20, 8 });
			}
            else
			    base.PrintRunTimes(rsm,element,tabel);
		}
		internal string GetFunctionText1(ResourceManager rsm)
		{	
			// Labels set 1 by type; an unknown type gives an empty label.
			switch (MotorFunctionType)
			{
				case MotorFunctionTypes.POWER_AND_DIRECTION:
					return rsm.GetString("Motor_Direction");
				case MotorFunctionTypes.START_STOP:
					return rsm.GetString("Motor_StartStop");
                case MotorFunctionTypes.UP_DOWN:
                case MotorFunctionTypes.UP_DOWN_STOP:
					return rsm.GetString("Motor_Up");
				default:
					return "";
			}
		}
		
		internal string GetFunctionText2(ResourceManager Rsm)
		{
			// START_STOP and any unknown type give an empty label for set 2.
			switch (MotorFunctionType)
			{
				case MotorFunctionTypes.POWER_AND_DIRECTION:
					return Rsm.GetString("Motor_Power");
                case MotorFunctionTypes.UP_DOWN:
                case MotorFunctionTypes.UP_DOWN_STOP:
					return Rsm.GetString("Motor_Down");
				default:
					return "";
			}
		}
		
		internal string GetFunctionText3(ResourceManager Rsm)
		{
			// Returns the stop label whatever the function type; PrintDescription calls it only
			// for UP_DOWN_STOP.
			return Rsm.GetString("Motor_Stop");
		}
		#endregion
	}
	#endregion Public functions
}
