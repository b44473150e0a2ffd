using be.cyladex.nbtbase.classes;
using System.Collections.Generic;
using System.Linq;

namespace be.cyladex.nbtfile.doip.Extensions
{
    public static class OutputInterfaceEx
    {
        /// <summary>
        /// returns all outputs with the output id as the key
        /// </summary>
        public static IList<KeyValuePair<int, TTOutput>> GetAllKeyValueOutputs(this OutputInterface outputInterface)
        {
            // Union removes duplicates by pair equality, so the second pass over mDimmers adds
            // nothing, and a key shared by two collections keeps both pairs. The result can hold
            // repeated output ids, so it is not safe to turn into a dictionary directly.
            return outputInterface.mDimmers.Select(x => new KeyValuePair<int, TTOutput>(x.Key, x.Value))
                          .Union(outputInterface.mFans.Select(x => new KeyValuePair<int, TTOutput>(x.Key, x.Value)))
                          .Union(outputInterface.mMotors.Select(x => new KeyValuePair<int, TTOutput>(x.Key, x.Value)))
                          .Union(outputInterface.mRelays.Select(x => new KeyValuePair<int, TTOutput>(x.Key, x.Value)))
                          .Union(outputInterface.mDimmers.Select(x => new KeyValuePair<int, TTOutput>(x.Key, x.Value))).ToList();

        }

        /// <summary>
        /// returns all outputs without the addresses
        /// </summary>
        public static IList<TTOutput> GetAllOutputs(this OutputInterface outputInterface)
        {
            // Union compares the outputs by reference unless TTOutput overrides equality, so each
            // dimmer appears once even though mDimmers is read twice. The cast on the first Select
            // makes the whole chain typed as TTOutput.
            return outputInterface.mDimmers.Select(x => (TTOutput)x.Value)
                          .Union(outputInterface.mFans.Select(x => x.Value))
                          .Union(outputInterface.mMotors.Select(x => x.Value))
                          .Union(outputInterface.mRelays.Select(x => x.Value))
                          .Union(outputInterface.mDimmers.Select(x => x.Value)).ToList();

        }

        /// <summary>
        /// 1: dimmer Option = true, relais Option = true
        /// 2: dimmer Option = first 4 dimmers true, last 4 false, relais Option = first 4 relais true, last 4 false
        /// 3: dimmer Option = first 4 dimmers false, last 4 true, relais Option = first 4 relais false, last 4 true
        /// 4: dimmer Option = false, relais Option = false
        /// AUTOMATIC DETERMINATION ONLY WORKS FOR INTERFACES NOT FOR MULTIROOMS
        /// </summary>
        public static int GetInterfaceOptionOfTDS13611(this OutputInterface outputInterface)
        {
            // Only relays are read, ordered by Load, so dimmer options have no effect on the
            // result. If there are fewer than five relays, Skip(4) is empty and the result can
            // only be 2 or 4.
            var lowRelaysAndDimmers = outputInterface.mRelays.Select(x => x.Value).OrderBy(x => x.Load).Select(x => x.Option);
            // The query is deferred, so mRelays is sorted again for each of the two checks.
            var hasTrueInFirstHalf = lowRelaysAndDimmers.Take(4).Any(x => x == true); //contain some true values
            var hasTrueInSecondHalf = lowRelaysAndDimmers.Skip(4).Any(x => x == true); //contain some true values
            // A half counts as true when any one relay in it is true, so mixed halves are read as
            // the nearest mode. Read back after a set, the mode may differ, because the set writes
            // in collection order while this reads in Load order.
            if (hasTrueInFirstHalf && hasTrueInSecondHalf) return 1;
            if (hasTrueInFirstHalf && !hasTrueInSecondHalf) return 2;
            if (!hasTrueInFirstHalf && hasTrueInSecondHalf) return 3;
            return 4;
        }

        /// <summary>
        /// 1: dimmer Option = true, relais Option = true
        /// 2: dimmer Option = first 4 dimmers true, last 4 false, relais Option = first 4 relais true, last 4 false
        /// 3: dimmer Option = first 4 dimmers false, last 4 true, relais Option = first 4 relais false, last 4 true
        /// 4: dimmer Option = false, relais Option = false
        /// AUTOMATIC DETERMINATION ONLY WORKS FOR INTERFACES NOT FOR MULTIROOMS
        /// </summary>
        public static void SetInterfaceOptionsOfTds13611(this OutputInterface outputInterface, int optionValue)
        {
            // Values other than 1 to 4 change nothing. The halves are split by enumeration order
            // of the collections, not by Load.
            if (optionValue == 1)
            {
                foreach (var dimmer in outputInterface.mDimmers)
                    dimmer.Value.Option = true;
                foreach (var relay in outputInterface.mRelays)
                    relay.Value.Option = true;
            }
            else if (optionValue == 2)
            {
                foreach (var dimmer in outputInterface.mDimmers.Take(4))
                    dimmer.Value.Option = true;
                foreach (var relay in outputInterface.mRelays.Take(4))
                    relay.Value.Option = true;
                foreach (var dimmer in outputInterface.mDimmers.Skip(4))
                    dimmer.Value.Option = false;
                foreach (var relay in outputInterface.mRelays.Skip(4))
                    relay.Value.Option = false;
            }
            else if (optionValue == 3)
            {
                foreach (var dimmer in outputInterface.mDimmers.Take(4))
                    dimmer.Value.Option = false;
                foreach (var relay in outputInterface.mRelays.Take(4))
                    relay.Value.Option = false;
                foreach (var dimmer in outputInterface.mDimmers.Skip(4))
                    dimmer.Value.Option = true;
                foreach (var relay in outputInterface.mRelays.Skip(4))
                    relay.Value.Option = true;
            }
            else if (optionValue == 4)
            {
                foreach (var dimmer in outputInterface.mDimmers)
                    dimmer.Value.Option = false;
                foreach (var relay in outputInterface.mRelays)
                    relay.Value.Option = false;
            }
        }



    }
}
