/*
 * Wraps one TCP connection, either as a client that dials out or as a server that waits for a
 * single incoming client, and turns the byte stream into framed messages. Connect obtains a
 * socket, converts the configured send and receive terminators, and starts one background reader
 * thread (Read for text framing, Read_ByteMode for raw byte framing). Each reader pass calls
 * IsConnected, which may close and rebuild the socket when Autoreconnect is set, then splits
 * buffered data at the receive terminator and raises DataReceived once per frame. WriteData sends
 * bytes, optionally followed by the send terminator, and raises DataSend. Connect must run before
 * WriteData, because it fills the socket and terminator fields that WriteData and the readers
 * share with Disconnect.
 */
using Zenmelor.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Net.NetworkInformation;

namespace Zenmelor.Communication
{
    /// <summary>
    /// Implements a socket connection different from com ports. TCPIP sockets are able to transfer data from one PC to another.
    /// </summary>
    internal class TCPIP
    {
        /// <summary>
        /// Used only in client mode. It is created fresh on each ConnectSocket call and closed by
        /// Disconnect and by the reconnect path when isServer is false.
        /// </summary>
        TcpClient tcpClient;
        /// <summary>
        /// Lives only inside InitServer; it is stopped right after one client is accepted, so no
        /// further connections are queued.
        /// </summary>
        TcpListener tcpListener;
        /// <summary>
        /// The active socket in both modes; ConnectSocket replaces it on reconnect, and Disconnect
        /// sets it to null, after which IsConnected returns false.
        /// </summary>
        Socket socket;
        /// <summary>
        /// Loop flag for the reader thread. Connect sets it only once the socket reports Connected,
        /// and Disconnect clears it before closing anything so the reader loop can exit on its own.
        /// </summary>
        private bool _continue;
        Thread _readThread;
        /// <summary>
        /// Receive terminator as a string, set by Connect; the empty string means no terminator,
        /// which makes the readers hand on data as it arrives.
        /// </summary>
        string receiveEOT;
        /// <summary>
        /// Send terminator as encoded bytes. It stays null until Connect is given a non-null
        /// socket, so WriteData with useEOT fails before that.
        /// </summary>
        byte[] sendEOT;

        /// <summary>
        /// Chooses between accepting through a listener and dialling with a TcpClient; the
        /// three-argument constructor leaves it false, so that instance acts as a client.
        /// </summary>
        internal bool isServer;

        readonly Connection_Settings settings;
        TCPIP_Connection_Info info;
        public Connection_Settings Settings
        {
            get { return settings; }
        }
        public TCPIP_Connection_Info Info
        {
            get { return info; }
            set { info = value; }
        }

        public string name { get; private set; }

        public delegate void ConnectionStatusEventHandler(object sender, ConnectionStatusEventArgs e);
        public event ConnectionStatusEventHandler StatusChanged;
        public delegate void DataEventHandler(object sender, DataEventArgs e);
        /// <summary>
        /// Raised on the reader thread, once for each complete frame, or once per pass when no
        /// terminator is configured.
        /// </summary>
        public event Connection.DataEventHandler DataReceived;
        /// <summary>
        /// Raised after each Send with exactly the bytes passed to the socket, including the
        /// terminator when one was appended.
        /// </summary>
        public event Connection.DataEventHandler DataSend;
        /// <summary>
        /// Only stores its arguments; no socket is opened until Connect is called.
        /// </summary>
        public TCPIP(TCPIP_Connection_Info info, Connection_Settings settings, string name)
        {
            this.name = name;
            this.info = info;
            this.settings = settings;
        }
        public TCPIP(TCPIP_Connection_Info info, Connection_Settings settings, string name, bool _isServer)
        {
            this.name = name;
            this.info = info;
            this.settings = settings;
            isServer = _isServer;
        }

        /// <summary>
        /// Blocks the caller with no time limit, checking for a pending client every 200 ms, then
        /// accepts one socket and stops the listener. The backlog of 1 and the immediate Stop keep
        /// this to a single peer, and ExclusiveAddressUse is switched off so the listener does not
        /// claim the address exclusively when it is created again on reconnect.
        /// </summary>
        private Socket InitServer(TCPIP_Connection_Info _info)
        {
            tcpListener = new TcpListener(_info.IPAddress, _info.Port);
            tcpListener.ExclusiveAddressUse = false;
            tcpListener.Start(1);
            while (!tcpListener.Pending())
            {
                Thread.Sleep(200);
            }

            Socket s = tcpListener.AcceptSocket();
            tcpListener.Stop();
            return s;
        }
        /// <summary>
        /// Returns a connected socket and also stores it in the socket field, or returns null when
        /// no connection was made. In server mode this blocks until a client connects; in client
        /// mode a new TcpClient is built and configured from Settings before dialling.
        /// </summary>
        private Socket ConnectSocket()
        {
            if (isServer)
            {
                socket = InitServer(info);
                return socket;
            }
            else
            {
                IPEndPoint endPoint = new IPEndPoint(info.IPAddress, info.Port);
                tcpClient = new TcpClient(AddressFamily.InterNetwork);
                socket = tcpClient.Client;

                // Buffer sizes, timeouts and NoDelay are applied before Connect so they hold from
                // the first byte; ReceiveBufferSize is also the size of the reader buffers.
                tcpClient.ReceiveBufferSize = Settings.ReceiveBufferSize;
                tcpClient.SendBufferSize = Settings.SendBufferSize;
                tcpClient.ReceiveTimeout = Settings.ReceiveTimeout;
                tcpClient.SendTimeout = Settings.SendTimeout;
                tcpClient.NoDelay = Settings.NoDelay;
                tcpClient.LingerState.Enabled = false;

                Ping ping = new Ping();
                // With Ping_Before_Connect off, the first condition short-circuits and no ping is
                // sent. Otherwise a single ping with a 1000 ms timeout decides whether to dial at
                // once.
                if (!settings.Ping_Before_Connect || ping.Send(info.IPAddress, 1000).Status == IPStatus.Success)//first ping to see if device is available
                {
                    // A failed connect in this branch returns null right away and skips the
                    // Connected check below.
                    try { tcpClient.Connect(endPoint); }
                    catch { return null; }
                }
                else
                {// try to ping again 5 times
                    // After a failed first ping, up to five more pings are tried, each waiting up
                    // to 1000 ms, so the caller can wait about six seconds before ConnectSocket
                    // gives up.
                    bool connected = false;
                    for (int i = 0; i < 5; i++)
                    {
                        if (ping.Send(info.IPAddress, 1000).Status == IPStatus.Success)
                        {
                            connected = true;
                            break;
                        }
                    }
                    if (connected)
                    {
                        // A failure here is swallowed; the Connected check below decides the
                        // result, so a refused connection ends as null.
                        try { tcpClient.Connect(endPoint); }
                        catch { }
                    }
                }
                if (tcpClient != null && tcpClient.Connected)
                {
                    return socket;
                }
                else
                {
                    // An unconnected client is closed before returning null, so the reconnect path
                    // does not keep an unused TcpClient open.
                    try { tcpClient.Close(); }
                    catch { }
                    return null;
                }
            }
        }
        /// <summary>
        /// Method that connects to the specified TCPIP socket
        /// </summary>
        public bool Connect()
        {
            // Returns false when ConnectSocket yields null, because Connect(Socket) rejects a null
            // socket.
            return Connect(ConnectSocket());
        }
        /// <summary>
        /// Accepts any socket, which lets code in the same assembly hand in one that was created
        /// elsewhere. It returns false only for a null socket or an exception; an unconnected
        /// socket still returns true after raising a Disconnected status. A reader thread is
        /// started only when none is alive, so a second call does not start a second reader.
        /// </summary>
        internal bool Connect(Socket newSocket)
        {
            try
            {
                socket = newSocket;
                if (socket != null)
                {
                    // Maps the configured receive terminator to a string; EOT_Chars.None gives the
                    // empty string that turns off framing, and any value not listed falls back to
                    // NUL.
                    switch (Settings.Receive_EOT)
                    {
                        case EOT_Chars.LF:
                            receiveEOT = "\n";
                            break;
                        case EOT_Chars.CR:
                            receiveEOT = "\r";
                            break;
                        case EOT_Chars.CR_LF:
                            receiveEOT = "\r\n";
                            break;
                        case EOT_Chars.Null:
                            receiveEOT = "\0";
                            break;
                        case EOT_Chars.EOT:
                            receiveEOT = "\u0004";
                            break;
                        case EOT_Chars.None:
                            receiveEOT = "";
                            break;
                        default:
                            receiveEOT = "\0";
                            break;
                    }
                    string endOfTransmission = "";
                    // Same mapping for the send side. It is then encoded with the shared encoding,
                    // so a CR_LF terminator becomes whatever bytes that encoding gives for the two
                    // characters.
                    switch (Settings.Send_EOT)
                    {
                        case EOT_Chars.LF:
                            endOfTransmission = "\n";
                            break;
                        case EOT_Chars.CR:
                            endOfTransmission = "\r";
                            break;
                        case EOT_Chars.CR_LF:
                            endOfTransmission = "\r\n";
                            break;
                        case EOT_Chars.Null:
                            endOfTransmission = "\0";
                            break;
                        case EOT_Chars.EOT:
                            endOfTransmission = "\u0004";
                            break;
                        case EOT_Chars.None:
                            endOfTransmission = "";
                            break;
                        default:
                            endOfTransmission = "\0";
                            break;
                    }
                    sendEOT = EncodingUtils.GetEncoding().GetBytes(endOfTransmission);
                    if (socket.Connected)
                    {
                        if (StatusChanged != null)
                        {
                            StatusChanged(this, new ConnectionStatusEventArgs(ConnectionState.Connected, new Message(Status.Complete, "Connection established!", Error.None)));
                        }
                        // Must be true before the thread starts, otherwise the reader's while loop
                        // ends at once.
                        _continue = true;
                        // Resets the time reference the text reader uses to pace the terminator it
                        // sends back.
                        lastNoDelaySend = DateTime.UtcNow;
                        if (_readThread == null || !_readThread.IsAlive)
                        {
                            // ByteMode picks the raw reader, which drops the terminator from each
                            // frame; the text reader keeps the terminator at the end of each
                            // frame.
                            if (!settings.ByteMode)
                                _readThread = new Thread(Read);
                            else
                                _readThread = new Thread(Read_ByteMode);
                            _readThread.Name = name + " " + info.IPAddress.ToString() + " " + info.Port.ToString() + " read";
                            _readThread.Priority = ThreadPriority.Normal;
                            // A background thread does not keep the process alive if the owner
                            // never calls Disconnect.
                            _readThread.IsBackground = true;
                            _readThread.Start();
                        }

                    }
                    else
                    {//Could not connect!
                        if (StatusChanged != null)
                        {
                            StatusChanged(this, new ConnectionStatusEventArgs(ConnectionState.Disconnected, new Message(Status.Error, "Connection could not be established!", Error.Connection)));
                        }
                    }
                }
                else return false;
            }
            catch (Exception ex)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Gibt true, wenn die TPCIP Verbindung besteht, false wenn diese nicht besteht. Diese Funktion pr?ft es durch einen Polling-Request und es wird somit auch auf die verf?gbaren Daten gepr?ft.
        /// </summary>
        /// <returns>True, wenn die Verbindung noch besteht, sonst false</returns>
        public bool IsConnected()
        {
            try
            {
                if (socket != null && _continue)
                {
                    if (socket.Connected)
                    {
                        // A Poll for read that succeeds with no bytes available means the peer has
                        // closed. For example, a peer that shuts down gives Poll true and
                        // Available 0, so result is false; waiting data makes Available non-zero,
                        // so result stays true.
                        bool result = !((socket.Poll(5, SelectMode.SelectRead) && (socket.Available == 0)));//true when still connected!
                        if (StatusChanged != null && !result)
                        {
                            StatusChanged(this, new ConnectionStatusEventArgs(ConnectionState.LostConnection, new Message(Status.Error, "Lost connection!", Error.Connection_Lost)));
                        }
                        if (!result)
                        {//connection to device lost, trying to reconnect!
                            if (Settings.Autoreconnect)
                            {
                                if (StatusChanged != null)
                                {
                                    StatusChanged(this, new ConnectionStatusEventArgs(ConnectionState.Reconnecting, new Message(Status.Error, "Attempting to reconnect!", Error.Connection_ReConnect)));
                                }
                                // Server mode closes the accepted socket with a one-second linger;
                                // client mode closes the TcpClient, which also owns the socket.
                                if (isServer)
                                    socket.Close(1);
                                else
                                    tcpClient.Close();

                                Thread.Sleep(1000); //give it some time

                                // The new socket replaces the old one in place; the reader keeps
                                // using the field, so it picks up the new connection on its next
                                // pass.
                                socket = ConnectSocket();
                                if (socket != null)
                                {
                                    if (StatusChanged != null)
                                    {
                                        StatusChanged(this, new ConnectionStatusEventArgs(ConnectionState.Connected, new Message(Status.Complete, "Reconnection attempt successful!", Error.None)));
                                    }
                                    // Re-enters IsConnected to poll the new socket. With
                                    // Autoreconnect on, each further failed poll repeats the
                                    // close, wait and reconnect cycle.
                                    return IsConnected();
                                }
                                else
                                {
                                    return false;
                                }
                            }
                            else
                            {//close connection because no autoreconnect is set
                                // When this runs on the reader thread, Disconnect notices that it
                                // is the current thread and skips waiting on it, and clearing
                                // _continue ends the reader loop.
                                Disconnect(-1);
                                return false;
                            }
                        }
                        else return result;
                    }
                    else
                    {
                        // The socket reports not connected without a poll. The same rebuild
                        // follows, but no LostConnection or success status is raised on this path.
                        if (Settings.Autoreconnect)
                        {
                            if (StatusChanged != null)
                            {
                                StatusChanged(this, new ConnectionStatusEventArgs(ConnectionState.Reconnecting, new Message(Status.Error, "Attempting to reconnect!", Error.Connection_ReConnect)));
                            }
                            if (isServer)
                                socket.Close(1);
                            else
                                tcpClient.Close();

                            Thread.Sleep(1000); //give it some time

                            socket = ConnectSocket();
                            if (socket != null)
                            {
                                return IsConnected();
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {//close connection because no autoreconnect is set
                            Disconnect(-1);
                            return false;
                        }
                    }
                }
                else return false;
            }
            catch (Exception ex)
            {
                // Any exception, including use of a socket closed by another thread, is reported
                // as not connected.
                return false;
            }
        }
        /// <summary>
        /// Method that writes a string to the TCPIP socket
        /// </summary>
        /// <param name="s">String containing the information that should be transmitted</param>
        /// <param name="useEOT">Should the EOT character be transmitted at the end of the string</param>
        /// <returns>True, if the string could be transmitted, else false</returns>
        public bool WriteData(string s, bool useEOT)
        {
            // Encodes with the same shared encoding the readers use to decode, so text sent and
            // received round-trips through one encoding.
            return WriteData(EncodingUtils.GetEncoding().GetBytes(s), useEOT);
        }

        internal Socket GetSocket()
        {
            return socket;
        }
        /// <summary>
        /// Method that writes a Byte-Array to the TCPIP socket
        /// </summary>
        /// <param name="b">Byte array containing the information that should be transmitted</param>
        /// <param name="useEOT">Should the EOT character be transmitted at the end of the Byte-Array</param>
        /// <returns>True, if the Byte-Array could be transmitted, else false</returns>
        public bool WriteData(byte[] b, bool useEOT)
        {
            try
            {
                int s = 0;
                if (useEOT)
                {
                    byte[] b2 = new byte[b.Length + sendEOT.Length];
                    b.CopyTo(b2, 0);
                    sendEOT.CopyTo(b2, b2.Length - sendEOT.Length);
                    s = socket.Send(b2);
                    // Recording each send lets the text reader wait at least 25 ms after a write
                    // before sending its own terminator.
                    lastNoDelaySend = DateTime.UtcNow;
                    // Exceptions from DataSend handlers are swallowed, so a failing handler cannot
                    // turn a completed send into false.
                    try
                    {
                        if (DataSend != null)
                        {
                            DataSend(this, new DataEventArgs(b2, EncodingUtils.GetEncoding().GetString(b2)));
                        }
                    }
                    catch { }
                }
                else
                { //if no end of transmission character is sent
                    s = socket.Send(b);
                    lastNoDelaySend = DateTime.UtcNow;
                    try
                    {
                        if (DataSend != null)
                        {
                            DataSend(this, new DataEventArgs(b, EncodingUtils.GetEncoding().GetString(b)));
                        }
                    }
                    catch { }
                }
                // Only a send of zero bytes counts as failure here; any positive count is reported
                // as success.
                if (s == 0)
                {
                    return false;
                }

            }
            catch (Exception ex)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Method that closes the TCPIP socket
        /// </summary>
        /// <param name="_timeout">disconnect timeout, seconds, -1 - default, wait remaining data</param>
        public bool Disconnect(int _timeout)
        {
            _continue = false;
            try
            {
                if (socket != null)
                {
                    try
                    {
                        // Waiting on the current thread would stall for the full 10 seconds, so
                        // the check skips the wait when IsConnected called Disconnect from the
                        // reader loop.
                        if (_readThread != null && _readThread != Thread.CurrentThread)
                        {
                            DateTime waitToStop = DateTime.Now.AddSeconds(10);//wait 10 seconds for the read thread to stop
                            while (_readThread != null && _readThread.IsAlive && (waitToStop - DateTime.Now).TotalSeconds >= 0)
                            {
                                Thread.Sleep(10);
                                // _continue is cleared again on each wait step, because a
                                // reconnect running in IsConnected can still be using the socket
                                // while this loop waits.
                                _continue = false;
                            }
                            _readThread.Abort();
                            _readThread = null;
                        }
                    }
                    catch { }
                    #region close socket
                    //closing the socket like this is best: http://msdn.microsoft.com/de-de/library/system.net.sockets.socket.disconnect(v=VS.90).aspx

                    if (_timeout < 0)//default
                    {
                        // With lingering enabled, Disconnect(false) shuts the connection down and
                        // lets queued data go out; the socket is not reused afterwards.
                        socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.DontLinger, false);
                        socket.Disconnect(false);
                        //This causes the server socket to be placed in a TIME_WAIT state. 
                        //A server socket in a TIME_WAIT state can't be reused if multiple connections were established on that local endpoint (a port in most cases).
                        //If this is the only connection established, then it's safe to assume it can be reused.
                    }
                    else if (_timeout == 0)//close now
                    {
                        // DontLinger set to true with Close(0) drops the connection without
                        // waiting for unsent data.
                        socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.DontLinger, true);
                        socket.Close(0);
                    }
                    else//timeout specified
                    {
                        socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.DontLinger, false);
                        socket.Close(_timeout);//wait x seconds for remaining data
                    }
                    // In client mode the TcpClient is closed as well, since it holds its own
                    // reference to the socket.
                    if (!isServer)
                    {
                        tcpClient.Close();
                    }
                    // Clearing the field makes later IsConnected calls return false and later
                    // WriteData calls fail.
                    socket = null;

                    #endregion
                }
                if (StatusChanged != null)
                {
                    StatusChanged(this, new ConnectionStatusEventArgs(ConnectionState.Disconnected, new Message(Status.Error, "Socket closed!", Error.None)));
                }
                return true;
            }
            catch (Exception ex)
            {
                if (StatusChanged != null)
                {
                    StatusChanged(this, new ConnectionStatusEventArgs(ConnectionState.Disconnected, new Message(Status.Error, "Error closing socket!", Error.Connection)));
                }
            }
            return false;
        }
        /// <summary>
        /// Method that closes the TCPIP socket
        /// </summary>
        /// <param name="_timeout">disconnect timeout, seconds, -1 - default, wait remaining data</param>
        /// <param name="_reuseSocket">Should the socket be reused only works with IP-based protocols.</param>
        public bool Disconnect_Async(int _timeout, bool _reuseSocket)
        {
            reuseSocket = _reuseSocket;
            _continue = false;
            try
            {
                if (socket != null)
                {
                    try
                    {
                        if (_readThread != null)
                        {
                            DateTime waitToStop = DateTime.Now.AddSeconds(10);//wait 10 seconds for the read thread to stop
                            while (_readThread != null && _readThread.IsAlive && (waitToStop - DateTime.Now).TotalSeconds >= 0)
                            {
                                Thread.Sleep(10);
                                _continue = false;
                            }
                            _readThread.Abort();
                            _readThread = null;
                        }
                    }
                    catch { }
                    #region close socket
                    //closing the socket like this is best: http://msdn.microsoft.com/de-de/library/system.net.sockets.socket.disconnect(v=VS.90).aspx

                    if (_timeout == 0)//close now - throws an exception if not connected anymore!!!
                    {
                        socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.DontLinger, true);
                        // Disconnect throws when the socket is no longer connected; the outer
                        // catch then reports "Error closing socket!" and returns false.
                        socket.Disconnect(reuseSocket);
                        socket.Close(0);
                        if (!isServer)
                        {
                            tcpClient.Close();
                        }
                        if (StatusChanged != null)
                        {
                            StatusChanged(this, new ConnectionStatusEventArgs(ConnectionState.Disconnected, new Message(Status.Error, "Socket closed!", Error.None)));
                        }
                    }
                    else//timeout specified
                    {
                        socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.DontLinger, false);
                        // Returns before the disconnect completes, so the caller gets true while
                        // the socket may still be shutting down.
                        socket.BeginDisconnect(reuseSocket, DisconnectCallback, null);
                    }


                    #endregion
                }
                return true;
            }
            catch (Exception ex)
            {
                if (StatusChanged != null)
                {
                    StatusChanged(this, new ConnectionStatusEventArgs(ConnectionState.Disconnected, new Message(Status.Error, "Error closing socket!", Error.Connection)));
                }
            }
            return false;
        }
        /// <summary>
        /// Written by Disconnect_Async and read in DisconnectCallback; a later call overwrites it
        /// before an earlier callback has run.
        /// </summary>
        bool reuseSocket = false;
        /// <summary>
        /// Runs when the asynchronous disconnect completes. It raises Disconnected and keeps the
        /// socket reference only when reuse was requested, so that the same Socket object can be
        /// connected again.
        /// </summary>
        private void DisconnectCallback(IAsyncResult ar)
        {
            if (ar.IsCompleted)
            {
                if (StatusChanged != null)
                {
                    StatusChanged(this, new ConnectionStatusEventArgs(ConnectionState.Disconnected, new Message(Status.Error, "Socket closed!", Error.None)));
                }
                if (!reuseSocket)
                {
                    socket = null;
                }
            }
        }
        #region read bytestream

        /// <summary>
        /// Text-mode reader that keeps each arrival twice: decoded into s and raw in the queue
        /// rasync, so a frame can be delivered both as bytes and as text. With a terminator, each
        /// frame runs up to and including the terminator; without one, everything buffered is
        /// delivered on each pass. With StarException set, '*' also ends a frame. When the socket
        /// has NoDelay set, a terminator is sent back after frames arrive. Exceptions inside a pass
        /// are printed and the loop carries on until _continue is cleared.
        /// </summary>
        void Read()
        {

            byte[] buffer = new Byte[Settings.ReceiveBufferSize];
            string s = "";
            int size = 0;
            int start = -1;
            bool noDelay = false;
            if (socket != null)
            {
                try
                {
                    // NoDelay is read once at start and is not read again after a reconnect
                    // replaces the socket.
                    noDelay = socket.NoDelay;
                    bool lastEOTsent = false;
                    // The send terminator used for the timed reply below is taken once at thread
                    // start.
                    byte[] endOfTransmission = sendEOT;
                    int rindex = -1;
                    byte[] bRe = new byte[0];
                    BlockQueue<byte> rasync = new BlockQueue<byte>();
                    while (_continue)
                    {
                        try
                        {
                            // Can block here for a reconnect; while it returns false the loop
                            // spins with no sleep until _continue is cleared.
                            if (IsConnected())
                            {
                                if (socket.Available > 0)
                                {
                                    size = socket.Receive(buffer);
                                    if (size > 0)
                                    {
                                        // Both copies grow together. For example, receiving
                                        // "AB\r\nC" adds 5 characters to s and 5 bytes to rasync
                                        // with a single-byte encoding.
                                        s += EncodingUtils.GetEncoding().GetString(buffer, 0, size);
                                        rasync.EnqueueBlock(buffer, 0, size);
                                    }
                                }

                                if (receiveEOT != "")
                                {
                                    // The terminator is searched in the text to decide whether a
                                    // frame exists and in the bytes to size it. For example, with
                                    // "\r\n", s "AB\r\nC" gives start 2 and rindex 2, so a 4-byte
                                    // frame "AB\r\n" is dequeued and s becomes "C".
                                    start = s.IndexOf(receiveEOT);
                                    bRe = EncodingUtils.GetEncoding().GetBytes(receiveEOT);
                                    rindex = rasync.IndexOf(bRe, 0);
                                    // Marks that at least one frame arrived, which arms the timed
                                    // terminator reply further down.
                                    if (start >= 0) lastEOTsent = true;
                                    while (start >= 0)
                                    {
                                        try
                                        {
                                            if (DataReceived != null)
                                            {
                                                byte[] b = new byte[rindex + bRe.Length];
                                                rasync.DequeueBlock(b);
                                                DataReceived(this, new DataEventArgs(b, s.Substring(0, start + receiveEOT.Length)));
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                        // Drops the delivered frame from the text and looks for
                                        // the next terminator, so several frames in one read are
                                        // all delivered in this loop.
                                        s = s.Substring(start + receiveEOT.Length);
                                        start = s.IndexOf(receiveEOT);
                                        rindex = rasync.IndexOf(bRe, 0);

                                    }
                                }
                                else
                                {
                                    try
                                    {
                                        // Without framing, all queued bytes go out as one event
                                        // with the whole decoded string, and then both buffers
                                        // start empty.
                                        if (DataReceived != null && rasync.Count > 0)
                                        {
                                            byte[] b = new byte[rasync.Count];
                                            rasync.DequeueBlock(b);
                                            DataReceived(this, new DataEventArgs(b.ToArray(), s));
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                    s = "";//0 start and 0 length
                                    rasync = new BlockQueue<byte>();
                                }
                                // '*' is treated as an extra frame end that is kept in the frame;
                                // its UTF-8 form is the single byte 42, the same byte searched for
                                // in the byte mode reader.
                                if (settings.StarException)
                                {
                                    start = s.IndexOf('*');
                                    bRe = System.Text.Encoding.UTF8.GetBytes('*'.ToString());
                                    rindex = rasync.IndexOf(bRe, 0);
                                    if (start >= 0) lastEOTsent = true;
                                    while (start >= 0)
                                    {
                                        try
                                        {
                                            if (DataReceived != null)
                                            {
                                                byte[] b = new byte[rindex + bRe.Length];
                                                rasync.DequeueBlock(b);
                                                DataReceived(this, new DataEventArgs(b, s.Substring(0, start + 1)));
                                            }
                                        }
                                        catch
                                        {
                                        }
                                        s = s.Substring(start + 1);
                                        start = s.IndexOf('*');
                                        rindex = rasync.IndexOf(bRe, 0);
                                    }
                                    // After star frames on a NoDelay socket, the terminator is
                                    // sent at once without the 25 ms check below.
                                    if (lastEOTsent)
                                    {
                                        if (noDelay)
                                        {
                                            socket.Send(sendEOT);
                                        }
                                    }
                                }
                                // On a NoDelay socket, the reply terminator goes out only when
                                // more than 25 ms have passed since the last send; otherwise the
                                // flag stays set and the check repeats on later passes. For
                                // example, a frame arriving 10 ms after a write is answered on a
                                // pass about 15 ms later.
                                if (lastEOTsent)
                                {
                                    if (noDelay)
                                    {
                                        if ((DateTime.UtcNow - lastNoDelaySend).TotalMilliseconds > 25)//guarantee sending of end of transmission
                                        {
                                            socket.Send(endOfTransmission);
                                            lastNoDelaySend = DateTime.UtcNow;
                                            lastEOTsent = false;
                                        }
                                    }
                                }

                                // Sleeps 10 ms only when nothing is waiting, so back-to-back data
                                // is read without delay.
                                if (socket.Available <= 0)
                                {
                                    Thread.Sleep(10);
                                }

                            }
                        }
                        catch (Exception ex)
                        {
                            // Printed and swallowed, so one failing pass does not end the reader
                            // thread.
                            Console.WriteLine(ex.ToString());
                        }
                    }
                }
                catch
                {
                    // Reached only for errors outside the per-pass try; the thread then ends after
                    // reporting the lost connection.
                    if (StatusChanged != null)
                        StatusChanged(this, new ConnectionStatusEventArgs(ConnectionState.LostConnection, new Message(Status.Error, "Lost connection!", Error.Connection_Lost)));
                }
            }
        }
        /// <summary>
        /// Shared by WriteData, Connect and Read to pace the reply terminator; it is set from both
        /// the caller's thread and the reader thread.
        /// </summary>
        DateTime lastNoDelaySend = DateTime.UtcNow;
        #endregion
        #region read byte by byte

        /// <summary>
        /// Byte-mode reader that keeps raw bytes in buffer with stringlength as the count of valid
        /// bytes. Frames end at the full receive terminator and exclude it. A buffer that fills
        /// with no terminator is delivered whole. Without a terminator, the bytes of the last
        /// receive are delivered, and stringlength -1 means nothing is pending until the next
        /// receive resets it to 0. With StarException, '*' ends frames too and is kept in them.
        /// </summary>
        void Read_ByteMode()
        {

            byte[] buffer = new Byte[Settings.ReceiveBufferSize];
            int stringlength = 0;
            int size = 0;
            int start = -1;
            bool hasEOT = false;
            // A one-byte placeholder, used only when no terminator is configured, in which case
            // hasEOT stays false and it is never compared.
            byte[] endOfTransmission = new Byte[1];
            if (receiveEOT != "")
            {
                hasEOT = true;
                endOfTransmission = EncodingUtils.GetEncoding().GetBytes(receiveEOT);
            }
            try
            {
                while (_continue)
                {
                    try
                    {
                        if (IsConnected())
                        {
                            if (socket.Available > 0)
                            {
                                // Turns the -1 marker left by the no-terminator branch back into
                                // an empty buffer before reading.
                                if (stringlength < 0) stringlength = 0;
                                // Reads only into the free space, then copies it after the valid
                                // bytes. For example, with ReceiveBufferSize 1024 and 1000 bytes
                                // held, at most 24 bytes are received.
                                byte[] temprec = new byte[settings.ReceiveBufferSize - stringlength];
                                size = socket.Receive(temprec);
                                if (size > 0)
                                {
                                    temprec.CopyTo(buffer, stringlength);
                                    stringlength += size;
                                }
                            }

                            if (stringlength >= 0)
                            {
                                if (hasEOT)
                                {
                                    for (int i = 0; i < stringlength; i++)
                                    {
                                        byte b = buffer[i];
                                        // A match on the first terminator byte marks a possible
                                        // frame end; the rest of the terminator is checked next.
                                        if (b == endOfTransmission[0])
                                            start = i;
                                        else
                                            start = -1;

                                        if (start >= 0)
                                        {
                                            bool sendData = true;
                                            // Checks the remaining terminator bytes only if they
                                            // have arrived. For example, with CR LF at 4 and 5 and
                                            // stringlength 6, buffer[5] is compared and i moves to
                                            // 5; with only the CR received, the frame waits for
                                            // more data.
                                            if (stringlength > i+ endOfTransmission.Length - 1)//then if EOT two character encoding
                                            {
                                                for (int j = 1; j <= endOfTransmission.Length - 1; j++)
                                                {
                                                    i++;
                                                    if (buffer[i] != endOfTransmission[j])
                                                        sendData = false;
                                                }
                                            }
                                            else//the rest of the EOT is not received yet
                                                sendData = false;
                                            if (sendData)
                                            {
                                                try
                                                {
                                                    // The frame is the start bytes before the
                                                    // terminator, so the terminator is not delivered.
                                                    byte[] data = new byte[start];
                                                    for (int j = 0; j < data.Length; j++)
                                                    {
                                                        data[j] = buffer[j];
                                                    }
                                                    // Bytes after the terminator are moved to the front
                                                    // of a fresh buffer. For example, stringlength 10
                                                    // with the terminator ending at i = 5 leaves 4
                                                    // bytes.
                                                    byte[] buffer2 = (byte[])buffer.Clone();
                                                    buffer = new byte[settings.ReceiveBufferSize];
                                                    for (int j = i + 1; j < stringlength; j++)
                                                    {
                                                        buffer[j - (i + 1)] = buffer2[j];
                                                    }
                                                    stringlength -= (i + 1);
                                                    if (DataReceived != null)
                                                    {
                                                        DataReceived(this, new DataEventArgs(data, EncodingUtils.GetEncoding().GetString(data)));
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                }
                                            }
                                        }
                                    }
                                    // A full buffer with no terminator would leave no room to
                                    // receive, so it is delivered whole and the buffer is emptied.
                                    if (stringlength == buffer.Length)//buffer full without EOT, so hand it on as it is
                                    {
                                        byte[] data = buffer;
                                        buffer = new byte[settings.ReceiveBufferSize];
                                        stringlength = 0;
                                        if (DataReceived != null)
                                        {
                                            DataReceived(this, new DataEventArgs(data, EncodingUtils.GetEncoding().GetString(data)));
                                        }
                                    }
                                }
                                else
                                {//no EOT character sent, so use size of packet to determine new data
                                    try
                                    {
                                        // Uses size from the last receive, so exactly the bytes
                                        // that receive wrote to the empty buffer are delivered.
                                        byte[] data = new byte[size];
                                        for (int j = 0; j < size; j++)
                                        {
                                            data[j] = buffer[j];
                                        }
                                        buffer = new byte[settings.ReceiveBufferSize];
                                        // -1 makes the next pass skip delivery until a new receive
                                        // sets it back to 0.
                                        stringlength = -1;//next time zero!

                                        if (DataReceived != null)
                                        {
                                            DataReceived(this, new DataEventArgs(data, EncodingUtils.GetEncoding().GetString(data)));
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }
                            }
                            // Skipped while stringlength is -1; otherwise splits at byte 42 the
                            // same way as above, but the '*' stays in the frame.
                            if (settings.StarException && stringlength >= 0)
                            {
                                for (int i = 0; i < stringlength; i++)
                                {
                                    byte b = buffer[i];
                                    if (b == 42)//42 == '*'
                                        start = i;
                                    else
                                        start = -1;

                                    if (start >= 0)
                                    {
                                        try
                                        {
                                            // i + 1 includes the '*' at index i. For example,
                                            // "AB*" gives a 3-byte frame.
                                            byte[] data = new byte[i + 1];
                                            for (int j = 0; j < data.Length; j++)
                                            {
                                                data[j] = buffer[j];
                                            }
                                            byte[] buffer2 = (byte[])buffer.Clone();
                                            buffer = new byte[settings.ReceiveBufferSize];
                                            for (int j = i + 1; j < stringlength; j++)
                                            {
                                                buffer[j - (i + 1)] = buffer2[j];
                                            }
                                            stringlength -= (i + 1);
                                            if (DataReceived != null)
                                            {
                                                DataReceived(this, new DataEventArgs(data, EncodingUtils.GetEncoding().GetString(data)));
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                    }
                                }
                            }
                            // Same idle pause as the text reader: 10 ms only when no bytes are
                            // waiting.
                            if (socket.Available <= 0)
                            {
                                Thread.Sleep(10);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.ToString());
                    }
                }
            }
            catch
            {
                if (StatusChanged != null)
                    StatusChanged(this, new ConnectionStatusEventArgs(ConnectionState.LostConnection, new Message(Status.Error, "Lost connection!", Error.Connection_Lost)));
            }
        }
        #endregion
    }
}
