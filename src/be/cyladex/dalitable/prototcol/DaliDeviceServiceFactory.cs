/*
 * Builds the device service that matches a DALI interface's DeviceType. A TDS20620V2 gets a
 * TDS20620V2DeviceService, and a TDS13621 gets a TDS13621DeviceService. Each service receives the
 * device info and a communication object made by CommunicationFactory from that same info. Any
 * other type raises NotImplementedException.
 */
using be.cyladex.dalitable.prototcol.Communication;
using be.cyladex.dalitable.prototcol.Discoverer;
using be.cyladex.dalitable.prototcol.Service;
using System;

namespace be.cyladex.dalitable.prototcol
{
    /// <summary>
    /// A factory to create the appropriate DaliDeviceService
    /// </summary>
    public static class DaliDeviceServiceFactory
    {
        /// <summary>
        /// Create an IDaliDeviceService for the given device info
        /// </summary>
        /// <param name="deviceInfo"></param>
        /// <returns></returns>
        public static IDaliDeviceService CreateDaliDeviceService(DaliDeviceInfo deviceInfo)
        {
            // The info object's runtime class must match its DeviceType. If it does not, 'as'
            // yields null and the helper throws ArgumentNullException rather than an
            // InvalidCastException.
            if (deviceInfo.DeviceType == DaliDeviceType.TDS20620V2)
                return CreateUsbDaliDeviceService(deviceInfo as UsbDeviceInfo);

            if (deviceInfo.DeviceType == DaliDeviceType.TDS13621)
                return CreateAutobusDaliDeviceService(deviceInfo as AutoBusDeviceInfo);

            throw new NotImplementedException(string.Format("Type {0} is not implemented", deviceInfo.DeviceType.ToString()));
        }

        private static IDaliDeviceService CreateUsbDaliDeviceService(UsbDeviceInfo usbDeviceInfo)
        {
            if (usbDeviceInfo == null)
                throw new ArgumentNullException("usbDeviceInfo");
            return new TDS20620V2DeviceService(usbDeviceInfo, CommunicationFactory.CreateDaliCommunication(usbDeviceInfo));
        }

        private static IDaliDeviceService CreateAutobusDaliDeviceService(AutoBusDeviceInfo autobusDeviceInfo)
        {
            if (autobusDeviceInfo == null)
                throw new ArgumentNullException("autobusDeviceInfo");
            // The CommunicationFactory result is cast directly. An object that does not implement
            // IDaliAutobusCommunication raises InvalidCastException here.
            return new TDS13621DeviceService(autobusDeviceInfo, (IDaliAutobusCommunication)CommunicationFactory.CreateDaliCommunication(autobusDeviceInfo));
        }
    }
}
