/*
 * A TTMotor variant that changes only two things: it reports motor function type 24 and answers
 * false to CanAdjustRuntimes. Each constructor just forwards its arguments to TTMotor. Clone
 * builds a new instance through the full constructor from the current field values.
 */
using System;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtbase.constants;

namespace be.cyladex.nbtfile.doip.motors
{
    internal class Motor13524 : TTMotor
    {
        public Motor13524 (byte centralUnit, short nr, bool PositionEnabled) : base (centralUnit, nr, PositionEnabled) { }

        public Motor13524(string name, int icon, int room, byte centrale, short load, int power,
            int pulsetime, int runtime) : base(name, icon, room, centrale, load, power, pulsetime, runtime) { }

        public Motor13524(string name, int icon, int room, byte centrale, short load, int power, MotorType motorType, int pulsetime, int runtimeUp, int runtimeDown,
            bool invertDirection, bool autoAdjustRuntimes, MotorLevelIndicationTypes levelIndication, int correctionZero,
            int correctionHundred, TTFncSet functionSetSun, int positionSun, int actionDelay, int minimumHoldTimeSun,
            TTFncSet functionSetWind, int positionWind, int minimumHoldTimeWind, TTFncSet limitSwitchZero, TTFncSet limitSwitchHundred,
            int positionUp, int positionDown)
            : base(name, icon, room, centrale, load, power, motorType, pulsetime, runtimeUp,
                runtimeDown, invertDirection, autoAdjustRuntimes, levelIndication, correctionZero,
                correctionHundred, functionSetSun, positionSun, actionDelay, minimumHoldTimeSun, functionSetWind,
                positionWind, minimumHoldTimeWind, limitSwitchZero, limitSwitchHundred, positionUp, positionDown) {}

        public Motor13524() {}

        /// <summary>
        /// Returning false makes TTMotorBase.PrintAdvanced leave out the automatic runtime
        /// adjustment line. mAutoAdjustRunTimes is still stored and passed on by Clone.
        /// </summary>
        public override bool CanAdjustRuntimes
        {
            get { return false; }
        }

        /// <summary>
        /// Fixed code for this class. Motor13525 is otherwise identical and returns 25, so this
        /// number is what separates the two.
        /// </summary>
        internal override int getMotorFunctionType()
        {
            return 24;
        }

        public override Object Clone()
        {
            // mTotalSlatTime goes into the pulsetime parameter. string.Copy gives the clone its
            // own name string. The function sets and motor type are handed over as they are.
            return new Motor13524(string.Copy(Name.ToString()), Icon, Room, Centrale, Load, mPower, mMotorType, mTotalSlatTime,
                mRuntimeUp, mRuntimeDown, mInvertDirection, mAutoAdjustRunTimes, LevelIndication, mCorrectionZero,
                mCorrectionHundred, mFunctionSetSun, mPositionSun, mActionDelay, mMinimumHoldTimeSun, mFunctionSetWind,
                mPositionWind, mMinimumHoldTimeWind, LimitSwitchZero, LimitSwitchHundred, mPositionUp, mPositionDown);
        }
    }
}
