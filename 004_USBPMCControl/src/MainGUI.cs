/*
 * Hosts the main window for one USB key-controller device. A background thread polls the HID
 * device list every second and, on the first interface whose vendor, product and HID capabilities
 * match, builds a USB_PMC_Device_UI, docks it in the content panel and runs its initialisation
 * under a modal Task_Dialog. While that UI exists the poll does nothing; the device UI can call
 * back through del_CloseUI, which tears the UI down and lets polling resume. Toolbar handlers
 * forward file, layer, configuration and program-mode actions to deviceUI, and each one first
 * checks that it is non-null. With no device attached, the search button instead scans Windows
 * Plug and Play entries for a serial adapter and drives a firmware update over a serial
 * Connection, while messages from this form and from the device UI's log are appended to a
 * numbered, size-rotated log file.
 */
using System;
using HidLibrary;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using Zenmelor.Devices;
using Zenmelor.Devices.USB_PMC;
using Zenmelor.USB_PMC_Control.UI;
using Zenmelor.Communication;
using Zenmelor.Utils.Forms;
using System.IO.Ports;
using System.IO;
using Zenmelor.Utils.Configuration;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Drawing;
using Zenmelor.Utils;
using System.Diagnostics;

namespace Zenmelor.USB_PMC_Control
{
    public partial class MainGUI : Form
    {
        /// <summary>
        /// Handed to each new USB_PMC_Device_UI so the device view can ask this form to tear it
        /// down; the target is Close_DeviceUI.
        /// </summary>
        public delegate void Delegate_Close_Device_UI(USB_PMC_Device_UI deviceUI);
        /// <summary>
        /// Lets the device view switch the ts_Controls toolbar on or off; bound to
        /// Set_Tools_Enabled, which moves itself onto the UI thread when needed.
        /// </summary>
        public delegate void Delegate_Set_Tools_Enabled(bool enabled);

        // Log
        private Log log;
        /// <summary>
        /// Path of the live log file: it is named LogNNL.log while being written and becomes
        /// LogNN.log once rotated, with NN running from 00 to 99.
        /// </summary>
        private string logFileName;
        /// <summary>
        /// The folder sits beside the executable and ends with a separator, so the file-name
        /// formats below simply prepend it.
        /// </summary>
        private string logDirectory = Path.Combine(Application.StartupPath, "Log") + Path.DirectorySeparatorChar;
        /// <summary>
        /// -1 means no live log file was found on start-up; the constructor replaces it with 0 or
        /// with the number parsed from the file it finds.
        /// </summary>
        private int logID = -1;

        // USB IDs
        private const int VENDOR_ID_CYAN = 0x1B45;
        /// <summary>
        /// The HID scan accepts either vendor ID in combination with any of the three product IDs,
        /// not only matched pairs; VENDOR_ID_CYAN is also used by Check_USB_CDC to build the VID_
        /// string it searches for in Plug and Play device IDs.
        /// </summary>
        private const int PRODUCT_ID_USB_PMC = 0x1011;
        private const int PRODUCT_ID_USB_PMC972 = 0x1012;
        /// <summary>
        /// Accepted by the HID scan as a second vendor ID, paired freely with any of the product
        /// IDs.
        /// </summary>
        private const int VENDOR_ID_RENESAS = 0x1;
        private const int PRODUCT_ID_RENESAS = 0x1;
        /// <summary>
        /// Background poller that is created in the constructor but started only once the form is
        /// shown, because its Invoke calls need the window handle.
        /// </summary>
        private Thread t_Search_Devices;

        // User Interface
        private USB_PMC_Device_UI deviceUI;
        /// <summary>
        /// Kept so that Close_DeviceUI can close an open info dialog when the device UI is torn
        /// down; it is replaced each time an info dialog is opened.
        /// </summary>
        private USB_PMC_Info info;
        /// <summary>
        /// Rebuilt on every poll while no device UI exists; it is read only by the poller thread.
        /// </summary>
        private HidDevice[] hidDeviceList;
        /// <summary>
        /// Built once in the constructor and passed to every device UI created later.
        /// </summary>
        private Delegate_Close_Device_UI del_CloseUI;
        private Delegate_Set_Tools_Enabled del_ToolsEnabled;

        // Update
        private bool received_UDM_Info = false;
        /// <summary>
        /// Exists only during a firmware update. While it is non-null, Con_DataReceived forwards
        /// serial data to it, and it is disposed and cleared when the update ends.
        /// </summary>
        private USB_PMC usbpmc;
        /// <summary>
        /// Serial connection used by the firmware-update path; a fresh one is created for each
        /// adapter the user agrees to update.
        /// </summary>
        private Connection con;

        /// <summary>
        /// USB_PMC_Control constructor.
        /// </summary>
        public MainGUI()
        {
            // Windows Forms initialisieren
            InitializeComponent();

            // Entwickler Information in die Titelleiste schreiben
            Text = Application.ProductName + " " + Application.ProductVersion + " developed by ZENMELOR - Mess- und Regeltechnik";

            // Created first, because the handler subscription and the start-up log entry below
            // both depend on it.
            log = new Log();

            // Creating the folder up front keeps Directory.GetFiles and File.Create below from
            // failing on a first run.
            if (!Directory.Exists(logDirectory))
            {
                Directory.CreateDirectory(logDirectory);
            }

            // Looks for a live log file left over from an earlier run; the first matching file
            // wins and the loop stops there.
            foreach (string fileName in Directory.GetFiles(logDirectory))
            {
                // The match runs against the full path and ignores case; for ...\Log\Log07L.log
                // the group captures "07". Finalized files such as Log07.log do not match, because
                // the L before .log is required.
                Match currentLogFileNameMatch = Regex.Match(fileName, "Log(\\d+)L\\.log", RegexOptions.IgnoreCase);

                if (currentLogFileNameMatch.Success)
                {
                    logFileName = fileName;
                    // "07" parses to 7, and Create_Next_LogFile then advances the number from
                    // there.
                    logID = Convert.ToInt32(currentLogFileNameMatch.Groups[1].Value);
                    break;
                }
            }

            // When no live file exists, numbering starts at zero and an empty Log00L.log is
            // created.
            if (logID < 0)
            {
                logID = 0;
                // The {1:00} format pads the number to two digits, so logID 3 gives Log03L.log.
                logFileName = string.Format("{0:}Log{1:00}L.log", logDirectory, logID);
                // File.Create returns an open stream; closing it at once releases the handle so
                // that later File.AppendAllText calls can open the file.
                File.Create(logFileName).Close();
            }
            else
            {
                // A leftover live file is finalized and the next number gets a fresh live file;
                // for example, Log07L.log becomes Log07.log and Log08L.log is created.
                Create_Next_LogFile();
            }

            // Subscribed only after a live file exists, because the handler reads the size of
            // logFileName before it appends.
            log.LogEntry_Appended += Log_LogEntry_Appended;

            Create_Log_Entry(Status.WARNING, "Searching devices...", Error.NONE);

            // Built once and shared by all device UIs created later.
            del_CloseUI = new Delegate_Close_Device_UI(Close_DeviceUI);
            del_ToolsEnabled = new Delegate_Set_Tools_Enabled(Set_Tools_Enabled);

            // Update Thread
            t_Search_Devices = new Thread(() =>
            {
                // Polls until the form is disposed. Update_HID_Device_List returns at once while a
                // device UI exists, so while connected the loop only sleeps in one-second steps.
                while(!IsDisposed)
                {
                    Update_HID_Device_List();
                    Thread.Sleep(1000);
                }
            });

            // As a background thread it does not keep the process alive after the form closes, and
            // below-normal priority keeps the once-per-second HID enumeration from competing with
            // the UI.
            t_Search_Devices.IsBackground = true;
            t_Search_Devices.Priority = ThreadPriority.BelowNormal;
        }

        private void MainGUI_Shown(object sender, EventArgs e)
        {
            // The poller starts here rather than in the constructor so that the form's handle
            // exists before the poller calls Invoke.
            WindowState = FormWindowState.Maximized;
            t_Search_Devices.Start();
        }

        #region DeviceManager
        /// <summary>
        /// Update the HID Device List (Thread)
        /// </summary>
        private void Update_HID_Device_List()
        {
            // Enumeration is skipped entirely while a device UI exists; Close_DeviceUI sets
            // deviceUI back to null so the search resumes.
            if (deviceUI == null)
            {
                // Takes a snapshot of all HID interfaces present right now.
                hidDeviceList = HidDevices.Enumerate().ToArray();

                foreach(HidDevice device in hidDeviceList)
                {
                    // An interface qualifies only if it passes three tests in turn: vendor ID,
                    // then product ID, then HID capabilities.
                    if ((device.Attributes.VendorId == VENDOR_ID_RENESAS) || (device.Attributes.VendorId == VENDOR_ID_CYAN))
                    {
                        if ((device.Attributes.ProductId == PRODUCT_ID_RENESAS) || (device.Attributes.ProductId == PRODUCT_ID_USB_PMC) || (device.Attributes.ProductId == PRODUCT_ID_USB_PMC972))
                        {
                            // The capability test narrows the match to an interface with usage
                            // page 0x0C, usage 0x01 and a feature report longer than zero bytes;
                            // other interfaces carrying the same IDs are passed over.
                            if ((device.Capabilities.UsagePage == 0x0C) && (device.Capabilities.Usage == 0x01) && (device.Capabilities.FeatureReportByteLength > 0))
                            {
                                // USB PMC found...

                                this.Invoke(new MethodInvoker(delegate ()
                                {
                                    // Invoke blocks the poller until this whole delegate returns,
                                    // including the modal Task_Dialog below, so no second device
                                    // UI can be created while initialisation runs.
                                    deviceUI = new USB_PMC_Device_UI(device, del_CloseUI, del_ToolsEnabled);

                                    // Status label and buttons switch to the connected state;
                                    // Close_DeviceUI reverses each of these settings.
                                    tssl_Status.Text = "Connected";
                                    tssl_Status.BackColor = Color.Green;
                                    tsb_Info.Enabled = true;
                                    tsb_FindDevice.Enabled = false;

                                    // Docked into the container's content panel; Close_DeviceUI
                                    // clears that panel again.
                                    tsc_UI_Controls.ContentPanel.Controls.Add(deviceUI);

                                    try
                                    {
                                        if(deviceUI != null)
                                        {
                                            // The handlers are attached before Init runs, so log
                                            // entries and progress reports from initialisation
                                            // already reach the main log and the status strip.
                                            deviceUI.Log.LogEntry_Appended += LogUI_LogEntry_Appended;
                                            deviceUI.ProgressChanged += DeviceUI_ProgressChanged;

                                            // Init communication to device in seperate thread
                                            // Do not deactivate the communication since the computer must react to the keystroke before program mode is enabled
                                            Action init = new Action(delegate ()
                                            {
                                                // The toolbar is enabled only after Init has
                                                // returned, so no transfer can be started from it
                                                // before then.
                                                deviceUI.Init();
                                                Set_Tools_Enabled(true);

                                                // deviceUI is checked again inside this Invoke,
                                                // because the UI may have been closed and nulled
                                                // between Init and this point.
                                                Invoke(new MethodInvoker(delegate ()
                                                {
                                                    if (deviceUI != null)
                                                    {
                                                        deviceUI.ProgramMode = false;
                                                        tsl_ProgramMode.Text = "Normal mode";
                                                        tsl_ProgramMode.ForeColor = Color.Black;
                                                    }
                                                }));
                                            });

                                            // ShowDialog is modal, so the rest of the form stays
                                            // blocked until the init action finishes.
                                            Task_Dialog dialog = new Task_Dialog("Initializing...", init);
                                            dialog.ShowDialog();
                                        }
                                    }
                                    catch { }
                                }));
                                // Only the first qualifying interface is taken per poll.
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Change the information shown in the status strip of the main gui.
        /// </summary>
        /// <param name="progress">Programming percent.</param>
        private void DeviceUI_ProgressChanged(Message msg, int progress)
        {
            // All updates go through the status strip's Invoke, so this event can be raised from
            // any thread.
            sstrip_Program.Invoke(new MethodInvoker(delegate ()
            {
                tssl_Progress.Text = msg.Text;

                // The bar colour follows the message status: WARNING gives yellow, FAULT gives
                // red, and anything else gives green.
                if (msg.Status == Status.WARNING)
                {
                    tspgb_Transfer.BackColor = Color.Yellow;
                }
                else if (msg.Status == Status.FAULT)
                {
                    tspgb_Transfer.BackColor = Color.Red;
                }
                else
                {
                    tspgb_Transfer.BackColor = Color.Green;
                }

                // The designer leaves the bar at its default range of 0 to 100, so progress is a
                // percentage; a value outside that range makes the setter throw.
                tspgb_Transfer.Value = progress;

                // Refresh repaints at once instead of waiting for the next paint cycle, so quick
                // progress steps stay visible.
                sstrip_Program.Refresh();
            }));
        }

        /// <summary>
        /// Check for USB CDC device.
        /// </summary>
        /// <returns></returns>
        private bool Check_USB_CDC()
        {
            // Set inside the searchDevice action and read only after the modal dialog below has
            // returned.
            bool deviceFound = false;

            Action searchDevice = new Action(delegate ()
            {
                // Uses WMI to list every Plug and Play entity, not just HID devices, so the
                // adapter can be found while it presents itself as a serial port.
                System.Management.ManagementObjectSearcher searcher = new System.Management.ManagementObjectSearcher("SELECT * FROM Win32_PnPEntity");

                foreach (System.Management.ManagementObject device in searcher.Get())
                {
                    try
                    {
                        // If an entity's ID is null, the regex test below throws; the catch blocks
                        // absorb this and the loop moves on to the next entity.
                        string deviceString = (string)device.GetPropertyValue("PNPDeviceID");

                        try
                        {
                            // The vendor ID is formatted as four upper-case hex digits, which
                            // gives "VID_1B45"; the product part must be PID_0000.
                            if (Regex.IsMatch(deviceString, "VID_" + VENDOR_ID_CYAN.ToString("X4"), RegexOptions.IgnoreCase) && (Regex.IsMatch(deviceString, "PID_0000", RegexOptions.IgnoreCase)))
                            {
                                string deviceID = (string)device.GetPropertyValue("DeviceID");
                                string deviceDescription = (string)device.GetPropertyValue("Description");
                                string deviceName = (string)device.GetPropertyValue("Name");

                                // Takes the first parenthesised word in the friendly name as the
                                // port, so a name ending in "(COM5)" yields "COM5"; names without
                                // one are skipped.
                                Match manufacturerMatch = Regex.Match(deviceName, "\\((\\w+)\\)", RegexOptions.IgnoreCase);

                                if (manufacturerMatch.Success)
                                {
                                    string deviceCOMPort = manufacturerMatch.Groups[1].Value;

                                    // If the user answers No, deviceFound stays false and the scan
                                    // continues with the next entity.
                                    if (MessageBox.Show("USB PMC adapter found! Start update procedure?", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                                    {
                                        deviceFound = true;

                                        Serial_Connection_Info info = new Serial_Connection_Info();
                                        // 38400 baud, 8 data bits, no parity and one stop bit.
                                        info.Baud_Rate = Baudrates.Baud_38400;
                                        info.DataBits = 8;
                                        info.Parity = Parity.None;
                                        info.Port = deviceCOMPort;
                                        info.StopBits = StopBits.One;

                                        con = new Connection(ConnectionType.Serial);
                                        // Incoming lines are split on CR LF, while outgoing
                                        // commands end in CR alone.
                                        con.Settings.Receive_EOT = EOT_Chars.CR_LF;
                                        con.Settings.Send_EOT = EOT_Chars.CR;
                                        con.DataReceived += Con_DataReceived;

                                        // Reset before connecting so that a flag left over from an
                                        // earlier attempt cannot satisfy the wait below.
                                        received_UDM_Info = false;

                                        // Send newline to request information screen
                                        if (con.Connect(info))
                                        {
                                            // Shared through closure capture by the wait loop and
                                            // the cancel action; the dialog's cancel ends the wait
                                            // by clearing this flag.
                                            bool run = true;

                                            // Wait for received message
                                            Action communication = new Action(delegate ()
                                            {
                                                // Polls every 50 ms until Con_DataReceived reports
                                                // the update manager's banner or the user cancels;
                                                // the loop itself has no timeout.
                                                while (run)
                                                {
                                                    if(received_UDM_Info)
                                                    {
                                                        break;
                                                    }

                                                    Thread.Sleep(50);
                                                }
                                            });

                                            // Cancel waiting
                                            Action cancel = new Action(delegate ()
                                            {
                                                run = false;
                                            });

                                            Task_Dialog communicationDialog = new Task_Dialog("Detecting UDM...", communication, FormWindowState.Normal, cancel);
                                            communicationDialog.ShowDialog();

                                            // Perform update
                                            if (received_UDM_Info)
                                            {
                                                // The file dialog has to run on the UI thread, so
                                                // this part goes through Invoke.
                                                this.Invoke(new MethodInvoker(delegate ()
                                                {
                                                    // Check for file to update
                                                    OpenFileDialog updateFileNameDialog = new OpenFileDialog();
                                                    updateFileNameDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyComputer);
                                                    updateFileNameDialog.Multiselect = false;
                                                    // The dialog offers only .emh files.
                                                    updateFileNameDialog.Filter = "USB PMC update file | *.emh";

                                                    DialogResult updateFileNameDialogResult = updateFileNameDialog.ShowDialog();

                                                    // Both OK and Yes count as confirmation.
                                                    if ((updateFileNameDialogResult == DialogResult.OK) || (updateFileNameDialogResult == DialogResult.Yes))
                                                    {
                                                        // Get stream of bytes
                                                        Zenmelor.Communication.FileTransfer.File updateFile = new Zenmelor.Communication.FileTransfer.File("", "", "", "", updateFileNameDialog.FileName, System.IO.File.ReadAllBytes(updateFileNameDialog.FileName), false);

                                                        Action upload = new Action(delegate ()
                                                        {
                                                            // Constructed with null and 0, and given
                                                            // Write_Update_Communication_Data as its writer, so
                                                            // its commands go out over con; from this point
                                                            // Con_DataReceived feeds replies to it.
                                                            usbpmc = new USB_PMC(null, 0);
                                                            usbpmc.Initialize(Write_Update_Communication_Data, 10, new Port_Configuration("FF", "FF"), true);
                                                            // UDM_Active is set before Direct_Update is called.
                                                            usbpmc.UDM_Active = true;

                                                            // Only a result with Status.NORMAL counts as
                                                            // success; any other status shows the retry message.
                                                            if (usbpmc.Direct_Update(con, updateFile, "1234", usbpmc.Firmware).Status == Status.NORMAL)
                                                            {
                                                                MessageBox.Show("Update complete! Please turn off PGM and ZFM switches!", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                                            }
                                                            else
                                                            {
                                                                MessageBox.Show("Update failed! Please turn on PGM and ZFM switches and try again!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                            }
                                                        });

                                                        // On cancel, the "Q" command is sent through
                                                        // Send_Abort; if the update object has not been
                                                        // built yet, nothing is sent.
                                                        Action cancelUpdate = new Action(delegate ()
                                                        {
                                                            // Send stop command
                                                            if (usbpmc != null)
                                                            {
                                                                usbpmc.Send_Abort(new CommandInfo("", "", "", "", "Q", "", ""));
                                                            }
                                                        });

                                                        Task_Dialog updateDialog = new Task_Dialog("Updating...", upload, FormWindowState.Normal, cancelUpdate);
                                                        updateDialog.ShowDialog();
                                                    }
                                                    else
                                                    {
                                                        // When no file is chosen, the same "Q" command is
                                                        // written directly on the connection.
                                                        con.WriteData("Q", true);
                                                        MessageBox.Show("No update file selected! Aborting update...", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                    }
                                                }));
                                            }
                                            else
                                            {
                                                MessageBox.Show("Could not detect update manager, please check virtual serial port connection and retry!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                            }

                                            // Runs after every successful connect, whatever the
                                            // outcome. The handler is detached before
                                            // disconnecting, and the update object is disposed
                                            // afterwards.
                                            con.DataReceived -= Con_DataReceived;
                                            con.Disconnect();

                                            if (usbpmc != null)
                                            {
                                                usbpmc.Dispose();
                                            }
                                            // Cleared so that Con_DataReceived stops forwarding if
                                            // it fires again.
                                            usbpmc = null;
                                        }
                                        else
                                        {
                                            // Reached when con.Connect returns false for the port
                                            // taken from the device name.
                                            MessageBox.Show("Could not connect to device, please check virtual serial port connection and retry!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        }

                                        // Returning ends the scan after the first adapter the user
                                        // agreed to update, whether the update succeeded or not.
                                        return;
                                    }
                                }
                            }
                        }
                        catch (Exception) { }
                    }
                    catch { }
                }
            });

            // The whole search runs inside this modal dialog, including the message boxes and the
            // update.
            Task_Dialog dialog = new Task_Dialog("Searching for USB CDC...", searchDevice, FormWindowState.Normal);
            dialog.ShowDialog();

            return deviceFound;
        }

        /// <summary>
        /// Ignores useEOT and always passes true; only command.Command is transmitted, and the
        /// other CommandInfo fields are not used.
        /// </summary>
        private bool Write_Update_Communication_Data(CommandInfo command, bool useEOT)
        {
            // Write command
            return con.WriteData(command.Command, true);
        }

        /// <summary>
        /// Called wenn das Geraet eine Nachricht geschickt hat... die Auswertung kommt später
        /// </summary>
        /// <param name="sender">Der Sender der Nachricht (*USB_PMC_Control)</param>
        /// <param name="e">Die speziellen Argumente</param>
        private void Con_DataReceived(object sender, DataEventArgs e)
        {
            // Either banner text, matched anywhere in the received line and ignoring case, marks
            // the update manager as present.
            if (Regex.IsMatch(e.Data, "PMC USB update manager", RegexOptions.Compiled | RegexOptions.IgnoreCase) || Regex.IsMatch(e.Data, "PMC972 USB update manager", RegexOptions.Compiled | RegexOptions.IgnoreCase))
            {
                received_UDM_Info = true;
            }
            
            // During detection usbpmc is still null, so received data is only checked for the
            // banner; once the update starts, every line also goes to the update object's
            // interpreter.
            if(usbpmc != null)
            {
                usbpmc.Communication_Data_Interpreter(sender, e);
            }
        }
        #endregion

        #region User_Interface
        /// <summary>
        /// Enables / Disables the control toolstrip.
        /// </summary>
        /// <param name="enabled"></param>
        private void Set_Tools_Enabled(bool enabled)
        {
            // Callers include the init action and the device UI, so when called off the UI thread
            // the method calls itself again through Invoke.
            if (ts_Controls.InvokeRequired)
            {
                ts_Controls.Invoke(new MethodInvoker(delegate ()
                {
                    Set_Tools_Enabled(enabled);
                }));
            }
            else
            {
                ts_Controls.Enabled = enabled;
            }
        }

        /// <summary>
        /// Close the device user interface.
        /// </summary>
        /// <param name="ui">The device user interface to close.</param>
        private void Close_DeviceUI(USB_PMC_Device_UI ui)
        {
            // A null argument is ignored. Otherwise the method tears down the deviceUI field, not
            // the instance passed in.
            if (ui != null)
            {
                // The teardown is queued as a Task that then Invokes onto the UI thread, so the
                // caller returns right after task.Start.
                Task task = new Task(new Action(delegate ()
                {
                    this.Invoke(new MethodInvoker(delegate ()
                    {
                        Create_Log_Entry(Status.WARNING, "Device removed!", Error.NONE);

                        // The toolbar is disabled first, so no toolbar action runs against a UI
                        // that is being removed.
                        Set_Tools_Enabled(false);

                        if (info != null)
                        {
                            // An info dialog opened for the old device is closed from here.
                            info.Close_Externally();
                        }

                        // The panel is cleared before deviceUI is closed and disposed; the field
                        // is then nulled, which lets the poller enumerate again.
                        tsc_UI_Controls.ContentPanel.Controls.Clear();
                        deviceUI.Close();
                        deviceUI.Dispose();
                        deviceUI = null;

                        // The append handler is detached while the file is rotated, so each device
                        // session starts a new log file.
                        log.LogEntry_Appended -= Log_LogEntry_Appended;
                        Create_Next_LogFile();
                        log.LogEntry_Appended += Log_LogEntry_Appended;

                        tssl_Status.Text = "Disconnected";
                        tssl_Status.BackColor = Color.Red;
                        tsb_FindDevice.Enabled = true;
                        tsb_Info.Enabled = false;
                        tssl_Progress.Text = "No progress...";
                        tspgb_Transfer.Value = 0;

                        // Repeats the constructor's start message, which is now written into the
                        // new file.
                        Create_Log_Entry(Status.WARNING, "Searching devices...", Error.NONE);
                    }));
                }));

                task.Start();
            }
        }

        /// <summary>
        /// Create new log entry.
        /// </summary>
        /// <param name="status">Message status enum.</param>
        /// <param name="message">Message text.</param>
        /// <param name="error">Message error.</param>
        internal void Create_Log_Entry(Status status, string message, Error error)
        {
            // Every entry is logged at INFO level; the status argument travels inside the Message.
            log.NewLogEntry(new Message(status, message, error), Log.LogLevel.INFO);
        }

        /// <summary>
        /// Create new log file.
        /// </summary>
        private void Create_Next_LogFile()
        {
            // Delete old log file and rename latest one to final version name...
            File.Delete(logFileName.Replace("L.log", ".log"));
            // File.Copy does not overwrite an existing target, which is why the finalized name is
            // deleted first; for example, Log07L.log is copied to Log07.log and then removed.
            File.Copy(logFileName, logFileName.Replace("L.log", ".log"));
            File.Delete(logFileName);

            // Create new log file
            logID++;

            // Numbers wrap from 99 back to 0. A reused number replaces its old finalized file when
            // the new live file with that number is rotated in turn.
            if (logID > 99)
            {
                logID = 0;
            }

            // After a wrap, logID 0 gives Log00L.log.
            logFileName = string.Format("{0:}Log{1:00}L.log", logDirectory, logID);
            // Closing the stream frees the handle for later appends.
            File.Create(logFileName).Close();
        }

        /// <summary>
        /// Interpret new log entries.
        /// </summary>
        /// <param name="sender">Object which sends the event.</param>
        /// <param name="e">Event information.</param>
        private void Log_LogEntry_Appended(object sender, Log.LogEventArgs e)
        {
            // Any file error here is swallowed, so a failed write loses that entry without
            // affecting the caller.
            try
            {
                // Check if log file size is above limit -> create new log file
                if (new FileInfo(logFileName).Length > 1000000)
                {
                    // The size check runs before the write, so a file can grow past 1,000,000
                    // bytes by one entry; the next entry triggers rotation and goes to the new
                    // file.
                    Create_Next_LogFile();
                }

                // Each line holds a day-first timestamp with milliseconds after a colon, then a
                // space, the message text and CR LF.
                File.AppendAllText(logFileName, string.Format("{0:} {1:}\r\n", e.Creation_DateTime.ToString("dd.MM.yyyy HH:mm:ss:fff"), e.Message.Text));
                // log.Clear is called after each entry has been written.
                log.Clear();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Interpret new log entries from the user interface.
        /// </summary>
        /// <param name="sender">Object which sends the event.</param>
        /// <param name="e">Event information.</param>
        private void LogUI_LogEntry_Appended(object sender, Log.LogEventArgs e)
        {
            // Device UI entries are logged again into the main log, which fires
            // Log_LogEntry_Appended and writes them to the same file.
            log.NewLogEntry(e.Message, Log.LogLevel.INFO);
        }

        /// <summary>
        /// Open the log folder when tsb_LogFiles is clicked.
        /// </summary>
        /// <param name="sender">Object which sends the event</param>
        /// <param name="e">Event information.</param>
        private void tsb_LogFiles_Click(object sender, EventArgs e)
        {
            // Opens Explorer on the log folder.
            Process.Start("explorer.exe", logDirectory);
        }

        /// <summary>
        /// Open the device info dialog when tsb_FindDevice is clicked.
        /// </summary>
        /// <param name="sender">Object which sends the event.</param>
        /// <param name="e">Event information.</param>
        private void tsb_FindDevice_Click(object sender, EventArgs e)
        {
            // This form disables the button while a device UI exists, so clicking it normally
            // leads to the serial update search in the else branch.
            if (deviceUI != null)
            {
                if (deviceUI.Update_Version_Information())
                {
                    info = new USB_PMC_Info(deviceUI);
                    info.ShowDialog();
                }
            }
            else
            {
                // The returned value is not used.
                Check_USB_CDC();
            }
        }

        /// <summary>
        /// Update device configuration when tsb_ReadCfg is clicked.
        /// </summary>
        /// <param name="sender">Object which sends the event.</param>
        /// <param name="e">Event information.</param>
        private void tsb_ReadCfg_Click(object sender, EventArgs e)
        {
            if (deviceUI != null)
            {
                // Reads the configuration from the active device; if Valid is false, the read
                // failed and only a warning is shown.
                Config cfg = deviceUI.ActiveDevice.Get_Config();

                if (cfg.Valid)
                {
                    // Check device for error...
                    int error = (int)cfg.Get_ConfigOption_Value(USB_PMC.Get_Config_Name(USB_PMC.Config_Category.General), USB_PMC.Get_Config_Name(USB_PMC.Config_Option.Error), 0, 1);

                    // error is a bit mask in which bits 0x01 and 0x02 each add their own text; for
                    // example, 3 shows both texts and is displayed as code "03".
                    if(error > 0)
                    {
                        string errorString = "";

                        if((error & 0x01) == 0x01)
                        {
                            errorString += "Configuration and reset configuration not stored properly! Pleaser read and confirm the configuration, then write back to device!\n";
                        }

                        if ((error & 0x02) == 0x02)
                        {
                            errorString += "Maximum char overflow detected during layer configuration! Maximum number of chars per layer = 5000!\n";
                        }

                        // Answering Yes writes 0 to the error option in cfg before cfg is handed
                        // to the Settings dialog below, so the cleared value reaches the device
                        // only if that dialog is confirmed and the upload succeeds.
                        if (MessageBox.Show(String.Format("Errors active!!! Code: {0:x2}\n {1:}\n\n Acknowledge? (Requires saving the configuration!)", error, errorString), "WARNING", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            // Clear all errors
                            cfg.Set_ConfigOption_Value(USB_PMC.Get_Config_Name(USB_PMC.Config_Category.General), USB_PMC.Get_Config_Name(USB_PMC.Config_Option.Error), 0, 0);
                        }
                    }

                    // Opened at Service access level with close, default and save controls; of the
                    // edited result, only the profile at index Active_Profile is uploaded.
                    Settings dialog = new Settings(cfg, Zenmelor.Utils.Configuration.Access_Level.Service, Language.English, Settings.CONFIG_CONTROL_CLOSE | Settings.CONFIG_CONTROL_DEFAULT | Settings.CONFIG_CONTROL_SAVE);

                    // Edit config
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        // Upload configuration
                        if (deviceUI.ActiveDevice.Set_Config(dialog.GetNewConfig().Profile_Configurations[(int)deviceUI.ActiveDevice.Active_Profile], deviceUI.ActiveDevice.Active_Profile).Status == Status.NORMAL)
                        {
                            // On NORMAL status the device is restarted once the message box has
                            // been dismissed.
                            MessageBox.Show("Download complete! Device will restart now!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            deviceUI.ActiveDevice.Restart_Device();
                        }
                        else
                        {
                            MessageBox.Show("Failed to upload settings!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                }
                else
                {
                    // Shown when cfg.Valid is false.
                    MessageBox.Show("Failed to download settings!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Download the current key layer when tsb_ReadCurrLayerFromPMC is clicked.
        /// </summary>
        /// <param name="sender">Object which sends the event.</param>
        /// <param name="e">Event information.</param>
        private void tsb_ReadCurrLayerFromPMC_Click(object sender, EventArgs e)
        {
            if (deviceUI != null)
            {
                // Reads only the layer currently selected in the device UI.
                deviceUI.Download_Key_Layer(deviceUI.Active_Layer);
            }
        }

        /// <summary>
        /// Upload the current key layer when tsb_WriteCurrLayerToPMC is clicked.
        /// </summary>
        /// <param name="sender">Object which sends the event.</param>
        /// <param name="e">Event information.</param>
        private void tsb_WriteCurrLayerToPMC_Click(object sender, EventArgs e)
        {
            if (deviceUI != null)
            {
                // This button is enabled only while in program mode, which tsb_PGM_Click sets.
                deviceUI.Upload_Key_Layer(deviceUI.Active_Layer);
            }
        }

        /// <summary>
        /// Load a configuration from a *.xml file.
        /// </summary>
        /// <param name="sender">Object which sends the event.</param>
        /// <param name="e">Event information.</param>
        private void tsb_LoadFile_Click(object sender, EventArgs e)
        {
            if (deviceUI != null)
            {
                OpenFileDialog openFileName = new OpenFileDialog();
                openFileName.DefaultExt = "*.xml";
                openFileName.Filter = "USB PMC Configuration (*.xml)|*.xml";
                openFileName.Multiselect = false;

                DialogResult openFileNameResult = openFileName.ShowDialog();

                // Both OK and Yes count as confirmation; a cancelled dialog does nothing.
                if ((openFileNameResult == DialogResult.Yes) || (openFileNameResult == DialogResult.OK))
                {
                    // Success is logged; failure is both shown to the user and logged with
                    // INFORMATION_UNAVAILABLE.
                    if (deviceUI.Load_Configuration(openFileName.FileName))
                    {
                        Create_Log_Entry(Status.NORMAL, "New configuration loaded from file: " + openFileName.FileName, Error.NONE);
                    }
                    else
                    {
                        MessageBox.Show("Failed to load configuration!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        Create_Log_Entry(Status.FAULT, "Error loading configuration from file: " + openFileName.FileName, Error.INFORMATION_UNAVAILABLE);
                    }
                }
            }
        }

        /// <summary>
        /// Save the current configuration to a *.xml file.
        /// </summary>
        /// <param name="sender">Object which sends the event.</param>
        /// <param name="e">Event information.</param>
        private void tsb_SaveFile_Click(object sender, EventArgs e)
        {
            if (deviceUI != null)
            {
                SaveFileDialog saveFileName = new SaveFileDialog();
                saveFileName.DefaultExt = "*.xml";
                saveFileName.Filter = "USB PMC Configuration (*.xml)|*.xml";

                DialogResult saveFileNameResult = saveFileName.ShowDialog();

                if ((saveFileNameResult == DialogResult.Yes) || (saveFileNameResult == DialogResult.OK))
                {
                    // Same pattern as loading: success is logged, and failure is both shown and
                    // logged.
                    if (deviceUI.Save_Configuration(saveFileName.FileName))
                    {
                        Create_Log_Entry(Status.NORMAL, "New configuration saved to file:: " + saveFileName.FileName, Error.NONE);
                    }
                    else
                    {
                        MessageBox.Show("Failed to save configuration!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        Create_Log_Entry(Status.FAULT, "Error saving configuration to file: " + saveFileName.FileName, Error.INFORMATION_UNAVAILABLE);
                    }
                }
            }
        }

        /// <summary>
        /// Update all key layers when tsb_ReadAllLayersFromPMC is clicked.
        /// </summary>
        /// <param name="sender">Object which sends the event.</param>
        /// <param name="e">Event information.</param>
        private void tsb_ReadAllLayersFromPMC_Click(object sender, EventArgs e)
        {
            if (deviceUI != null)
            {
                try
                {
                    // Exceptions are swallowed here; progress and status reach the status strip
                    // through the ProgressChanged event.
                    deviceUI.Download_Key_Layers();
                }
                catch { }
            }
        }

        /// <summary>
        /// Upload all key layers when tsb_WriteAllLayersToPMC is clicked.
        /// </summary>
        /// <param name="sender">Object which sends the event.</param>
        /// <param name="e">Event information.</param>
        private void tsb_WriteAllLayersToPMC_Click(object sender, EventArgs e)
        {
            if (deviceUI != null)
            {
                try
                {
                    // Exceptions are swallowed in the same way as for reading all layers.
                    deviceUI.Upload_Key_Layers();
                }
                catch { }
            }
        }

        /// <summary>
        /// Open the ProgramMode dialog when tsb_PGM is clicked.
        /// </summary>
        /// <param name="sender">Object which sends the event.</param>
        /// <param name="e">Event information.</param>
        private void tsb_PGM_Click(object sender, EventArgs e)
        {
            if (deviceUI != null)
            {
                try
                {
                    // Nothing happens if program mode is already on. Entering it is the only place
                    // in this file that enables the two write buttons, which start disabled in the
                    // designer.
                    if (!deviceUI.ProgramMode)
                    {
                        deviceUI.ProgramMode = true;
                        tsl_ProgramMode.Text = "Program mode";
                        tsl_ProgramMode.ForeColor = Color.Red;

                        tsb_WriteAllLayersToPMC.Enabled = true;
                        tsb_WriteCurrLayerToPMC.Enabled = true;
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Close the ProgramMode dialog when tsb_PGM_Stop is clicked.
        /// </summary>
        /// <param name="sender">Object which sends the event.</param>
        /// <param name="e">Event information.</param>
        private void tsb_PGM_Stop_Click(object sender, EventArgs e)
        {
            if (deviceUI != null)
            {
                try
                {
                    if (deviceUI.ProgramMode)
                    {
                        // The box offers only OK; once it is confirmed, the device leaves program
                        // mode.
                        if (MessageBox.Show("Computer will now react to the keys!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning) == DialogResult.OK)
                        {
                            deviceUI.ProgramMode = false;
                            tsl_ProgramMode.Text = "Normal mode";
                            tsl_ProgramMode.ForeColor = Color.Black;

                            // The write buttons are disabled again when leaving program mode.
                            tsb_WriteAllLayersToPMC.Enabled = false;
                            tsb_WriteCurrLayerToPMC.Enabled = false;

                            if (MessageBox.Show("Upload key configurations to the device?", "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                            {
                                // Calls the write-all handler directly; that handler does not
                                // check the button's Enabled state, so the upload runs even though
                                // the button was just disabled.
                                tsb_WriteAllLayersToPMC_Click(sender, e);
                            }
                        }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Open the version info dialog when tsb_Info is clicked.
        /// </summary>
        /// <param name="sender">Object which sends the event.</param>
        /// <param name="e">Event information.</param>
        private void tsb_Info_Click(object sender, EventArgs e)
        {
            if (deviceUI != null)
            {
                // The dialog opens only if the version information could be refreshed; the new
                // dialog is kept in info so Close_DeviceUI can close it.
                if (deviceUI.Update_Version_Information())
                {
                    info = new USB_PMC_Info(deviceUI);
                    info.ShowDialog();
                }
            }
        }
        #endregion
    }
}
