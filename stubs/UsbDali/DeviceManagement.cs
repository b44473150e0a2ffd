// Stand-in for the Windows device management (setupapi.dll, device-change notifications) used to
// find the USB DALI interface TDS20620V2. This machine has no such device: none is ever found,
// attached or detached.
using System;

namespace be.cyladex.dalitable.prototcol.Discoverer.Usb
{
    internal sealed class DeviceManagement
    {
        internal bool FindDeviceFromGuid(Guid myGuid, ref string[] devicePathName)
        {
            return false;
        }

        internal bool RegisterForDeviceChange(IntPtr formHandle, IntPtr deviceNotificationHandle)
        {
            return false;
        }

        internal void StopReceivingDeviceNotifications(IntPtr deviceNotificationHandle)
        {
        }

        internal bool IsUsbDeviceAttached(int msg, IntPtr wParam, IntPtr lParam)
        {
            return false;
        }

        internal bool IsUsbDeviceDetached(int msg, IntPtr wParam, IntPtr lParam)
        {
            return false;
        }
    }
}
