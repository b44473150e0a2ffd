/*
 * Abstract base for motors driven from an interface's motor outputs, addressed with function key
 * 103. Every constructor chains into the full TTMotorBase constructor. SetMotorIndexOnInterface
 * must be called before WriteMotorDefinitionLine, which writes "+", that index, the key, the motor
 * number, the name and the power. InitFromNbt reads the definition line back, including an older
 * ten-field form, and the option line adds the slat time and the auto-adjust flag after the base
 * fields, in the same order in which GetOptionLineData writes them. The static CreateMotor
 * overloads pick Motor13525, Motor13526 or Motor13524 from the interface kind.
 */
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile.classes;
using be.cyladex.print.print;
using System;
using System.Collections.Generic;
using System.Resources;
using be.cyladex.nbtfile.doip;
using String = System.String;

namespace be.cyladex.nbtfile.doip.motors
{
    public abstract class TTMotor : TTMotorBase, IPrintable
    {

		#region prrint					
		public int RequiredPages { get { return 1; } }
		#endregion
        /// <summary>
        /// Position of the motor on its interface; stays 0 until SetMotorIndexOnInterface is
        /// called.
        /// </summary>
        private int mIndexOnInterface;

        private const byte MotorOutputKey = 103;


        public TTMotor()
            : this("", 0, 0, 0, 0, 0, 0, 0)
        {
        }

        /// <summary>
        /// Creates an unnamed motor with a 60 runtime. Position mode turns on auto-adjusted
        /// runtimes and position indication; otherwise runtimes are not auto-adjusted and level
        /// indication is used.
        /// </summary>
        public TTMotor(byte centralUnit, short nr, bool PositionEnabled)
            : this("", 0, 0, centralUnit, nr, 0, 0, 60)
        {
            if (PositionEnabled == true)
            {
                this.mAutoAdjustRunTimes = true;
                this.LevelIndication = MotorLevelIndicationTypes.Position;
            }
            else
            {
                this.mAutoAdjustRunTimes = false;
                this.LevelIndication = MotorLevelIndicationTypes.Level;
            }
        }

        /// <summary>
        /// Uses the single runtime for both up and down, with level indication, the default motor
        /// type and fresh, empty function sets.
        /// </summary>
        public TTMotor(string name, int icon, int room, byte centrale, short load, int power, 
			int pulsetime, int runtime)
            : this(name, icon, room, centrale, load, power, MotorType.GetDefaultMotorType(), pulsetime, runtime, runtime, false, false, MotorLevelIndicationTypes.Level,
			0, 0, new TTFncSet(), 100, 300, 1200,
			new TTFncSet(), 0, 1800, new TTFncSet(), new TTFncSet(), 0, 100)
        {
        }

        #region "Public functions"
        #region "Constructors"
        public TTMotor(string name, int icon, int room, byte centrale, short load, int power,
            MotorType motorType, int pulsetime, int runtimeUp, int runtimeDown, bool invertDirection, bool autoAdjustRuntimes,
            MotorLevelIndicationTypes levelIndication, int correctionZero, int correctionHundred, TTFncSet functionSetSun, int positionSun, int actionDelay, int minimumHoldTimeSun,
            TTFncSet functionSetWind, int positionWind, int minimumHoldTimeWind, TTFncSet limitSwitchZero, TTFncSet limitSwitchHundred, int positionUp, int positionDown)
            : base(name, new TTAdres(centrale, MotorOutputKey, load), room, icon, power, motorType, pulsetime, runtimeUp,
                runtimeDown, invertDirection, autoAdjustRuntimes, levelIndication, correctionZero, correctionHundred, functionSetSun, positionSun, actionDelay,
                minimumHoldTimeSun, functionSetWind, positionWind, minimumHoldTimeWind, limitSwitchZero, limitSwitchHundred,
                positionUp, positionDown)
        {
        }
		#endregion Constructors

        #endregion Public functions


        internal void SetMotorIndexOnInterface(int index)
        {
            mIndexOnInterface = index;
        }

        protected override void WriteMotorDefinitionLine(NbtStreamWriter stwr, DoipTable table)
        {
            string Nm = stwr.CheckName(Name, "<NOT USED>");

            // The fields written are "+", the interface index, key 103, the motor number, the
            // checked name and the power.
            stwr.WriteData(new List<object> { "+", mIndexOnInterface, (int)MotorOutputKey, mAdres.mNr, Nm, mPower });
        }

        public override void InitFromNbt(string line, int version)
        {
            // RemoveEmptyEntries drops empty fields, so an empty field moves every later index
            // down by one.
            string[] sets = line.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

			mAdres.mNr = short.Parse(sets[3]);
			Name = sets[4];
			InitFromNbtV3(sets);

        }
		private void InitFromNbtV3(string[] sets)
		{
            //remark: OLD nbt file format with deprecated :
            // + key;interface number; tdsnumber; TDSAdres;name;TotalSlatTimek RuntimeDown; icon; room; power; 
			if (sets.Length == 10)
			{
				mTotalSlatTime = int.Parse(sets[5])*8;
                if (mTotalSlatTime != 0)
			        mMotorType = MotorType.GetDefaultSlattedMotorType();
				mRuntimeDown = int.Parse(sets[6]);
				// The old format has one runtime, which is used for both directions.
				mRuntimeUp = mRuntimeDown;
				Icon = int.Parse(sets[7]);
				Room = int.Parse(sets[8]);
				mPower = int.Parse(sets[9]);
				LevelIndication = MotorLevelIndicationTypes.Level;
			}
			else
			{
				// Lines in the newer format carry only the power at index 5; all other settings
				// come from the option line.
				mPower = int.Parse(sets[5]);
			}
			
		}
		protected override List<object> GetOptionLineData()
		{
			List<object> data = base.GetOptionLineData();

			// Appends the slat time and the auto-adjust flag after the base option data;
			// ProcesOptionLineFromNbt reads them back from the same positions.
			data.Add(mTotalSlatTime);
			data.Add(this.mAutoAdjustRunTimes);
			
			return data;
		}

		protected override int ProcesOptionLineFromNbt(string[] sets, int version)
		{
			// The base reads its fields (passed 2) and returns index b; the two fields at b+1 and
			// b+2 are this class's, and b+2 is returned as the last index consumed.
			int b = ProcesBaseOptionLineFromNbt(sets, version, 2);

			mTotalSlatTime = int.Parse(sets[b+1]);
			mAutoAdjustRunTimes = bool.Parse(sets[b + 2]);
			
			return b+2;
		}

		internal  static  TTMotor CreateMotor(Interfaces Kind)
        {
			// Any kind other than the 13525 and 13526 doors produces a Motor13524, and the other
			// two overloads follow the same mapping.
			switch (Kind)
			{
				case Interfaces.TelematicDoor13525:
						return new Motor13525();
				case Interfaces.TelematicDoor13526:
					return new Motor13526();
				default:
					return new Motor13524();
			}
        }

        internal static TTMotor CreateMotor(Interfaces Kind, byte centralUnit, short motorNumber, bool PositionEnabled)
        {
            switch (Kind)
            {
				case Interfaces.TelematicDoor13525:
						return new Motor13525(centralUnit, motorNumber, PositionEnabled);
				case Interfaces.TelematicDoor13526:
					return new Motor13526(centralUnit, motorNumber, PositionEnabled);
				default:
					return new Motor13524(centralUnit, motorNumber, PositionEnabled);
            }
        }

        internal static TTMotor CreateMotor(Interfaces Kind, string name, int icon, int room, byte centralUnit, short motorNumber, int power, int pt, int rt)
        {
            switch (Kind)
            {
				case Interfaces.TelematicDoor13525:
						return new Motor13525(name, icon, room, centralUnit, motorNumber, power, pt, rt);
				case Interfaces.TelematicDoor13526:
					return new Motor13526(name, icon, room, centralUnit, motorNumber, power , pt, rt);
				default:
					return new Motor13524(name, icon, room, centralUnit, motorNumber, power, pt, rt);
            }
        }


    }
}
