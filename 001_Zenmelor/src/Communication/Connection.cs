/*
 * Wraps either a TCP/IP or a serial transport behind one object. A Connect overload builds the
 * matching transport from its info, and the private Connect(ConnectionType, Socket) then
 * subscribes this object's handlers to that transport's DataSend, DataReceived and StatusChanged
 * events and starts it. Outgoing and incoming text flows back through ComDataSend and
 * ComDataReceived, which trim the configured end-of-transmission characters and parse a routing
 * header before re-raising the data with this connection as sender. IsConnected and State change
 * only when the transport reports a status, not from the return value of Connect. Type is set on
 * each connect attempt and decides which transport WriteData and Disconnect talk to.
 */
using System;
using System.Text.RegularExpressions;
using System.IO.Ports;
using System.Runtime;
using System.Windows.Forms;
using System.Xml.Schema;
using System.Net;
using System.Net.NetworkInformation;
using Zenmelor.Utils;
using Zenmelor.Devices;

namespace Zenmelor.Communication
{
    internal class Connection
    {
        /************************************************************************************************************/

        public string Name { get; set; }

        /// <summary>
        /// Set only by the constructor and ComStatusChanged; the private Connect uses a local of
        /// the same name, so a successful Connect does not by itself make IsConnected true.
        /// </summary>
        private bool isConnected;
        public bool IsConnected
        {
            get { return isConnected; }
        }

        /// <summary>
        /// Mirrors the last ConnectionState reported by the transport and starts as Disconnected.
        /// </summary>
        private ConnectionState state;
        public ConnectionState State
        {
            get { return state; }
            private set { state = value; }
        }

        /// <summary>
        /// Passed to each transport when it is created, and read again on every data event for the
        /// Send_EOT and Receive_EOT choice.
        /// </summary>
        private Connection_Settings settings;
        public Connection_Settings Settings
        {
            get { return settings; }
            set { settings = value; }
        }

        /// <summary>
        /// Set at construction, then overwritten with TCPIP or Serial by every connect attempt,
        /// including a failed one.
        /// </summary>
        private ConnectionType type;
        public ConnectionType Type
        {
            get { return type; }
            private set { type = value; }
        }

        /// <summary>
        /// Null until the first TCP/IP Connect call, so TCPIP_Info returns null before then.
        /// </summary>
        private TCPIP tcpip;
        public TCPIP_Connection_Info TCPIP_Info
        {
            get { return tcpip != null ? tcpip.Info : null; }
        }

        /// <summary>
        /// Null until the first serial Connect call; Get_Serial_Baudrate and Change_Serial_Baudrate
        /// require it to exist.
        /// </summary>
        private Serial serial;
        public Serial_Connection_Info Serial_Info
        {
            get { return serial != null ? serial.Info : null; }
        }

        /************************************************************************************************************/

        public event DataEventHandler DataReceived;
        public event DataEventHandler DataSend;
        public event ConnectionStatusEventHandler StatusChanged;
        public delegate void DataEventHandler(object sender, DataEventArgs e);
        public delegate void ConnectionStatusEventHandler(object sender, ConnectionStatusEventArgs e);

        public Connection(ConnectionType type)
        {
            this.Name = "";
            this.settings = new Connection_Settings();
            this.type = type;
            this.isConnected = false;
            this.state = global::Zenmelor.Communication.ConnectionState.Disconnected;
        }

        /// <summary>
        /// Binds the combo box to the port names present at this moment; ports added or removed
        /// later appear only after another call.
        /// </summary>
        internal static void Update_SerialPortSelection(ComboBox cb)
        {
            string[] portnames = SerialPort.GetPortNames();
            cb.DataSource = portnames;
        }

        /// <summary>
        /// Sends one ICMP echo with a 1000 ms timeout; any status other than Success, or any
        /// exception from Send, yields false, and the Ping is disposed in every case.
        /// </summary>
        public static bool Check_Connection(IPAddress ip)
        {
            Ping p = new Ping();
            try
            {
                PingReply reply = p.Send(ip, 1000);
                if (reply.Status == IPStatus.Success)
                {
                    return true;
                }
            }
            catch (Exception) { }
            finally { p.Dispose(); }
            return false;
        }

        public bool Connect(TCPIP_Connection_Info info)
        {
            return Connect(info, null as System.Net.Sockets.Socket);
        }

        public bool Connect(TCPIP_Connection_Info info, System.Net.Sockets.Socket socket)
        {
            // Computed before the transport is replaced, so a previous server role carries over: a
            // TCPIPServer connection has Type TCPIP after its first connect, yet a second Connect
            // still sees tcpip.isServer and keeps listening.
            bool listen = type == ConnectionType.TCPIPServer || (tcpip != null && tcpip.isServer);
        
            if (tcpip == null)
            {
                tcpip = new TCPIP(info, this.settings, this.Name, listen);
            }
            else
            {
                // The previous transport is disconnected before it is dropped and replaced with
                // one built from the new info.
                tcpip.Disconnect(-1);
                tcpip = new TCPIP(info, this.settings, this.Name, listen);
            }

            // A supplied socket is handed to TCPIP.Connect(Socket); without one the transport runs
            // its own TCPIP.Connect().
            if(socket == null)
            {
                return Connect(ConnectionType.TCPIP);
            }
            else
            {
                return Connect(ConnectionType.TCPIP, socket);
            }
        }

        /// <summary>
        /// Follows the TCP/IP overload: any previous serial transport is disconnected and replaced,
        /// then the shared private Connect starts the new one.
        /// </summary>
        public bool Connect(Serial_Connection_Info info)
        {
            if (serial == null)
            {
                serial = new Serial(info, this.settings, this.Name);
            }
            else
            {
                serial.Disconnect();
                serial = new Serial(info, this.settings, this.Name);
            }
            return Connect(ConnectionType.Serial);
        }

        private bool Connect(ConnectionType contype)
        {
            return Connect(contype, null as System.Net.Sockets.Socket);
        }

        /// <summary>
        /// Subscribes before connecting so that status and data raised during the transport's
        /// Connect already reach this object, and removes the same three handlers on failure so a
        /// failed attempt leaves no subscription behind. Removal with freshly created delegates
        /// works because delegates to the same method on the same instance compare equal. Any type
        /// other than TCPIP or Serial falls through and returns false.
        /// </summary>
        private bool Connect(ConnectionType contype, System.Net.Sockets.Socket socket)
        {
            bool isConnected = false;
            // Type is committed before the attempt, so WriteData and Disconnect target this
            // transport even if connecting fails.
            type = contype;
            switch (contype)
            {
                case ConnectionType.TCPIP:
                    bool tcp_connected = false;
                    tcpip.DataSend += new DataEventHandler(ComDataSend);
                    tcpip.DataReceived += new DataEventHandler(ComDataReceived);
                    tcpip.StatusChanged += new TCPIP.ConnectionStatusEventHandler(ComStatusChanged);
                    if (socket == null)
                    {
                        tcp_connected = tcpip.Connect();
                    }
                    else
                    {
                        tcp_connected = tcpip.Connect(socket);
                    }
                    if (tcp_connected)
                    {
                        isConnected = true;
                    }
                    else
                    {
                        tcpip.DataSend -= new DataEventHandler(ComDataSend);
                        tcpip.DataReceived -= new DataEventHandler(ComDataReceived);
                        tcpip.StatusChanged -= new TCPIP.ConnectionStatusEventHandler(ComStatusChanged);
                    }
                    break;
                case ConnectionType.Serial:
                    serial.DataSend += new DataEventHandler(ComDataSend);
                    serial.DataReceived += new DataEventHandler(ComDataReceived);
                    serial.StatusChanged += new Serial.ConnectionStatusEventHandler(ComStatusChanged);
                    if (serial.Connect())
                    {
                        isConnected = true;
                    }
                    else
                    {
                        serial.DataSend -= new DataEventHandler(ComDataSend);
                        serial.DataReceived -= new DataEventHandler(ComDataReceived);
                        serial.StatusChanged -= new Serial.ConnectionStatusEventHandler(ComStatusChanged);
                    }
                    break;
            }
            return isConnected;
        }

        public bool Reconnect()
        {
            // Returns false at once when already connected; otherwise it reuses the transport
            // object from the last Connect call, with its original info, and attaches the handlers
            // again.
            return !(this.IsConnected) && Connect(this.Type);
        }

        public bool Disconnect()
        {
            return Disconnect(-1);
        }

        /// <summary>
        /// A transport that was never created counts as already disconnected and returns true; a
        /// Type that is neither TCPIP nor Serial returns false.
        /// </summary>
        public bool Disconnect(int timeout)
        {
            bool disconnected = false;
            switch (Type)
            {
                case ConnectionType.TCPIP:
                    if (tcpip == null)
                    {
                        return true;
                    }
                    // Data handlers are removed first so nothing is forwarded during teardown,
                    // while StatusChanged is removed only after the call, so a status the
                    // transport raises inside Disconnect still updates IsConnected and State.
                    tcpip.DataSend -= new DataEventHandler(ComDataSend);
                    tcpip.DataReceived -= new DataEventHandler(ComDataReceived);
                    disconnected = tcpip.Disconnect(timeout);
                    tcpip.StatusChanged -= new TCPIP.ConnectionStatusEventHandler(ComStatusChanged);
                    break;
                case ConnectionType.Serial:
                    if (serial == null)
                    {
                        return true;
                    }
                    serial.DataSend -= new DataEventHandler(ComDataSend);
                    serial.DataReceived -= new DataEventHandler(ComDataReceived);
                    disconnected = serial.Disconnect();
                    serial.StatusChanged -= new Serial.ConnectionStatusEventHandler(ComStatusChanged);
                    break;
            }
            return disconnected;
        }

        public bool Disconnect_Async(bool reuseSocket)
        {
            return Disconnect_Async(-1,reuseSocket);
        }

        /// <summary>
        /// Unlike Disconnect, the TCP/IP branch keeps the StatusChanged handler attached, so a
        /// status the transport reports after the asynchronous close still reaches
        /// ComStatusChanged. The serial branch matches the synchronous one and ignores timeout and
        /// reuseSocket.
        /// </summary>
        public bool Disconnect_Async(int timeout, bool reuseSocket)
        {
            bool disconnected = false;
            switch (Type)
            {
                case ConnectionType.TCPIP:
                    if (tcpip == null)
                    {
                        return true;
                    }
                    tcpip.DataSend -= new DataEventHandler(ComDataSend);
                    tcpip.DataReceived -= new DataEventHandler(ComDataReceived);
                    disconnected = tcpip.Disconnect_Async(timeout, reuseSocket);
                    break;
                case ConnectionType.Serial:
                    if (serial == null)
                    {
                        return true;
                    }
                    serial.DataSend -= new DataEventHandler(ComDataSend);
                    serial.DataReceived -= new DataEventHandler(ComDataReceived);
                    disconnected = serial.Disconnect();
                    serial.StatusChanged -= new Serial.ConnectionStatusEventHandler(ComStatusChanged);
                    break;
            }
            return disconnected;
        }

        /// <summary>
        /// Routes by Type and returns false when the matching transport was never created or Type
        /// is neither TCPIP nor Serial.
        /// </summary>
        public bool WriteData(string s, bool useEOT)
        {
            bool success = false;
            switch (Type)
            {
                case ConnectionType.TCPIP:
                    if (tcpip != null)
                    {
                        success = tcpip.WriteData(s, useEOT);
                    }
                    break;
                case ConnectionType.Serial:
                    if (serial != null)
                    {
                        success = serial.WriteData(s, useEOT);
                    }
                    break;
            }
            return success;
        }

        /// <summary>
        /// Byte-array form of the string overload, with the same routing and the same false result.
        /// </summary>
        public bool WriteData(byte[] b, bool useEOT)
        {
            bool success = false;
            switch (Type)
            {
                case ConnectionType.TCPIP:
                    if (tcpip != null)
                    {
                        success = tcpip.WriteData(b, useEOT);
                    }
                    break;
                case ConnectionType.Serial:
                    if (serial != null)
                    {
                        success = serial.WriteData(b, useEOT);
                    }
                    break;
            }
            return success;
        }

        public Baudrates Get_Serial_Baudrate()
        {
            // Casts the port's integer rate to Baudrates; a rate with no named member still comes
            // back as its numeric value.
            return (Baudrates)serial.Port.BaudRate;
        }

        public void Change_Serial_Baudrate(Baudrates rate)
        {
            serial.Port.BaudRate = (int)rate;
            // Discarding the input buffer drops bytes that arrived at the old rate, which would
            // otherwise be read as if received at the new one.
            serial.Port.DiscardInBuffer();
        }

        private void ComStatusChanged(object sender, ConnectionStatusEventArgs e)
        {
            ConnectionState state = e.State;
            // Only Connected sets isConnected; every other state clears it.
            switch (state)
            {
                case ConnectionState.Connected:
                    isConnected = true;
                    break;
                default:
                    isConnected = false;
                    break;
            }
            this.State = e.State;
            if (StatusChanged != null)
            {
                // The transport's event args are forwarded unchanged, with this connection as
                // sender.
                StatusChanged(this, e);
            }
        }

        private void Raise_DataSend(object sender, DataEventArgs e)
        {
            if (DataSend != null)
            {
                DataSend(sender, e);
            }
        }

        private void ComDataSend(object sender, DataEventArgs e)
        {
            // Any exception while trimming, parsing or inside a DataSend subscriber is caught here
            // and does not reach the transport.
            try
            {
                string strippeddata = "";
                // TrimEnd strips every trailing occurrence of the listed characters, not just one
                // terminator: with CR_LF, "GET\r\n\r\n" becomes "GET", while with CR alone
                // "GET\r\n" is left unchanged because its last character is LF.
                switch (Settings.Send_EOT)
                {
                    case EOT_Chars.CR:
                        strippeddata = e.RawData.TrimEnd('\r');
                        break;
                    case EOT_Chars.CR_LF:
                        strippeddata = e.RawData.TrimEnd('\r', '\n');
                        break;
                    case EOT_Chars.EOT:
                        strippeddata = e.RawData.TrimEnd('\u0004');
                        break;
                    case EOT_Chars.LF:
                        strippeddata = e.RawData.TrimEnd('\n');
                        break;
                    case EOT_Chars.Null:
                        strippeddata = e.RawData.TrimEnd('\0');
                        break;
                    default: //No EOT, no need to strip
                        strippeddata = e.RawData;
                        break;
                }
                // A message that is empty after trimming, such as a lone terminator, raises no
                // event; the new args keep the untrimmed RawBytes and RawData, while Data becomes
                // the header-free payload from Match_Transmit_Header.
                if (strippeddata != "")
                {
                    Raise_DataSend(this, new DataEventArgs(e.RawBytes, e.RawData, Match_Transmit_Header(strippeddata)));
                }
            }
            catch { }
        }

        private void Raise_DataReceived(object sender, DataEventArgs e)
        {
            if (DataReceived != null)
            {
                // The sender argument is ignored, so subscribers always see this connection as
                // sender.
                DataReceived(this, e);
            }
        }

        private void ComDataReceived(object sender, DataEventArgs e)
        {
            string strippeddata = "";
            // Uses Receive_EOT, which can differ from Send_EOT, with the same trailing-trim rules
            // as ComDataSend; there is no try/catch here, so an exception propagates back to the
            // transport that raised the event.
            switch (Settings.Receive_EOT)
            {
                case EOT_Chars.CR:
                    strippeddata = e.RawData.TrimEnd('\r');
                    break;
                case EOT_Chars.CR_LF:
                    strippeddata = e.RawData.TrimEnd('\r', '\n');
                    break;
                case EOT_Chars.EOT:
                    strippeddata = e.RawData.TrimEnd('\u0004');
                    break;
                case EOT_Chars.LF:
                    strippeddata = e.RawData.TrimEnd('\n');
                    break;
                case EOT_Chars.Null:
                    strippeddata = e.RawData.TrimEnd('\0');
                    break;
                default: //No EOT, no need to strip
                    strippeddata = e.RawData;
                    break;
            }

            // Empty results are dropped, and Match_Receive_Header supplies both the header and the
            // Data payload.
            if (strippeddata != "")
            {
                Raise_DataReceived(this, new DataEventArgs(e.RawBytes, e.RawData, Match_Receive_Header(strippeddata)));
            }
        }

        internal static Header_Information Match_Receive_Header(string data)
        {
            // The input goes through Utils.Replace_Control_Chars with an empty replacement before
            // matching, and the fallback Data is that result rather than the original string.
            string replaced = Utils.Utils.Replace_Control_Chars(data, "");

            //Parse the incoming string and take the first part as source. - source#port>>destination#port reply string
            Match samples = Regex.Match(replaced, @"^\s*(\w+)#(\w+)>>(\w+)#(\w+)\s+([\w\W]+)", RegexOptions.Compiled | RegexOptions.IgnoreCase);
            // Example: "pc#1>>xpp#2 OK done" gives Data "OK done", Source "PC", SourcePort "1",
            // Destination "XPP" and DestinationPort "2". Header parts are upper-cased but the
            // payload is not, and a header with no text after the whitespace does not match.
            if (samples.Success)
            {
                return new Header_Information(samples.Groups[5].Value, samples.Groups[1].Value.ToUpper(), samples.Groups[2].Value.ToUpper(), samples.Groups[3].Value.ToUpper(), samples.Groups[4].Value.ToUpper());
            }

            //Parse the incoming string and take the first part as source. - source>port#destport reply string
            samples = Regex.Match(replaced, @"^\s*(\w+)>(\w+)#(\w+)\s+([\w\W]+)", RegexOptions.Compiled | RegexOptions.IgnoreCase);
            // This form has no source port: "xpp>a#3 OK" gives Source "XPP", SourcePort "",
            // Destination "A", DestinationPort "3" and Data "OK".
            if (samples.Success)
            {
                return new Header_Information(samples.Groups[4].Value, samples.Groups[1].Value.ToUpper(), "", samples.Groups[2].Value.ToUpper(), samples.Groups[3].Value.ToUpper());
            }

            // With no match every header field is null, which sets it apart from a matched header
            // with an omitted part, stored as an empty string.
            return new Header_Information(replaced, null, null, null, null);
        }

        /// <summary>
        /// Tries four transmit forms from the fullest to the barest, and each omitted leading part
        /// becomes an empty string; unlike the receive side, the input is matched as given.
        /// </summary>
        internal static Header_Information Match_Transmit_Header(string data)
        {
            Match samples;

            //HOST#PORT>>XPP#PORT COMMAND
            samples = Regex.Match(data, @"^\s*(\w+)#(\w+)>>(\w+)#(\w+)\s+([\w\W]+)", RegexOptions.Compiled | RegexOptions.IgnoreCase);
            if (samples.Success)
            {
                return new Header_Information(samples.Groups[5].Value, samples.Groups[1].Value.ToUpper(), samples.Groups[2].Value.ToUpper(), samples.Groups[3].Value.ToUpper(), samples.Groups[4].Value.ToUpper());
            }

            //#PORT>>XPP#PORT COMMAND
            samples = Regex.Match(data, @"^\s*#(\w+)>>(\w+)#(\w+)\s+([\w\W]+)", RegexOptions.Compiled | RegexOptions.IgnoreCase);
            // Example: "#7>>xpp#2 RUN" gives Source "", SourcePort "7", Destination "XPP",
            // DestinationPort "2" and Data "RUN"; the first pattern cannot take it because that
            // needs a word character before the first '#'.
            if (samples.Success)
            {
                return new Header_Information(samples.Groups[4].Value, "", samples.Groups[1].Value.ToUpper(), samples.Groups[2].Value.ToUpper(), samples.Groups[3].Value.ToUpper());
            }

            //>>XPP#PORT COMMAND
            samples = Regex.Match(data, @"^\s*>>(\w+)#(\w+)\s+([\w\W]+)", RegexOptions.Compiled | RegexOptions.IgnoreCase);
            if (samples.Success)
            {
                return new Header_Information(samples.Groups[3].Value, "", "", samples.Groups[1].Value.ToUpper(), samples.Groups[2].Value.ToUpper());
            }

            //>>#PORT COMMAND
            samples = Regex.Match(data, @"^\s*>>#(\w+)\s+([\w\W]+)", RegexOptions.Compiled | RegexOptions.IgnoreCase);
            // Example: ">>#4 STOP" sets only DestinationPort "4", with Data "STOP" and the other
            // address parts empty.
            if (samples.Success)
            {
                return new Header_Information(samples.Groups[2].Value, "", "", "", samples.Groups[1].Value.ToUpper());
            }

            return new Header_Information(data, null, null, null, null);
        }
    }
}
