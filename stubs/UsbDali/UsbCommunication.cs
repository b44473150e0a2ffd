// Stand-in for the HID report exchange with the USB DALI interface TDS20620V2. The device is not
// present here, so every bus message fails with an IOException, which the USB device service reads
// as a lost device.
using System;
using System.IO;
using be.cyladex.dalitable.prototcol.Discoverer;

namespace be.cyladex.dalitable.prototcol.Communication
{
    internal sealed class UsbCommunication : IDaliCommunication
    {
        private readonly UsbDeviceInfo _deviceInfo;

        public UsbCommunication(UsbDeviceInfo deviceInfo)
        {
            _deviceInfo = deviceInfo;
        }

        public void WriteDaliBusMessage(byte adress, byte commado)
        {
            throw new IOException($"USB DALI interface {_deviceInfo.DevicePath} is not available");
        }

        public Tuple<byte, byte> WriteDaliBusMessageWithResponse(byte adress, byte commando)
        {
            throw new IOException($"USB DALI interface {_deviceInfo.DevicePath} is not available");
        }

        public void Dispose()
        {
        }
    }
}
