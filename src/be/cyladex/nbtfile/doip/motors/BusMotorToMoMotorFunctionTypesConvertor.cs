/*
 * Maps an output interface kind to a motor function type: the 13526 and 13525 doors map to their
 * own types, and any other kind falls back to TDS13524.
 */
using be.cyladex.nbtbase.constants;

namespace be.cyladex.nbtfile.doip.motors
{
    public static class BusMotorToMoMotorFunctionTypesConvertor
    {

        public static MotorFunctionTypes GetEquivalentMotorFunctionType(Interfaces outputInterfaceType)
        {

            switch (outputInterfaceType)
            {
                case Interfaces.TelematicDoor13526:
                    return MotorFunctionTypes.TDS13526;
                case Interfaces.TelematicDoor13525:
                    return MotorFunctionTypes.TDS13525;
                default:
                    return MotorFunctionTypes.TDS13524;
            }
        }
    }
}
