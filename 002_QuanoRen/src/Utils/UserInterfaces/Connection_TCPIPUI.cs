/*
 * Edits and drives one TCP/IP connection. Four octet text boxes and a port spinner write straight
 * into Settings_TCPIP, which Connect hands to Connection.Connect inside a modal Task_Dialog.
 * Status events from Connection set the connect button's caption and lock the settings panel in
 * every state except Disconnected. The Settings dialog replaces Connection.Settings and raises
 * SettingsChanged. Initialize must run after InitializeComponent, because it wires the Connection
 * and seeds the controls the designer created.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Net;
using System.ComponentModel;
using Zenmelor.Communication;
using Zenmelor.Utils.Forms;

namespace Zenmelor.Utils.UserInterfaces
{
    public class Connection_TCPIPUI : UserControl
    {
        internal Connection Connection { get; private set; }
        public TCPIP_Connection_Info Settings_TCPIP { get; set; }
        /// <summary>
        /// Reads and writes through to Connection.Settings; assigning here does not raise
        /// SettingsChanged.
        /// </summary>
        public Connection_Settings Settings
        {
            get { return Connection.Settings; }
            set { Connection.Settings = value; }
        }

        /// <summary>
        /// Raised only when the Settings dialog returns OK.
        /// </summary>
        internal event Zenmelor.Communication.ConnectionSettingsEventHandler SettingsChanged;


        public string Connection_Name
        {
            get
            {
                return tb_Connection_Name.Text;
            }
            set
            {
                this.tb_Connection_Name.Text = value;
            }
        }

        /// <summary>
        /// Same as the four-argument form with the connect button visible.
        /// </summary>
        public Connection_TCPIPUI(string name, bool nameEnable, bool ipEnable)
        {
            InitializeComponent();
            Initialize(name, nameEnable, ipEnable, true);
        }
        public Connection_TCPIPUI(string name, bool nameEnable, bool ipEnable, bool but_Connect_Visible)
        {
            InitializeComponent();
            Initialize(name, nameEnable, ipEnable, but_Connect_Visible);
        }
        private void Initialize(string name, bool nameEnable, bool ipEnable, bool but_Connect_Visible)
        {
            but_Connect.Visible = but_Connect_Visible;

            Connection = new Connection(ConnectionType.TCPIP);
            Connection.StatusChanged += new Zenmelor.Communication.Connection.ConnectionStatusEventHandler(Connection_StatusChanged);
            // TextChanged copies this into Connection.Name because Connection already exists; an
            // empty name leaves the text unchanged, so no event fires and Connection.Name keeps
            // its own default.
            tb_Connection_Name.Text = name;
            tb_Connection_Name.Enabled = nameEnable;

            // Must exist before any IP or port handler runs, since those handlers write into it.
            Settings_TCPIP = new TCPIP_Connection_Info();

            tb_IP_1.Enabled = ipEnable;
            tb_IP_2.Enabled = ipEnable;
            tb_IP_3.Enabled = ipEnable;
            tb_IP_4.Enabled = ipEnable;

            // These match the designer's texts, so they raise no TextChanged; the explicit call on
            // the last line of this method does the first parse instead.
            tb_IP_1.Text = "192";
            tb_IP_2.Text = "168";
            tb_IP_3.Text = "001";
            tb_IP_4.Text = "001";

            // The port box's colour serves as the normal colour that tb_IP_TextChanged restores
            // after marking a box red.
            tb_IP_1.BackColor = nud_Port.BackColor;
            tb_IP_2.BackColor = nud_Port.BackColor;
            tb_IP_3.BackColor = nud_Port.BackColor;
            tb_IP_4.BackColor = nud_Port.BackColor;

            // NumericUpDown throws if Port lies outside 0..65535; a value other than 9999 fires
            // ValueChanged, which writes the same value back.
            nud_Port.Value = Settings_TCPIP.Port;
            tb_IP_TextChanged(tb_IP_1, EventArgs.Empty);
        }

        /// <summary>
        /// Invoke moves the update onto the control's thread; any exception, including Invoke
        /// failing on a control with no handle or one already disposed, is dropped and the update
        /// is lost.
        /// </summary>
        private void Connection_StatusChanged(object sender, ConnectionStatusEventArgs e)
        {
            try
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    switch (e.State)
                    {
                        case ConnectionState.Connected:
                            {
                                but_Connect.Text = "Disconnect";
                                p_Settings.Enabled = false;
                            }
                            break;
                        case ConnectionState.Disconnected:
                            {
                                but_Connect.Text = "Connect";
                                p_Settings.Enabled = true;
                            }
                            break;
                        default:
                            {
                                // Any other state shows that state's description and keeps the
                                // settings locked.
                                but_Connect.Text = e.State.GetDescription();
                                p_Settings.Enabled = false;
                            }
                            break;
                    }
                }));
            }
                
            catch { }
        }

        private void but_Connection_Settings_Click(object sender, EventArgs e)
        {
            // Anything but OK leaves Connection.Settings unchanged and raises no event.
            Settings_Connection s = new Settings_Connection(Connection.Settings);
            DialogResult result = s.ShowDialog();
            if (result == DialogResult.OK)
            {
                Connection.Settings = s.Settings;

                if (SettingsChanged != null)
                {
                    SettingsChanged(this, new ConnectionSettingsEventArgs(Connection, Connection.Settings));
                }
            }
        }
        /// <summary>
        /// The designer hides this button. Settings_TCPIP is replaced as a whole, but the octet
        /// boxes and port spinner are not refilled from sT.Info, and later edits write into the new
        /// object.
        /// </summary>
        private void but_Connection_Settings_Advanced_Click(object sender, EventArgs e)
        {
            Settings_TCPIP_Connection sT = new Settings_TCPIP_Connection(this.Settings_TCPIP);
            DialogResult result = sT.ShowDialog();
            if (result == DialogResult.OK)
            {
                Settings_TCPIP = sT.Info;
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
        /// <summary>
        /// Failure is signalled by throwing inside the action. ready becomes true only when
        /// Connection.Connect returns true, and it is read after ShowDialog returns, so a false
        /// return or an exception yields false.
        /// </summary>
        public bool Connect()
        {
            bool ready = false;
            var action = new Action(() =>
            {
                if (!Connection.Connect(Settings_TCPIP))
                    throw new ArgumentException("Connect failed!");

                ready = true;
            });

            Task_Dialog taskDialog = new Task_Dialog("Connecting...", action);
            taskDialog.ShowDialog();

            if (ready)
                return true;
            else
                return false;
        }
        /// <summary>
        /// When already disconnected, no dialog is shown; the button and panel are reset directly
        /// and the method reports true.
        /// </summary>
        public bool Disconnect()
        {
            if (Connection.IsConnected)
            {
                bool ready = false;
                var action = new Action(() =>
                {
                    if (!Connection.Disconnect())
                        throw new ArgumentException("Disconnect failed!");

                    ready = true;

                });

                Task_Dialog taskDialog = new Task_Dialog("Disonnecting...", action);
                taskDialog.ShowDialog();

                if (ready)
                    return true;
                else
                    return false;
            }
            else
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    but_Connect.Text = "Connect";
                    p_Settings.Enabled = true;
                }));

                return true;
            }
        }
        /// <summary>
        /// Values outside 0..65535 throw from NumericUpDown; ValueChanged then copies the port into
        /// Settings_TCPIP.
        /// </summary>
        public void SetPort(int port)
        {
            nud_Port.Value = port;
        }
        public void SetIP(IPAddress ip)
        {
            if (ip != null)
            {
                string ipString = ip.ToString();
                string[] strings = ipString.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);

                if (strings.Length == 4)
                {
                    for (int i = 0; i < strings.Length; i++)
                    {
                        try
                        {
                            string s = strings[i];
                            switch (i)
                            {
                                case 0:
                                    tb_IP_1.Text = s;
                                    break;
                                case 1:
                                    tb_IP_2.Text = s;
                                    break;
                                case 2:
                                    tb_IP_3.Text = s;
                                    break;
                                case 3:
                                    tb_IP_4.Text = s;
                                    break;
                            }
                        }
                        catch { }
                    }
                }
            }
            else
            {
                tb_IP_1.Text = "000";
                tb_IP_2.Text = "000";
                tb_IP_3.Text = "000";
                tb_IP_4.Text = "000";
            }
        }

        private void tb_IP_TextChanged(object sender, EventArgs e)
        {
            try
            {

                               string f = tb_IP_1.Text.TrimStart(new char[] { '0' });
                                            if (f.Length == 0)
                                            {
                                                f = "0";
                                            }

                                            string t = tb_IP_2.Text.TrimStart(new char[] { '0' });
                                            if (t.Length == 0)
                                            {
                                                t = "0";
                                            }

                                            string tt = tb_IP_3.Text.TrimStart(new char[] { '0' });
                                            if (tt.Length == 0)
                                            {
                                                tt = "0";
                                            }

                                            string ttt = tb_IP_4.Text.TrimStart(new char[] { '0' });
                                            if (ttt.Length == 0)
                                            {
                                                ttt = "0";
                                            }

                                            string s = string.Format("{0:}.{1:}.{2:}.{3:}", f, t, tt, ttt);
                                            IPAddress ipa = IPAddress.Parse(s);
                Settings_TCPIP.IPAddress = ipa;

                ((TextBox)sender).BackColor = nud_Port.BackColor;
            }
            catch
            {
                ((TextBox)sender).BackColor = Color.Red;
            }
            
        }
        /// <summary>
        /// The cast fits because the spinner is limited to 0..65535.
        /// </summary>
        private void nud_Port_ValueChanged(object sender, EventArgs e)
        {
            this.Settings_TCPIP.Port = (int)this.nud_Port.Value;
        }

        private void tb_Connection_Name_TextChanged(object sender, EventArgs e)
        {
            // The null check covers TextChanged raised before Initialize creates Connection.
            if (this.Connection != null)
                this.Connection.Name = this.tb_Connection_Name.Text;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.tb_Connection_Name = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.but_Connection_Settings = new System.Windows.Forms.Button();
            this.but_Connection_Settings_Advanced = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.but_Connect = new System.Windows.Forms.Button();
            this.nud_Port = new System.Windows.Forms.NumericUpDown();
            this.tb_IP_4 = new System.Windows.Forms.TextBox();
            this.tb_IP_1 = new System.Windows.Forms.TextBox();
            this.tb_IP_2 = new System.Windows.Forms.TextBox();
            this.tb_IP_3 = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.p_Settings = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.nud_Port)).BeginInit();
            this.p_Settings.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(3, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(48, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "Name:";
            // 
            // tb_Connection_Name
            // 
            this.tb_Connection_Name.Location = new System.Drawing.Point(57, 2);
            this.tb_Connection_Name.MaxLength = 15;
            this.tb_Connection_Name.Name = "tb_Connection_Name";
            this.tb_Connection_Name.Size = new System.Drawing.Size(108, 20);
            this.tb_Connection_Name.TabIndex = 1;
            this.tb_Connection_Name.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.tb_Connection_Name.TextChanged += new System.EventHandler(this.tb_Connection_Name_TextChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(3, 29);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(23, 16);
            this.label2.TabIndex = 3;
            this.label2.Text = "IP:";
            // 
            // but_Connection_Settings
            // 
            this.but_Connection_Settings.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.but_Connection_Settings.Location = new System.Drawing.Point(6, 82);
            this.but_Connection_Settings.Name = "but_Connection_Settings";
            this.but_Connection_Settings.Size = new System.Drawing.Size(75, 27);
            this.but_Connection_Settings.TabIndex = 4;
            this.but_Connection_Settings.Text = "Settings";
            this.but_Connection_Settings.UseVisualStyleBackColor = true;
            this.but_Connection_Settings.Click += new System.EventHandler(this.but_Connection_Settings_Click);
            // 
            // but_Connection_Settings_Advanced
            // 
            this.but_Connection_Settings_Advanced.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.but_Connection_Settings_Advanced.Location = new System.Drawing.Point(87, 82);
            this.but_Connection_Settings_Advanced.Name = "but_Connection_Settings_Advanced";
            this.but_Connection_Settings_Advanced.Size = new System.Drawing.Size(78, 27);
            this.but_Connection_Settings_Advanced.TabIndex = 5;
            this.but_Connection_Settings_Advanced.Text = "Advanced";
            this.but_Connection_Settings_Advanced.UseVisualStyleBackColor = true;
            this.but_Connection_Settings_Advanced.Visible = false;
            this.but_Connection_Settings_Advanced.Click += new System.EventHandler(this.but_Connection_Settings_Advanced_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(3, 56);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(35, 16);
            this.label3.TabIndex = 7;
            this.label3.Text = "Port:";
            // 
            // but_Connect
            // 
            this.but_Connect.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.but_Connect.Location = new System.Drawing.Point(9, 118);
            this.but_Connect.Name = "but_Connect";
            this.but_Connect.Size = new System.Drawing.Size(159, 40);
            this.but_Connect.TabIndex = 8;
            this.but_Connect.Text = "Connect";
            this.but_Connect.UseVisualStyleBackColor = true;
            this.but_Connect.Click += new System.EventHandler(this.but_Connect_Click);
            // 
            // nud_Port
            // 
            this.nud_Port.Location = new System.Drawing.Point(57, 56);
            this.nud_Port.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.nud_Port.Name = "nud_Port";
            this.nud_Port.Size = new System.Drawing.Size(108, 20);
            this.nud_Port.TabIndex = 9;
            this.nud_Port.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nud_Port.Value = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.nud_Port.ValueChanged += new System.EventHandler(this.nud_Port_ValueChanged);
            // 
            // tb_IP_4
            // 
            this.tb_IP_4.Location = new System.Drawing.Point(141, 30);
            this.tb_IP_4.MaxLength = 3;
            this.tb_IP_4.Name = "tb_IP_4";
            this.tb_IP_4.Size = new System.Drawing.Size(24, 20);
            this.tb_IP_4.TabIndex = 10;
            this.tb_IP_4.Text = "001";
            this.tb_IP_4.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.tb_IP_4.TextChanged += new System.EventHandler(this.tb_IP_TextChanged);
            // 
            // tb_IP_1
            // 
            this.tb_IP_1.Location = new System.Drawing.Point(57, 30);
            this.tb_IP_1.MaxLength = 3;
            this.tb_IP_1.Name = "tb_IP_1";
            this.tb_IP_1.Size = new System.Drawing.Size(24, 20);
            this.tb_IP_1.TabIndex = 11;
            this.tb_IP_1.Text = "192";
            this.tb_IP_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.tb_IP_1.TextChanged += new System.EventHandler(this.tb_IP_TextChanged);
            // 
            // tb_IP_2
            // 
            this.tb_IP_2.Location = new System.Drawing.Point(85, 30);
            this.tb_IP_2.MaxLength = 3;
            this.tb_IP_2.Name = "tb_IP_2";
            this.tb_IP_2.Size = new System.Drawing.Size(24, 20);
            this.tb_IP_2.TabIndex = 12;
            this.tb_IP_2.Text = "168";
            this.tb_IP_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.tb_IP_2.TextChanged += new System.EventHandler(this.tb_IP_TextChanged);
            // 
            // tb_IP_3
            // 
            this.tb_IP_3.Location = new System.Drawing.Point(113, 30);
            this.tb_IP_3.MaxLength = 3;
            this.tb_IP_3.Name = "tb_IP_3";
            this.tb_IP_3.Size = new System.Drawing.Size(24, 20);
            this.tb_IP_3.TabIndex = 13;
            this.tb_IP_3.Text = "001";
            this.tb_IP_3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.tb_IP_3.TextChanged += new System.EventHandler(this.tb_IP_TextChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(78, 33);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(11, 16);
            this.label4.TabIndex = 14;
            this.label4.Text = ".";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(106, 33);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(11, 16);
            this.label5.TabIndex = 15;
            this.label5.Text = ".";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.Location = new System.Drawing.Point(134, 33);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(11, 16);
            this.label6.TabIndex = 16;
            this.label6.Text = ".";
            // 
            // p_Settings
            // 
            this.p_Settings.Controls.Add(this.but_Connection_Settings_Advanced);
            this.p_Settings.Controls.Add(this.tb_IP_4);
            this.p_Settings.Controls.Add(this.label1);
            this.p_Settings.Controls.Add(this.tb_IP_1);
            this.p_Settings.Controls.Add(this.tb_Connection_Name);
            this.p_Settings.Controls.Add(this.tb_IP_3);
            this.p_Settings.Controls.Add(this.label2);
            this.p_Settings.Controls.Add(this.tb_IP_2);
            this.p_Settings.Controls.Add(this.but_Connection_Settings);
            this.p_Settings.Controls.Add(this.label6);
            this.p_Settings.Controls.Add(this.label3);
            this.p_Settings.Controls.Add(this.label5);
            this.p_Settings.Controls.Add(this.nud_Port);
            this.p_Settings.Controls.Add(this.label4);
            this.p_Settings.Location = new System.Drawing.Point(3, 3);
            this.p_Settings.Name = "p_Settings";
            this.p_Settings.Size = new System.Drawing.Size(173, 116);
            this.p_Settings.TabIndex = 17;
            // 
            // Connection_TCPIPUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.p_Settings);
            this.Controls.Add(this.but_Connect);
            this.Name = "Connection_TCPIPUI";
            this.Size = new System.Drawing.Size(175, 165);
            ((System.ComponentModel.ISupportInitialize)(this.nud_Port)).EndInit();
            this.p_Settings.ResumeLayout(false);
            this.p_Settings.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        private Label label1;
        private TextBox tb_Connection_Name;
        private Label label2;
        private Button but_Connection_Settings;
        private Button but_Connection_Settings_Advanced;
        private Label label3;
        /// <summary>
        /// Placed outside p_Settings, so it stays usable while the panel is locked, which keeps
        /// Disconnect reachable.
        /// </summary>
        private Button but_Connect;
        /// <summary>
        /// Range 0..65535, designer default 9999.
        /// </summary>
        private NumericUpDown nud_Port;
        /// <summary>
        /// The four octet boxes read left to right as tb_IP_1 to tb_IP_4; MaxLength 3 limits typing
        /// only.
        /// </summary>
        private TextBox tb_IP_4;
        private TextBox tb_IP_1;
        private TextBox tb_IP_2;
        private TextBox tb_IP_3;
        private Label label4;
        private Label label5;
        private Label label6;
        /// <summary>
        /// Disabling this panel locks the name, IP, port and settings buttons together.
        /// </summary>
        private Panel p_Settings;
    }
}
