/*
 * Converts a motor group into an OPUS function, using the same icon-based category and visibility
 * rules as a single motor.
 */
using System.Linq;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.groups;

namespace OpusTable.Generator.Extensions
{
    public static class TTMotorGroupEx
    {
        public static Function ToFunction(this TTMotorGroup device)
        {
            var icon = (Icons)device.Icon;
            var function = new Function()
            {
                Central = device.Centrale,
                FunctionType = device.Fnc,
                Load = device.Load,
                Category = icon,
                Name = device.Name,
                IsSubscribable = true,
               
            };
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
            // Motor info comes from the first motor only. A null list gives null, and an empty
            // list does too, because FirstOrDefault yields null and ToMotorInfo returns null for
            // it.
            function.MotorInfo = device.Motors == null? null : device.Motors.FirstOrDefault().ToMotorInfo();

            return function;
        }
    }
}
