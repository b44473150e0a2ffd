/*
 * Gives the coefficients of sin(B·t + C) such that one half period spans a segment's StartTime to
 * StopTime. B = π / (StopTime − StartTime). C puts the sine at +1 at StartTime for a falling
 * segment (StartKelvin above StopKelvin) and at −1 for any other, so equal kelvins count as
 * rising.
 */
using System;
using be.cyladex.nbtfile.doip.CurveConfiguration;

namespace be.cyladex.prosoft.Classes.Extensions
{
    public static class SinusCurveConfigurationItemEx
    {
        public static bool isGoingDown(this SinusCurveConfigurationItem configuration)
        {
            return configuration.StartKelvin > configuration.StopKelvin;
        }

        public static double GetCValue(this SinusCurveConfigurationItem configuration)
        {
            if (configuration.isGoingDown())
                return Math.PI /2 - configuration.GetBValue() * configuration.StartTime;
            else
                return -(Math.PI/2) - configuration.GetBValue() * configuration.StartTime;
        }


        public static double GetBValue(this SinusCurveConfigurationItem configuration)
        {
            return Math.PI / (configuration.StopTime - configuration.StartTime);
        }
    }
}
