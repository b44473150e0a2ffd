/*
 * Picks the communication class from the device info's runtime type, USB or autobus. Any other
 * type, and also null, throws NotImplementedException.
 */
using System;
using be.cyladex.dalitable.prototcol.Discoverer;

namespace be.cyladex.dalitable.prototcol.Communication
{
    internal static class CommunicationFactory
    {
        public static IDaliCommunication CreateDaliCommunication(DaliDeviceInfo deviceInfo)
        {
            if (deviceInfo is UsbDeviceInfo)
                return new UsbCommunication(deviceInfo as UsbDeviceInfo);
            else if (deviceInfo is AutoBusDeviceInfo)
                return new AutobusCommunication(deviceInfo as AutoBusDeviceInfo);
            throw new NotImplementedException("");
        }
    }
}
