/*
 * Answers whether a dedicated driver allows copying the UUIDs of others; only DENON_HEOS does.
 */
namespace be.cyladex.irtable.Extensions
{
    using irtable.serialtype;

    public static class DedicatedDriverEx
    {
        public static bool AllowedCopyUUIDOfOthers(this DedicatedDriver driverType)
        {
            return driverType == DedicatedDriver.DENON_HEOS;
        }
    }
}
