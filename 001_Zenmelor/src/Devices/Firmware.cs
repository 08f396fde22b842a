using System;
using System.Text.RegularExpressions;

namespace Zenmelor.Devices
{
    /// <summary>
    /// Firmware version "vMajor.Minor.Sub_1.Sub_2".
    /// </summary>
    public class Firmware
    {
        public int Major { get; private set; }
        public int Minor { get; private set; }
        public int Sub_1 { get; private set; }
        public int Sub_2 { get; private set; }

        /// <summary>
        /// Creates a firmware version from its text; text that is no version gives v00.00.00.00.
        /// </summary>
        public Firmware(string version)
        {
            Parse(version);
        }

        /// <summary>
        /// Parses a version text like "v1.0.1.0" or "1.2.3".
        /// </summary>
        /// <returns>True when the text holds a version.</returns>
        public bool Parse(string version)
        {
            // The pattern is not anchored, so the first run of digits anywhere in the text is
            // taken. For example, "FW v1.2" gives 1.2.0.0. Missing parts become 0, and text
            // without digits gives all zeros and false. A null text is handled as "".
            Match match = Regex.Match(version ?? "", @"v?(\d+)(?:\.(\d+))?(?:\.(\d+))?(?:\.(\d+))?", RegexOptions.IgnoreCase);
            int[] parts = new int[4];
            for (int i = 0; i < 4; i++)
                parts[i] = match.Groups[i + 1].Success ? Convert.ToInt32(match.Groups[i + 1].Value) : 0;
            Major = parts[0];
            Minor = parts[1];
            Sub_1 = parts[2];
            Sub_2 = parts[3];
            return match.Success;
        }

        /// <summary>
        /// Compares this version with another: less than 0 older, 0 same, greater than 0 newer.
        /// </summary>
        public int Compare(Firmware other)
        {
            // Parts are compared as numbers, from Major down, and the first difference decides.
            // For example, 1.10 is newer than 1.9. other must not be null.
            int[] a = { Major, Minor, Sub_1, Sub_2 };
            int[] b = { other.Major, other.Minor, other.Sub_1, other.Sub_2 };
            for (int i = 0; i < 4; i++)
                if (a[i] != b[i])
                    return a[i].CompareTo(b[i]);
            return 0;
        }

        public int Compare(string other)
        {
            return Compare(new Firmware(other));
        }

        public override string ToString()
        {
            return string.Format("v{0:00}.{1:00}.{2:00}.{3:00}", Major, Minor, Sub_1, Sub_2);
        }
    }

    /// <summary>
    /// Hardware version of a device.
    /// </summary>
    public class Hardware
    {
        public string Version { get; private set; }

        public Hardware(string version)
        {
            // A null version is stored as "", so ToString never returns null.
            Version = version ?? "";
        }

        public override string ToString()
        {
            return Version;
        }
    }

    /// <summary>
    /// Progress of a firmware update.
    /// </summary>
    public class UpdateProgress
    {
        public enum UpdateInfoType { NONE, TRANSFER }

        public UpdateInfoType Type { get; private set; }
        public int Progress { get; private set; }
        public Firmware Firmware { get; private set; }
        public int Value { get; private set; }

        public UpdateProgress(UpdateInfoType type, int progress, Firmware firmware, int value)
        {
            Type = type;
            Progress = progress;
            Firmware = firmware;
            Value = value;
        }
    }

    /// <summary>
    /// Status event of a device.
    /// </summary>
    public class DeviceStatusEventArgs : EventArgs
    {
        public string SerialNumber { get; private set; }
        public DeviceEvent Event { get; private set; }
        public string Info { get; private set; }
        public Error Error { get; private set; }
        public object[] Objects { get; private set; }

        public DeviceStatusEventArgs(string serialNumber, DeviceEvent deviceEvent, string info, Error error, object[] objects)
        {
            SerialNumber = serialNumber;
            Event = deviceEvent;
            Info = info;
            Error = error;
            Objects = objects;
        }
    }

    /// <summary>
    /// Event of a device.
    /// </summary>
    public class DeviceEventEventArgs : EventArgs
    {
        public DeviceEvent Event { get; private set; }

        public DeviceEventEventArgs(DeviceEvent deviceEvent)
        {
            Event = deviceEvent;
        }
    }

    public enum EthernetInterface { ETH_A, ETH_B }
}
