/*
 * Converts a DOIP motor into an OPUS function that carries motor details. The motor's icon becomes
 * the category and decides visibility. ToMotorInfo, which motor groups also use, supplies the
 * texts, arrows and up and down positions.
 */
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.motors;

namespace OpusTable.Generator.Extensions
{
    public static class TTMotorEx
    {
        public static Function ToFunction(this TTMotorBase device)
        {
            var icon = (Icons) device.Icon;
            var function =  new Function()
            {
                Central = device.Centrale,
                FunctionType = device.Fnc,
                Load = device.Load,
                Category = icon,
                Name = device.Name,
                IsSubscribable = true,
            };
            // The four logo icons are hidden, and every other icon is shown.
            switch (icon)
            {
                case Icons.iLigthLogos:
                case Icons.iBedroomLogos:
                case Icons.iBathroomLogos:
                case Icons.iKitchenLogos:
                    function.IsVisible = false;
                    break;
                default:
                    function.IsVisible = true;
                    break;
            }
            function.MotorInfo = device.ToMotorInfo();
            return function;
        }

        public static MotorInfo ToMotorInfo(this TTMotorBase device)
        {
            // A null motor gives null, which also covers a motor group with no first motor.
            if (device == null) return null;
            // Only the arrow towards zero is stored on the motor type; the hundred arrow is its
            // counterpart from MotorType.GetCorrespondingArrow, and both pass through
            // GetArrowForScreen.
            return new MotorInfo()
            {
                ZeroText = device.mMotorType.ZeroText,
                HundredText = device.mMotorType.HundredText,
                ZeroArrow = device.GetArrowForScreen(device.mMotorType.ArrowTowardsZero),
                HundredArrow =  device.GetArrowForScreen(MotorType.GetCorrespondingArrow(device.mMotorType.ArrowTowardsZero)),
                UpPosition = device.mPositionUp,
                DownPosition = device.mPositionDown
            };
        }
    }
}
