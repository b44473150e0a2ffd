/*
 * Reads and writes the four-byte Data array of a function set. Byte 0 holds a daylight-curve
 * marker, bytes 1 and 2 hold either a curve reference or a kelvin value, and byte 3 holds a
 * brightness, with 254 marking an unused kelvin or brightness. Every setter first replaces a null
 * or wrongly sized Data with a zeroed four-byte array, dropping its old contents.
 */
using be.cyladex.nbtbase.classes;
using System;
using System.Linq;

namespace be.cyladex.nbtfile.doip.Extensions
{
    public static class TTFncSetEx
    {
        //byte(254) on place of kelvin and brightness indicates that is not used
        static byte unusedOption = 254;

        public static void SetMarkDaylightCurveTc(this TTFncSet functionset, TTAdres dayLightCurveAddress)
        {
            // Bytes 0–2 are shared with the kelvin setters, so marking a curve replaces a stored
            // colour temperature and vice versa, while byte 3 is kept.
            if (functionset.Data == null || functionset.Data.Length != 4)
                functionset.Data = new byte[4];
            functionset.Data[0] = dayLightCurveAddress.mFnc; //TTAdres.cFncDayLightCurve
            functionset.Data[1] = dayLightCurveAddress.Centrale; //sequence number
            functionset.Data[2] = (byte)dayLightCurveAddress.mNr; //interface number

        }

        public static void SetTemperatureColorTc(this TTFncSet functionset, short temperatureColor)
        {
            if (functionset.Data == null || functionset.Data.Length != 4)
                functionset.Data = new byte[4];
            functionset.Data[0] = 0;
            // GetBytes yields the two bytes in machine order, and reversing them on a
            // little-endian machine stores the high byte first: 2700 (0x0A8C) becomes
            // Data[1]=0x0A, Data[2]=0x8C.
            Array.Copy(BitConverter.GetBytes(temperatureColor).Take(2).Reverse().ToArray(), 0, functionset.Data, 1, 2);
        }

        public static void SetNoTemperatureColorTc(this TTFncSet functionset)
        {
            if (functionset.Data == null || functionset.Data.Length != 4)
                functionset.Data = new byte[4];
            functionset.Data[0] = 0;
            functionset.Data[1] = unusedOption;
            functionset.Data[2] = unusedOption;
        }

        public static void SetBrightnessForTc(this TTFncSet functionset, byte brightness)
        {
            if (functionset.Data == null || functionset.Data.Length != 4)
                functionset.Data = new byte[4];
            functionset.Data[3] = brightness;
        }

        public static void SetNoBrightnessForTc(this TTFncSet functionSet)
        {
            if (functionSet.Data == null || functionSet.Data.Length != 4)
                functionSet.Data = new byte[4];
            functionSet.Data[3] = unusedOption;
        }

        public static bool GetIsTemperatureColorEnabled(this TTFncSet funtionSet)
        {
            if (funtionSet.Data == null || funtionSet.Data.Length != 4)
                return false;
            // False only when byte 0 is 0 and both kelvin bytes are 254, so a set marked for a
            // daylight curve also counts as enabled.
            return !(funtionSet.Data[0] == 0 && funtionSet.Data[1] == unusedOption) || funtionSet.Data[2] != unusedOption;
        }

        public static bool GetIsMarkedForDayLightCurve(this TTFncSet funtionSet)
        {
            if (funtionSet.Data == null || funtionSet.Data.Length != 4)
                return false;
            return funtionSet.Data[0] != 0;
        }

        public static TTAdres getDayLightCurveAdress(this TTFncSet functionSet)
        {
            // A zero byte 0 means no curve mark and yields null; otherwise the address is rebuilt
            // from bytes 1, 0 and 2 in that argument order.
            if (functionSet.Data == null || functionSet.Data.Length != 4 || functionSet.Data[0] == 0)
                return null;
            return new TTAdres(functionSet.Data[1], functionSet.Data[0], functionSet.Data[2]);
        }

        public static byte GetBrightnessForTc(this TTFncSet functionSet)
        {
            if (functionSet.Data == null || functionSet.Data.Length != 4)
                return unusedOption;
            return functionSet.Data[3];
        }

        public static short GetKelvinForTc(this TTFncSet functionSet)
        {
            // Invalid Data reads as kelvin 0; the bytes are reversed back, so a value written by
            // SetTemperatureColorTc round-trips.
            if (functionSet.Data == null || functionSet.Data.Length != 4)
                return 0;
            return BitConverter.ToInt16(functionSet.Data.Skip(1).Take(2).Reverse().ToArray(), 0);
        }
    }
}
