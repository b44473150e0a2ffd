/*
 * Decides whether a connected DALI device can be used; only routers are version-checked, against a
 * minimum of 3.6.21.49.
 */
using System;
using be.cyladex.dalitable.prototcol.Discoverer;
using be.cyladex.dalitable.prototcol.Service;

namespace be.cyladex.prosoft.Extensions
{
    public static class IDaliDeviceServiceEx
    {
        public static bool IsCompatibleWithProsoft(this IDaliDeviceService daliService, string versionString)
        {
            if (daliService.DeviceInfo != null && daliService.DeviceInfo.DeviceType == DaliDeviceType.DALI_ROUTER)
            {
	            Version routerVersion;
	            if (Version.TryParse(versionString.Replace("-SNAPSHOT", ""), out routerVersion))
					return routerVersion >= new Version(3, 6, 21, 49);
				return false;
            }
            return true;
        }
    }
}
