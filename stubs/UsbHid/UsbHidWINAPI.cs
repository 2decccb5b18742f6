// Stand-in for the Windows HID and SetupDi API that the USB transport calls. It is compiled into
// the SDK here, in place of the Windows DLLs. The USB readers present are the entries of the
// folder that the HID_DEVICE_DIR environment variable names (/tmp/hid when unset): each one is a
// link to a pseudo-terminal whose other end stubs/UsbHid/hidrelay.c joins to a reader. Opening a
// device opens that path; every read then returns one 65-byte report.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DrataVel.Reader.Api.Implementation.UsbHidComms
{
    internal static class UsbHidWINAPI
    {
        public static readonly IntPtr InvalidHandleValue = new IntPtr(-1);

        private const int ReportLength = 65;
        private static readonly Dictionary<IntPtr, string[]> deviceLists = new Dictionary<IntPtr, string[]>();
        private static readonly Dictionary<IntPtr, FileStream> devices = new Dictionary<IntPtr, FileStream>();
        private static int nextList;

        public struct DeviceInterfaceData
        {
            public int Size;
            public uint Index;
        }

        public struct DeviceInterfaceDetailData
        {
            public int Size;
            public string DevicePath;
        }

        public struct DeviceBroadcastInterface
        {
            public int Size;
            public Guid ClassGuid;
            public int DeviceType;
            public int Reserved;
        }

        public struct HidCaps
        {
            public short InputReportByteLength;
            public short OutputReportByteLength;
        }

        public static void HidD_GetHidGuid(out Guid hidGuid)
        {
            hidGuid = new Guid("4d1e55b2-f16f-11cf-88cb-001111000030");
        }

        /// <summary>A snapshot of the devices present.</summary>
        public static IntPtr SetupDiGetClassDevs(ref Guid classGuid, string enumerator, IntPtr hwndParent, uint flags)
        {
            // The class GUID, enumerator and flags are ignored and every file in the folder counts
            // as a device, whereas Windows returns only devices of the class and flags asked for.
            string dir = Environment.GetEnvironmentVariable("HID_DEVICE_DIR") ?? "/tmp/hid";
            string[] paths = Directory.Exists(dir) ? Directory.GetFiles(dir).OrderBy(p => p).ToArray() : new string[0];
            lock (deviceLists)
            {
                IntPtr list = new IntPtr(++nextList);
                deviceLists[list] = paths;
                return list;
            }
        }

        public static bool SetupDiEnumDeviceInterfaces(IntPtr deviceInfoSet, uint deviceInfoData, ref Guid classGuid, uint index, ref DeviceInterfaceData interfaceData)
        {
            lock (deviceLists)
            {
                interfaceData.Index = index;
                return deviceLists.ContainsKey(deviceInfoSet) && index < deviceLists[deviceInfoSet].Length;
            }
        }

        /// <summary>Asked without a buffer, it fails and gives the size needed.</summary>
        public static bool SetupDiGetDeviceInterfaceDetail(IntPtr deviceInfoSet, ref DeviceInterfaceData interfaceData, IntPtr detail, uint detailSize, ref uint requiredSize, IntPtr deviceInfoData)
        {
            requiredSize = (uint)(IntPtr.Size + 2 * PathAt(deviceInfoSet, interfaceData).Length + 2);
            return false;
        }

        public static bool SetupDiGetDeviceInterfaceDetail(IntPtr deviceInfoSet, ref DeviceInterfaceData interfaceData, ref DeviceInterfaceDetailData detail, uint detailSize, ref uint requiredSize, IntPtr deviceInfoData)
        {
            detail.DevicePath = PathAt(deviceInfoSet, interfaceData);
            return true;
        }

        private static string PathAt(IntPtr deviceInfoSet, DeviceInterfaceData interfaceData)
        {
            lock (deviceLists)
                return deviceLists[deviceInfoSet][interfaceData.Index];
        }

        public static bool SetupDiDestroyDeviceInfoList(IntPtr deviceInfoSet)
        {
            lock (deviceLists)
                return deviceLists.Remove(deviceInfoSet);
        }

        public static IntPtr CreateFile(string fileName, uint desiredAccess, uint shareMode, IntPtr securityAttributes, uint creationDisposition, uint flags, IntPtr template)
        {
            try
            {
                FileStream device = new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, ReportLength);
                IntPtr handle = device.SafeFileHandle.DangerousGetHandle();
                lock (devices)
                    devices[handle] = device;
                return handle;
            }
            catch (Exception)
            {
                return InvalidHandleValue;
            }
        }

        public static bool CloseHandle(IntPtr handle)
        {
            FileStream device;
            lock (devices)
            {
                if (!devices.TryGetValue(handle, out device))
                    return false;
                devices.Remove(handle);
            }
            device.Dispose();
            return true;
        }

        public static bool HidD_GetPreparsedData(IntPtr device, out IntPtr preparsedData)
        {
            // The device handle itself is given back as the preparsed data, whereas Windows
            // allocates a separate buffer.
            preparsedData = device;
            return true;
        }

        public static int HidP_GetCaps(IntPtr preparsedData, out HidCaps capabilities)
        {
            // The preparsed data is ignored and both report lengths are fixed at 65, whereas
            // Windows reads them from the device's report descriptor.
            capabilities = new HidCaps { InputReportByteLength = ReportLength, OutputReportByteLength = ReportLength };
            return 0;
        }

        /// <summary>Device arrival and removal are not broadcast here; removal shows as a failed read.</summary>
        public static IntPtr RegisterDeviceNotification(IntPtr recipient, DeviceBroadcastInterface notificationFilter, uint flags)
        {
            // Nothing is registered and a fixed handle of 1 comes back, whereas Windows posts
            // device-change messages to the recipient.
            return new IntPtr(1);
        }

        public static bool UnregisterDeviceNotification(IntPtr handle)
        {
            return true;
        }
    }
}
