/*
 * Converts a screen device into a Function and lets callers modify a Function in place while
 * chaining.
 */
using System;
using VoiceTable.Generator;

namespace VoiceTable.Generator.Extensions
{
    public static class TTSreenDeviceEx
    {
        public static Function ToFunction(this be.cyladex.nbtfile.doip.TTScreenDevice device)
        {
            // The enum cast doesn't check that the icon value is a defined Icons member.
            var i = (be.cyladex.nbtbase.constants.Icons)device.Icon;
            return new Function()
            {
                Central = device.Centrale,
                FunctionType = device.Fnc,
                Load = device.Load,
                Category = i,
                SuggestionName = device.Name
            };
        }

        public static Function DoTransform(this Function device, Action<Function> action)
        {
            // Mutates and returns the same instance; a null action throws.
            action.Invoke(device);
            return device;
        }
    }
}
