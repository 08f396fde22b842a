/*
 * Drives a serial port. Connect opens the port with the settings' timeouts and starts a background
 * thread. That thread polls the port, buffers the decoded text and lets Split raise DataReceived
 * for each complete line. WriteData appends the send EOT when asked and raises DataSend with the
 * exact bytes written. Status events come from Connect, from Disconnect and from the read thread
 * when the port fails, so handlers may run on that thread.
 */
using System;
using System.IO.Ports;
using System.Threading;
using Zenmelor.Utils;

namespace Zenmelor.Communication
{
    /// <summary>
    /// Serial port connection. Received text is split at the receive EOT (and at '*' while StarException is set).
    /// Mono raises no SerialPort.DataReceived: a thread reads the port as TCPIP does.
    /// </summary>
    internal class Serial
    {
        readonly Connection_Settings settings;
        Thread _readThread;
        /// <summary>
        /// Keeps the read loop running. Disconnect clears it, and the read loop clears it itself
        /// after an error.
        /// </summary>
        bool _continue;

        public Serial_Connection_Info Info { get; private set; }
        public SerialPort Port { get; private set; }
        public string Name { get; private set; }

        public delegate void ConnectionStatusEventHandler(object sender, ConnectionStatusEventArgs e);
        public event ConnectionStatusEventHandler StatusChanged;
        public event Connection.DataEventHandler DataReceived;
        public event Connection.DataEventHandler DataSend;

        public Serial(Serial_Connection_Info info, Connection_Settings settings, string name)
        {
            this.Info = info;
            this.settings = settings;
            this.Name = name;
        }

        public bool Connect()
        {
            try
            {
                // A new SerialPort is built on every Connect from the current Info, so changes to
                // Info take effect on the next connect.
                Port = new SerialPort(Info.Port, (int)Info.Baud_Rate, Info.Parity, Info.DataBits, Info.StopBits);
                Port.ReadTimeout = settings.ReceiveTimeout;
                Port.WriteTimeout = settings.SendTimeout;
                Port.Open();
            }
            catch (Exception ex)
            {
                // On failure no thread is started and Disconnected is reported with the exception
                // text.
                Raise_StatusChanged(ConnectionState.Disconnected, new Message(Status.Error, ex.Message, Error.Connection));
                return false;
            }
            _continue = true;
            _readThread = new Thread(Read);
            _readThread.Name = Name + " " + Info.Port + " read";
            // A background thread does not keep the process alive if Disconnect is never called.
            _readThread.IsBackground = true;
            _readThread.Start();
            Raise_StatusChanged(ConnectionState.Connected, new Message(Status.Complete, "Connected to " + Info.Port + "!", Error.None));
            return true;
        }

        public bool Disconnect()
        {
            _continue = false;
            // Joining is skipped on the read thread itself, where a StatusChanged handler may call
            // Disconnect, because a thread waiting for itself would only time out. Otherwise the
            // wait is at most one second.
            if (_readThread != null && _readThread != Thread.CurrentThread)
                _readThread.Join(1000);
            try
            {
                if (Port != null)
                    Port.Close();
            }
            catch { }
            // Disconnected is raised even when Close failed, because close errors are swallowed.
            Raise_StatusChanged(ConnectionState.Disconnected, new Message(Status.Complete, "Disconnected!", Error.None));
            return true;
        }

        public bool WriteData(string s, bool useEOT)
        {
            return WriteData(EncodingUtils.GetEncoding().GetBytes(s), useEOT);
        }

        public bool WriteData(byte[] b, bool useEOT)
        {
            try
            {
                // The EOT text is encoded with the same encoding as the data, then appended after
                // it.
                byte[] eot = useEOT ? EncodingUtils.GetEncoding().GetBytes(Eot(settings.Send_EOT)) : new byte[0];
                byte[] data = new byte[b.Length + eot.Length];
                Array.Copy(b, data, b.Length);
                Array.Copy(eot, 0, data, b.Length, eot.Length);
                Port.Write(data, 0, data.Length);
                // DataSend receives the bytes as written, EOT included.
                if (DataSend != null)
                    DataSend(this, new DataEventArgs(data, EncodingUtils.GetEncoding().GetString(data)));
                return true;
            }
            catch
            {
                // Any failure returns false, including a write before Connect, when Port is still
                // null.
                return false;
            }
        }

        static string Eot(EOT_Chars eot)
        {
            // Puts the given EOT into the Receive_EOT of a new settings object to get its bytes
            // from Utils.GetEotBytes, then decodes them. Both the send and the receive EOT go
            // through this.
            return EncodingUtils.GetEncoding().GetString(Utils.Utils.GetEotBytes(new Connection_Settings { Receive_EOT = eot }));
        }

        void Read()
        {
            // Text received but not yet ended by an EOT. It is carried across reads, so a line
            // split over two reads is joined.
            string s = "";
            while (_continue)
            {
                try
                {
                    if (Port.BytesToRead > 0)
                    {
                        byte[] buffer = new byte[Port.BytesToRead];
                        int size = Port.Read(buffer, 0, buffer.Length);
                        s += EncodingUtils.GetEncoding().GetString(buffer, 0, size);
                        s = Split(s);
                    }
                    else
                        Thread.Sleep(10);
                }
                catch (Exception ex)
                {
                    // An error after Disconnect has cleared the flag, such as reading a closed
                    // port, is ignored. Otherwise the loop stops and LostConnection is raised
                    // once.
                    if (_continue)
                    {
                        _continue = false;
                        Raise_StatusChanged(ConnectionState.LostConnection, new Message(Status.Error, ex.Message, Error.Connection_Lost));
                    }
                }
            }
        }

        /// <summary>
        /// Raises DataReceived for each complete line of the text and returns the rest.
        /// </summary>
        string Split(string s)
        {
            string receiveEOT = Eot(settings.Receive_EOT);
            while (true)
            {
                // With no receive EOT, the whole buffer ends at its last character, so each
                // non-empty read becomes one line.
                int end = receiveEOT != "" ? s.IndexOf(receiveEOT) : s.Length - 1;
                int length = end < 0 ? -1 : end + Math.Max(receiveEOT.Length, 1);
                int star = settings.StarException ? s.IndexOf('*') : -1;
                // A '*' before the EOT ends the line after the star. Example: "A*B" then the EOT
                // gives the line "A*", and the next pass gives "B" with the EOT.
                if (star >= 0 && (length < 0 || star < end))
                    length = star + 1;
                // An empty buffer, or one with no EOT and no star, is returned whole to wait for
                // more text.
                if (length <= 0)
                    return s;
                string line = s.Substring(0, length);
                s = s.Substring(length);
                // Each line keeps its EOT or its star.
                if (DataReceived != null)
                    DataReceived(this, new DataEventArgs(EncodingUtils.GetEncoding().GetBytes(line), line));
            }
        }

        void Raise_StatusChanged(ConnectionState state, Message msg)
        {
            if (StatusChanged != null)
                StatusChanged(this, new ConnectionStatusEventArgs(state, msg));
        }
    }
}
