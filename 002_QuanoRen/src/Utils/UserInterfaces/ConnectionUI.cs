/*
 * Lets the user pick a connection type and shows the matching settings control, serial or TCP/IP,
 * in the lower panel of a split container. Changing the type disposes the old child control, takes
 * the new child's Connection, pushes the stored settings into it and raises ConnectionChanged.
 * Status events from the current Connection lock the type selector while connected; any other
 * state unlocks it and tries to close an open console. Connect and Disconnect go to whichever
 * child control exists, and the console button opens a console form on its own thread.
 */
using System;
using System.Windows.Forms;
using System.Net;

using Zenmelor;
using Zenmelor.Communication;

namespace Zenmelor.Utils.UserInterfaces
{    
    public partial class ConnectionUI : UserControl
    {
        /// <summary>
        /// The child control's connection, or one given to Set_Connection; replaced on every type
        /// change.
        /// </summary>
        internal Connection Connection { get; private set; }
        /// <summary>
        /// Copied onto Connection on type change, in Set_Connection and on every status event, so
        /// it overrides any name set elsewhere.
        /// </summary>
        public string Connection_Name { get; set; }

        /// <summary>
        /// After a type change at most one of these two is non-null; the change handler disposes
        /// both and creates one.
        /// </summary>
        private Connection_SerialUI conSerial;
        private Connection_TCPIPUI conTCPIP;
        
        /// <summary>
        /// Kept here so the settings carry over from one child control to the next; child
        /// SettingsChanged events update it.
        /// </summary>
        private Connection_Settings settings;
        
        /// <summary>
        /// Passed to each new child control to show or hide its own connect button.
        /// </summary>
        private bool but_Connect_Visible; 
        
        /// <summary>
        /// Created on the console thread in but_Console_Click; set back to null when its dialog
        /// returns or when status leaves CONNECTED.
        /// </summary>
        private Forms.ComConsole connectionConsole;

        public Connection_SerialUI SerialUI { get { return conSerial; } }
        public Connection_TCPIPUI TCPIPUI { get { return conTCPIP; } }

        public Connection_Settings Settings
        {
            get
            {
                return settings;
            }
            // In the constructor this runs before any child exists, so only the field is set; the
            // type change at the end of the constructor then hands it to the serial child.
            set
            {
                settings = value;
                if (conSerial != null)
                {
                    conSerial.Settings = value;
                }
                else if (conTCPIP != null)
                {
                    conTCPIP.Settings = value;
                }
            }
        }

        internal delegate void ConnectionEventHandler(object sender, Connection e);
        internal event ConnectionEventHandler ConnectionChanged;
        internal event Connection.ConnectionStatusEventHandler StatusChanged;

        public ConnectionUI() : this(true)
        {

        }

        /// <summary>
        /// Items are added and the handler attached before SelectedItem is set, so setting Serial
        /// at the end raises the handler and builds the first child control.
        /// </summary>
        public ConnectionUI(bool but_Connect_Visible)
        {
            this.but_Connect_Visible = but_Connect_Visible;
            InitializeComponent();

            Settings = new Connection_Settings();
            Connection_Name = "";

            foreach (ConnectionType m in Enum.GetValues(typeof(ConnectionType)))
            {
                // NONE is not offered as a choice.
                if(m != ConnectionType.NONE) cb_ConnectionType.Items.Add(m);
            }            
            cb_ConnectionType.SelectedIndexChanged += new EventHandler(cb_ConnectionType_SelectedIndexChanged);

            cb_ConnectionType.SelectedItem = ConnectionType.Serial;
        }

        /// <summary>
        /// Choosing the type already selected does not raise SelectedIndexChanged, so the current
        /// child and its connection are kept.
        /// </summary>
        public void Set_Serial()
        {
            try
            {
                cb_ConnectionType.SelectedItem = ConnectionType.Serial;
            }
            catch { }
        }
        /// <summary>
        /// The type is switched first so conSerial exists before the port is selected.
        /// </summary>
        public void Set_Serial(string serialPort)
        {
            try
            {
                cb_ConnectionType.SelectedItem = ConnectionType.Serial;
                if(conSerial != null) conSerial.SetPort(serialPort);
            }
            catch { }
        }

        public void Set_TCPIP()
        {
            try
            {
                cb_ConnectionType.SelectedItem = ConnectionType.TCPIP;
            }
            catch { }
        }
        public void Set_TCPIP(IPAddress ip, int port)
        {
            try
            {
                cb_ConnectionType.SelectedItem = ConnectionType.TCPIP;
                if (conTCPIP != null)
                {
                    conTCPIP.SetPort(port);
                    conTCPIP.SetIP(ip);
                }
            }
            catch { }
        }

        private void cb_ConnectionType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The old child is torn down before the new one is created, and the old connection is
            // unhooked so its status events stop reaching this control.
            sc_Connection.Panel2.Controls.Clear();
            if (conSerial != null) conSerial.Dispose();
            if (conTCPIP != null) conTCPIP.Dispose();
            conSerial = null;
            conTCPIP = null;

            if (Connection != null) Connection.StatusChanged -= Connection_StatusChanged;            
            ConnectionType selected = (ConnectionType)cb_ConnectionType.SelectedItem;
            switch (selected)
            {
                case ConnectionType.TCPIP:                                                
                    conTCPIP = new Connection_TCPIPUI("", true, true,but_Connect_Visible);
                    sc_Connection.Panel2.Controls.Add(conTCPIP);                    
                    Connection = conTCPIP.Connection;
                    // Settings are applied after Connection is taken from the child; the child's
                    // setter writes them onto that connection.
                    conTCPIP.Settings = Settings;
                    conTCPIP.SettingsChanged += new ConnectionSettingsEventHandler(connection_SettingsChanged);
                    if (ConnectionChanged != null) ConnectionChanged(this, Connection);
                    break;
                case ConnectionType.Serial:
                    conSerial = new Connection_SerialUI("",true, but_Connect_Visible);
                    sc_Connection.Panel2.Controls.Add(conSerial);
                    Connection = conSerial.Connection;
                    conSerial.Settings = Settings;
                    conSerial.SettingsChanged += new ConnectionSettingsEventHandler(connection_SettingsChanged);
                    if (ConnectionChanged != null) ConnectionChanged(this, Connection);
                    break;
            }

            Connection.Name = Connection_Name;

            //update ComConsole if it is open
            if (connectionConsole != null && !connectionConsole.IsDisposed)
            {
                connectionConsole.Change_Connection(Connection);
            }
            // Subscribed last, after ConnectionChanged has been raised and the name has been set.
            Connection.StatusChanged += Connection_StatusChanged;
        }

        /// <summary>
        /// Swaps in an outside connection without changing the child control; Connect and
        /// Disconnect still go through the child.
        /// </summary>
        internal void Set_Connection(Connection con)
        {
            if (Connection != null)
            {
                Connection.StatusChanged -= Connection_StatusChanged;
            }

            Connection = con;
            if (Connection != null) Connection.Name = Connection_Name;
            if (Connection != null)
            {
                if (ConnectionChanged != null) ConnectionChanged(this, Connection);
                // A status call is made at once so the selector, the console button and
                // StatusChanged subscribers reflect the new connection's current state.
                Connection_StatusChanged(Connection, new ConnectionStatusEventArgs(Connection.State, new Message(Status.NORMAL, "Connection changed!", Error.NONE)));

                if(connectionConsole != null)connectionConsole.Change_Connection(Connection);
                
                Connection.StatusChanged += Connection_StatusChanged;
            }
        }

        private void connection_SettingsChanged(object sender, ConnectionSettingsEventArgs e)
        {
            // Writes the field, not the property, so the value is not pushed back into the child
            // that raised it.
            settings = e.Settings;
        }

        public bool Connect()
        {
            if (conSerial != null)
            {
                return conSerial.Connect();
            }
            else if (conTCPIP != null)
            {
                return conTCPIP.Connect();
            }
            // No child control exists, so nothing is connected.
            return false;
        }

        public bool Disconnect()
        {
            if (conSerial != null)
            {
                return conSerial.Disconnect();
            }
            else if (conTCPIP != null)
            {
                return conTCPIP.Disconnect();
            }
            return false;
        }

        void Connection_StatusChanged(object sender, ConnectionStatusEventArgs e)
        {            
            ((Connection)sender).Name = Connection_Name;
            switch (e.State)
            {
                case ConnectionState.CONNECTED:
                    // Invoke runs the control changes on this control's thread, because the event
                    // may be raised from another one.
                    this.Invoke((MethodInvoker)delegate
                    {
                        cb_ConnectionType.Enabled = false;
                        but_Console.Enabled = true;
                    });
                    break;
                default:
                    // Every state but CONNECTED, including intermediate ones, unlocks the selector
                    // and closes the console.
                    this.Invoke((MethodInvoker)delegate
                    {
                        cb_ConnectionType.Enabled = true;
                        but_Console.Enabled = true;
                        try
                        {
                            // The console is closed through its own thread, where it was created;
                            // a null or disposed console throws, and that is swallowed.
                            connectionConsole.Invoke((MethodInvoker)connectionConsole.Close);
                        }
                        catch { }
                        connectionConsole = null;
                    });
                    break;
            }
            try
            {
                // Subscriber exceptions are swallowed so they do not reach the code that raised
                // the status event.
                if (StatusChanged != null) StatusChanged(sender, e);
            }
            catch { }
        }

        private void ConnectionUI_Load(object sender, EventArgs e)
        {
            this.Dock = DockStyle.Fill;
        }

        private void but_Console_Click(object sender, EventArgs e)
        {
            // The console runs ShowDialog on a background STA thread with its own message loop,
            // which keeps this window responsive and does not keep the process alive.
            if (connectionConsole == null || connectionConsole.IsDisposed)
            {
                System.Threading.Thread t = new System.Threading.Thread(delegate()
                {
                    connectionConsole = new Forms.ComConsole(Connection.Name, Connection, "", false, "",false);
                    connectionConsole.ShowDialog();
                    connectionConsole = null;                    
                });
                t.IsBackground = true;
                t.SetApartmentState(System.Threading.ApartmentState.STA);
                t.Name = "ComConsole: " + Connection.Name;
                t.Start();
            }
            else
            {
                // An open console is brought forward through its own thread.
                connectionConsole.Invoke((MethodInvoker)delegate
                {
                    connectionConsole.BringToFront();
                });                
            }
        }
    }
}
