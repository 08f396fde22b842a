/*
 * Discovers devices on the local IPv4 networks by broadcasting a four-byte request from each local
 * address and collecting the replies. The constructor records the first IPv4 unicast address of
 * every interface that is up. Broadcast calls ReceiveAsync, which for each address binds a UDP
 * client to the target port, sends the request to the limited broadcast address, starts an
 * asynchronous receive and arms an 800 ms timer that closes the client. OnReceiveSink runs on
 * thread-pool threads, filters the replies, files the first reply per MAC in Packages under a lock
 * and re-arms itself until its client is closed.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Timers;
using Zenmelor.Devices;
using Zenmelor.Utils;

namespace Zenmelor.Communication
{
    public class UdpBroadcast
    {
        #region Private members

        private List<AsyncCallback> results;

        /// <summary>
        /// Maps a hyphenated MAC string to {sender IP string, full reply buffer}; entries
        /// accumulate across broadcasts and nothing here removes them, and writers lock on this
        /// same dictionary object.
        /// </summary>
        private Dictionary<string, object[]> packages;
        public Dictionary<string, object[]> Packages
        {
            get { return packages; }
        }

        /// <summary>
        /// Filled once by the constructor, so network changes after construction are not seen by
        /// later broadcasts.
        /// </summary>
        private List<IPAddress> addresses;

        /// <summary>
        /// Maps each timeout timer to the client it closes; every Broadcast call replaces it with a
        /// fresh dictionary.
        /// </summary>
        private Dictionary<Timer, UdpClient> clients;

        /// <summary>
        /// Holds a reference to an event handler delegate. This allows callbacks when data on the port is detected
        /// </summary>
        internal event UDPEventHandler UDPReceived;
        internal delegate void UDPEventHandler(string mac, string ip, byte[] buffer);

        #endregion

        #region Constructors and initializers

        internal UdpBroadcast()
        {
            
            results = new List<AsyncCallback>();
            packages = new Dictionary<string, object[]>();
            addresses = new List<IPAddress>();
            
            // An exception during enumeration ends it quietly, keeping whatever addresses were
            // already added.
            try
            {
                foreach (var networkInterface in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if ((networkInterface.Supports(NetworkInterfaceComponent.IPv4)) && (networkInterface.OperationalStatus == OperationalStatus.Up))
                    {
                        UnicastIPAddressInformationCollection unicast = networkInterface.GetIPProperties().UnicastAddresses;
                        IPAddress IP_wanted = null;
                        // Only the first IPv4 entry in each interface's unicast list is taken;
                        // later IPv4 addresses on the same interface are not used.
                        foreach (var uniinfo in unicast)
                        {
                            if (uniinfo.Address.AddressFamily == AddressFamily.InterNetwork)
                            {
                                IP_wanted = uniinfo.Address;
                                break;
                            }
                        }
                        if (IP_wanted != null && IP_wanted.ToString() != "127.0.0.1")
                        {
                            addresses.Add(IP_wanted);
                        }
                    }
                }
            }
            catch (Exception) { }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Replies arrive asynchronously, so Packages fills during the roughly 800 ms before the
        /// clients close, not by the time this returns; any exception is swallowed.
        /// </summary>
        internal void Broadcast(int targetPort)
        {
            try
            {
                clients = new Dictionary<Timer, UdpClient>();
                ReceiveAsync(targetPort, "127.0.0.1", addresses);
                UDPReceived += new UDPEventHandler(UdpBroadcast_UDPReceived);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Keeps only the first payload per MAC, under the same lock and with the same rule as
        /// OnReceiveSink.
        /// </summary>
        private void UdpBroadcast_UDPReceived(string mac, string ip, byte[] buffer)
        {
            lock (packages)
            {
                try
                {
                    if (!packages.ContainsKey(mac))
                    {
                        packages.Add(mac, new object[] { ip, buffer });
                    }
                }
                catch { }
            }
        }

        #region UDP Packet structure
        /// <summary>
        /// Read-only record of one discovered device, with every field assigned once in the
        /// internal constructor.
        /// </summary>
        public struct UdpPackage
        {
            private string serialNumber;
            public string SerialNumber
            {
                get { return serialNumber; }
            }

            private string serialNumber_HW;
            public string SerialNumber_HW
            {
                get { return serialNumber_HW; }
            }

            private string hostname;
            public string Hostname
            {
                get { return hostname; }
            }

            private IPAddress ip;
            public IPAddress IP
            {
                get { return ip; }
            }

            private System.Net.NetworkInformation.PhysicalAddress mac;
            public System.Net.NetworkInformation.PhysicalAddress MAC
            {
                get { return mac; }
            }

            private Firmware fw;
            public Firmware Firmware
            {
                get { return fw; }
            }

            private int fwType;
            public int Firmware_Type
            {
                get { return fwType; }
            }

            private bool busMode;
            public bool BUS_Mode
            {
                get { return busMode; }
            }

            private DeviceType deviceType;
            public DeviceType DeviceType
            {
                get { return deviceType; }
            }

            private EthernetInterface ethInterface;
            public EthernetInterface Ethernet_Interface
            {
                get { return ethInterface; }
            }

            internal UdpPackage(string serialNumber, DeviceType deviceType, EthernetInterface ethInterface, 
                                string serialNumber_HW, string hostname, IPAddress ip, System.Net.NetworkInformation.PhysicalAddress mac, 
                                Firmware fw, int fwType, bool busMode)
            {
                try
                {
                    this.serialNumber = serialNumber;
                    this.serialNumber_HW = serialNumber_HW;
                    this.hostname = hostname;
                    this.ip = ip;
                    this.mac = mac;
                    this.fw = fw;
                    this.fwType = fwType;
                    this.busMode = busMode;
                    this.deviceType = deviceType;
                    this.ethInterface = ethInterface;
                }
                catch
                {
                    this.serialNumber = "";
                    this.serialNumber_HW = "";
                    this.hostname = "";
                    this.ip = IPAddress.Parse("0.0.0.0");
                    this.mac = new System.Net.NetworkInformation.PhysicalAddress(new byte[8]);
                    this.fw = new Firmware("");
                    this.fwType = -1;
                    this.busMode = false;
                    this.deviceType = DeviceType.Unknown;
                    this.ethInterface = EthernetInterface.ETH_A;
                }
            }
        }
        #endregion

        #endregion

        #region Private methods

        private void ReceiveAsync(int port, string address, List<IPAddress> localAddresses)
        {
            byte[] sendBuf = { 0x00, 0x00, 0x00, 0xF6 };

            try
            {
                //Resolve string-based source IP
                IPAddress targetIP = IPAddress.Parse(address);

                //For each local address create a listening socket
                foreach (IPAddress ip in localAddresses)
                {
                    //create a new UDP socket and assign to the local ip
                    UdpClient udpclient = new UdpClient(AddressFamily.InterNetwork);
                    // ReuseAddress lets this client bind the same port as the clients for other
                    // local addresses, or as a client from an earlier broadcast that is still
                    // open.
                    udpclient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                    // Binding to the specific local address lets OnReceiveSink recognise this
                    // client's own broadcast coming back by comparing the sender with that
                    // address.
                    udpclient.Client.Bind(new IPEndPoint(ip, port));

                    //send a broadcast datagram containing the "FIND LAN" payload
                    IPEndPoint targetEndPoint = new IPEndPoint(IPAddress.Broadcast, port);
                    udpclient.Send(sendBuf, sendBuf.Length, targetEndPoint);

                    //Start an asynchronous receive on the new client to wait for a response
                    udpclient.Client.ReceiveTimeout = 100;
                    // The state array carries the client and its local endpoint so the callback
                    // can both re-arm the receive and filter out its own packets.
                    udpclient.BeginReceive(new AsyncCallback(OnReceiveSink), new object[] { udpclient, new IPEndPoint(ip, ((IPEndPoint)udpclient.Client.LocalEndPoint).Port) });

                    // System.Timers.Timer fires on a thread-pool thread and by default would
                    // repeat every 800 ms, but timeout_Elapsed stops and closes it after the first
                    // tick.
                    Timer timeout = new Timer(800);
                    timeout.Elapsed += new ElapsedEventHandler(timeout_Elapsed);
                    timeout.Elapsed += (sender, e) => udpclient.Close();   // also when a later broadcast made new clients

                    clients.Add(timeout, udpclient);
                    timeout.Start();
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Looks the timer up in the dictionary of the most recent Broadcast, so it closes a client
        /// only for that call's timers; the timer itself is stopped and closed either way.
        /// </summary>
        private void timeout_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (clients.ContainsKey((Timer)sender))
            {
                clients[(Timer)sender].Close();
            }
            ((Timer)sender).Stop();
            ((Timer)sender).Close();
        }

        /// <summary>
        /// Callback function to receive the asynchronous reply of a single client
        /// </summary>
        /// <param name="result"></param>
        private void OnReceiveSink(IAsyncResult result)
        {
            IPEndPoint receiveEndPoint = null;
            object[] state = (object[])result.AsyncState;
            UdpClient udpclient = (UdpClient)state[0];
            IPEndPoint localEndPoint = (IPEndPoint)state[1];
            if (udpclient != null && udpclient.Client != null)
            {
                try
                {
                    // Once the client is closed, EndReceive throws and the empty catch below ends
                    // the receive loop, so no separate stop flag is needed.
                    byte[] buffer = udpclient.EndReceive(result, ref receiveEndPoint);
                    IPAddress address = receiveEndPoint.Address;

                    // Drops datagrams whose sender is loopback, the limited broadcast address or
                    // this client's own local address, which covers its own request being received
                    // back.
                    if (!receiveEndPoint.Address.Equals(IPAddress.Parse("127.0.0.1")) && !receiveEndPoint.Address.Equals(IPAddress.Parse("255.255.255.255")) && !receiveEndPoint.Address.Equals(localEndPoint.Address)) //Ignore broadcasts to/from localhost - only works on IPv4       
                    {
                        // At least 30 bytes are needed so the six MAC bytes at offsets 24 to 29
                        // exist, along with the fixed four-byte reply prefix.
                        if (buffer.Length >= 30 && buffer[0] == 0x00 && buffer[1] == 0x00 && buffer[2] == 0x00 && buffer[3] == 0xF7)
                        {
                            // BitConverter gives upper-case hex pairs joined by hyphens: bytes 00
                            // 1A 2B 3C 4D 5E become "00-1A-2B-3C-4D-5E".
                            string mac = BitConverter.ToString(buffer, 24, 6);

                            lock (packages)
                            {
                                try
                                {
                                    // A device that answers on several interfaces, or several
                                    // times, keeps only its first reply and sender address.
                                    if (!packages.ContainsKey(mac))
                                    {
                                        packages.Add(mac, new object[] { address.ToString(), buffer });
                                    }
                                }
                                catch (Exception) { }
                            }
                        }
                    }

                    // The receive is re-armed after every datagram, accepted or not, so one client
                    // can collect replies from many devices until its timer closes it.
                    if (udpclient != null && udpclient.Client != null)
                    {
                        udpclient.BeginReceive(new AsyncCallback(OnReceiveSink), state);
                    }
                }
                catch { }
            }
        }

        #endregion
    }
}
