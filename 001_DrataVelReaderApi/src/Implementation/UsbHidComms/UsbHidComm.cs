/*
 * Finds a USB HID device by matching a vendor/product search string against the paths Windows
 * SetupDi enumeration returns, opens the chosen path with CreateFile, and wraps the handle in an
 * asynchronous FileStream sized to the device's input report. Open registers for device
 * notifications, opens the path given to the constructor and starts a self-renewing BeginRead
 * chain on the thread pool. Each completed read is raised through DataReceived into the shared
 * buffer guarded by buf_lock. Send splits outgoing bytes into fixed-size output reports. An
 * IOException on read disposes the device and raises Disconnected, which closes the connection and
 * calls TryReset.
 */
using DrataVel.Reader.Api.DAL.Communication;
using DrataVel.Reader.Api.Utils;
using Microsoft.Win32.SafeHandles;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using OpuluRHZetqXTdyf1L;

namespace DrataVel.Reader.Api.Implementation.UsbHidComms
{
    internal class UsbHidComm : CommInterface, IDisposable
    {
        /// <summary>
        /// FindDevicePaths formats these two ids into the search string matched against device
        /// paths; OpenDevice takes its ids as arguments instead.
        /// </summary>
        private const int UsbVendorId = 1003;
        private const int UsbProductId = 9249;

        private object syncRoot;
        private string devicePath;
        /// <summary>
        /// Filled by GetHidGuid; Initialize registers notifications with whatever value this holds
        /// at that moment.
        /// </summary>
        private Guid hidGuid;
        private bool isConnected;
        private FileStream deviceStream;
        /// <summary>
        /// Set only by the two-argument constructor; it is the notification recipient and the
        /// handle passed to UnregisterHidNotification.
        /// </summary>
        private IntPtr windowHandle;
        /// <summary>
        /// Both lengths come from the HID capabilities in OpenDevicePath and stay zero until a path
        /// has been opened successfully.
        /// </summary>
        private int inputReportLength;
        private int outputReportLength;
        private IntPtr deviceHandle;
        private byte[] outputReport;

        public event EventHandler Disconnected;

        public event DataRecievedEventHandler DataReceived;

        public event DataSendEventHandler DataSent;

        /// <summary>
        /// Exceptions are swallowed, so calling this from the read callback or from Close after the
        /// device has already gone does not throw.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                // The notification is unregistered only when at least one matching device is still
                // present; the stream and handle are released either way.
                if (FindDevicePaths().Count > 0)
                {
                    UnregisterHidNotification(true);
                    ReleaseDevice(true);
                    GC.SuppressFinalize(this);
                }
                else
                {
                    UnregisterHidNotification(false);
                    ReleaseDevice(true);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The stream is closed before the raw handle because the stream was built without owning
        /// the handle, so closing it leaves the handle for CloseHandle to release.
        /// </summary>
        protected void ReleaseDevice(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    if (deviceStream != null)
                    {
                        deviceStream.Close();
                        deviceStream = null;
                    }

                    if (deviceHandle != IntPtr.Zero)
                    {
                        UsbHidWINAPI.CloseHandle(deviceHandle);
                        deviceHandle = IntPtr.Zero;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(GCNd25CPRdC0yfPAAr.u5c3j55MfL(7056) + ex.ToString());
            }
        }

        /// <summary>
        /// This constructor subscribes no handlers, so received data never reaches the buffer and a
        /// disconnect does not run OnDisconnected.
        /// </summary>
        public UsbHidComm()
        {
            RuntimeSupport.RuntimeHelper.Initialize();
            syncRoot = new object();
            devicePath = string.Empty;
        }

        public UsbHidComm(string path, IntPtr handle)
        {
            RuntimeSupport.RuntimeHelper.Initialize();
            syncRoot = new object();
            devicePath = string.Empty;
            devicePath = path;
            windowHandle = handle;
            // These subscriptions route device input into the shared buffer and turn a lost device
            // into Close plus TryReset.
            DataReceived += OnDataReceived;
            Disconnected += OnDisconnected;
        }

        /// <summary>
        /// Builds the notification filter for the given interface class and returns the
        /// registration handle; Initialize treats InvalidHandleValue as failure.
        /// </summary>
        protected IntPtr RegisterHidNotification(IntPtr recipient, Guid classGuid)
        {
            var devBroadcastDeviceinterface = new UsbHidWINAPI.DeviceBroadcastInterface();
            devBroadcastDeviceinterface.Size = Marshal.SizeOf(devBroadcastDeviceinterface);
            devBroadcastDeviceinterface.ClassGuid = classGuid;
            devBroadcastDeviceinterface.DeviceType = 5;
            devBroadcastDeviceinterface.Reserved = 0;
            return UsbHidWINAPI.RegisterDeviceNotification(recipient, devBroadcastDeviceinterface, 0U);
        }

        protected bool UnregisterHidNotification(bool disposing)
        {
            var canUnregister = true;
            var handle = windowHandle;
            // The non-short-circuit & evaluates both flags, and the && then calls the API only
            // when disposing is true; with false it returns false without unregistering.
            return canUnregister & disposing && UsbHidWINAPI.UnregisterDeviceNotification(handle);
        }

        protected bool OpenDevice(int vendorId, int productId)
        {
            var searchStr = string.Format(GCNd25CPRdC0yfPAAr.u5c3j55MfL(7066), vendorId, productId);
            var classGuid = GetHidGuid();
            var classDevs = UsbHidWINAPI.SetupDiGetClassDevs(ref classGuid, null, IntPtr.Zero, 18U);
            try
            {
                UsbHidWINAPI.DeviceInterfaceData deviceInterfaceData;
                deviceInterfaceData = new UsbHidWINAPI.DeviceInterfaceData();
                deviceInterfaceData.Size = Marshal.SizeOf(deviceInterfaceData);
                // Enumeration stops at the first index the API rejects, and the first path
                // containing the search string is opened; later matches are ignored.
                for (var index = 0; UsbHidWINAPI.SetupDiEnumDeviceInterfaces(classDevs, 0U, ref classGuid, (uint)index, ref deviceInterfaceData); ++index)
                {
                    var diDetail = GetDevicePath(classDevs, ref deviceInterfaceData);
                    if (diDetail.IndexOf(searchStr) >= 0)
                    {
                        return OpenDevicePath(diDetail);
                    }
                }
            }
            catch (Exception)
            {
                // A null path from GetDevicePath makes IndexOf throw, and it ends up here as
                // false.
                return false;
            }
            finally
            {
                UsbHidWINAPI.SetupDiDestroyDeviceInfoList(classDevs);
            }

            return false;
        }

        protected string GetDevicePath(IntPtr deviceInfoSet, ref UsbHidWINAPI.DeviceInterfaceData interfaceData)
        {
            UsbHidWINAPI.DeviceInterfaceDetailData diDetail;
            diDetail = new UsbHidWINAPI.DeviceInterfaceDetailData();
            // The detail structure's size field depends on pointer width: 8 in a 64-bit process, 5
            // in a 32-bit one.
            diDetail.Size = IntPtr.Size != 8 ? 5 : 8;
            var requiredSize = 0U;
            // Two-step query: the first call with no buffer is expected to fail and only reports
            // requiredSize, and the second fills the structure. If the first call succeeds or the
            // second fails, the result is null.
            return !UsbHidWINAPI.SetupDiGetDeviceInterfaceDetail(deviceInfoSet, ref interfaceData, IntPtr.Zero, 0U, ref requiredSize, IntPtr.Zero) && UsbHidWINAPI.SetupDiGetDeviceInterfaceDetail(deviceInfoSet, ref interfaceData, ref diDetail, requiredSize, ref requiredSize, IntPtr.Zero) ? diDetail.DevicePath : null;
        }

        protected bool OpenDevicePath(string path)
        {
            deviceHandle = UsbHidWINAPI.CreateFile(path, 3221225472U, 3U, IntPtr.Zero, 3U, 1073741824U, IntPtr.Zero);
            if (deviceHandle == UsbHidWINAPI.InvalidHandleValue)
            {
                deviceHandle = IntPtr.Zero;
                Log.Error(GCNd25CPRdC0yfPAAr.u5c3j55MfL(7256));
                return false;
            }

            if (UsbHidWINAPI.HidD_GetPreparsedData(deviceHandle, out var ppPreparsedData))
            {
                try
                {
                    UsbHidWINAPI.HidCaps hidCaps;
                    UsbHidWINAPI.HidP_GetCaps(ppPreparsedData, out hidCaps);
                    inputReportLength = hidCaps.InputReportByteLength;
                    outputReportLength = hidCaps.OutputReportByteLength;
                    // The SafeFileHandle is created with ownsHandle false, so the stream never
                    // closes deviceHandle; the async flag lets BeginRead complete through
                    // OnReadCompleted.
                    deviceStream = new FileStream(new SafeFileHandle(deviceHandle, false), FileAccess.ReadWrite, inputReportLength, true);
                }
                catch (Exception)
                {
                    Log.Error(GCNd25CPRdC0yfPAAr.u5c3j55MfL(7112));
                    return false;
                }
            }
            else
            {
                Log.Error(GCNd25CPRdC0yfPAAr.u5c3j55MfL(7206));
                return false;
            }

            return true;
        }

        protected void OnReadCompleted(IAsyncResult result)
        {
            try
            {
                if (result == null)
                {
                    return;
                }

                // The state is the buffer BeginReadReport passed in, so the received bytes are
                // read from it directly.
                var asyncState = (byte[])result.AsyncState;
                if (deviceStream == null)
                {
                    // Returning here without re-arming ends the read chain once ReleaseDevice has
                    // cleared the stream.
                    return;
                }

                var count = deviceStream.EndRead(result);
                try
                {
                    // Only the count bytes actually read are copied, so handlers get an array
                    // sized to the report rather than the whole buffer.
                    var data = new byte[count];
                    Array.Copy(asyncState, 0, data, 0, count);
                    RaiseDataReceived(data);
                }
                finally
                {
                    // The next read is issued in finally so the chain continues even if a
                    // DataReceived handler throws. Because it follows RaiseDataReceived, a handler
                    // that blocks also delays the next read.
                    BeginReadReport();
                }
            }
            catch (IOException)
            {
                // An IOException on EndRead is taken as the device being gone, so it is released
                // before subscribers are told.
                Dispose();
                RaiseDisconnected();
            }
        }

        protected void RaiseDataReceived(byte[] data)
        {
            if (DataReceived == null)
            {
                return;
            }

            DataReceived(this, new DataRecievedEventArgs(data));
        }

        protected void RaiseDisconnected()
        {
            if (Disconnected == null)
            {
                return;
            }

            // Handler exceptions are swallowed so a failing subscriber cannot break the read
            // callback that raised the event.
            try
            {
                Disconnected(this, new EventArgs());
            }
            catch
            {
            }
        }

        private Guid GetHidGuid()
        {
            UsbHidWINAPI.HidD_GetHidGuid(out hidGuid);
            return hidGuid;
        }

        private bool Initialize(IntPtr recipient, string path)
        {
            devicePath = path;
            // Registration happens before the path is opened, so a failed registration leaves the
            // device unopened.
            if (RegisterHidNotification(recipient, hidGuid) == UsbHidWINAPI.InvalidHandleValue)
            {
                Console.WriteLine(GCNd25CPRdC0yfPAAr.u5c3j55MfL(7316));
                return false;
            }

            return OpenDevicePath(path);
        }

        private void CloseDevice()
        {
            Dispose();
        }

        private void WriteReports(byte[] data)
        {
            // Byte 0 of every report is left zero, so each report carries at most
            // outputReportLength minus one data bytes. With a length of 65, data of up to 64 bytes
            // fits in one report here. Empty data still sends one all-zero report.
            if (data.Length < outputReportLength)
            {
                outputReport = new byte[outputReportLength];
                Array.Copy(data, 0, outputReport, 1, data.Length);
                try
                {
                    deviceStream.Write(outputReport, 0, outputReportLength);
                    if (DataSent != null)
                    {
                        DataSent(this, EventArgs.Empty);
                    }
                }
                catch (Exception ex)
                {
                    // Write failures for a single report are logged here, but in the multi-report
                    // branch they propagate to Send.
                    Console.WriteLine(GCNd25CPRdC0yfPAAr.u5c3j55MfL(7376) + ex.ToString());
                }
            }
            else
            {
                // Ceiling division. With a report length of 65 and 150 data bytes: 150 / 64 = 2,
                // remainder 22, so 3 reports. The last chunk is 150 - 64 * 2 = 22 bytes, and the
                // remainder of that report stays zero-padded.
                var reportCount = data.Length / (outputReportLength - 1);
                if (data.Length % (outputReportLength - 1) != 0)
                ++reportCount;
                for (var index = 0; index < reportCount; ++index)
                {
                    outputReport = new byte[outputReportLength];
                    var chunkLength = outputReportLength - 1;
                    if (index == reportCount - 1)
                    {
                        chunkLength = data.Length - chunkLength * (reportCount - 1);
                    }

                    Array.Copy(data, index * (outputReportLength - 1), outputReport, 1, chunkLength);
                    deviceStream.Write(outputReport, 0, outputReportLength);
                }

                // DataSent fires once after all reports are written, not once per report.
                if (DataSent != null)
                {
                    DataSent(this, EventArgs.Empty);
                }
            }
        }

        private void BeginReadReport()
        {
            try
            {
                // A fresh buffer for each read keeps a completed buffer from being overwritten
                // while its data is still being copied.
                var buffer = new byte[inputReportLength];
                deviceStream.BeginRead(buffer, 0, inputReportLength, OnReadCompleted, buffer);
            }
            catch
            {
            }
        }

        private void OnDataReceived(object sender, DataRecievedEventArgs e)
        {
            if (e.data == null)
            {
                return;
            }

            try
            {
                var length = e.data.Length;
                if (length <= 0)
                {
                    return;
                }

                lock (buf_lock)
                {
                    // This caps the buffer at 1048576 bytes (1 MiB). Wait releases buf_lock so
                    // consumers can drain, and the condition is rechecked after each pulse or
                    // after the 10-second timeout. Until room appears, this thread and the next
                    // device read stay blocked.
                    while (length + buf.DataCount > 1048576)
                    {
                        Monitor.Wait(buf_lock, 10000);
                    }

                    buf.WriteBuffer(e.data, 0, length);
                    // This wakes waiters on the same lock so readers see the new data. Close
                    // pulses the same lock on close so that blocked waiters recheck their
                    // condition.
                    Monitor.PulseAll(buf_lock);
                }
            }
            catch
            {
            }
        }

        protected void OnDisconnected(object sender, EventArgs e)
        {
            Log.Error(GCNd25CPRdC0yfPAAr.u5c3j55MfL(7386));
            Close();
            // Close already clears isConnected; the flag is set again here before TryReset runs.
            isConnected = false;
            TryReset();
        }

        public List<string> FindDevicePaths()
        {
            var diDetailList = new List<string>();
            var searchStr = string.Format(GCNd25CPRdC0yfPAAr.u5c3j55MfL(7066), UsbVendorId, UsbProductId);
            var classGuid = GetHidGuid();
            var classDevs = UsbHidWINAPI.SetupDiGetClassDevs(ref classGuid, null, IntPtr.Zero, 18U);
            try
            {
                if (classDevs != IntPtr.Zero)
                {
                    UsbHidWINAPI.DeviceInterfaceData deviceInterfaceData;
                    deviceInterfaceData = new UsbHidWINAPI.DeviceInterfaceData();
                    deviceInterfaceData.Size = Marshal.SizeOf(deviceInterfaceData);
                    // Up to 64 interface indices are probed, and an index that fails is skipped
                    // instead of ending the scan. Paths with the excluded suffix are left out.
                    for (var classIndex = 0U; classIndex < 64U; ++classIndex)
                    {
                        if (UsbHidWINAPI.SetupDiEnumDeviceInterfaces(classDevs, 0U, ref classGuid, classIndex, ref deviceInterfaceData))
                        {
                            var diDetail = GetDevicePath(classDevs, ref deviceInterfaceData);
                            if (diDetail.IndexOf(searchStr) >= 0 && !diDetail.EndsWith(GCNd25CPRdC0yfPAAr.u5c3j55MfL(7436)))
                            {
                                diDetailList.Add(diDetail);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A null path from GetDevicePath throws inside the loop, so the list returned
                // holds only the matches found before that point.
                Log.Error(GCNd25CPRdC0yfPAAr.u5c3j55MfL(7448) + ex.ToString());
                Console.WriteLine(GCNd25CPRdC0yfPAAr.u5c3j55MfL(7496) + ex.ToString());
            }
            finally
            {
                UsbHidWINAPI.SetupDiDestroyDeviceInfoList(classDevs);
            }

            return diDetailList;
        }

        public override bool Open(string address)
        {
            try
            {
                // The address argument is not used; the path and notification window come from the
                // two-argument constructor.
                if (!Initialize(windowHandle, devicePath))
                {
                    return false;
                }

                isOpened = true;
                // isOpened is set before reading starts, and isConnected only after OnOpened
                // returns.
                StartReading();
                OnOpened();
                isConnected = true;
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public override void Send(byte[] data)
        {
            // Locking the instance serializes Send calls, so the reports of one message are not
            // interleaved with another's. Every exception is swallowed, so callers get no failure
            // signal.
            lock (this)
            {
                try
                {
                    WriteReports(data);
                }
                catch
                {
                }
            }
        }

        public override void Close()
        {
            try
            {
                // isOpened is cleared before the device is released so that waiters woken by the
                // pulse below see the closed state.
                isOpened = false;
                CloseDevice();
                lock (buf_lock)
                    Monitor.PulseAll(buf_lock);
                isConnected = false;
            }
            catch
            {
            }
        }

        public void StartReading()
        {
            // Only the first BeginRead is issued from a pool thread; later reads are issued from
            // OnReadCompleted.
            ThreadPool.QueueUserWorkItem(ReadWorker);
        }

        private void ReadWorker(object state)
        {
            try
            {
                BeginReadReport();
            }
            catch (Exception)
            {
            }
        }
    }
}
