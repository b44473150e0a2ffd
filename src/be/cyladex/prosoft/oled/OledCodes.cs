using be.cyladex.nbtbase.constants;

namespace be.cyladex.prosoft.oled
{
    /// <summary>
    /// Icon categories of the OLED icon library, as OLEDLibrary.readOLEDIcons numbers the shipped
    /// icon folders; user icons keep 0.
    /// </summary>
    public enum IconType
    {
        User = 0, Devices = 1, Lights = 2, Sensors = 3, Motors = 6, Moods = 7, Audio = 9, Miscellaneous = 10
    }

    /// <summary>Dimmer actions FormOLED offers arrows for.</summary>
    public enum DimAction : byte { Off = (byte)Actions.OFF, On = (byte)Actions.ON }

    /// <summary>Scenario actions that show a full level on the OLED button.</summary>
    public enum ScenarioAction : byte { Toggle = 1, Stop = 2, Preset = 3 }

    /// <summary>Valve (ventilation) actions FormOLED offers arrows for.</summary>
    public enum ValveAction : byte { StopOrToggle = 1, Close = 2 }

    /// <summary>Motor actions FormOLED offers arrows for.</summary>
    public enum MotorAction : byte { MoveHeight = 1, MoveSmallHeight = 2, MoveCriticalHeight = 3, MoveRandomHeight = 4 }

    /// <summary>HVAC actions whose OLED button shows a set point.</summary>
    public enum HVACAction : byte { AdjustSetpoint = 1, AdjustSetpointF = 2, SetSetpointSilvera = 3 }

    /// <summary>Audio actions with a fixed arrow or no icon on a coupled OLED button.</summary>
    public enum AudioAction : byte { VolumeUp = 1, VolumeDown = 2, PlayAlarmSound = 3, AlarmClockState = 4 }

    /// <summary>Loads of the transparent (sensor) function on an OLED button.</summary>
    public enum LoadTransparentSensor : short
    {
        Temperature = 1, TemperatureFloor = 2, TemperatureOutside2 = 3, LightSensor = 4, LightSensor2 = 5, CO2 = 6,
        Humidity = 7, SoilMoisture = 8, WindSpeed = 9, RainSensor = 10, RainLevel = 11, RainLevel2 = 12, Audio = 13, Audio2 = 14
    }

    /// <summary>Loads of the weather function on an OLED button.</summary>
    public enum LoadWeather : short
    {
        TemperatureOutside = 1, Wind = 2, Windsterkte = 3, Rain = 4, H275 = 5, DroogState = 6, RaindropCountTicker = 7
    }
}
