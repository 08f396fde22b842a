/*
 * Holds the connection options: the connection type and state, the end-of-text markers, the
 * supported baud rates, the shared transfer and timing settings, and the TCP/IP and serial address
 * records. Each connection class reads these values when it connects, sends or splits received
 * text. Connection_Settings is shared by reference, so a later change reaches the connection that
 * keeps it. Copy gives an independent snapshot.
 */
using System.ComponentModel.DataAnnotations;
using System.IO.Ports;
using System.Net;

namespace Zenmelor.Communication
{
    public enum ConnectionType { NONE, Serial, TCPIP, TCPIPServer }

    public enum ConnectionState
    {
        /// <summary>
        /// The Display descriptions give readable state texts. The upper-case names further down
        /// are aliases with the same values, so they compare equal to Connected and Disconnected.
        /// </summary>
        [Display(Description = "Connected")] Connected,
        [Display(Description = "Disconnected")] Disconnected,
        [Display(Description = "Connection lost")] LostConnection,
        [Display(Description = "Reconnecting")] Reconnecting,
        [Display(Description = "Unknown")] Unknown,
        CONNECTED = Connected, DISCONNECTED = Disconnected
    }

    public enum EOT_Chars { None, CR, LF, CR_LF, Null, EOT }

    public enum Baudrates
    {
        /// <summary>
        /// Each value equals its rate in baud, so casting to int gives the rate that Serial passes
        /// to SerialPort.
        /// </summary>
        Baud_1200 = 1200, Baud_2400 = 2400, Baud_4800 = 4800, Baud_9600 = 9600, Baud_19200 = 19200,
        Baud_38400 = 38400, Baud_57600 = 57600, Baud_115200 = 115200
    }

    /// <summary>
    /// Settings of a connection; the connection keeps this object, so a later change takes effect.
    /// </summary>
    public class Connection_Settings
    {
        public EOT_Chars Receive_EOT { get; set; } = EOT_Chars.CR_LF;
        public EOT_Chars Send_EOT { get; set; } = EOT_Chars.CR_LF;
        public int ReceiveBufferSize { get; set; } = 10000;
        public int SendBufferSize { get; set; } = 10000;
        /// <summary>
        /// Serial assigns ReceiveTimeout and SendTimeout to SerialPort.ReadTimeout and
        /// WriteTimeout, which are in milliseconds.
        /// </summary>
        public int ReceiveTimeout { get; set; } = 1000;
        public int SendTimeout { get; set; } = 1000;
        public int ReplyTimeout { get; set; } = 10;
        public bool NoDelay { get; set; }
        public bool Ping_Before_Connect { get; set; }
        public bool ByteMode { get; set; }
        public bool StarException { get; set; }
        public bool Autoreconnect { get; set; }

        internal Connection_Settings Copy()
        {
            // Every property is a value type or an enum, so this member-wise copy shares no state
            // with the original.
            return (Connection_Settings)MemberwiseClone();
        }
    }

    internal delegate void ConnectionSettingsEventHandler(object sender, ConnectionSettingsEventArgs e);

    public class TCPIP_Connection_Info
    {
        public IPAddress IPAddress { get; set; } = IPAddress.Loopback;
        public int Port { get; set; }
        public string Hostname { get; set; } = "";
    }

    public class Serial_Connection_Info
    {
        public string Port { get; set; } = "";
        public Baudrates Baud_Rate { get; set; } = Baudrates.Baud_38400;
        public int DataBits { get; set; } = 8;
        public Parity Parity { get; set; } = Parity.None;
        public StopBits StopBits { get; set; } = StopBits.One;
    }
}
