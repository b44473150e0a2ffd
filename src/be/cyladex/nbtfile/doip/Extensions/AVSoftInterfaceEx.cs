/*
 * Copies the identifying part of one AVSoftInterface's address UUID onto another, but only when
 * the target drives a HEOS device. The public method checks both arguments and walks the target's
 * IR table outputs and their devices. For each device it looks up the brand and type through
 * SerialLibrary to see whether any device uses the Heos driver. If one does, the private helper
 * keeps the target's first UUID segment and takes the other two from the source; otherwise it
 * throws NotImplementedException.
 */
using System;
using System.Linq;
using be.cyladex.irtable.irtable;
using be.cyladex.irtable.irtable.serialtype;
using be.cyladex.nbtfile.doip.interfaces.audio;

namespace be.cyladex.nbtfile.doip.Extensions {
    public static class AVSoftInterfaceEx {
        /// <summary>
        /// Copies the UUID from the given interface to this interface.
        /// The result depends on the concrete interface type.
        /// </summary>
        /// <param name="targettInterface">this concrete interface type</param>
        /// <param name="sourceInterface">The interface from where the UUID must come</param>
        public static void CopyUUIDFromOtherInterface(this AVSoftInterface targettInterface, AVSoftInterface sourceInterface) {
            if (targettInterface == null)
                throw new ArgumentNullException("targetInterface");
            if (sourceInterface == null)
                throw new ArgumentNullException("sourceInterface");

            // Each device's mBrand indexes SerialLibrary.mSerialBrands, and its mType indexes that
            // brand's mTypes, cast to SerialTypeAV. Any() stops at the first Heos device, so one
            // such device on any output is enough.
            bool isHeosInterface = targettInterface.mIRtable.mOutputs
                                                   .SelectMany(output => output.mDevices, (output, device) => new { output, device })
                                                   .Select(pair => new { pair, serialBrand = SerialLibrary.mSerialBrands[pair.device.mBrand] })
                                                   .Select(withBrand => new { withBrand, serialType = (SerialTypeAV)withBrand.serialBrand.mTypes[withBrand.pair.device.mType] })
                                                   .Where(withType => withType.serialType.mDriver == DedicatedDriver.Heos)
                                                   .Select(withType => withType.withBrand.pair.output)
                                                   .Any();

            if (isHeosInterface)
                CopyUUIForHeosFromOtherInterface(targettInterface, sourceInterface);
            else
                throw new NotImplementedException($"Copy of UUID is not supported for interface {targettInterface.Name}");
        }

        private static void CopyUUIForHeosFromOtherInterface(this AVSoftInterface avSoftInterface, AVSoftInterface sourceInterface) {
            // An empty or null source UUID leaves the target unchanged rather than clearing it.
            if (string.IsNullOrEmpty(sourceInterface.Address.UUID))
                return;

            string[] existingUuidInParts = null;
            if (avSoftInterface.Address != null && !string.IsNullOrEmpty(avSoftInterface.Address.UUID))
                existingUuidInParts = avSoftInterface.Address.UUID.Split(':');
            var uuidInParts = sourceInterface.Address.UUID.Split(':');
            // The source must split into exactly three parts. For example, "a:b:c" is accepted,
            // but "a:b" raises FormatException before the target is touched.
            if (uuidInParts.Length != 3)
                throw new FormatException($"Invalid UUID format of HEOS interface {sourceInterface.Name}");
            // Example: target "x:y:z" and source "a:b:c" give "x:b:c". With no target UUID the
            // first segment stays empty, giving ":b:c".
            if (existingUuidInParts != null && existingUuidInParts.Length > 0)
                avSoftInterface.Address.UUID = $"{existingUuidInParts[0]}:{uuidInParts[1]}:{uuidInParts[2]}";
            else
                avSoftInterface.Address.UUID = $":{uuidInParts[1]}:{uuidInParts[2]}";
        }
    }
}
