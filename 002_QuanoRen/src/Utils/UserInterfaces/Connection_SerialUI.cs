/*
 * A user control for one serial connection: it owns a Connection of the serial type, fills the
 * port and baud combo boxes, and keeps Settings_Serial in step with what the user picks. Connect
 * and Disconnect run the connection calls inside a Task_Dialog and report whether they completed.
 * Status events from the connection set the button caption and whether the settings panel can be
 * edited. General settings live on the Connection itself and are announced through SettingsChanged
 * once the settings dialog is accepted.
 */
using System;
using System.Windows.Forms;

using Zenmelor.Communication;

namespace Zenmelor.Utils.UserInterfaces
{
    public partial class Connection_SerialUI : UserControl
    {
        /// <summary>
        /// Set only in Initialize, so Settings, the name box and status handling all refer to this
        /// one object.
        /// </summary>
        internal Connection Connection { get; private set; }
        /// <summary>
        /// Handed to Connection.Connect; the port and baud handlers write Port and Baud_Rate into
        /// it.
        /// </summary>
        public Serial_Connection_Info Settings_Serial { get; set; }
        /// <summary>
        /// Reads and writes straight through to the connection; no local copy is kept.
        /// </summary>
        public Connection_Settings Settings
        {
            get
            {
                return Connection.Settings;
            }
            set
            {
                Connection.Settings = value;
            }
        }
        public string Connection_Name
        {
            get
            {
                return tb_Connection_Name.Text;
            }
            set
            {
                tb_Connection_Name.Text = value;
            }
        } 

        internal event ConnectionSettingsEventHandler SettingsChanged;
        
        public Connection_SerialUI(string name, bool nameEnable)
        {
            InitializeComponent();
            Initialize(name, nameEnable, true);
        }
        public Connection_SerialUI(string name, bool nameEnable, bool butConnectVisible)
        {
            InitializeComponent();
            Initialize(name, nameEnable, butConnectVisible);
        }

        /// <summary>
        /// The Connection is created before the name text is set, so the TextChanged handler can
        /// copy the name, and Settings_Serial before the combo boxes are filled, so their change
        /// handlers have somewhere to write.
        /// </summary>
        private void Initialize(string name, bool nameEnable, bool butConnectVisible)
        {
            but_Connect.Visible = butConnectVisible;                      
            Connection = new Connection(ConnectionType.Serial);
            Connection.StatusChanged += Connection_StatusChanged;

            tb_Connection_Name.Text = name;
            tb_Connection_Name.Enabled = nameEnable;

            Settings_Serial = new Serial_Connection_Info();

            // Invoke, used by the status handler and Disconnect, needs a window handle, so one is
            // made before the control is shown.
            if (!this.IsHandleCreated) this.CreateHandle();
            Connection.Update_SerialPortSelection(cb_Port);
            try
            {
                // Throws when no port is listed; this is swallowed and Port stays unset.
                cb_Port.SelectedIndex = 0;
            }
            catch { }

            foreach (Baudrates b in Enum.GetValues(typeof(Baudrates)))
            {
                cb_Baud.Items.Add(b);
            }

            // Setting the default raises cb_Baud_SelectedIndexChanged, which stores it in
            // Settings_Serial.
            cb_Baud.SelectedItem = Baudrates.Baud_38400;
        }

        void Connection_StatusChanged(object sender, ConnectionStatusEventArgs e)
        {
            try
            { 
                this.Invoke((MethodInvoker)delegate
                {
                    switch (e.State)
                    {
                        case ConnectionState.CONNECTED:
                            but_Connect.Text = "Disconnect";
                            p_Settings.Enabled = false;
                            break;
                        case ConnectionState.DISCONNECTED:
                            but_Connect.Text = "Connect";
                            p_Settings.Enabled = true;
                            break;
                        default:
                            // Intermediate states show their description on the button and keep
                            // the settings locked.
                            but_Connect.Text = e.State.GetDescription();
                            p_Settings.Enabled = false;
                            break;
                    }
                });
            }
            catch { }
        }

        public void SetPort(string serialPort)
        {            
            try
            {
                // An empty string leaves the current selection; otherwise the port is looked up
                // among the items with IndexOf.
                if(serialPort != "") cb_Port.SelectedIndex = cb_Port.Items.IndexOf(serialPort);
            }
            catch { }
        }

        public void SetBaudrate(Baudrates baudrate)
        {
            try
            {
                cb_Baud.SelectedItem = baudrate;
            }
            catch { }
        }

        private void but_Connection_Settings_Click(object sender, EventArgs e)
        {
            Forms.Settings_Connection f = new Forms.Settings_Connection(Connection.Settings);

            if (f.ShowDialog() == DialogResult.OK)
            {
                Connection.Settings = f.Settings;
                // Raised after the settings are stored so a parent can keep its own copy.
                if (SettingsChanged != null) SettingsChanged(this, new ConnectionSettingsEventArgs(Connection, Connection.Settings));
            }
        }

        private void but_Connection_Settings_Advanced_Click(object sender, EventArgs e)
        {
            Forms.Settings_Serial_Connection f = new Forms.Settings_Serial_Connection(Settings_Serial);
            if (f.ShowDialog() == DialogResult.OK)
            {
                Settings_Serial = f.Info;
                // Syncing the baud box raises its handler, which writes the same rate back into
                // Settings_Serial.
                cb_Baud.SelectedItem = Settings_Serial.Baud_Rate;
            }
        }

        private void but_Connect_Click(object sender, EventArgs e)
        {
            if (Connection.IsConnected)
            {
                Disconnect();
            }
            else
            {
                Connect();                
            }
        }

        public bool Connect()
        {
            bool ready = false;
            Action action = delegate()
            {
                // A failed connect becomes an exception, so ready stays false and the method
                // returns false after the dialog closes.
                if (!Connection.Connect(Settings_Serial)) throw new ArgumentException("Connect failed!");
                ready = true;
            };
            
            Forms.Task_Dialog taskDialog = new Forms.Task_Dialog("Connecting...", action);
            taskDialog.ShowDialog();
            if (ready) return true;
            return false;
        }

        public bool Disconnect()
        {
            if (Connection.IsConnected)
            {
                bool ready = false;
                Action action = delegate()
                {
                    if (!Connection.Disconnect()) throw new ArgumentException("Disconnect failed!");
                    ready = true;
                };
                Forms.Task_Dialog taskDialog = new Forms.Task_Dialog("Disonnecting...", action);
                taskDialog.ShowDialog();
                if (ready) return true;
                return false;
            }
            // Not connected: the button and panel are reset and success is reported.
            this.Invoke((MethodInvoker)delegate
            {
                but_Connect.Text = "Connect";
                p_Settings.Enabled = true;
            });
            return true;
        }

        private void cb_Port_SelectedIndexChanged(object sender, EventArgs e)
        {
            Settings_Serial.Port = cb_Port.SelectedItem.ToString();
        }

        private void cb_Baud_SelectedIndexChanged(object sender, EventArgs e)
        {            
            Settings_Serial.Baud_Rate = (Baudrates)cb_Baud.SelectedItem;
        }        

        private void cb_Port_Click(object sender, EventArgs e)
        {
            // The port list is rebuilt on each click, so ports added since startup appear.
            Connection.Update_SerialPortSelection(cb_Port);
        }

        private void tb_Connection_Name_TextChanged(object sender, EventArgs e)
        {
            if(Connection != null)Connection.Name = tb_Connection_Name.Text; 
        }
    }
}
