/*
 * Holds what discovery learned about one bus-attached device: its interface record and the
 * connection service that reaches it. These sit on top of the shared id, type, display text and
 * alive flag.
 */
using System;
using be.cyladex.communication.Interfaces;
using be.cyladex.communication.Messages;

namespace be.cyladex.dalitable.prototcol.Discoverer
{
    internal sealed class AutoBusDeviceInfo : DaliDeviceInfo
    {
        public InterfaceInfoMessage InterfaceInfo { get; set; }

        public ITdsConnectionService ConnectionService { get; set; }

        /// <summary>
        /// Throws for any other type, including null, because the as-cast then yields null.
        /// </summary>
        public override void Merge(DaliDeviceInfo deviceInfo)
        {
            var autoBusDeviceInfo = deviceInfo as AutoBusDeviceInfo;
            if (autoBusDeviceInfo == null)
                throw new Exception("Merge must be of same type");
            base.Merge(deviceInfo);
            ConnectionService = autoBusDeviceInfo.ConnectionService;
            InterfaceInfo = autoBusDeviceInfo.InterfaceInfo;
        }
    }
}
