/*
 * Hosts the editing surface for one connected HID keypad: a tab per key layer, a column of twelve
 * row LED controls, a test text box and a log console. The constructor builds the LED column and a
 * minimized key editor window and opens the device. Init then initializes the device and, on
 * success, downloads every layer and the LED setup and starts two background pollers. Transfers
 * run as actions inside Task_Dialog and pause the pollers by clearing the two Interrupt flags,
 * setting them again when done. Configurations move between the tabs and XML files through
 * Load_Configuration and Save_Configuration, and device removal closes the editor window and hands
 * the control back through del_CloseUI.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using HidLibrary;
using System.Threading;
using Zenmelor.Devices.USB_PMC;
using Zenmelor.Utils;
using Zenmelor.Utils.Forms;

using Zenmelor.USB_PMC_Control.UI;
using Zenmelor.Devices.USB_PMC.Components;
using System.Text.RegularExpressions;

namespace Zenmelor.USB_PMC_Control.UI
{
    public partial class USB_PMC_Device_UI : UserControl
    {
        /// <summary>
        /// Signature shared by the layer-building and layer-clearing callbacks, so either can be
        /// passed to Invoke with a layer byte and a key list, and both are handed to every
        /// Key_Layer_UI.
        /// </summary>
        public delegate void Create_Key_Config_GUI_CALLBACK(byte layer, List<Key> keys);
        /// <summary>
        /// Points to Create_Key_Config_GUI; used to re-enter that method on the UI thread.
        /// </summary>
        private Create_Key_Config_GUI_CALLBACK create_Key_Config_GUI_CALLBACK;
        /// <summary>
        /// Points to Clear_Key_Config_GUI even though it has the create delegate type; used the
        /// same way as the create callback.
        /// </summary>
        private Create_Key_Config_GUI_CALLBACK clear_Key_Config_GUI_CALLBACK;

        public delegate void Set_KeepAlive_GUI_Callback(bool enabled);
        private Set_KeepAlive_GUI_Callback set_KeepAlive_GUI_Callback;

        /// <summary>
        /// Supplied by the owner; called with this control once the device reports removal.
        /// </summary>
        private MainGUI.Delegate_Close_Device_UI del_CloseUI;
        /// <summary>
        /// Supplied by the owner; the active-key poller calls it with false when the device enters
        /// PGM mode and with true when it leaves.
        /// </summary>
        private MainGUI.Delegate_Set_Tools_Enabled del_Set_Tools_Enabled;

        /// <summary>
        /// Set once the device reports removal; Init_Device_UI checks it so that no layers are
        /// downloaded and no pollers start for a device that is gone.
        /// </summary>
        private bool deviceRemoved = false;

        /// <summary>
        /// Relays the device's progress reports to whoever subscribes here.
        /// </summary>
        public event USB_PMC.ProgressEventHandler ProgressChanged;
        /// <summary>
        /// Collects entries from this control and, forwarded, from the device log; every entry is
        /// echoed into tb_Console.
        /// </summary>
        public Zenmelor.Utils.Log Log { get; private set; }

        /// <summary>
        /// Created in the constructor from the HID device and its product ID.
        /// </summary>
        public USB_PMC ActiveDevice { get; private set; }
        /// <summary>
        /// Layer of the selected tab, taken from its Tag whenever the selection changes; the bulk
        /// upload and download loops and the active-key poller read it.
        /// </summary>
        public byte Active_Layer { get; private set; }

        /// <summary>
        /// Keeps the active-key poller looping; Close clears it to end the thread.
        /// </summary>
        private bool bDetect_ActiveKey = false;
        /// <summary>
        /// While true the active-key poller queries the device; transfers clear it so polling does
        /// not interleave with them, and set it again afterwards.
        /// </summary>
        private bool bDetect_ActiveKeyInterrupt = false;

        /// <summary>
        /// Last PGM state seen by the poller; starting at false means only a report of PGM on
        /// triggers the first transition.
        /// </summary>
        private bool lastPGMactive = false;

        private Thread t_ActiveKey;

        /// <summary>
        /// Keeps the keepalive thread looping; Close clears it.
        /// </summary>
        private bool bKeepAlive = false;
        /// <summary>
        /// While true, and program mode is on, the keepalive thread pings the device; transfers
        /// clear and reset it just like the active-key flag.
        /// </summary>
        private bool bKeepAliveInterrupt = false;
        private Thread t_KeepAlive;

        private bool programMode;
        /// <summary>
        /// Setting this enables the LED clear button and passes the mode to every LED_UI; the null
        /// checks matter because the constructor sets it before the button exists.
        /// </summary>
        public bool ProgramMode
        {
            get { return programMode; }
            set
            {
                programMode = value;
                if (but_KeyLEDs_Clear != null)
                {
                    but_KeyLEDs_Clear.Enabled = programMode;
                }
                if (tlp_KeyLEDs != null)
                {
                    foreach (Control control in tlp_KeyLEDs.Controls)
                    {
                        // Exact type match, so only controls whose runtime type is LED_UI itself
                        // are touched, here and in the other loops over tlp_KeyLEDs.
                        if (control.GetType() == typeof(LED_UI))
                        {
                            ((LED_UI)control).ProgramMode = ProgramMode;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a fresh list of the LED configurations held by the LED_UI controls, in their
        /// order within tlp_KeyLEDs; this list is what gets uploaded and saved.
        /// </summary>
        public List<KeyLED> LEDs
        {
            get
            {
                List<KeyLED> retval = new List<KeyLED>();
                if (tlp_KeyLEDs != null)
                {
                    foreach (Control control in tlp_KeyLEDs.Controls)
                    {
                        if (control.GetType() == typeof(LED_UI))
                            retval.Add(((LED_UI)control).LED);
                    }
                }
                return retval;
            }
        }

        private Thread t_PGM;
        /// <summary>
        /// Last key reported by the device or clicked; starting at -1 lets the first key index of 0
        /// or above count as new.
        /// </summary>
        private int lastActiveKey = -1;

        /// <summary>
        /// Editor window around kEditUI; it is created once and then minimized or restored rather
        /// than closed.
        /// </summary>
        private System.Windows.Forms.Form f_KeyEdit;
        private Key_Edit_UI kEditUI;
        private Button but_KeyLEDs_Clear;

        /// <summary>
        /// Builds the UI and opens the device but sends it nothing; Init must be called afterwards
        /// to initialize the device, fill the layers and start the pollers.
        /// </summary>
        public USB_PMC_Device_UI(HidDevice device, MainGUI.Delegate_Close_Device_UI del_CloseUI, MainGUI.Delegate_Set_Tools_Enabled del_Set_Tools_Enabled)
        {
            InitializeComponent();
            // Runs before but_KeyLEDs_Clear exists, which the setter's null check allows.
            ProgramMode = false;

            // The designer set the tab control to owner-draw, so tab headers are painted only by
            // this handler.
            tc_Key_Layers.DrawItem += new DrawItemEventHandler(Tc_Key_Layers_DrawItem);

            // Placeholder key with empty byte lists and ID -1 until a key is clicked and
            // Change_KeyID loads the real one.
            kEditUI = new Key_Edit_UI(-1, new Key(new List<byte>(), new List<byte>(), new List<byte>(), false));
            f_KeyEdit = new System.Windows.Forms.Form();
            f_KeyEdit.Text = "Keypad configuration";
            f_KeyEdit.Controls.Add(kEditUI);
            f_KeyEdit.Size = new Size(800, 500);
            // Shown at once but minimized; Kpt_UI_KeyClicked restores it only in program mode.
            f_KeyEdit.WindowState = FormWindowState.Minimized;
            f_KeyEdit.ControlBox = true;
            f_KeyEdit.FormClosing += new FormClosingEventHandler(F_KeyEdit_FormClosing);
            f_KeyEdit.SizeGripStyle = SizeGripStyle.Hide;
            f_KeyEdit.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            f_KeyEdit.AutoSize = true;
            f_KeyEdit.Show();

            create_Key_Config_GUI_CALLBACK = new Create_Key_Config_GUI_CALLBACK(Create_Key_Config_GUI);
            clear_Key_Config_GUI_CALLBACK = new Create_Key_Config_GUI_CALLBACK(Clear_Key_Config_GUI);

            tlp_KeyLEDs.CellBorderStyle = TableLayoutPanelCellBorderStyle.None;
            tlp_KeyLEDs.ColumnCount = 2;
            // Fourteen rows: row 0 keeps the designer's label, rows 1 to 12 hold one LED_UI each
            // and row 13 holds the clear button.
            tlp_KeyLEDs.RowCount = 4*3 + 2;


            tlp_KeyLEDs.RowStyles.Clear();
            // The loop runs RowCount + 1 times, so it adds fifteen auto-size row styles, followed
            // by one percent row that takes the leftover height.
            for (int col = 0; col <= tlp_KeyLEDs.RowCount; col++)
            {
                tlp_KeyLEDs.RowStyles.Add(new RowStyle(SizeType.AutoSize, 30));
            }
            tlp_KeyLEDs.RowStyles.Add(new RowStyle(SizeType.Percent, 100));

            tlp_KeyLEDs.ColumnStyles.Clear();
            // Likewise runs ColumnCount + 1 times, giving three 60-pixel columns before a final
            // auto-size column.
            for (int row = 0; row <= tlp_KeyLEDs.ColumnCount; row++)
            {
                tlp_KeyLEDs.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 60));
            }
            tlp_KeyLEDs.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize, 100));

            List<KeyLED> leds = new List<KeyLED>();
            // Twelve default LEDs, IDs 0 to 11, with type NONE and key 0; the device configuration
            // replaces them later.
            for (byte i = 0; i < 12; i++)
                leds.Add(new KeyLED(i, KeyLED.KeyLED_Type.KEYBOARD_LED_TYPE_NONE, 0));

            // RowCount - 2 is 12, so each default LED gets an LED_UI in column 0 at rows 1 to 12;
            // any failure is rethrown naming the index that failed.
            for (int i = 0; i <tlp_KeyLEDs.RowCount-2; i++)
            {
                int j = i;
                try
                {
                    LED_UI led_ui = new LED_UI(j, leds[i]);

                    led_ui.Update_ButtonLabel();

                    tlp_KeyLEDs.Controls.Add(led_ui, 0, i + 1);
                }
                catch (Exception)
                {
                    throw new Exception(string.Format("Failed to create LED_UI: {0}", j));
                }
            }

            but_KeyLEDs_Clear = new Button();
            // Controls[0] is the designer's label, so Controls[1] is the first LED_UI and the
            // button takes its size.
            but_KeyLEDs_Clear.Size = this.tlp_KeyLEDs.Controls[1].Size;
            but_KeyLEDs_Clear.Image = Resources.Images.Button_Images.RecycleBin_24x;
            but_KeyLEDs_Clear.Text = "";
            but_KeyLEDs_Clear.Click += But_KeyLEDs_Clear_Click;
            but_KeyLEDs_Clear.Enabled = ProgramMode;
            // Row 13, directly below the twelve LED rows.
            tlp_KeyLEDs.Controls.Add(but_KeyLEDs_Clear, 0,13);
            // The designer left the panel disabled; it is enabled only after the LED controls are
            // in place.
            tlp_KeyLEDs.Enabled = true;

            // Forces handle creation before any log entry can arrive, since the console handler
            // posts to tb_Console through Invoke.
            this.CreateControl();

            this.Log = new Zenmelor.Utils.Log();
            this.Log.LogEntry_Appended += Log_Log_LogEntry_Appended1;

            this.del_CloseUI = del_CloseUI;
            this.del_Set_Tools_Enabled = del_Set_Tools_Enabled;
            this.ActiveDevice = new USB_PMC(device, device.Attributes.ProductId);
            deviceRemoved = false;
            // Device log entries are forwarded into this.Log, so entries from both sources end up
            // in the console.
            this.ActiveDevice.Log.LogEntry_Appended += new Log.LogEventHandler(Log_LogEntry_Appended);
            ActiveDevice.Removed += ActiveDevice_Removed;
            Create_Log_Entry(Status.None, string.Format("Device connected: VID {0}, PID {1}", device.Attributes.VendorHexId, device.Attributes.ProductHexId), Error.None);
        }

        /// <summary>
        /// Cancels every close request so the single editor window survives; ActiveDevice_Removed
        /// unhooks this handler before closing it for real.
        /// </summary>
        private void F_KeyEdit_FormClosing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = true;
        }

        /// <summary>
        /// Paints each tab header: the selected one on green with its text raised 2 pixels, the
        /// others on the default back color with text lowered 1 pixel. The state is compared for
        /// equality, so a header counts as selected only when Selected is the sole flag set.
        /// </summary>
        private void Tc_Key_Layers_DrawItem(object sender, DrawItemEventArgs e)
        {
            TabPage page = this.tc_Key_Layers.TabPages[e.Index];
            Color color = (e.State == DrawItemState.Selected) ?
               Color.Green : Control.DefaultBackColor;
            e.Graphics.FillRectangle(new SolidBrush(color), e.Bounds);
            Rectangle verRect = e.Bounds;
            int yOffset = e.State == DrawItemState.Selected ? -2 : 1;
            verRect.Offset(1, yOffset);
            TextRenderer.DrawText(e.Graphics, page.Text,
               new Font("Arial", 14, FontStyle.Bold), verRect, page.ForeColor);
        }

        /// <summary>
        /// Resets every LED_UI to type NONE and key 0 while keeping its ID; the change stays local
        /// until the next upload.
        /// </summary>
        private void But_KeyLEDs_Clear_Click(object sender, EventArgs e)
        {
            foreach (Control control in tlp_KeyLEDs.Controls)
            {
                if (control.GetType() == typeof(LED_UI))
                    ((LED_UI)control).Set_LED_Config(new KeyLED((byte)((LED_UI)control).ID, KeyLED.KeyLED_Type.KEYBOARD_LED_TYPE_NONE, 0));
            }
        }

        /// <summary>
        /// Appends each entry to the console on the UI thread; IsDisposed is checked before and
        /// inside the Invoke and any exception is swallowed, so entries logged while the control is
        /// being torn down are dropped.
        /// </summary>
        private void Log_Log_LogEntry_Appended1(object sender, Log.LogEventArgs e)
        {
            try
            {
                if (!tb_Console.IsDisposed)
                {
                    tb_Console.Invoke((MethodInvoker)(() =>
                    {
                        if (!tb_Console.IsDisposed)
                        {
                            tb_Console.AppendText(e.Message.Text + "\r\n");
                        }
                    }));
                }

            }
            catch { }
        }


        /// <summary>
        /// Forwards a device log entry into this control's log, which in turn raises the console
        /// handler.
        /// </summary>
        private void Log_LogEntry_Appended(object sender, Log.LogEventArgs e)
        {
            this.Log.NewLogEntry(e.Message);
        }

        /// <summary>
        /// Creates the two poller threads without starting them, then initializes the device; only
        /// on a status of None is Init_Device_UI run, and that method starts the threads. On any
        /// other status nothing more happens and the threads stay unstarted.
        /// </summary>
        public void Init()
        {
            this.t_ActiveKey = new System.Threading.Thread(new ThreadStart(Active_Key_Entered_Routine));
            // Background threads do not keep the process alive once the foreground threads have
            // ended.
            this.t_ActiveKey.IsBackground = true;

            this.t_KeepAlive = new System.Threading.Thread(new ThreadStart(Keep_Alive_Routine));
            this.t_KeepAlive.IsBackground = true;

            this.ActiveDevice.ProgressChanged += ActiveDevice_ProgressChanged;

            Message error = this.ActiveDevice.Initialize(null, 3, new Zenmelor.Devices.Port_Configuration("ff", "ff"), false);
            // A status of None marks success throughout this class.
            if (error.Status == Status.None)
            {
                // Invoke runs the UI build on the control's thread whichever thread Init is called
                // from.
                this.Invoke((MethodInvoker)(() =>
                {
                    this.Init_Device_UI();
                }));
            }
        }

        private void ActiveDevice_ProgressChanged(Message msg, int progress)
        {
            ProgressChanged?.Invoke(msg, progress);
        }

        /// <summary>
        /// Wraps a status, text and error into a Message for this control's log.
        /// </summary>
        internal void Create_Log_Entry(Status status, string message, Error error)
        {
            this.Log.NewLogEntry(new Message(status, message, error));
        }

        /// <summary>
        /// Raised by the device on removal: the editor window is closed and disposed, the removal
        /// is recorded for Init_Device_UI, and the owner is told to close this control.
        /// </summary>
        private void ActiveDevice_Removed()
        {
            if (f_KeyEdit != null)
            {
                // Runs on the window's thread; the cancel handler must be removed first or the
                // Close call would be cancelled.
                f_KeyEdit.Invoke((MethodInvoker)(() =>
                {
                    f_KeyEdit.FormClosing -= new FormClosingEventHandler(F_KeyEdit_FormClosing);
                    f_KeyEdit.Close();
                    f_KeyEdit.Dispose();
                }));
            }
            this.deviceRemoved = true;
            this.del_CloseUI(this);
        }

        private void USB_PMC_Device_UI_Load(object sender, EventArgs e)
        {
            this.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Stops both pollers by clearing their loop flags and their Interrupt flags, then waits in
        /// 2 ms steps until each thread has ended. Init must have created both threads first; a
        /// thread that was never started reports IsAlive false and is passed at once. A poller
        /// notices only after its current sleep, 250 ms or 1 s, and not while it is blocked in a
        /// device call or a message box.
        /// </summary>
        public void Close()
        {
            bKeepAliveInterrupt = true;
            bDetect_ActiveKeyInterrupt = true;
            bDetect_ActiveKey = false;
            bKeepAlive = false;
            while (t_ActiveKey.IsAlive)
                Thread.Sleep(2);
            while (t_KeepAlive.IsAlive)
                Thread.Sleep(2);
        }

        /// <summary>
        /// Re-enters itself on the UI thread when needed. Selecting each tab raises
        /// SelectedIndexChanged, which updates Active_Layer and sends it to the device, and that
        /// layer is then downloaded; for the tab already selected no event fires and the current
        /// Active_Layer is used.
        /// </summary>
        public void Download_Key_Layers()
        {
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)(() =>
                {
                    this.Download_Key_Layers();
                }));
                return;
            }

            foreach (TabPage page in this.tc_Key_Layers.TabPages)
            {
                this.tc_Key_Layers.SelectedTab = page;
                Download_Key_Layer(this.Active_Layer);
            }
        }

        public void Download_Key_Layer(byte layer)
        {
            // The action pauses both pollers, rebuilds the layer's tab from the device data and
            // reapplies the device's LED setup to the LED_UIs with matching IDs. On failure it
            // logs an error, re-enables polling and rethrows; the finally block logs 'Download
            // complete!' in both cases.
            Action action = () =>
            {
                try
                {
                    this.bKeepAliveInterrupt = false;
                    this.bDetect_ActiveKeyInterrupt = false;
                    Log.NewLogEntry(new Message(Status.Warning, string.Format("Downloading key layer {0}...", layer), Error.None));
                    // Create_Key_Config_GUI moves itself onto the UI thread when it is called from
                    // another thread.
                    this.Create_Key_Config_GUI(layer, this.ActiveDevice.Get_Key_Layer_Configuration(layer));

                    // LEDs ON/OFF
                    // -----------------
                    List<KeyLED> leds = this.ActiveDevice.Get_KeyLED_Configuration();
                    foreach (Control control in tlp_KeyLEDs.Controls)
                    {
                        if (control.GetType() == typeof(LED_UI))
                        {
                            foreach (KeyLED led in leds)
                            {
                                if (((LED_UI)control).ID == led.ID)
                                {
                                    ((LED_UI)control).Set_LED_Config(led);
                                    // IDs are taken as unique, so only the first matching LED is
                                    // applied.
                                    break;
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    Log.NewLogEntry(new Message(Status.Error, string.Format("Error downloading key layer {0}...", layer), Error.Download_Failed));
                    this.bKeepAliveInterrupt = true;
                    this.bDetect_ActiveKeyInterrupt = true;
                    throw new Exception(string.Format("Error downloading key layer {0}...", layer));
                }
                finally
                {
                    Log.NewLogEntry(new Message(Status.Warning, "Download complete!", Error.None));
                }
                this.bKeepAliveInterrupt = true;
                this.bDetect_ActiveKeyInterrupt = true;
            };


            Task_Dialog task_Dialog = new Task_Dialog("Downloading key layer...", action);
            task_Dialog.ShowDialog();
        }

        /// <summary>
        /// Builds or replaces the tab for one layer: the tab is found by the name 'Layer N', e.g.
        /// layer 2 gives 'Layer 2', and created with Tag holding the layer byte if absent. Its
        /// content is cleared and replaced by a new Key_Layer_UI wired to the key click and clear
        /// handlers.
        /// </summary>
        private void Create_Key_Config_GUI(byte layer, List<Key> keys)
        {
            if (this.InvokeRequired)
            {
                // Re-enters this method on the UI thread with the same arguments.
                Invoke(this.create_Key_Config_GUI_CALLBACK, new object[] { layer, keys });
                return;
            }

            string page_name = string.Format("Layer {0}", layer);
            TabPage pageMax;


            if (!this.tc_Key_Layers.TabPages.ContainsKey(page_name))
            {
                pageMax = new TabPage(page_name);
                pageMax.Font = new Font("Arial", 8);
                pageMax.Name = page_name;
                // Stored as a byte; the upload, save, selection and poller code unbox it as byte,
                // so a Tag of any other type would fail those casts.
                pageMax.Tag = layer;
                tc_Key_Layers.TabPages.Add(pageMax);
            }
            else
                pageMax = this.tc_Key_Layers.TabPages[page_name];

            // The keypad Size option of the active profile is read as a string and the layer
            // maximum as an int, and both are passed to Key_Layer_UI.
            string fn_Max_String = (string)this.ActiveDevice.Configuration.Get_ConfigOption_Value(USB_PMC.Get_Config_Name(Zenmelor.Devices.USB_PMC.USB_PMC.Config_Category.Keypad), USB_PMC.Get_Config_Name(Zenmelor.Devices.USB_PMC.USB_PMC.Config_Option.Size), 0, (int)this.ActiveDevice.Active_Profile);
            int keyDim = (int)this.ActiveDevice.Configuration.Get_ConfigOption_Value(USB_PMC.Get_Config_Name(Zenmelor.Devices.USB_PMC.USB_PMC.Config_Category.Keypad), USB_PMC.Get_Config_Name(Zenmelor.Devices.USB_PMC.USB_PMC.Config_Option.Key_Max_Number), 0, (int)this.ActiveDevice.Active_Profile);
            int typematic_keyLayers = (int)this.ActiveDevice.Configuration.Get_ConfigOption_Value(USB_PMC.Get_Config_Name(Zenmelor.Devices.USB_PMC.USB_PMC.Config_Category.Keypad), USB_PMC.Get_Config_Name(Zenmelor.Devices.USB_PMC.USB_PMC.Config_Option.Layer_Max_Number), 0, (int)this.ActiveDevice.Active_Profile);
            Key_Layer_UI kpt_UI = new Key_Layer_UI(layer, fn_Max_String, keys, typematic_keyLayers, this.create_Key_Config_GUI_CALLBACK, this.clear_Key_Config_GUI_CALLBACK);
            kpt_UI.KeyClicked += this.Kpt_UI_KeyClicked;
            kpt_UI.KeyCleared += this.Kpt_UI_KeyCleared;

            pageMax.Controls.Clear();
            pageMax.Controls.Add(kpt_UI);
            // Selecting a different tab raises SelectedIndexChanged, which sets Active_Layer and
            // sends that layer to the device in its own dialog.
            this.tc_Key_Layers.SelectedTab = pageMax;
        }

        /// <summary>
        /// Looks up the layer's tab by name and, if present, selects it and clears all its keys;
        /// nothing happens for an unknown layer. The keys argument only fills the shared delegate
        /// signature.
        /// </summary>
        private void Clear_Key_Config_GUI(byte layer, List<Key> keys)
        {
            if (this.InvokeRequired)
            {
                Invoke(this.clear_Key_Config_GUI_CALLBACK, new object[] { layer, keys });
                return;
            }

            string page_name = string.Format("Layer {0}", layer);

            if (this.tc_Key_Layers.TabPages.ContainsKey(page_name))
            {
                TabPage page = this.tc_Key_Layers.TabPages[page_name];
                tc_Key_Layers.SelectedTab = page;

                ((Key_Layer_UI)page.Controls[0]).Clear_All_KeysOfSelectedLayer();
            }
        }

        /// <summary>
        /// Reached by a click on a key and by the active-key poller. In program mode the editor is
        /// enabled, restored and brought forward; otherwise it is disabled and minimized and focus
        /// moves to the test text box. Either way the editor loads the key and every LED_UI
        /// receives the key ID as a byte.
        /// </summary>
        private void Kpt_UI_KeyClicked(Key_UI sender, int keyID)
        {
            kEditUI.Enabled = this.ProgramMode;
            if(this.ProgramMode)
            {
                f_KeyEdit.WindowState = FormWindowState.Normal;
                f_KeyEdit.BringToFront();
            }
            else
            {
                f_KeyEdit.WindowState = FormWindowState.Minimized;
            }
            kEditUI.Change_KeyID(sender, keyID);
            // Recording the clicked key stops the poller from handling the same key again when the
            // device reports it.
            lastActiveKey = keyID;

            foreach (Control control in tlp_KeyLEDs.Controls)
            {
                if (control.GetType() == typeof(LED_UI))
                {
                    ((LED_UI)control).ActiveKeyID = (byte)keyID;
                }
            }
            if (!ProgramMode)
            {
                Focus();
                tb_TestText.Focus();
                tb_TestText.Select();
            }
        }

        /// <summary>
        /// Passes the clear on to the editor for that key.
        /// </summary>
        private void Kpt_UI_KeyCleared(Key_UI sender, int keyID)
        {
            kEditUI.Clear_KeyID(sender, keyID);
        }

        /// <summary>
        /// Asks the device for its system information inside a Task_Dialog and returns whether the
        /// status was None, captured in success by the lambda. A bad status or an exception becomes
        /// a generic exception, and the finally block logs serial number, hardware S/N and firmware
        /// whether or not the request succeeded.
        /// </summary>
        public bool Update_Version_Information()
        {
            bool success = false;
            Action action = () =>
            {
                try
                {
                    if (this.ActiveDevice.Update_System_Information().Status != Status.None)
                    {
                        throw new Exception("Error receiving device information...");
                    }
                    success = true;
                }
                catch
                {
                    throw new Exception("Error receiving device information...");
                }
                finally
                {
                    Log.NewLogEntry(new Message(Status.Warning, string.Format("Device information:\r\n{0}\r\nS/N: {1}\r\nFirmware: {2}\r\n", this.ActiveDevice.SerialNumber, this.ActiveDevice.Hardware_SN, this.ActiveDevice.Firmware.ToString()), Error.None));
                }
            };


            Task_Dialog task_Dialog = new Task_Dialog("Receiving device information...", action);
            task_Dialog.ShowDialog();
            return success;
        }

        /// <summary>
        /// Same pattern as Download_Key_Layers: selecting each tab sets Active_Layer through
        /// SelectedIndexChanged, and that layer is then uploaded.
        /// </summary>
        public void Upload_Key_Layers()
        {
            if (this.InvokeRequired)
            {
                Invoke((MethodInvoker)(() =>
                {
                    this.Upload_Key_Layers();
                }));
                return;
            }

            foreach (TabPage page in this.tc_Key_Layers.TabPages)
            {
                this.tc_Key_Layers.SelectedTab = page;
                Upload_Key_Layer(this.Active_Layer);
            }
        }

        /// <summary>
        /// Pauses the pollers, sends the keys of the first tab whose Tag equals layer and logs the
        /// device's reply, then sends the current LED setup. If no tab matches, only the LEDs are
        /// sent. A failure in the key upload re-enables polling and rethrows before the LED upload,
        /// while 'Upload complete!' is logged either way.
        /// </summary>
        public void Upload_Key_Layer(byte layer)
        {
            Action action = () =>
            {
                this.bKeepAliveInterrupt = false;
                this.bDetect_ActiveKeyInterrupt = false;
                foreach (TabPage page in this.tc_Key_Layers.TabPages)
                {
                    if ((byte)page.Tag == layer)
                    {
                        try
                        {
                            Key_Layer_UI kpt_UI = (Key_Layer_UI)page.Controls[0];
                            Log.NewLogEntry(new Message(Status.Warning, string.Format("Uploading key layer {0}...", layer), Error.None));
                            Log.NewLogEntry(this.ActiveDevice.Set_Key_Layer_Configuration(layer, kpt_UI.Keys));
                        }
                        catch
                        {
                            this.bKeepAliveInterrupt = true;
                            this.bDetect_ActiveKeyInterrupt = true;
                            throw new Exception(string.Format("Error uploading key layer {0}...", layer));
                        }
                        finally
                        {
                            Log.NewLogEntry(new Message(Status.Warning, "Upload complete!", Error.None));

                        }
                        break;
                    }
                }

                Log.NewLogEntry(this.ActiveDevice.Set_LED_Configuration(LEDs));
                this.bKeepAliveInterrupt = true;
                this.bDetect_ActiveKeyInterrupt = true;
            };


            Task_Dialog task_Dialog = new Task_Dialog("Uploading key layer...", action);
            task_Dialog.ShowDialog();
        }

        /// <summary>
        /// Reads the selected tab's byte Tag into Active_Layer and sends it to the device inside a
        /// Task_Dialog, so every change of tab, by the user or by code, costs one device call.
        /// </summary>
        private void tc_Key_Layers_SelectedIndexChanged(object sender, EventArgs e)
        {
            Active_Layer = (byte)this.tc_Key_Layers.TabPages[tc_Key_Layers.SelectedIndex].Tag;
            Action action = () =>
            {
                this.ActiveDevice.Set_Active_Layer(Active_Layer);
            };


            Task_Dialog task_Dialog = new Task_Dialog("Setting layer...", action);
            task_Dialog.ShowDialog();
        }

        /// <summary>
        /// Reads an XML file in one of two layouts and fills the tabs and LEDs from it. Returns
        /// true once a known layout was processed and the upload question answered, and false for
        /// an unknown root or any exception that escapes, including a failed file read.
        /// </summary>
        public bool Load_Configuration(String fileName)
        {
            try
            {
                System.Xml.XmlReaderSettings readerSettings = new System.Xml.XmlReaderSettings();
                // A DOCTYPE is skipped rather than processed, and with no resolver no external
                // resource is fetched while reading.
                readerSettings.DtdProcessing = System.Xml.DtdProcessing.Ignore;
                readerSettings.XmlResolver = null;
                System.Xml.Linq.XDocument xdoc;
                using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(fileName, readerSettings))
                {
                    xdoc = System.Xml.Linq.XDocument.Load(reader);
                }
                if (xdoc != null)
                {
                    // Layout with a PMC root: keys come as hex values with row and column
                    // attributes, and this branch does not touch the device settings.
                    if (xdoc.Element("PMC") != null)
                    {
                        System.Xml.Linq.XElement config_element = xdoc.Element("PMC").Element("config");
                        System.Xml.Linq.XElement keypad_element = xdoc.Element("PMC").Element("keypad");
                        if (keypad_element != null)
                        {
                            foreach (System.Xml.Linq.XElement layer_element in keypad_element.Elements("keypad_layer"))
                            {
                                // Keyed by column * 12 + row, so column 2 row 3 lands at index 27.
                                Dictionary<int, Key> keys = new Dictionary<int, Key>();
                                foreach (System.Xml.Linq.XElement key_element in layer_element.Elements("key"))
                                {
                                    List<byte> keyPresses = new List<byte>();
                                    List<byte> specials = new List<byte>();
                                    List<byte> keyReleases = new List<byte>();
                                    bool typeMatic = true;
                                    try
                                    {
                                        // Drops the first two characters, such as a 0x prefix, and
                                        // parses the rest as hex; a value above 0xFFFF makes the
                                        // high-byte conversion throw and the catch below skips the
                                        // key.
                                        int key_value = Convert.ToInt32(key_element.Value.Substring(2), 16);
                                        byte byte_0 = Convert.ToByte(key_value & 0x00ff);
                                        byte byte_1 = Convert.ToByte(key_value >> 8);
                                        // Classifies by the low byte when the high byte is 0: F7
                                        // to FF become a Utility press plus the same release, F0
                                        // to F6 a Utility press only, E0 to EF a press of 0 then
                                        // the byte. Every other value goes to specials as high
                                        // then low byte, so 0x0104 gives 1, 4.
                                        if(byte_0>=0xF7 && byte_1==0)
                                        {
                                            keyPresses.Add((byte)PMC_Buffer_Type.Utility);
                                            keyPresses.Add(byte_0);
                                            keyReleases.Add((byte)PMC_Buffer_Type.Utility);
                                            keyReleases.Add(byte_0);
                                        }
                                        else if (byte_0 >= 0xF0 && byte_1 == 0)
                                        {
                                            keyPresses.Add((byte)PMC_Buffer_Type.Utility);
                                            keyPresses.Add(byte_0);
                                        }
                                        else if (byte_0 >= 0xE0 && byte_0 <= 0xEF && byte_1 == 0)
                                        {
                                            keyPresses.Add(byte_1);
                                            keyPresses.Add(byte_0);
                                        }
                                        else
                                        {
                                            specials.Add(byte_1);
                                            specials.Add(byte_0);
                                        }
                                        int column = Convert.ToInt32(key_element.Attribute("column").Value);
                                        int row = Convert.ToInt32(key_element.Attribute("row").Value);
                                        // A repeated position makes Add throw, so the first key at
                                        // a slot is kept and later ones are dropped by the catch.
                                        keys.Add(column * 12 + row, new Key(keyPresses, specials, keyReleases, typeMatic));
                                    }
                                    catch { }
                                }
                                List<Key> temp_keys = new List<Key>();
                                // Pads the layer to the active profile's Key_Max_Number: slots
                                // with no parsed key get an empty typematic key, and parsed keys
                                // at indexes at or above that count are left out.
                                for (int i = 0; i < (int)this.ActiveDevice.Configuration.Get_ConfigOption_Value(USB_PMC.Get_Config_Name(USB_PMC.Config_Category.Keypad), USB_PMC.Get_Config_Name(USB_PMC.Config_Option.Key_Max_Number), 0, (int)this.ActiveDevice.Active_Profile); i++)
                                {
                                    if (keys.ContainsKey(i))
                                    {
                                        temp_keys.Add(keys[i]);
                                    }
                                    else
                                    {
                                        temp_keys.Add(new Key(new List<byte>(), new List<byte>(), new List<byte>(), true));
                                    }
                                }
                                // layer_nr selects the tab; a missing or non-numeric attribute
                                // throws out of the whole load, which then returns false.
                                this.Create_Key_Config_GUI(Convert.ToByte(layer_element.Attribute("layer_nr").Value), temp_keys);
                            }
                        }

                        // Perform upload?
                        if (MessageBox.Show("Upload new configuration?", "Upload", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            // In this layout only the key layers and LEDs are uploaded; the
                            // warning covers the settings that are not transferred.
                            System.Windows.Forms.MessageBox.Show("Settings could not automatically be set, please check settings after the key layer upload finished!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            this.Upload_Key_Layers();
                        }
                        else
                        {
                            System.Windows.Forms.MessageBox.Show("Please remember to upload settings before uploading a new layer configuration!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        return true;
                    }
                    else if (xdoc.Element("USB_PMC") != null || xdoc.Element("DEVICE") != null || xdoc.Element("ROOT") != null)
                    {
                        this.ActiveDevice.Configuration.Parse(xdoc);

                        // KEYLAYERS is looked up under the first root element.
                        System.Xml.Linq.XElement keyLayer_element = xdoc.Elements().First().Element("KEYLAYERS");
                        if (keyLayer_element != null)
                        {
                            foreach (System.Xml.Linq.XElement layer_element in keyLayer_element.Elements("LAYER"))
                            {
                                List<Key> keys_temp = new List<Key>();

                                // Keys are sorted by numeric ID and list position follows that
                                // order rather than the ID value, e.g. IDs 0, 1 and 3 fill
                                // positions 0, 1 and 2.
                                foreach (System.Xml.Linq.XElement key_element in layer_element.Elements("KEY").OrderBy(x => Convert.ToInt32(x.Attribute("ID").Value)))
                                {
                                    List<byte> keyPresses = new List<byte>();
                                    List<byte> specials = new List<byte>();
                                    List<byte> keyReleases = new List<byte>();
                                    bool typeMatic = false;
                                    foreach (System.Xml.Linq.XElement element in key_element.Elements())
                                    {
                                        if (element.Name.LocalName != "TYPEMATIC")
                                        {
                                            // Each run of three digits is one byte, matching the
                                            // 000 format Save_Configuration writes, so '000225'
                                            // yields 0 then 225; a run above 255 makes
                                            // Convert.ToByte throw and the whole load returns
                                            // false.
                                            for (var match = Regex.Match(element.Value, @"(\d\d\d)"); match.Success; match = match.NextMatch())
                                            {
                                                byte val = Convert.ToByte(match.Groups[1].Value);
                                                switch (element.Name.LocalName)
                                                {
                                                    case "KEYDOWN":
                                                        keyPresses.Add(val);
                                                        break;
                                                    case "KEYPRESSED":
                                                        specials.Add(val);
                                                        break;
                                                    case "KEYUP":

                                                        keyReleases.Add(val);
                                                        break;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // TYPEMATIC holds a boolean string such as true or
                                            // false.
                                            typeMatic = Convert.ToBoolean(element.Value);
                                        }
                                    }
                                    keys_temp.Add(new Key(keyPresses, specials, keyReleases, typeMatic));
                                }
                                // The layer's ID attribute selects the tab to build or replace.
                                Create_Key_Config_GUI(Convert.ToByte(layer_element.Attribute("ID").Value), keys_temp);
                            }
                        }

                        Dictionary<int, KeyLED> keyLED_ = new Dictionary<int, KeyLED>();

                        // With no KEYLAYERS element the loop runs over an empty element and finds
                        // no LEDs.
                        foreach (System.Xml.Linq.XElement keyLED_element in (keyLayer_element ?? new System.Xml.Linq.XElement("KEYLAYERS")).Elements("KEYLED"))
                        {
                            try
                            {
                                int type_ = Convert.ToInt32(keyLED_element.Value);
                                int row_ = Convert.ToInt32(keyLED_element.Attribute("ROW").Value);
                                int keyPress_ = Convert.ToInt32(keyLED_element.Attribute("KEYID").Value);
                                // The row becomes the LED ID; a malformed entry or a repeated row
                                // is skipped by the catch, so the first entry for a row wins.
                                keyLED_.Add(row_, new KeyLED((byte)row_, (KeyLED.KeyLED_Type)type_, (byte)keyPress_));
                            }
                            catch { }
                        }

                        List<KeyLED> leds = new List<KeyLED>();
                        // Always yields twelve LEDs, IDs 0 to 11, using type NONE and key 0 for
                        // rows the file lacks; rows outside 0 to 11 are not used.
                        for (int i = 0; i < 12; i++)
                        {
                            if (keyLED_.ContainsKey(i))
                            {
                                leds.Add(keyLED_[i]);
                            }
                            else
                            {
                                leds.Add(new KeyLED((byte)i, KeyLED.KeyLED_Type.KEYBOARD_LED_TYPE_NONE, 0));
                            }
                        }

                        foreach (Control control in tlp_KeyLEDs.Controls)
                        {
                            if (control.GetType() == typeof(LED_UI))
                            {
                                foreach (KeyLED led in leds)
                                {
                                    if (((LED_UI)control).ID == led.ID)
                                    {
                                        ((LED_UI)control).Set_LED_Config(led);
                                    }
                                }
                            }
                        }

                        // Perform upload?
                        if (MessageBox.Show("Upload new configuration?", "Upload", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            // Sends the active profile's parsed settings to the device before the
                            // key layers and LEDs are uploaded.
                            Action action = () =>
                            {
                                this.ActiveDevice.Set_Config(this.ActiveDevice.Configuration.Profile_Configurations[(int)this.ActiveDevice.Active_Profile], this.ActiveDevice.Active_Profile);
                            };


                            Task_Dialog task_Dialog = new Task_Dialog("Uploading settings...", action);
                            task_Dialog.ShowDialog();
                            this.Upload_Key_Layers();
                        }
                        else
                        {
                            System.Windows.Forms.MessageBox.Show("Please remember to upload settings before uploading a new layer configuration!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        return true;
                    }
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Writes the device configuration XML with an added KEYLAYERS element holding one LAYER
        /// per tab and one KEYLED per LED, the layout the second branch of Load_Configuration reads
        /// back. Returns false on any exception, including a root element with no children, where
        /// Last throws.
        /// </summary>
        public bool Save_Configuration(String fileName)
        {
            try
            {
                System.Xml.Linq.XDocument xdoc = this.ActiveDevice.Configuration.Create_XML_File();

                // Create keypad subfield
                System.Xml.Linq.XElement subroot;

                //// Create layer elements and sub elements
                subroot = new System.Xml.Linq.XElement("KEYLAYERS");
                // Inserted after the last child of the first root element.
                xdoc.Elements().First().Elements().Last().AddAfterSelf(subroot);

                foreach (TabPage page in tc_Key_Layers.TabPages)
                {
                    System.Xml.Linq.XElement layer_element = new System.Xml.Linq.XElement("LAYER");
                    layer_element.SetAttributeValue("ID", (byte)page.Tag);

                    // Each tab holds its Key_Layer_UI as the first control, as
                    // Create_Key_Config_GUI arranges.
                    List<Key> keys = ((Key_Layer_UI)page.Controls[0]).Keys;
                    for (int i = 0; i < keys.Count; i++)
                    {
                        System.Xml.Linq.XElement key_element = new System.Xml.Linq.XElement("KEY");
                        key_element.SetAttributeValue("ID", i);
                        System.Xml.Linq.XElement keyDown_element = new System.Xml.Linq.XElement("KEYDOWN");
                        // Each byte is written as three decimal digits and adjacent strings merge
                        // into one text node, so bytes 0 and 225 give '000225'.
                        foreach (byte value in keys[i].Get_KeyDown_Bytes())
                            keyDown_element.Add(string.Format("{0:000}", value));
                        key_element.Add(keyDown_element);
                        System.Xml.Linq.XElement keySpecial_element = new System.Xml.Linq.XElement("KEYPRESSED");
                        foreach (byte value in keys[i].Get_KeyPressed_Bytes())
                            keySpecial_element.Add(string.Format("{0:000}", value));
                        key_element.Add(keySpecial_element);
                        System.Xml.Linq.XElement keyUp_element = new System.Xml.Linq.XElement("KEYUP");
                        foreach (byte value in keys[i].Get_KeyUp_Bytes())
                            keyUp_element.Add(string.Format("{0:000}", value));
                        key_element.Add(keyUp_element);
                        System.Xml.Linq.XElement keyType_element = new System.Xml.Linq.XElement("TYPEMATIC");
                        // XML conversion writes the bool as lowercase true or false, which
                        // Convert.ToBoolean reads back on load.
                        keyType_element.Add(keys[i].Typematic);
                        key_element.Add(keyType_element);

                        layer_element.Add(key_element);
                    }
                    subroot.Add(layer_element);
                }
                // Create LED on/off subfield
                List<KeyLED> leds = this.LEDs;
                for (int i = 0; i < leds.Count; i++)
                {
                    System.Xml.Linq.XElement keyLED_element = new System.Xml.Linq.XElement("KEYLED");
                    keyLED_element.SetAttributeValue("ROW", leds[i].ID);
                    keyLED_element.SetAttributeValue("KEYID", leds[i].KeyID);
                    // The LED type is stored as its integer value in the element text, with ROW
                    // holding the LED ID and KEYID the key.
                    keyLED_element.Value = ((int)leds[i].Type).ToString();
                    subroot.Add(keyLED_element);
                }
                xdoc.Save(fileName);
                return true;

            }
            catch
            {
                return false;
            }
        }

        Zenmelor.Utils.Forms.Info cInfo = null;

        /// <summary>
        /// Reuses one Info dialog and creates a new one only before first use or after the previous
        /// one was disposed.
        /// </summary>
        private void pb_Logo_Click(object sender, EventArgs e)
        {
            if (cInfo == null || cInfo.IsDisposed)
            {
                cInfo = new Zenmelor.Utils.Forms.Info();
            }
            cInfo.ShowDialog();
        }

        private void sc_UI_Main_SplitterMoved(object sender, SplitterEventArgs e)
        {

        }

        /// <summary>
        /// Every 250 ms, while the Interrupt flag allows it, asks the device for the active key and
        /// PGM state. A new key index of 0 or above is looked up on the tab for Active_Layer and
        /// handled as a click on the UI thread, and a change of PGM state toggles the owner's tools
        /// and is logged. Every exception is swallowed so the loop keeps running until Close clears
        /// bDetect_ActiveKey.
        /// </summary>
        private void Active_Key_Entered_Routine()
        {
            bDetect_ActiveKey = true;
            // Polling is allowed from the start; transfers clear and reset this flag.
            bDetect_ActiveKeyInterrupt = true;
            while (bDetect_ActiveKey)
            {
                if (bDetect_ActiveKeyInterrupt)
                {
                    try
                    {
                        int activeKey = -1;
                        bool pgmMode = false;
                        if (this.ActiveDevice.Get_Active_Key(out activeKey, out pgmMode).Status == Status.None)
                        {
                            if (activeKey >= 0 && activeKey != lastActiveKey)
                            {
                                // Set before the UI update, so the same key is not handled again
                                // on the next poll even if the lookup below fails.
                                lastActiveKey = activeKey;
                                try
                                {
                                    this.Invoke((MethodInvoker)(() =>
                                    {
                                        foreach (TabPage page in tc_Key_Layers.TabPages)
                                        {
                                            if ((byte)page.Tag == Active_Layer)
                                            {
                                                try
                                                {
                                                    // Get_Key or the cast can throw for a missing key or
                                                    // unexpected page content; the catch ends the search
                                                    // without handling the key.
                                                    Key_UI key_UI = ((Key_Layer_UI)page.Controls[0]).Get_Key(lastActiveKey);
                                                    this.Kpt_UI_KeyClicked(key_UI, lastActiveKey);
                                                    break;
                                                }
                                                catch { break; }
                                            }
                                        }
                                    }));
                                }
                                catch { }
                            }

                            if (lastPGMactive != pgmMode)
                            {
                                lastPGMactive = pgmMode;
                                if (pgmMode)
                                {
                                    this.del_Set_Tools_Enabled(false);
                                    Create_Log_Entry(Status.Warning, "PGM mode activated!", Error.None);
                                    // The message box is shown from this thread and blocks polling
                                    // until it is dismissed.
                                    System.Windows.Forms.MessageBox.Show("Switch off PGM mode in order to transfer settings and/ or key layers!", "PGM mode", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                }
                                else
                                {
                                    this.del_Set_Tools_Enabled(true);
                                    Create_Log_Entry(Status.Warning, "PGM mode deactivated!", Error.None);
                                }
                            }
                        }
                    }
                    catch { }
                }

                Thread.Sleep(250);
            }
        }

        /// <summary>
        /// Every second, while the Interrupt flag allows it and program mode is on, sends a
        /// keepalive to the device; the returned status is read but not acted on, and exceptions
        /// are swallowed.
        /// </summary>
        private void Keep_Alive_Routine()
        {
            bKeepAlive = true;
            bKeepAliveInterrupt = true;
            while (bKeepAlive)
            {
                if (bKeepAliveInterrupt && ProgramMode)
                {
                    try
                    {
                        var value = ActiveDevice.KeepAlive().Status;
                    }
                    catch
                    {
                    }
                }
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Runs on the UI thread from Init. Unless the device was removed meanwhile, downloads
        /// layers 0 to Layer_Max_Number - 1, each in its own dialog, so a maximum of 4 gives layers
        /// 0 to 3; it then selects the first tab, applies the device's LED setup by ID and starts
        /// both poller threads.
        /// </summary>
        private void Init_Device_UI()
        {
            int keyLayerFn = (int)this.ActiveDevice.Configuration.Get_ConfigOption_Value(Zenmelor.Devices.USB_PMC.USB_PMC.Get_Config_Name(Zenmelor.Devices.USB_PMC.USB_PMC.Config_Category.Keypad), Zenmelor.Devices.USB_PMC.USB_PMC.Get_Config_Name(Zenmelor.Devices.USB_PMC.USB_PMC.Config_Option.Layer_Max_Number), 0, (int)this.ActiveDevice.Active_Profile);
            int nrOfColumns = (int)this.ActiveDevice.Configuration.Get_ConfigOption_Value(USB_PMC.Get_Config_Name(USB_PMC.Config_Category.Keypad), USB_PMC.Get_Config_Name(USB_PMC.Config_Option.Key_Max_Number), 0, (int)this.ActiveDevice.Active_Profile);
            if (!this.deviceRemoved)
            {
                for (byte i = 0; i < keyLayerFn; i++)
                {
                    this.Download_Key_Layer(i);
                }
                // The last download left its own tab selected, so selecting index 0 raises
                // SelectedIndexChanged whenever another tab was selected, and sends that layer to
                // the device as active.
                if (this.tc_Key_Layers.TabPages.Count > 0)
                    this.tc_Key_Layers.SelectedIndex = 0;

                List<KeyLED> leds = this.ActiveDevice.Get_KeyLED_Configuration();
                foreach (Control control in tlp_KeyLEDs.Controls)
                {
                    if (control.GetType() == typeof(LED_UI))
                    {
                        foreach (KeyLED led in leds)
                        {
                            if (((LED_UI)control).ID == led.ID)
                            {
                                ((LED_UI)control).Set_LED_Config(led);
                            }
                        }
                    }
                }
            }
            // Checked again after the downloads; the threads start only if no removal has been
            // recorded by then.
            if (!deviceRemoved)
            {
                this.t_KeepAlive.Start();
                this.t_ActiveKey.Start();
            }
        }
    }
}
