/*
 * A device counts as active only when its name is non-empty and is not "NONE" in any letter case.
 */
using be.cyladex.nbtbase.classes;

namespace be.cyladex.nbtfile.doip.Extensions
{
    public static class TTDeviceEx
    {
        public static bool IsDeviceActive(this TTDevice device)
        {
            return !string.IsNullOrEmpty(device.Name) && device.Name.ToUpper() != "NONE";
        }
    }

}
