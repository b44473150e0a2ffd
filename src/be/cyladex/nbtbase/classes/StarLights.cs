/*
 * Keeps one shared, static registry of star lights, matched by the ceiling sensor's bus address,
 * and hands out dimmer numbers counting up from 501. Get returns the existing entry or registers a
 * new one. Remove drops an entry and shifts every higher dimmer number down by one. clear empties
 * the registry.
 */
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.interfaces;
using System;
using System.Collections.Generic;

namespace be.cyladex.nbtbase.classes
{
    public static class StarLights
    {
        private static HashSet<StarLight> starLightSet = new HashSet<StarLight>();

        public const short STAR_LIGHT_DIM_START_ADDRESS = 501;
        public const short STAR_LIGHT_LMD_START_ADDRESS = 5000;

        public static StarLight Get(CEILING_SENSOR_Interface ceilingSensorInterface)
        {
            // A sensor without an address gets no star light, and nothing is registered.
            if (ceilingSensorInterface.Address == null)
                return null;

            foreach (StarLight sl in starLightSet)
            {
                if (sl.Adres.Equals(ceilingSensorInterface.Address))
                {
                    return sl;
                }
            }
            // The new number is 501 plus the current count: with three lights registered (501 to
            // 503), the next one gets 504.
            StarLight retVal = new StarLight(ceilingSensorInterface.Address, (short)(STAR_LIGHT_DIM_START_ADDRESS+starLightSet.Count));
            starLightSet.Add(retVal);
            return retVal;
        }

        public static void clear()
        {
            starLightSet.Clear();
        }

        public static void Remove(CEILING_SENSOR_Interface ceilingSensorInterface)
        {
            StarLight remove = null;
            foreach (StarLight sl in starLightSet)
                if (remove == null)
                {
                    if (sl.Adres.Equals(ceilingSensorInterface.Address))
                    {
                        remove = sl;
                    }
                }
            if (remove != null)
            {
                starLightSet.Remove(remove);
                foreach (StarLight sl in starLightSet)
                {
                    if (sl.DimmerNr > remove.DimmerNr)
                    {
                        sl.DimmerNr--;
                    }
                }
            }
        }
    }
}
