/*
 * Decides whether a screen device, sensor, audio zone or video door phone is shown in the UI. Each
 * overload returns false at the first failed check: the item must belong to a room and have a
 * non-empty name and a non-zero icon.
 */
using be.cyladex.nbtbase.classes;
using NBTTABLE;
using System.Collections.Generic;
using System.Linq;

namespace be.cyladex.nbtfile.doip.Extensions
{
    public static class TTScreenDeviceEx
    {
        public static bool IsUIEnabled(this TTScreenDevice device)
        {
            // A room of -1 disables the device, but multiroom screen devices skip the room check.
            if (!(device is TTMultiRoomScreenDevice) && device.Room == -1)
                return false;

            if (string.IsNullOrEmpty(device.Name))
                return false;

            if (device.Icon == 0)
                return false;

            return true;
        }

        public static bool IsUIEnabled(this TTSensor sensor, IList<Room> rooms)
        {
            // A sensor belongs to a room when its hash code is among that room's sensor zones, so
            // an empty room list disables it.
            if (!rooms.Any(x => x.GetSensorZones().Any(y => y == sensor.GetHashCode())))
                return false;

            if (string.IsNullOrEmpty(sensor.Name))
                return false;

            if (sensor.Icon == 0)
                return false;

            return true;
        }

        public static bool IsUIEnabled(this TTAudioZone audioZone, IList<Room> rooms)
        {
            if (!rooms.Any(x => x.GetAudioZone() == audioZone.GetHashCode()))
                return false;

            if (string.IsNullOrEmpty(audioZone.Name))
                return false;

            if (audioZone.Icon == 0)
                return false;

            return true;
        }

        public static bool IsUIEnabled(this TTVideoDoorPhone video)
        {
            // A null or empty room collection disables the door phone.
            if (video.Room == null)
                return false;
            if (!video.Room.Any())
                return false;

            if (string.IsNullOrEmpty(video.Name))
                return false;

            if (video.Icon == 0)
                return false;

            return true;
        }
    }

}
