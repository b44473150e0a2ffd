/*
 * Defines a TTMotor subclass whose constructors forward every argument unchanged to TTMotor, and
 * which adds only two overrides: a fixed function type and a Clone that rebuilds the motor through
 * the full constructor from the base's current field values.
 */
using System;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtbase.constants;

namespace be.cyladex.nbtfile.doip.motors
{
    /// <summary>
    /// Motor output with function type 26; unlike 24 and 25 it keeps the inherited run-time
    /// adjustment setting.
    /// </summary>
    internal class Motor13526 : TTMotor
    {
        /// <summary>
        /// Forwards the central unit, number and position flag to the matching TTMotor constructor
        /// without adding any state.
        /// </summary>
        public Motor13526 (byte centralUnit, short nr, bool PositionEnabled) : base (centralUnit, nr, PositionEnabled) { }

        public Motor13526(string name, int icon, int room, byte centrale, short load, int power,
            int pulsetime, int runtime) : base(name, icon, room, centrale, load, power, pulsetime, runtime) { }

        /// <summary>
        /// Parameter order here must stay aligned with the argument order in Clone, since Clone
        /// relies on it positionally.
        /// </summary>
        public Motor13526(string name, int icon, int room, byte centrale, short load, int power, MotorType motorType, int pulsetime, int runtimeUp, int runtimeDown,
            bool invertDirection, bool autoAdjustRuntimes, MotorLevelIndicationTypes levelIndication, int correctionZero,
            int correctionHundred, TTFncSet functionSetSun, int positionSun, int actionDelay, int minimumHoldTimeSun,
            TTFncSet functionSetWind, int positionWind, int minimumHoldTimeWind, TTFncSet limitSwitchZero, TTFncSet limitSwitchHundred,
            int positionUp, int positionDown)
            : base(name, icon, room, centrale, load, power, motorType, pulsetime, runtimeUp,
                runtimeDown, invertDirection, autoAdjustRuntimes, levelIndication, correctionZero,
                correctionHundred, functionSetSun, positionSun, actionDelay, minimumHoldTimeSun, functionSetWind,
                positionWind, minimumHoldTimeWind, limitSwitchZero, limitSwitchHundred, positionUp, positionDown) {}

        /// <summary>
        /// Runs TTMotor's parameterless constructor implicitly, so the object holds only base
        /// defaults.
        /// </summary>
        public Motor13526() {}

        internal override int getMotorFunctionType()
        {
            // Fixed value for every instance, including clones, since Clone always builds a
            // Motor13526.
            return 26;
        }

        /// <summary>
        /// The clone passes the same function set objects, so the copy shares them with this motor
        /// if TTFncSet is a class.
        /// </summary>
        public override Object Clone()
        {
            // The name goes through string.Copy for a separate string instance, and mTotalSlatTime
            // fills the pulsetime slot.
            return new Motor13526(string.Copy(Name.ToString()), Icon, Room, Centrale, Load, mPower, mMotorType, mTotalSlatTime,
                mRuntimeUp, mRuntimeDown, mInvertDirection, mAutoAdjustRunTimes, LevelIndication, mCorrectionZero,
                mCorrectionHundred, mFunctionSetSun, mPositionSun, mActionDelay, mMinimumHoldTimeSun, mFunctionSetWind,
                mPositionWind, mMinimumHoldTimeWind, LimitSwitchZero, LimitSwitchHundred, mPositionUp, mPositionDown);
        }
    }
}
