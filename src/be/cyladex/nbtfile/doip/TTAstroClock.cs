/*
 * Models an astronomical clock with latitude, longitude and a fixed-size array of event actions.
 * Each action is a tuple of a sunrise or sunset event, a double and a TTFncSet. The count-based
 * constructors fill every slot with sunrise, 0 and an empty set, while the array constructor keeps
 * the caller's array as it is. GetAllFunctionSets returns the TTFncSet of each slot. The hash code
 * and GenerateLookUpKey pack the central unit into the top byte, OR it with a fixed constant, and
 * OR in the load.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using be.cyladex.nbtbase.classes;

namespace be.cyladex.nbtfile.doip
{
    public class TTAstroClock : TTDevice, ICloneable
    {
        public enum Events { SUNRISE, SUNSET };
        /// <summary>
        /// A shared format with "." as the decimal separator, so coordinates can be formatted the
        /// same way in any culture.
        /// </summary>
        public static readonly NumberFormatInfo CoordinatesFormatter;
        private Tuple<Events, double, TTFncSet>[] _eventActions;

        public int MaximumEventActions {
            get {
                return _eventActions.Length;
            }
        }


        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public Tuple<Events, double, TTFncSet>[] EventAction
        {
            get { return _eventActions; }
            set { _eventActions = value; }
        }

        public TTAstroClock(string name, TTAdres adres, int numberOfEvents) : base(name, adres)
        {
            EventAction = new Tuple<Events, double, TTFncSet>[numberOfEvents];
            for(int i =0;i<numberOfEvents;i++)
                EventAction[i] = new Tuple<Events, double, TTFncSet>(Events.SUNRISE, 0, TTFncSet.Empty);
        }

        static TTAstroClock()
        {
            CoordinatesFormatter = new NumberFormatInfo();
            CoordinatesFormatter.NumberDecimalSeparator = ".";
        }
        public TTAstroClock(string name, TTAdres adres, int numberOfEvents,double latitude,double longitude) : base(name, adres)
        {
            EventAction = new Tuple<Events, double, TTFncSet>[numberOfEvents];
            for (int i = 0; i < numberOfEvents; i++)
                EventAction[i] = new Tuple<Events, double, TTFncSet>(Events.SUNRISE, 0, TTFncSet.Empty);
            Longitude = longitude;
            Latitude = latitude;
        }

        public TTAstroClock(string name, TTAdres adres, Tuple<Events, double, TTFncSet>[] eventActions) : base(name, adres)
        {
            _eventActions = eventActions;
        }

        /// <summary>
        /// The clone gets its own copy of the event array, and Latitude and Longitude are
        /// copied.
        /// </summary>
        public override object Clone()
        {
            // The tuples are immutable and shared with the original, so each TTFncSet reference is
            // shared too.
            return new TTAstroClock(Name, mAdres, (Tuple<Events, double, TTFncSet>[])_eventActions.Clone()) { Latitude = Latitude, Longitude = Longitude };
        }

        public override IEnumerable<TTFncSet> GetAllFunctionSets()
        {
            return _eventActions.Select(x => x.Item3).ToList();
        }

        /// <summary>
        /// This gives the same value as GenerateLookUpKey for the same unit and load. Example:
        /// Centrale 3 and Load 5 give 50331648 | 1769472 | 5 = 52101125.
        /// </summary>
        public override int GetHashCode() => Centrale << 24 | 1769472 | Load;

        public static int GenerateLookUpKey(byte centralUnit, int load)
        {
            return centralUnit << 24 | 1769472 | load;
        }
    }
}
