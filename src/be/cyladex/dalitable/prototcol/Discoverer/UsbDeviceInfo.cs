/*
 * Adds the HID device path and Hid object to the shared device record. Merge throws unless the
 * other record is also a UsbDeviceInfo, then copies the display text, the path and the Hid object.
 */
using System;
using be.cyladex.dalitable.prototcol.Discoverer.Usb;

namespace be.cyladex.dalitable.prototcol.Discoverer
{
    internal sealed class UsbDeviceInfo : DaliDeviceInfo
    {
        internal string DevicePath { get; set; }

        internal Hid HumanInterfaceDevice { get; set; }

        public override void Merge(DaliDeviceInfo deviceInfo)
        {
            var usbDeviceInfo = deviceInfo as UsbDeviceInfo;
            if (usbDeviceInfo == null)
                throw new Exception("Merge must be of same type");
            base.Merge(deviceInfo);
            DevicePath = usbDeviceInfo.DevicePath;
            HumanInterfaceDevice = usbDeviceInfo.HumanInterfaceDevice;
        }
    }
}
