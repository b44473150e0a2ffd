/*
 * Finds USB HID devices with vendor 0x4cc and product 0x802 and yields a UsbDeviceInfo for each.
 * It fetches the HID class GUID and lets DeviceManagement fill a 128-slot array of device paths.
 * It then opens each path, reads its attributes and compares the two IDs.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using be.cyladex.dalitable.prototcol.Discoverer;
using be.cyladex.dalitable.prototcol.Discoverer.Usb;
using be.cyladex.nbtbase.classes;
using Microsoft.Win32.SafeHandles;

namespace be.cyladex.dalitable.prototcol.Discoverer
{
    internal sealed class UsbDaliDeviceDiscoverer : IDaliDeviceDiscoverer
    {
        public void Dispose()
        {

        }

        /// <summary>
        /// Iterator: no device is touched until enumeration begins, and each handle is closed only
        /// after the consumer asks for the next item.
        /// </summary>
        public IEnumerable<DaliDeviceInfo> GetDaliDeviceInfos()
        {
            var deviveManager = new DeviceManagement();
            bool deviceFound = false;
            string[] devicePathName = new string[128];
            Guid hidGuid = Guid.Empty;
            int memberIndex = 0;
            int myProductID = 0x802;
            int myVendorID = 0x4cc; 
            bool success = false;
            myVendorID = 0x4cc;
            myProductID = 0x802;

            // Each yielded entry takes this GUID as its Id.
            Hid.HidD_GetHidGuid(ref hidGuid);
            deviceFound = deviveManager.FindDeviceFromGuid(hidGuid, ref devicePathName);
            if (deviceFound)
            {
                memberIndex = 0;
                // Visits all 128 slots, stopping when memberIndex equals the array length rather
                // than at the number of paths found.
                do                {
                    var hidHandle = FileIO.CreateFile(devicePathName[memberIndex], 0, 3, IntPtr.Zero, 3, 0, 0);
                    if (!hidHandle.IsInvalid)
                    {
                        Hid MyHid = new Hid();
                        // Size must hold the marshalled struct size before HidD_GetAttributes
                        // fills the struct.
                        MyHid.DeviceAttributes.Size = Marshal.SizeOf(MyHid.DeviceAttributes);
                        success = Hid.HidD_GetAttributes(hidHandle, ref MyHid.DeviceAttributes);
                        if (success)
                        {
                            if (MyHid.DeviceAttributes.VendorID == myVendorID && MyHid.DeviceAttributes.ProductID == myProductID)
                            {
                                var deviceInfo = new UsbDeviceInfo()
                                {
                                    Id = hidGuid.ToString(),
                                    DisplayString = "TDS20620V2",
                                    DevicePath = devicePathName[memberIndex],
                                    DeviceType = DaliDeviceType.TDS20620V2,
                                    HumanInterfaceDevice = MyHid,
                                    IsAlive = true,
                                };

                                // Capabilities are set after the entry is built, but the entry
                                // holds this same Hid object, so the consumer still sees them.
                                MyHid.Capabilities = MyHid.GetDeviceCapabilities(hidHandle);

                                yield return deviceInfo;
                            }
                        }
                        hidHandle.Close();
                    }
                    memberIndex++;
                } while (!(memberIndex == devicePathName.Length));
            }
        }
    }
}
