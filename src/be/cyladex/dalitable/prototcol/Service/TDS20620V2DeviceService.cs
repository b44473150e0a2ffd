/*
 * Wraps the base service for the USB device and turns any IOException from its calls into a
 * lasting disconnected state. Address change, level setting and the three discovery calls catch
 * IOException, clear isValid and rethrow. IsDeviceConnected simply reports that flag, which starts
 * true and is never set back.
 */
using System.Collections.Generic;
using System.IO;
using be.cyladex.dalitable.prototcol.Communication;
using be.cyladex.dalitable.prototcol.Discoverer;
using be.cyladex.nbtbase.classes;

namespace be.cyladex.dalitable.prototcol.Service
{
    internal sealed class TDS20620V2DeviceService : DaliDeviceServiceBase<UsbDeviceInfo, IDaliCommunication>
    {
        private bool isValid = true;
        public TDS20620V2DeviceService(UsbDeviceInfo deviceInfo, IDaliCommunication deviceCommunication) : base(deviceInfo, deviceCommunication)
        {
        }

        public override void ChangeAddress(byte oldAddress, byte newAddress)
        {
            try
            {
                base.ChangeAddress(oldAddress, newAddress);
            }
            catch (IOException)
            {
                isValid = false;
                throw;
            }
        }

        /// <summary>
        /// The try covers only the call that returns the sequence. An IOException raised later,
        /// while the caller enumerates it, is not caught here and leaves isValid unchanged.
        /// </summary>
        public override IEnumerable<DaliDriverInfo> DiscoverDaliLoads(IList<DaliDriverInfo> currentDriverInfos, StatusCounter statusCounter)
        {
            try
            {
                return base.DiscoverDaliLoads(currentDriverInfos,statusCounter);
            }
            catch (IOException)
            {
                isValid = false;
                throw;
            }
        }

        public override IEnumerable<DaliDriverInfo> ClearAndDiscoverDaliLoads(StatusCounter statusCounter)
        {
            try
            {
                return base.ClearAndDiscoverDaliLoads(statusCounter);
            }
            catch (IOException)
            {
                isValid = false;
                throw;
            }
        }

        public override IEnumerable<DaliDriverInfo> GetAndDiscoverDaliLoads(StatusCounter statusCounter)
        {
            try
            {
                return base.GetAndDiscoverDaliLoads(statusCounter);
            }
            catch (IOException)
            {
                isValid = false;
                throw;
            }
        }

        /// <summary>
        /// No device I/O happens here; the answer reflects only whether an earlier call failed with
        /// IOException.
        /// </summary>
        public override bool IsDeviceConnected()
        {
            return isValid;
        }


        public override void SetDaliBallastLevel(byte level, byte ballastAdress)
        {
            try
            {
                base.SetDaliBallastLevel(level, ballastAdress);
            }
            catch (IOException)
            {
                isValid = false;
                throw;
            }
        }
    }
}
