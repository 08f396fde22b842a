// Stand-in for the HidLibrary package, which is not served here: only the members that USB PMC Control calls,
// written from those callers. Its one device is the simulated USB PMC keypad of Keypad.cs, plugged in while the
// file named by the environment variable USB_PMC_SIMULATOR exists.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace HidLibrary
{
    public delegate void InsertedEventHandler();
    public delegate void RemovedEventHandler();
    public delegate void ReadCallback(HidDeviceData data);
    public delegate void ReadReportCallback(HidReport report);

    public enum DeviceMode { NonOverlapped, Overlapped }
    public enum ShareMode { Exclusive, ShareRead, ShareWrite }

    public class HidDeviceData
    {
        public enum ReadStatus { Success, WaitTimedOut, WaitFail, NoDataRead, ReadError, NotConnected }
        public byte[] Data { get; set; }
        public ReadStatus Status { get; set; }
    }

    public class HidReport
    {
        public byte ReportId { get; set; }
        public byte[] Data { get; set; }
        public HidDeviceData.ReadStatus ReadStatus { get; set; }
    }

    public class HidDeviceAttributes
    {
        public int VendorId { get; internal set; }
        public int ProductId { get; internal set; }
        public string VendorHexId { get { return string.Format("0x{0:X4}", VendorId); } }
        public string ProductHexId { get { return string.Format("0x{0:X4}", ProductId); } }
    }

    public class HidDeviceCapabilities
    {
        public short UsagePage { get; internal set; }
        public short Usage { get; internal set; }
        public short FeatureReportByteLength { get; internal set; }
    }

    public static class HidDevices
    {
        /// <summary>
        /// Lists the simulated keypad while its plug file exists.
        /// </summary>
        public static IEnumerable<HidDevice> Enumerate()
        {
            List<HidDevice> devices = new List<HidDevice>();
            if (Keypad.Plugged)
                devices.Add(new HidDevice());
            return devices;
        }
    }

    public class HidDevice
    {
        private Thread monitor;
        private byte[] reply;

        /// <summary>
        /// Vendor and product ids are fixed here, where HidLibrary reads them from the device.
        /// </summary>
        public HidDeviceAttributes Attributes { get; } = new HidDeviceAttributes { VendorId = 0x1B45, ProductId = 0x1011 };
        public HidDeviceCapabilities Capabilities { get; } = new HidDeviceCapabilities { UsagePage = 0x0C, Usage = 0x01, FeatureReportByteLength = Keypad.REPORT_LENGTH };
        public bool IsConnected { get { return Keypad.Plugged; } }
        public event InsertedEventHandler Inserted;
        public event RemovedEventHandler Removed;

        /// <summary>
        /// While set, a thread watches the plug file and raises Removed and Inserted.
        /// </summary>
        public bool MonitorDeviceEvents
        {
            get { return monitor != null; }
            set
            {
                if (value && monitor == null)
                {
                    monitor = new Thread(Monitor) { IsBackground = true, Name = "HID monitor" };
                    monitor.Start(IsConnected);
                }
                else if (!value)
                    monitor = null;
            }
        }

        /// <summary>
        /// The body is empty, so this stub opens no handle and ignores the modes, unlike
        /// HidLibrary, which opens the device with them.
        /// </summary>
        public void OpenDevice(DeviceMode readMode, DeviceMode writeMode, ShareMode shareMode) { }

        public bool WriteFeatureData(byte[] data)
        {
            if (!IsConnected)
                return false;
            reply = Keypad.Instance.Command(data);
            return true;
        }

        public bool ReadFeatureData(out byte[] data)
        {
            // Gives the reply to the last written command, or zeros, rather than a report read
            // from the device as HidLibrary does.
            data = reply ?? new byte[Keypad.REPORT_LENGTH];
            reply = null;
            return IsConnected;
        }

        private void Monitor(object connected)
        {
            bool plugged = (bool)connected;
            while (monitor == Thread.CurrentThread)
            {
                Thread.Sleep(100);
                if (plugged != IsConnected)
                {
                    plugged = !plugged;
                    if (plugged && Inserted != null)
                        Inserted();
                    else if (!plugged && Removed != null)
                        Removed();
                }
            }
        }
    }
}
