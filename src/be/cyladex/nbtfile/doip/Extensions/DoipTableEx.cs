/*
 * Finds which interface of a DoipTable owns a given audio source, audio zone, other serial device,
 * sensor or output. The four object lookups keep only the InputInterface values of
 * InputInterfaces. Each one tests an interface's keyed collection for a key equal to the object's
 * GetHashCode(), so ownership is decided by hash code, not by reference. Each lookup returns the
 * first match in the dictionary's enumeration order, or null when no interface holds the object.
 */
using System;
using System.Linq;

namespace be.cyladex.nbtfile.doip.Extensions
{
    public static class DoipTableEx
    {
        /// <summary>
        /// Determines to which interface this AudioSource belongs
        /// </summary>
        public static InputInterface GetOwnerInterfaceOfSource(this DoipTable doipTable, TTAudioSource audioSource)
        {
            if (doipTable == null)
                throw new ArgumentNullException("doipTable");
            if (audioSource == null)
                throw new ArgumentNullException("audioSource");
            // Example: if two interfaces both hold a key equal to the source's hash code, the one
            // enumerated first is returned.
            return doipTable.InputInterfaces.Values.OfType<InputInterface>()
                .Where(ttInterface => ttInterface.mAudSources.Any(x => x.Key == audioSource.GetHashCode()))
                .FirstOrDefault();
        }

        /// <summary>
        /// Determines to which interface this AudioZone belongs
        /// </summary>
        public static InputInterface GetOwnerInterfaceOfZone(this DoipTable doipTable, TTAudioZone audioZone)
        {
            if (doipTable == null)
                throw new ArgumentNullException("doipTable");
            if (audioZone == null)
                throw new ArgumentNullException("audioZone");
            // Same hash-code match as the source lookup, but against each interface's mAudZones.
            return doipTable.InputInterfaces.Values.OfType<InputInterface>()
                .Where(ttInterface => ttInterface.mAudZones.Any(x => x.Key == audioZone.GetHashCode()))
                .FirstOrDefault();
        }

        /// <summary>
        /// Determines to which interface this other serial device belongs
        /// </summary>
        public static InputInterface GetOwnerInterfaceOfOtherSerialDevice(this DoipTable doipTable, TTOtherDevice otherDevice) {
            if (doipTable == null)
                throw new ArgumentNullException("doipTable");
            if (otherDevice == null)
                throw new ArgumentNullException("otherDevice");
            // Matches against mOtherDevs by the device's hash code.
            return doipTable.InputInterfaces.Values.OfType<InputInterface>()
                .Where(ttInterface => ttInterface.mOtherDevs.Any(x => x.Key == otherDevice.GetHashCode()))
                .FirstOrDefault();
        }

        /// <summary>
        /// Determines to which interface this Sensor belongs
        /// </summary>
        public static InputInterface GetOwnerInterfaceOfSensor(this DoipTable doipTable, TTSensor sensor) {
            if (doipTable == null)
                throw new ArgumentNullException("doipTable");
            if (sensor == null)
                throw new ArgumentNullException("sensor");
            // Matches against the Sensors collection by the sensor's hash code.
            return doipTable.InputInterfaces.Values.OfType<InputInterface>()
                .Where(ttInterface => ttInterface.Sensors.Any(x => x.Key == sensor.GetHashCode()))
                .FirstOrDefault();
        }

        public static OutputInterface GetOwnerInterfaceOfOutput(this DoipTable doipTable, int central, int fnc, int load) {
            // Unlike the lookups above, this searches ointerfaces and identifies an output by
            // value rather than by hash. The output's Centrale, Fnc and Load must all equal the
            // given central, fnc and load. The first owning interface is returned, or null if none
            // matches.
            return doipTable.ointerfaces.Values.Where(ttInterface => ttInterface.GetAllOutputs().Any(x => x.Load == load && x.Fnc == fnc && x.Centrale == central)).FirstOrDefault();
        }

    }
}
