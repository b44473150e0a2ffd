/*
 * Converts a TTScreenDevice into a Function by copying its fields and deriving category and
 * visibility from its icon, and applies an action to a Function in place so calls can chain.
 */
using System;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile.doip;

namespace OpusTable.Generator.Extensions;

public static class TTSreenDeviceEx
{
    public static Function ToFunction(this TTScreenDevice device)
    {
        var icon = (Icons)device.Icon;
        // Devices whose icon is SystemFunction, SystemDevice, Thermostat or Timer are hidden,
        // while every converted device is subscribable.
        return new Function
        {
            Central = device.Centrale,
            FunctionType = device.Fnc,
            Load = device.Load,
            Category = icon,
            Name = device.Name,
            IsVisible = icon != Icons.SystemFunction && icon != Icons.SystemDevice && icon != Icons.Thermostat &&
                        icon != Icons.Timer,
            IsSubscribable = true,
        };
    }

    public static Function DoTransform(this Function device, Action<Function> action)
    {
        // The same instance is changed and returned, not a copy.
        action.Invoke(device);
        return device;
    }
}
