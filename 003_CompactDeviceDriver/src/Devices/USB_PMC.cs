/*
 * Talks to a programmable USB keypad device over one of two channels: HID feature reports when a
 * HidDevice is supplied, or the base class's text-command channel (USB_CDC) when it is not. The
 * constructor opens the HID device and loads XML settings. Initialize picks the channel, logs in,
 * reads firmware, hardware and serial data, and then reads the configuration. Most HID methods
 * fill a buffer of FeatureReportByteLength bytes with a command code in byte 1 and arguments in
 * bytes 2 to 4, then call ReadFeatureData, which lets only one exchange run at a time through
 * cmd_InProgress. Text commands go through Send_Command or GetList, and each takes a fresh reply
 * port from Get_Next_Config_Port. Bulk key and LED transfers report 0 to 100 progress through
 * ProgressChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Threading;
using System.Text.RegularExpressions;

//Add Zenmelor framework
using Zenmelor;
using Zenmelor.Communication;
using Zenmelor.Utils;
using Zenmelor.Communication.FileTransfer;

//Add HID Library
using HidLibrary;
using Zenmelor.Devices.USB_PMC.Components;
using System.Globalization;
using System.ComponentModel.DataAnnotations;


namespace Zenmelor.Devices
{ 
	namespace USB_PMC
	{
		/// <summary>
		/// Implementation of a USB_PMC device.
		/// </summary>
		public class USB_PMC:Device
		{
			/// <summary>
			/// Event that occurs on insertion of device
			/// </summary>
			public event InsertedEventHandler Inserted;

			/// <summary>
			/// Event that occurs on removal of device
			/// </summary>
			public event RemovedEventHandler Removed;

            /// <summary>
            /// Event that occurs on progress change of operations
            /// </summary>
            public event ProgressEventHandler ProgressChanged;

            /// <summary>
            /// Chosen by Initialize and read by Login_Device, Restart_Device, Get_Config,
            /// Set_Config, Save_Settings and Update_System_Information to choose between feature
            /// reports and the base class's command path. Before Initialize runs it holds the enum
            /// default, USB_Feature, because that is the first member of Connection_Interface.
            /// </summary>
            internal Connection_Interface Interface {
				get;
				set;
			}	

			/// <summary>
			/// Direct_Update reads this flag. When it is true, the login, "UPDATE" and long
			/// handshake commands are skipped and the transfer starts with the speed command.
			/// </summary>
			internal bool UDM_Active {
				get;
				set;
			}
			/// <summary>
			/// Cleared by Update_ErrorLog. Process_Log adds one entry for each log line that
			/// arrives on PORT_ERRORLOG.
			/// </summary>
			public Log Error_Log {
				get;
				private set;
			}
			internal bool Transfer_Active {
				get;
				set;
			}
			/// <summary>
			/// Provide access to HIDdevice 
			/// </summary>
			public HidDevice HIDdevice {
				get;
				private set;
			}
			/// <summary>
			/// Busy flag for ReadFeatureData. A caller that finds it set polls every 5 ms until the
			/// running exchange clears it, and then sets it for its own exchange.
			/// </summary>
			internal bool cmd_InProgress {
				get;
				set;
			}
			/// <summary>
			/// Holds a placeholder until Get_Hardware_SN succeeds. After that it holds the 24
			/// characters read in eight three-byte parts, with trailing whitespace removed.
			/// </summary>
			public string Hardware_SN {
				get;
				private set;
			}
            #region Port Configuration

            /// <summary>
            /// These port fields are two-digit hex strings that Get_Next_Config_Port parses with
            /// base 16. On the USB_CDC path, Initialize replaces BGN, END and the error-log port
            /// with values from the Port_Configuration it is given.
            /// </summary>
            private string PORT_CONFIG_BGN = "FF";
            private string PORT_CONFIG_END = "FF";
            private string PORT_CONFIG_BCK = "FF";
            /// <summary>
            /// Last reply port handed out. Get_Next_Config_Port advances it and wraps it back into
            /// the BGN..END range.
            /// </summary>
            private string config_Port_Active = "FF";
            private string PORT_ERRORLOG = "FF";
            /// <summary>
            /// Used as the command port for the text commands built in this class. Update_ErrorLog
            /// pairs it with PORT_ERRORLOG as the reply port.
            /// </summary>
            internal const string PORT_USBPMC_CMD = "FF";
            internal override string Get_Command_Port() { return PORT_USBPMC_CMD; }
            internal override string Get_BarcodeInterface_Port() { return ""; }
            internal override string Get_Config_Port_BGN() { return PORT_CONFIG_BGN; }
            internal override string Get_Config_Port_END() { return PORT_CONFIG_END; }
            internal override string Get_Config_Port_BCK() { return PORT_CONFIG_BCK; }
            #endregion
            #region Constructors and Destructors

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="device">HID-device</param>
            /// <param name="productID"></param>
            public USB_PMC(HidDevice device, int productID):base(DeviceType.USB_PMC)
			{
				// Stays false until one of Initialize's success paths sets it.
				Init_Complete = false;
				// The product ID chooses the root element name under which settings are looked up:
				// 4113 gives "USB_PMC", 4114 gives "USB_PMC972", and any other ID gives an empty
				// root ID.
				if (productID==4113) {
					Settings_RootID = "USB_PMC";
				} else if (productID==4114) {
					Settings_RootID = "USB_PMC972";
				} else {
					Settings_RootID = "";
				}
				Ports = Port_Scheme.Basic;
				// Settings come from an embedded XML resource set for the current UI culture.
				// Initialize loads the same resource again before it reads the device.
				Initialize_Settings(Zenmelor.Devices.USB_PMC.Resources.XML.Devices_USB_PMC.ResourceManager.GetResourceSet(System.Globalization.CultureInfo.CurrentCulture, true, true));
				// Both values go into the USB_CDC login command text, built as "LOGIN", then the
				// numeric level, then the password, separated by single spaces.
				Login_Level = Login_Level.Developer;
				Login_Password = "123";
				// Placeholders until the device reports real values. Get_Hardware_SN replaces
				// Hardware_SN, and Get_Serialnumber or Set_Serialnumber replace SerialNumber.
				Hardware_SN = "00 00 00 00 00 00 00 00";
				SerialNumber = "FS000000";
				Error_Log = new Log();

				// Without a HID device nothing is opened and both read callbacks stay null.
				// Initialize then takes the USB_CDC branch.
				if (device != null) {
					HIDdevice = device;
					// Device monitoring must be on for HidLibrary to raise Removed. Device_Removed
					// switches it off again.
					HIDdevice.MonitorDeviceEvents = true;
					HIDdevice.Removed += Device_Removed;
					// The device is opened in exclusive share mode with non-overlapped reads and
					// writes, so every feature exchange in ReadFeatureData blocks the calling
					// thread.
					HIDdevice.OpenDevice(DeviceMode.NonOverlapped, DeviceMode.NonOverlapped, ShareMode.Exclusive);

					// Both callbacks only write received data to the log at Support level.
					cb_Read = callback_Read;
					cb_ReadReport = callback_Read_Report;
				}

				cmd_InProgress = false;
			}
			HidLibrary.ReadCallback cb_Read;
			HidLibrary.ReadReportCallback cb_ReadReport;
			
			/// <summary>
			/// Switches off device monitoring first, then forwards the removal to subscribers of
			/// Removed, if there are any.
			/// </summary>
			void Device_Removed()
			{
				HIDdevice.MonitorDeviceEvents = false;
				if (Removed != null)
					Removed();
			}

            #endregion
            #region Public Methodes

            /// <summary>
            /// Initialize device and clear values
            /// </summary>
            /// <param name="writeData"></param>
            /// <param name="timeout_Rx"></param>
            /// <param name="port_Config"></param>
            /// <param name="settingsOnly"></param>
            /// <returns></returns>
            internal Message Initialize(Func<CommandInfo, bool, bool> writeData, int timeout_Rx, Port_Configuration port_Config, bool settingsOnly)
			{
				// Starts as Busy. Every early return hands back the message of the stage that
				// failed, so the caller sees the first step that did not complete.
				Message message = new Message(Status.Busy);

				Init_Complete = false;
				Active_Profile = Profile.Default;
				// With no HID device the instance switches to the command channel. The port range
				// and error-log port are replaced before Init_Communication starts, so the first
				// Get_Next_Config_Port call already works within the new range.
				if (HIDdevice == null) {
					Interface = Connection_Interface.USB_CDC;

                    PORT_CONFIG_BGN = port_Config.Config_BGN;
                    PORT_CONFIG_END = port_Config.Config_END;
					PORT_ERRORLOG = port_Config.Log;

                    Init_Communication(writeData, timeout_Rx);
				} else {
					Interface = Connection_Interface.USB_Feature;
				}


				// A settings-only run sends nothing to the device. It reloads the XML settings and
				// sets Init_Complete only if that succeeds.
				if (settingsOnly) {
					if (Initialize_Settings(Zenmelor.Devices.USB_PMC.Resources.XML.Devices_USB_PMC.ResourceManager.GetResourceSet(System.Globalization.CultureInfo.CurrentCulture, true, true))) {
						Init_Complete = true;
					} else {
						return message ;
					} 
				} else {
					// The full run goes in this order: login, then system information, then
					// settings, then a configuration read. Each step runs only after the previous
					// one returned Complete.
					message = Login_Device();
					if (message.Status == Status.Complete) {
						message = Update_System_Information();
						if (message.Status == Status.Complete) {

							if (Initialize_Settings(Zenmelor.Devices.USB_PMC.Resources.XML.Devices_USB_PMC.ResourceManager.GetResourceSet(System.Globalization.CultureInfo.CurrentCulture, true, true))) {
								// An invalid configuration is only logged at Debug level.
								// Initialization still counts as complete.
								Configuration = Get_Config();
								if (Configuration.Valid) {
									Log.NewLogEntry(new Message(Status.Complete, "Received configuration: complete", Error.None), Log.LogLevel.Debug);
								} else {
									Log.NewLogEntry(new Message(Status.Busy, "Received configuration: error", Error.Invalid_Answer), Log.LogLevel.Debug);
								}
								Init_Complete = true;
							} else {
								return message;
							} 
						} else {
							return message;
						}
					} else {
						return message;
					}
				}

				if (Init_Complete) {
					try {
						// A missing COM or PORTSCHEME element throws inside the Element chain. The
						// throw is caught, and Ports ends as Basic in both branches.
						string port_scheme = Settings.Element(Settings_RootID).Element("COM").Element("PORTSCHEME").Value;
						Ports = Port_Scheme.Basic;
					} catch {
						Ports = Port_Scheme.Basic;
					}

					return new Message(Status.Complete, "Initialization of device complete!", Error.None);
				} else {
					return message;
				}
			}
			/// <summary>
			/// Execute command for USB_PMC
			/// </summary>
			/// <param name="command">Command that is to be executed</param>
			/// <param name="cmd_port">Port destination</param>
			/// <returns><see cref="Message"/> reply of command</returns>
			internal Message Command(string command, string cmd_port)
			{
				// Sends arbitrary command text to the given port, with a fresh reply port and
				// empty values for both reply arguments of CommandInfo.
				return Send_Command(new CommandInfo(
				                    	SerialNumber, cmd_port, SerialNumber, Get_Next_Config_Port(),
				                    	command, "", ""));
			}
			/// <summary>
			/// Login
			/// </summary>
			/// <returns></returns>
			internal Message Login_Device()
			{
				Message message = new Message(Status.Busy);
				// On HID the login is a keep-alive feature exchange. On the command channel it is
				// the LOGIN text with "Hi" as the last CommandInfo argument. Any other Interface
				// value returns Busy.
				switch (Interface) {
					case Connection_Interface.USB_Feature:
						message = KeepAlive();
						break;
					case Connection_Interface.USB_CDC:
						message = Send_Command(new CommandInfo(
						                       	SerialNumber, PORT_USBPMC_CMD, SerialNumber, Get_Next_Config_Port(),
						                       	"LOGIN " + (int)Login_Level + " " + Login_Password,
						                       	"", "Hi"));
						break;
					default:
						return message;
				}
				return message;
			}
			/// <summary>
			/// Perform restart of device
			/// </summary>
			/// <returns></returns>
			internal Message Restart_Device()
			{
				Message message = new Message(Status.Busy);

				switch (Interface) {
					case Connection_Interface.USB_Feature:
						// Byte 0 stays 0 and byte 1 carries the RESTART code. Success needs a
						// reply that echoes that code in byte 1.
						byte[] rprt = new byte[HIDdevice.Capabilities.FeatureReportByteLength];
						rprt[1] = (byte)HID_Feature_Commands.HID_FEATURE_CMD_RESTART;

						if (ReadFeatureData(rprt, out byte[] ret) && (ret[1] == rprt[1])) {
							message = new Message(Status.Complete, "Device will restart!", Error.None);
						} else {
							message = new Message(Status.Busy, "Could not run restart command!", Error.Invalid_Answer);
						}
						break;
					case Connection_Interface.USB_CDC:
						// On the command channel the restart is the "RESTART" text with "Bye" as
						// the last CommandInfo argument.
						message = Send_Command(new CommandInfo(
						                       	SerialNumber, PORT_USBPMC_CMD, SerialNumber, Get_Next_Config_Port(),
						                       	"RESTART",
						                       	"", "Bye"));
						break;
					default:
						return message;
				}


                return message;
			}
			/// <summary>
			/// Send ping to device
			/// </summary>
			/// <returns></returns>
			internal Message KeepAlive()
			{
				Message message = new Message(Status.Busy);

				// Works only with a HID device, because the report length comes from
				// HIDdevice.Capabilities. Success means the device echoed the KEEP_ALIVE code.
				byte[] rprt = new byte[HIDdevice.Capabilities.FeatureReportByteLength];
				rprt[1] = (byte)HID_Feature_Commands.HID_FEATURE_CMD_KEEP_ALIVE;

				if (ReadFeatureData(rprt, out byte[] ret) && (ret[1] == rprt[1])) {
					message = new Message(Status.Complete, "Kept alive!", Error.None);
				} else {
					message = new Message(Status.Busy, "Could not keep alive!", Error.Invalid_Answer);
				}
				return message;
			}
			/// <summary>
			/// Perform a device update
			/// </summary>
			/// <param name="update_Connection"></param>
			/// <param name="updateFile"></param>
			/// <param name="crc"></param>
			/// <param name="fw"></param>
			/// <returns></returns>
			internal Message Direct_Update(Connection update_Connection, File updateFile, string crc, Firmware fw)
			{
				// Update flow: split the file into lines, switch the device into update mode
				// unless UDM_Active is already set, send the speed and transfer-mode commands,
				// stream every line, then restore the connection. Any exception anywhere turns the
				// result into Busy with Command_Failed.
				Message message = new Message(Status.Busy);
				try {
					bool boot_UpdateMode_bySelf = false;
					// The content is decoded with Encoding.Default and split on CR, and empty
					// pieces are dropped. "A\r\nB\r\n" gives "A", "\nB" and "\n". The Trim later
					// turns these into "A", "B" and "", and the third entry still counts toward
					// count.
					string[] updateHEX = Encoding.Default.GetString(updateFile.Content).Split(new char[1]{'\r'}, StringSplitOptions.RemoveEmptyEntries);				

					if (!UDM_Active) {
						message = Login_Device();
						if (message.Status == Status.Complete) {
							// Device-side update mode needs three steps to complete in order:
							// login, the "UPDATE" command, and the long fixed command string that
							// follows.
							message = Send_Command(new CommandInfo(
							                       	SerialNumber, PORT_USBPMC_CMD, SerialNumber, Get_Next_Config_Port(),
							                       	"UPDATE", "", ""));	
							if (message.Status == Status.Complete) {
								// The long literal is sent unchanged as one command, with "enter
								// key" as the last CommandInfo argument. Only a Complete status
								// here sets boot_UpdateMode_bySelf.
								message = Send_Command(new CommandInfo(
								                       	SerialNumber, PORT_USBPMC_CMD, SerialNumber, Get_Next_Config_Port(),
								                       	"ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*ABCD*EFGH*IJKL*MNOP*QRST*UVWX*YZ[\\*]^_`*abcd*efgh*ijkl*mnop*qrst*uvw*xyz*", 
								                       	"", "enter key"));
								if (message.Status == Status.Complete) {
									boot_UpdateMode_bySelf = true;
								}
							}
						}
					}
					// The transfer phase starts if this call switched the device into update mode
					// or if UDM_Active was already set. Otherwise the last handshake message is
					// returned.
					if ((boot_UpdateMode_bySelf == true)||(UDM_Active == true)) {
						message = Send_Command(new CommandInfo(
						                       	SerialNumber, PORT_USBPMC_CMD, SerialNumber, Get_Next_Config_Port(),
						                       	"110000000000000000000000000000ef",
						                       	"", "speed"));
						if (message.Status == Status.Complete) {
							// Serial connections select transfer mode "3", and every other
							// connection type selects "1". Both expect "transfer file".
							switch (update_Connection.Type) {
								case ConnectionType.Serial:
									message = Send_Command(new CommandInfo(
									                       	SerialNumber, PORT_USBPMC_CMD, SerialNumber, Get_Next_Config_Port(),
									                       	"3",
									                       	"", "transfer file"));
									break;
								default:
									message = Send_Command(new CommandInfo(
									                       	SerialNumber, PORT_USBPMC_CMD, SerialNumber, Get_Next_Config_Port(),
									                       	"1",
									                       	"", "transfer file"));
									break;
							}
							if (message.Status == Status.Complete) {
								// The command dialog setting is saved and switched off, and
								// StarException is set on the connection for the length of the
								// transfer. Both are restored after the loop.
								bool cmdDialogMode = Use_Command_Dialog;
								Use_Command_Dialog = false;
								update_Connection.Settings.StarException = true;
								// The 38400 default is only a placeholder. A serial connection
								// overwrites it with its current baud rate before switching to
								// 115200, and non-serial connections never read it back.
								Baudrates old_Baudrate = Baudrates.Baud_38400;
								switch (update_Connection.Type) {
									case ConnectionType.Serial:
										old_Baudrate = update_Connection.Get_Serial_Baudrate();
										update_Connection.Change_Serial_Baudrate(Baudrates.Baud_115200);
										break;
								}
								int linecount = 0;
								int count = updateHEX.Length;
								string line = "";
								string port = "";
								bool eof_reply = false;
								// The target port is PORT_USBPMC_CMD only on the command channel.
								// For USB_Feature it stays empty.
								switch (Interface) {
									case Connection_Interface.USB_CDC:
										port = PORT_USBPMC_CMD;
										break;
								}
								foreach (string _line in updateHEX) {
									linecount++;
									line = _line.Trim();
									// eof_reply marks the last line. A failure on any earlier line
									// stops the loop with that failure. On the last line the loop
									// always ends with a Complete message, whatever that line's
									// reply was.
									if (linecount == count) {
										eof_reply = true;
									}
									message = Send_Command(new CommandInfo(
									                       	SerialNumber, port, SerialNumber, Get_Next_Config_Port(),
									                       	line, "", @"\x2A"));
									if ((message.Status != Status.Complete) && (!eof_reply)) {
										break;
									} else {
										Process_Update_Info(string.Format("{0:00} {1:} {2:}", (int)(UpdateProgress.UpdateInfoType.TRANSFER), (int)Math.Round((decimal)(100d / count * linecount), 0, MidpointRounding.ToEven), fw.ToString().Replace("v", "")));
									}

									if (eof_reply) {
										message = new Message(Status.Complete, "", Error.None);
										break;
									}
								}
								// StarException is cleared before the baud rate is restored. If
								// restoring the old rate throws, the connection is reopened with
								// its stored Serial_Info.
								update_Connection.Settings.StarException = false;
								try {
									switch (update_Connection.Type) {
										case ConnectionType.Serial:
											update_Connection.Change_Serial_Baudrate(old_Baudrate);
											break;
									}
								} catch {
									update_Connection.Connect(update_Connection.Serial_Info);
								}
								Use_Command_Dialog = cmdDialogMode;
							}
						}

					}
				} catch (Exception) {
					message = new Message(Status.Busy, "Could not transfer update file!", Error.Command_Failed);
				}
				return message;
			}
			/// <summary>
			/// Process update info message
			/// </summary>
			/// <param name="info">Info message</param>
			internal void Process_Update_Info(string info)
			{
				// Group 1 is a word parsed as a hex type code, group 2 is a decimal number, group
				// 3 is an optional run of v, digits and dots, and group 4 is an optional word. "0A
				// 50 v1.2 75" gives type 10, value 50, firmware "v1.2" and progress 75. A missing
				// or non-numeric group 4 gives progress -1.
				string pattern = @"(\w+)\s+(\d+)\s*([v\d\.]*)\s*(\w*)";
				Match match = Regex.Match(info, pattern, RegexOptions.IgnoreCase | RegexOptions.Compiled);
				if (match.Success) {
					try {
						int updateProgress = -1;
						if (!Int32.TryParse(match.Groups[4].Value, out updateProgress)) {
							updateProgress = -1;
						}
						// On success the new UpdateProgress is stored in Update and raised as an
						// Update_Info status event carrying the original text. Any conversion
						// exception is caught, and in that case no event is raised.
						Update = new UpdateProgress((UpdateProgress.UpdateInfoType)Convert.ToInt32(match.Groups[1].Value, 16), Convert.ToInt32(match.Groups[2].Value), new Firmware(match.Groups[3].Value), updateProgress);
						Trigger_StatusChanged(this, new DeviceStatusEventArgs(SerialNumber, DeviceEvent.Update_Info, info,
						                                                      Error.None, new Object[] { Update }));
					} catch {
						UpdateProgress updateProgress = new UpdateProgress(UpdateProgress.UpdateInfoType.NONE, 0, new Firmware(""), -1);
					}
				}
			}

            /// <summary>
            /// Each Description is the category key used in the settings and in the
            /// Get_Config_CMD_Arg switch. Get_Config_Name returns it through GetDescription.
            /// </summary>
            public enum Config_Category
            {
                [Display(Description = "GEN")]  General,
                [Display(Description = "KEYBOARD")]  Keyboard,
                [Display(Description = "KEYPAD")]  Keypad,
                [Display(Description = "TOOLS")]  Tools
            }

            /// <summary>
            /// Each Description is the option key. For HID access it must also appear under its
            /// category in Get_Config_CMD_Arg, so SN, for example, maps to argument 0 and is never
            /// read or written through feature reports.
            /// </summary>
            public enum Config_Option
            {
                [Display(Description = "ERROR")]  Error,
                [Display(Description = "COUNTRY")]  Country,
                [Display(Description = "DELAY")]  Delay,
                [Display(Description = "KEYPADMAX")]  Key_Max_Number,
                [Display(Description = "LOGOUTPUT")]  Log_Output,
                [Display(Description = "OUTPRIO")]  Output_Priority,
                [Display(Description = "RATE")]  Rate,
                [Display(Description = "SN")]  Serial_Number,
                [Display(Description = "SIZE")]  Size,
                [Display(Description = "LAYER")]  Layer,
                [Display(Description = "LAYERMAX")] Layer_Max_Number
            }

            /// <summary>
            /// Get name of configuration category
            /// </summary>
            /// <param name="category"></param>
            /// <returns></returns>
            public static string Get_Config_Name(Config_Category category)
            {
                // Used to build lookup keys such as KEYPAD and KEYPADMAX in the layer transfer
                // methods.
                return category.GetDescription();
            }
            /// <summary>
            /// Get name of configuration category option
            /// </summary>
            /// <param name="option"></param>
            /// <returns></returns>
            public static string Get_Config_Name(Config_Option option)
            {
                string name = "";
                name = option.GetDescription();

                return name;
            }
            /// <summary>
            /// Get serialnumber of hardware
            /// </summary>
            /// <returns></returns>
            internal Message Get_SerialNumber_Hardware()
			{
				// Sends "Q" and collects the reply lines. The first line holding eight
				// two-character word groups separated by single spaces, such as "1A 2B 3C 4D 5E 6F
				// 70 81", is returned as a Complete message. If no line matches, the GetList
				// message is returned unchanged.
				ReplyList replyList = GetList(new CommandInfo(
				                              	SerialNumber, PORT_USBPMC_CMD, SerialNumber, Get_Next_Config_Port(),
				                              	"Q", "", @"\w\w\s+\w\w\s+\w\w\s+\w\w\s+\w\w\s+\w\w\s+\w\w\s+\w\w"), true);

				Message ret = replyList.Message;

				if (ret.Status == Status.Complete) {
					foreach (string line_rep in replyList.List) {
						try {
							string pattern = @"(\w\w \w\w \w\w \w\w \w\w \w\w \w\w \w\w)";
							Match match = Regex.Match(line_rep, pattern, RegexOptions.IgnoreCase | RegexOptions.Compiled);
							if (match.Success) {
								ret = new Message(Status.Complete, match.Groups[1].Value);
								break;
							}
						} catch {
							ret = new Message(Status.Busy, "Failed to analyze all information!", Error.Analysis_Error);
							break;
						}
					}
				} else {
					return replyList.Message;
				}
				return ret;
			}
			/// <summary>
			/// Update error log by downloading latest messages from device
			/// </summary>
			/// <returns></returns>
			internal Message Update_ErrorLog()
			{
				// The log is emptied before "?LOG" is sent with PORT_ERRORLOG as the reply port.
				// New entries are added as that port's data passes through
				// Communication_Data_Interpreter and Process_Log.
				Error_Log.Clear();
				return Send_Command(new CommandInfo(
				                    	SerialNumber, PORT_USBPMC_CMD, SerialNumber, PORT_ERRORLOG,
				                    	"?LOG", "", ""
				                    ));
			}
			/// <summary>
			/// Update current status
			/// </summary>
			public override void Update_Status()
			{

			}
			/// <summary>
			/// Update Firmware, Hardware and Serialnumber
			/// </summary>
			/// <returns></returns>
			internal Message Update_System_Information()
			{
				Message message = new Message(Status.Busy);

				// HID devices report version, hardware serial and serial number through feature
				// reports. The command channel parses the text reply of "Q".
				switch (Interface) {
					case Connection_Interface.USB_Feature:
						message = Update_VersionInfo();
						if (message.Status == Status.Complete) {
							if (Firmware.Compare("v1.0.1.0") >= 0) {
								message = Get_Hardware_SN();
								if (message.Status == Status.Complete) {
									message = Get_Serialnumber();
								}
							} else {
								return message;
							}
						} else {
							return message;
						}
						break;

					case Connection_Interface.USB_CDC:
						// Every reply line is parsed in turn, so a later matching line overwrites
						// Firmware and Hardware set by an earlier one.
						ReplyList replyList = GetList(new CommandInfo(
						                              	SerialNumber, PORT_USBPMC_CMD, SerialNumber, Get_Next_Config_Port(),
						                              	"Q", "", @"\w\w\s+\w\w\s+\w\w\s+\w\w\s+\w\w\s+\w\w\s+\w\w\s+\w\w"),
						                              true);

						if (replyList.Message.Status == Status.Complete) {
							foreach (string line_rep in replyList.List) {
								try {
									// A line such as "DEV v1.2.3 HW1.0" gives Firmware "v1.2.3"
									// and Hardware "HW1.0". The match ignores case and uses any
									// run of non-word characters as a separator.
									string pattern = @"(\w+)\W+(v[\d\.]+)\W+(HW[\d\.]+)";
									Match match = Regex.Match(line_rep, pattern, RegexOptions.IgnoreCase | RegexOptions.Compiled);
									if (match.Success) {
										Firmware = new Firmware(match.Groups[2].Value);
										Hardware = new Hardware(match.Groups[3].Value);
									} else {
										pattern = @"(\w+)\W+(v[\d\.]+)\W+(HW[\d\.]+)";
										match = Regex.Match(line_rep, pattern, RegexOptions.IgnoreCase | RegexOptions.Compiled);
										if (match.Success) {
											Firmware = new Firmware(match.Groups[2].Value);
											Hardware = new Hardware(match.Groups[3].Value);
										} else {
											// Lines with a version but no HW part set Hardware to
											// an empty value.
											pattern = @"(\w+)\W+(v[\d\.]+)";
											match = Regex.Match(line_rep, pattern, RegexOptions.IgnoreCase | RegexOptions.Compiled);
											if (match.Success) {
												Firmware = new Firmware(match.Groups[2].Value);
												Hardware = new Hardware("");
											}
										}
									}
								} catch {
									message = new Message(Status.Busy, "Failed to analyze all information!", Error.Command_Failed);
									return message;
								}
							}
						}
						if (replyList.Message.Status == Status.Complete) {
							message = replyList.Message;
						} else {
							message = replyList.Message;
						}
						break;
				}
				return message;
			}
			/// <summary>
			/// Check device for current firmware, hardware, serial
			/// </summary>
			/// <returns></returns>
			internal Message Q_Check()
			{
				// Builds one summary string from the "Q" reply. Version lines are appended
				// unchanged with no separator, lines with eight two-character groups are appended
				// after " S/N: ", and all other lines are dropped.
				ReplyList replyList = GetList(new CommandInfo(
				                              	SerialNumber, PORT_USBPMC_CMD, SerialNumber, Get_Next_Config_Port(),
				                              	"Q", "", @"\w\w\s+\w\w\s+\w\w\s+\w\w\s+\w\w\s+\w\w\s+\w\w\s+\w\w"), true);

				Message message = replyList.Message;

				if (message.Status == Status.Complete) {
					string return_Message = "";
					foreach (string line_rep in replyList.List) {
						try {
							string pattern = @"(\w+)\W+(v[\d\.]+)\W+(HW[\d\.]+)";
							Match match = Regex.Match(line_rep, pattern, RegexOptions.IgnoreCase | RegexOptions.Compiled);
							// The version checks come first, so a line holding both a version and
							// eight word groups is appended once, as a version line.
							if (match.Success) {
								return_Message += line_rep;
								continue;
							} else {
								pattern = @"(\w+)\W+(v[\d\.]+)";
								match = Regex.Match(line_rep, pattern, RegexOptions.IgnoreCase | RegexOptions.Compiled);
								if (match.Success) {
									return_Message += line_rep;
									continue;
								} else {
									pattern = @"\w\w\s+\w\w\s+\w\w\s+\w\w\s+\w\w\s+\w\w\s+\w\w\s+\w\w";
									match = Regex.Match(line_rep, pattern, RegexOptions.IgnoreCase | RegexOptions.Compiled);
									if (match.Success) {
										return_Message += (" S/N: " + line_rep);
										continue;
									}
								}
							}
						} catch {
							message = new Message(Status.Busy, "Failed to analyze all information!", Error.Command_Failed);
							return message;
						}
					}
					return new Message(Status.Complete, return_Message, Error.None);
				} else {
					return replyList.Message;
				}
			}
			/// <summary>
			/// Start a testprocedure
			/// </summary>
			/// <param name="test"></param>
			/// <param name="parameter"></param>
			/// <returns></returns>
			internal Message Test(Tests test, string parameter)
			{
				string port = "";
				string reply_cmd = "";
				string reply_par = "";
				// The command text is "TEST", the empty port and the parameter, joined by single
				// spaces, so parameter "5" gives "TEST  5" with two spaces.
				return Send_Command(new CommandInfo(
				                    	SerialNumber, PORT_USBPMC_CMD, SerialNumber, Get_Next_Config_Port(),
				                    	"TEST " + port + " " + parameter,
				                    	reply_cmd, reply_par));
			}
			/// <summary>
			/// Start an initialization
			/// </summary>
			/// <param name="initCmd"></param>
			/// <param name="parameter"></param>
			/// <returns></returns>
			internal Message Init(Init_Commands initCmd, string parameter)
			{
				string port = "";
				string reply_cmd = "";
				string reply_par = "";
				// Built the same way as in Test, so parameter "5" gives "INIT  5".
				return Send_Command(new CommandInfo(
				                    	SerialNumber, PORT_USBPMC_CMD, SerialNumber, Get_Next_Config_Port(),
				                    	"INIT " + port + " " + parameter,
				                    	reply_cmd, reply_par));
			}
			/// <summary>
			/// Reset a setting/device
			/// </summary>
			/// <param name="option"></param>
			/// <param name="parameter"></param>
			/// <returns></returns>
			internal Message Reset(Reset_Options option, string parameter)
			{
				string port = "";
				string reply_cmd = "";
				string reply_par = "";
				if (port != "") {
					return Send_Command(new CommandInfo(
					                    	SerialNumber, PORT_USBPMC_CMD, SerialNumber, Get_Next_Config_Port(),
					                    	"RESET " + port + " " + parameter,
					                    	reply_cmd, reply_par));
				} else {
					return new Message(Status.Busy);
				}
			}
            internal enum Reset_Options
            {
                Settings, 
                Default_Settings
            }

            #endregion
            /// <summary>
            /// Basic is the only scheme, and both Communication_Data_Interpreter branches act the
            /// same way for it.
            /// </summary>
            private enum Port_Scheme
            {
                Basic = 0,
            }
            private Port_Scheme Ports {
                get;
                set;
            }
            /// <summary>
            /// Parses the current port as hex, adds one and stores the result as uppercase hex. The
            /// result is returned only if it lies within BGN..END; otherwise the port restarts at
            /// BGN. With BGN "20" and END "22", "21" gives "22" and the next call gives "20". "FF"
            /// becomes "100" and also wraps.
            /// </summary>
            private string Get_Next_Config_Port()
            {
                int port = Convert.ToInt32(config_Port_Active, 16);
                port += 1;
                config_Port_Active = port.ToString("X2");
                if ((port >= Convert.ToInt32(PORT_CONFIG_BGN, 16)) && (port <= Convert.ToInt32(PORT_CONFIG_END, 16))) {
                    return config_Port_Active;
                } else {
                    config_Port_Active = PORT_CONFIG_BGN;
                    return PORT_CONFIG_BGN;
                }
            }
			private void Process_Log(string data)
			{
				// Expects two integers, a date, a time and free text. The regex allows any number
				// of digits, but ParseExact then needs exactly dd.MM.yyyy HH:mm:ss. A single-digit
				// day therefore throws and the raw line is logged with Analysis_Error and the
				// current time. Lines that do not match the regex are ignored.
				string pattern = @"(\d+)\s+(\d+)\s+(\d*\.\d*\.\d*)\s+(\d*\:\d*\:\d*)\s+([\w\W]+)";
				Match match = Regex.Match(data, pattern, RegexOptions.IgnoreCase | RegexOptions.Compiled);
				if (match.Success) {
					Message msg;
					try {
						DateTime timestamp = DateTime.ParseExact(match.Groups[3].Value.ToString() + " " + match.Groups[4].Value.ToString(), "dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture);
						// The stored text keeps the two leading numbers and the trailing text. The
						// parsed timestamp becomes the entry's time.
						msg = new Message(Status.Complete, match.Groups[1].Value.ToString() + " " + match.Groups[2].Value.ToString() + " " + match.Groups[5].Value.ToString(), Error.None, timestamp);
						Error_Log.NewLogEntry(msg, Log.LogLevel.Debug);
					} catch {
						msg = new Message(Status.Busy, data, Error.Analysis_Error, DateTime.Now);
						Error_Log.NewLogEntry(msg, Log.LogLevel.Debug);
					}
				}
			}
			/// <summary>
			/// Routes incoming packets. A packet with no source is always passed on. A packet whose
			/// source matches SerialNumber, used here as a case-insensitive regex, is passed on
			/// exactly once through Add_Communication_Data. A packet from any other source is
			/// dropped.
			/// </summary>
			internal void Communication_Data_Interpreter(object sender, DataEventArgs e)
			{
				bool communication_data_added = false;

				if (e.Header.Source != null) {
					if (Regex.IsMatch(e.Header.Source, SerialNumber, RegexOptions.IgnoreCase | RegexOptions.Compiled)) {

						// Error-log lines are parsed here and still passed on below like any other
						// packet.
						if (e.Header.DestinationPort == PORT_ERRORLOG) {
							Process_Log(e.Data);
						}

						// If the destination is one of the reply ports in use, the packet is added
						// here and the flag stops the switch below from adding it again.
						if (config_Port_InUse.Contains(e.Header.DestinationPort)) {
							Add_Communication_Data(e);
							communication_data_added = true;
						}

						switch (Ports) {
							case Port_Scheme.Basic:
								if (!communication_data_added) {
									Add_Communication_Data(e);
									return;
								}
								break;
							default:
								if (!communication_data_added) {
									Add_Communication_Data(e);
									return;
								}
								break;
						}
					}
				} else {
					Add_Communication_Data(e);
				}
			}

            #region Support methods
            /// <summary>
            /// Decodes the buffer one non-zero byte at a time with Encoding.Default. A single zero
            /// byte is skipped, and two zeros in a row end the text. The bytes 41 00 42 00 00 43
            /// give "AB".
            /// </summary>
            private string Convert_DataArray_ToString(byte[] data)
			{
				string ret = "";
				bool is_null = false;
				foreach (byte value in data) {
					if (value != 0) {
						byte[] value_Array = new byte[1] { value };
						ret += Encoding.Default.GetString(value_Array);
						is_null = false;
					} else {
						if (is_null) {
							break;
						} else {
							is_null = true;
						}
					}
				}
				return ret;

			}
			void callback_Read(HidLibrary.HidDeviceData data)
			{
				// Logs only non-empty buffers whose first four bytes are not all zero, and turns
				// the read status into readable text.
				if ((data.Data.Length > 0) && ((data.Data[0] != 0) || (data.Data[1] != 0) || (data.Data[2] != 0) || (data.Data[3] != 0))) {

					string status = "";
					switch (data.Status) {
						case HidDeviceData.ReadStatus.NoDataRead: status = "No status"; break;
						case HidDeviceData.ReadStatus.NotConnected: status = "Not connected"; break;
						case HidDeviceData.ReadStatus.ReadError: status = "Read error"; break;
						case HidDeviceData.ReadStatus.Success: status = "Success"; break;
						case HidDeviceData.ReadStatus.WaitFail: status = "Wait fail"; break;
						case HidDeviceData.ReadStatus.WaitTimedOut: status = "Wait timeout"; break;
					}

					Log.NewLogEntry(new Message(Status.Complete, "Data (" + status + "): " + Convert_DataArray_ToString(data.Data), Error.None), Log.LogLevel.Support);
				}
			}
			void callback_Read_Report(HidLibrary.HidReport report)
			{
				if ((report.Data.Length > 0) && ((report.Data[0] != 0) || (report.Data[1] != 0) || (report.Data[2] != 0) || (report.Data[3] != 0))) {

					string status = "";
					switch (report.ReadStatus) {
						case HidDeviceData.ReadStatus.NoDataRead: status = "No status"; break;
						case HidDeviceData.ReadStatus.NotConnected: status = "Not connected"; break;
						case HidDeviceData.ReadStatus.ReadError: status = "Read error"; break;
						case HidDeviceData.ReadStatus.Success: status = "Success"; break;
						case HidDeviceData.ReadStatus.WaitFail: status = "Wait fail"; break;
						case HidDeviceData.ReadStatus.WaitTimedOut: status = "Wait timeout"; break;
					}
					// The report bytes are logged as dash-separated hex through
					// BitConverter.ToString, for example "01-A0-00", together with the report ID
					// and status.
					Log.NewLogEntry(new Message(Status.Complete, string.Format("Received report (ID: {0}, Status: {1}): {2}", report.ReportId, status, BitConverter.ToString(report.Data))), Log.LogLevel.Support);
				}
			}
			/// <summary>
			/// Maps a category and option pair, compared in upper case, to the argument byte of a
			/// config feature command. Any unknown pair returns 0, which Get_Config and Set_Config
			/// treat as not available over HID.
			/// </summary>
			private byte Get_Config_CMD_Arg(string category, string option)
			{
				byte ret = 0;
				switch (category.ToUpper()) {
					case "GEN":
						switch (option.ToUpper()) {
							case "ERROR":
								ret = (byte)HID_Feature_Commands.HID_FEATURE_CMD_CONFIG_ARG_GENERAL_ERROR;
								break;
							case "COUNTRY":
								ret = (byte)HID_Feature_Commands.HID_FEATURE_CMD_CONFIG_ARG_GENERAL_COUNTRY;
								break;
						}
						break;
					case "KEYPAD":
						switch (option.ToUpper()) {
							case "RATE":
								ret = (byte)HID_Feature_Commands.HID_FEATURE_CMD_CONFIG_ARG_KEYPAD_RATE;
								break;
							case "DELAY":
								ret = (byte)HID_Feature_Commands.HID_FEATURE_CMD_CONFIG_ARG_KEYPAD_DELAY;
								break;
							case "SIZE":
								ret = (byte)HID_Feature_Commands.HID_FEATURE_CMD_CONFIG_ARG_KEYPAD_SIZE;
								break;
							case "LAYER":
								ret = (byte)HID_Feature_Commands.HID_FEATURE_CMD_CONFIG_ARG_KEYPAD_LAYER;
								break;
							case "LAYERMAX":
								ret = (byte)HID_Feature_Commands.HID_FEATURE_CMD_CONFIG_ARG_KEYPAD_LAYERMAX;
								break;
							case "KEYPADMAX":
								ret = (byte)HID_Feature_Commands.HID_FEATURE_CMD_CONFIG_ARG_KEYPAD_MAX;
								break;
						}
						break;
					case "KEYBOARD":
						switch (option.ToUpper()) {
							case "OUTPRIO":
								ret = (byte)HID_Feature_Commands.HID_FEATURE_CMD_CONFIG_ARG_KEYBOARD_OUTPRIO;
								break;
						}
						break;
					case "TOOLS":
						switch (option.ToUpper()) {
							case "LOGOUTPUT":
								ret = (byte)HID_Feature_Commands.HID_FEATURE_CMD_CONFIG_ARG_TOOLS_LOGOUTPUT;
								break;
						}
						break;
				}
				return ret;
			}
			/// <summary>
			/// HID path: byte 1 is GET_CONFIG and byte 2 is the argument. The value comes back in
			/// reply byte 3 and is turned into an int or a string, then stored at argument index 0
			/// of the active profile, whatever profile was passed. Returns null if the argument is
			/// 0, the exchange fails or the store is refused.
			/// </summary>
			internal override Zenmelor.Utils.Configuration.ConfigOption Get_Config(string category, string option, Profile profile)
			{
				switch (Interface) {
					case Connection_Interface.USB_Feature:
						byte[] command = new byte[HIDdevice.Capabilities.FeatureReportByteLength];

						command[1] = (int)HID_Feature_Commands.HID_FEATURE_CMD_GET_CONFIG;
						command[2] = Get_Config_CMD_Arg(category, option);
						if ((command[2] != 0) && ReadFeatureData(command, out byte[] ret) && (ret[1] == command[1])) {
							object value = "";
							switch (category.ToUpper()) {
								case "GEN":
									switch (option.ToUpper()) {
										case "ERROR":
											value = Convert.ToInt32(ret[3]);
											break;
										case "COUNTRY":
											value = Convert.ToInt32(ret[3]);
											break;
									}
									break;
								case "KEYPAD":
									switch (option.ToUpper()) {
										case "RATE":
											// The rate code goes through the typematic table, so
											// code 4 is stored as 21.
											value = Get_Rate_fromTypematicRateValue(ret[3]);
											break;
										case "DELAY":
											// Delay codes 0 to 3 become "150", "500", "750" and
											// "1000". Any other code falls back to "500".
											// Set_Config uses the reverse of this table.
											switch (ret[3]) {
												case 0x00:
													value = "150";
													break;
												case 0x01:
													value = "500";
													break;
												case 0x02:
													value = "750";
													break;
												case 0x03:
													value = "1000";
													break;
												default:
													value = "500";
													break;
											}
											break;
										case "SIZE":
											// Each size byte stands for one layout string, for
											// example 0x6a for "6x10". An unknown byte leaves
											// value as the empty string it started with.
											switch (ret[3]) {
												case 0x88:
													value = "8x8";
													break;
												case 0x6a:
													value = "6x10";
													break;
												case 0xcc:
													value = "12x12";
													break;
												case 0x80:
													value = "8x16";
													break;
											}
											break;
										case "LAYER":
											value = Convert.ToInt32(ret[3]);
											break;
										case "LAYERMAX":
											value = Convert.ToInt32(ret[3]);
											break;
										case "KEYPADMAX":
											value = Convert.ToInt32(ret[3]);
											break;
									}
									break;
								case "KEYBOARD":
									switch (option.ToUpper()) {
										case "OUTPRIO":
											// 0 means "USB" and 1 means "PS2". Any other byte is
											// reported as "USB".
											switch (ret[3]) {
												case 0:
													value = "USB";
													break;
												case 1:
													value = "PS2";
													break;
												default:
													value = "USB";
													break;
											}
											break;
									}
									break;
								case "TOOLS":
									switch (option.ToUpper()) {
										case "LOGOUTPUT":
											// Only 0 ("off") and 1 ("cfg") are mapped. Other bytes
											// leave the empty string.
											switch (ret[3]) {
												case 0:
													value = "off";
													break;
												case 1:
													value = "cfg";
													break;
											}
											break;
									}
									break;
							}
							// The stored types matter: ERROR, COUNTRY, RATE, LAYER, LAYERMAX and
							// KEYPADMAX are kept as int, and DELAY, SIZE, OUTPRIO and LOGOUTPUT as
							// string. Set_Config and the layer methods cast to exactly these
							// types.
							if (Configuration.Set_ConfigOption_Value(category, option, 0, (int)Active_Profile, value)) {
								return Configuration.Get_ConfigOption(category, option, (int)Active_Profile);
							}
						}
						break;
					case Connection_Interface.USB_CDC:
						return base.Get_Config(category, option, profile);
				}
				return null;
			}
			internal override Zenmelor.Utils.Configuration.Config Get_Config()
			{
				switch (Interface) {
					case Connection_Interface.USB_Feature:
						// The outer loop visits every profile key, but each read uses
						// Active_Profile, so the active profile's options are read once for each
						// profile present.
						foreach (int prof in Configuration.Profile_Configurations.Keys) {
							foreach (Zenmelor.Utils.Configuration.ConfigCategory category in Configuration.Profile_Configurations[prof].Categories.Values) {
								foreach (Zenmelor.Utils.Configuration.ConfigOption option in category.Options.Values) {
									Get_Config(category.Name, option.Name, Active_Profile);
								}
							}
						}
						break;
					case Connection_Interface.USB_CDC:
						// On the command channel the whole configuration object is replaced by the
						// base class's result.
						Configuration = base.Get_Config();
						break;
				}
				return Configuration;
			}
			internal override Message Save_Settings(SaveSettingsOptions option)
			{
				Message message = new Message(Status.Busy);
				switch (Interface) {
					case Connection_Interface.USB_Feature:
						// HID save sends SAVE with the SETTINGS argument. The option parameter is
						// used only on the command channel.
						byte[] command = new byte[HIDdevice.Capabilities.FeatureReportByteLength];

						command[1] = (int)HID_Feature_Commands.HID_FEATURE_CMD_SAVE;
						command[2] = (int)HID_Feature_Commands.HID_FEATURE_CMD_SAVELOADRESET_ARG_SETTINGS;
						if (ReadFeatureData(command, out byte[] ret) && (ret[1] == command[1])) {
							message = new Message(Status.Complete, "Saved new settings!", Error.None);
						} else {
							message = new Message(Status.Busy, "Could not save new settings!", Error.Invalid_Answer);
						}
						break;
					case Connection_Interface.USB_CDC:
						message = base.Save_Settings(option);
						break;
				}
				// Both paths block the caller for one second after the save before they return.
				Thread.Sleep(1000);
				return message;
			}
			internal override Message Set_Config(Zenmelor.Utils.Configuration.ConfigSet cfgset, Profile profile)
			{
				Message ret_Message = new Message(Status.Complete, "", Error.None);

				// The profile that was active is remembered. If it differs from the target, the
				// instance switches to the target and switches back after the writes.
				Profile act_Profile = Active_Profile;
				if (Active_Profile != profile) {
					ret_Message = Change_Active_Profile(profile, false);
				}

				foreach (Zenmelor.Utils.Configuration.ConfigCategory category in cfgset.Categories.Values) {
					foreach (Zenmelor.Utils.Configuration.ConfigOption option in category.Options.Values) {
						// A failed write leaves only the current category's loop. Later categories
						// are still written, and ret_Message keeps the text of the last failure.
						Message done_Write = Set_Config(category.Name, option, profile);
						if (done_Write.Status != Status.Complete) {
							ret_Message = new Message(Status.Busy, done_Write.Text, Error.Write_Failed);
							break;
						}
					}
				}

				if (Active_Profile != act_Profile) {
					Change_Active_Profile(act_Profile, false);
				}
				// Settings are saved only when the profile switch and every write completed.
				// Otherwise the failure message is returned without saving.
				if (ret_Message.Status == Status.Complete) {
					return Save_Settings();
				} else {
					return ret_Message;
				}

			}
			internal override Message Set_Config(string category, Zenmelor.Utils.Configuration.ConfigOption item, Profile profile)
			{
				Message message = new Message(Status.Busy);
				switch (Interface) {
					case Connection_Interface.USB_Feature:
						// HID path: byte 1 is SET_CONFIG, byte 2 is the argument and byte 3 the
						// value. The value types must match those Get_Config stores, or the casts
						// below throw.
						byte[] command = new byte[HIDdevice.Capabilities.FeatureReportByteLength];

						command[1] = (int)HID_Feature_Commands.HID_FEATURE_CMD_SET_CONFIG;
						command[2] = Get_Config_CMD_Arg(category, item.Name);

						// Read-only options send nothing and report Complete, so they never block
						// a whole-set upload.
						if (item.ReadOnly == false) {
							if (command[2] != 0) {
								switch (category.ToUpper()) {
									case "GEN":
										// item.Name is compared here without ToUpper, so only
										// upper-case option names get a value. Other spellings
										// still pass the argument check and are sent with 0 in
										// byte 3.
										switch (item.Name) {
											case "ERROR":
												command[3] = (byte)(int)item.Arguments[0].Value;
												break;
											case "COUNTRY":
												command[3] = (byte)(int)item.Arguments[0].Value;
												break;
										}
										break;
									case "KEYPAD":
										switch (item.Name) {
											case "SIZE":
												// This table is the reverse of the size table in
												// Get_Config. An unknown layout string leaves byte 3
												// at 0.
												switch ((string)item.Arguments[0].Value) {
													case "8x8":
														command[3] = 0x88;
														break;
													case "6x10":
														command[3] = 0x6a;
														break;
													case "12x12":
														command[3] = 0xcc;
														break;
													case "8x16":
														command[3] = 0x80;
														break;
												}
												break;
											case "LAYER":
												command[3] = (byte)(int)item.Arguments[0].Value;
												break;
											case "DELAY":
												// An unknown delay string is sent as 0x01, the same
												// code Get_Config shows as "500".
												switch ((string)item.Arguments[0].Value) {
													case "150":
														command[3] = 0x00;
														break;
													case "500":
														command[3] = 0x01;
														break;
													case "750":
														command[3] = 0x02;
														break;
													case "1000":
														command[3] = 0x03;
														break;
													default:
														command[3] = 0x01;
														break;
												}
												break;
											case "RATE":
												// The rate is turned into a device code through the
												// reverse table. 21 becomes 4, and any value not in
												// the table becomes 11.
												command[3] = Get_TypematicRateValue_fromRate((int)item.Arguments[0].Value);
												break;
										}
										break;
									case "KEYBOARD":
										switch (item.Name) {
											case "OUTPRIO":
												// Both cases are accepted. Any other text is sent as
												// 0, which means USB.
												switch ((string)item.Arguments[0].Value) {
													case "USB":
													case "usb":
														command[3] = 0x00;
														break;
													case "PS2":
													case "ps2":
														command[3] = 0x01;
														break;
													default:
														command[3] = 0x00;
														break;
												}
												break;
										}
										break;
									case "TOOLS":
										switch (item.Name) {
											case "LOGOUTPUT":
												switch ((string)item.Arguments[0].Value) {
													case "off":
														command[3] = 0x00;
														break;
													case "cfg":
														command[3] = 0x01;
														break;
												}
												break;
										}
										break;
								}
								if (ReadFeatureData(command, out byte[] ret) && (ret[1] == command[1])) {
									message = new Message(Status.Complete, "Set new config!", Error.None);
								} else {
									message = new Message(Status.Busy, "Failed to set new config!", Error.Write_Failed);
								}
							}
						} else {
							message = new Message(Status.Complete, "Skip new config due to read only setting!", Error.None);
						}
						break;
					case Connection_Interface.USB_CDC:
						message = base.Set_Config(category, item, profile);
						break;
				}
				return message;
			}
			/// <summary>
			/// Turns a five-bit rate code (0 to 31) into the whole number shown in the
			/// configuration. The numbers fall from 30 to 2, and some neighbouring codes share a
			/// number, for example 13 and 14 both give 9. Codes above 31 give 11.
			/// </summary>
			private int Get_Rate_fromTypematicRateValue(byte value)
			{
				switch (value) {
					case 0:
						return 30;
					case 1:
						return 27;
					case 2:
						return 24;
					case 3:
						return 22;
					case 4:
						return 21;
					case 5:
						return 19;
					case 6:
						return 17;
					case 7:
						return 16;
					case 8:
						return 15;
					case 9:
						return 13;
					case 10:
						return 12;
					case 11:
						return 11;
					case 12:
						return 10;
					case 13:
					case 14:
						return 9;
					case 15:
					case 16:
						return 8;
					case 17:
						return 7;
					case 18:
					case 19:
						return 6;
					case 20:
					case 21:
						return 5;
					case 22:
					case 23:
					case 24:
						return 4;
					case 25:
					case 26:
					case 27:
					case 28:
						return 3;
					case 29:
					case 30:
					case 31:
						return 2;
					default:
						return 11;
				}
			}
			/// <summary>
			/// Reverse table. Where several codes share a number, one is chosen, so 9 becomes 13
			/// and code 14 read from the device comes back as 13 after a save. Numbers not listed,
			/// such as 14, become 11, which maps back to 11.
			/// </summary>
			private byte Get_TypematicRateValue_fromRate(int value)
			{
				switch (value) {
					case 30:
						return 0;
					case 27:
						return 1;
					case 24:
						return 2;
					case 22:
						return 3;
					case 21:
						return 4;
					case 19:
						return 5;
					case 17:
						return 6;
					case 16:
						return 7;
					case 15:
						return 8;
					case 13:
						return 9;
					case 12:
						return 10;
					case 11:
						return 11;
					case 10:
						return 12;
					case 9:
						return 13;
					case 8:
						return 15;
					case 7:
						return 17;
					case 6:
						return 18;
					case 5:
						return 20;
					case 4:
						return 22;
					case 3:
						return 25;
					case 2:
						return 31;
					default:
						return 11;
				}
			}
			internal Message Set_Active_Layer(byte layer)
			{
				Message message = new Message(Status.Busy);
				byte[] command = new byte[HIDdevice.Capabilities.FeatureReportByteLength];
				// Byte 2 carries the layer number. Success needs the PROGRAM_KEYPAD_LAYER code
				// echoed back.
				command[1] = (byte)HID_Feature_Commands.HID_FEATURE_CMD_PROGRAM_KEYPAD_LAYER;
				command[2] = layer;
				if (ReadFeatureData(command, out byte[] ret) && ret[1] == command[1]) {
					message = new Message(Status.Complete, string.Format("Active key layer: {0}", layer));
				} else {
					message = new Message(Status.Busy, string.Format("Could not set key layer: {0}", layer), Error.Invalid_Answer);
				}

				return message;
			}
			internal Message Start_UDM()
			{
				Message message = new Message(Status.Busy);

				byte[] command = new byte[HIDdevice.Capabilities.FeatureReportByteLength];
				command[1] = (int)HID_Feature_Commands.HID_FEATURE_CMD_START_UDM;

				// Reports Complete as soon as the exchange succeeds. UDM_Active is not changed
				// here.
				if (ReadFeatureData(command, out byte[] ret)) {
					message = new Message(Status.Complete, "Starting UDM...", Error.None);
				}
				return message;
			}
			internal Message Update_VersionInfo()
			{
				Message message = new Message(Status.Busy);
				byte[] command = new byte[HIDdevice.Capabilities.FeatureReportByteLength];
				command[1] = (int)HID_Feature_Commands.HID_FEATURE_CMD_GET_VERSION;
				if (ReadFeatureData(command, out byte[] ret)) {
					try {
						if (!Firmware.Parse(string.Format("v{0:00}.{1:00}.{2:00}.00", (int)ret[2], (int)ret[3], (int)ret[4]))) {
							message = new Message(Status.Busy, "Could not parse firmware version information!", Error.Invalid_Answer);
						}
						command[1] = (int)HID_Feature_Commands.HID_FEATURE_CMD_GET_REVISION;
						if (ReadFeatureData(command, out ret)) {
							// The first three parts are read back from Firmware after the first
							// parse. If the revision exchange fails, the message from the version
							// step is kept.
							if (!Firmware.Parse(string.Format("v{0:00}.{1:00}.{2:00}.{3:00}", Firmware.Major, Firmware.Minor, Firmware.Sub_1, (int)ret[2]))) {
								message = new Message(Status.Busy, "Could not parse firmware version information!", Error.Invalid_Answer);
							} else {
								message = new Message(Status.Complete, "Parsed new firmware version information: " + Firmware + "!", Error.None);
							}
						}
					} catch (Exception) {
						message = new Message(Status.Busy, "Could not parse firmware version information!", Error.Invalid_Answer);
					}
				} else {
					message = new Message(Status.Busy, "Could not update firmware version information!", Error.Invalid_Answer);
				}
				return message;
			}
			internal Message Get_Hardware_SN()
			{
				Message message = new Message(Status.Busy);
				byte[] command = new byte[HIDdevice.Capabilities.FeatureReportByteLength];
				string tmp = "";
				// Reads eight parts with command codes from GET_SNHW_PART1 upward (0xD2 to 0xD9,
				// just below GET_SN at 0xDA). Each part adds the three characters from reply bytes
				// 2 to 4. Any failed read returns at once and leaves Hardware_SN unchanged.
				for (byte count = 0; count < 8; count++) {
					command[1] = (byte)(HID_Feature_Commands.HID_FEATURE_CMD_GET_SNHW_PART1 + count);
					if (ReadFeatureData(command, out byte[] ret)) {
						try {
							tmp = string.Format("{0}{1}{2}{3}", tmp, Convert.ToChar(ret[2]), Convert.ToChar(ret[3]), Convert.ToChar(ret[4]));
						} catch (Exception) {
							return new Message(Status.Busy, "Could not parse hardware serialnumber!", Error.Invalid_Answer);
						}
					} else {
						return new Message(Status.Busy, "Could not read hardware serialnumber!", Error.Invalid_Answer);
					}
				}
				// TrimEnd with an empty array removes only trailing whitespace. Zero bytes become
				// '\0' characters, which are not whitespace and stay in the string.
				Hardware_SN = tmp.TrimEnd(new char[0]);
				return new Message(Status.Complete, Hardware_SN, Error.None);
			}
			internal Message Get_Serialnumber()
			{
				Message message = new Message(Status.Busy);
				byte[] command = new byte[HIDdevice.Capabilities.FeatureReportByteLength];
				string tmp = "";
				command[1] = (int)HID_Feature_Commands.HID_FEATURE_CMD_GET_SN;
				if (ReadFeatureData(command, out byte[] ret)) {
					try {
						// The three reply bytes are written as lowercase two-digit hex after "FS",
						// so 0x12, 0xAB, 0x05 give "FS12ab05".
						tmp = string.Format("FS{0:x2}{1:x2}{2:x2}", (int)ret[2], (int)ret[3], (int)ret[4]);
					} catch (Exception) {
						return new Message(Status.Busy, "Could not parse serialnumber!", Error.Invalid_Answer);
					}
				} else {
					return new Message(Status.Busy, "Could not read serialnumber!", Error.Invalid_Answer);
				}
				SerialNumber = tmp;
				return new Message(Status.Complete, SerialNumber, Error.None);
			}
			internal Message Set_Serialnumber(string _SN)
			{
				Message message = new Message(Status.Busy);
				byte[] ret;
				byte[] command = new byte[HIDdevice.Capabilities.FeatureReportByteLength];

				command[1] = (int)HID_Feature_Commands.HID_FEATURE_CMD_SET_SN;
				try {
					// The pattern is not anchored and ignores case, so any text containing "FS"
					// followed by six hex digits is accepted. SerialNumber is then set to the
					// caller's text exactly as given, not to a rebuilt form.
					Match match = Regex.Match(_SN, "FS([0-9a-fA-F]{2})([0-9a-fA-F]{2})([0-9a-fA-F]{2})", RegexOptions.IgnoreCase);
					if (match.Success) {
						command[2] = Convert.ToByte(match.Groups[1].Value, 16);
						command[3] = Convert.ToByte(match.Groups[2].Value, 16);
						command[4] = Convert.ToByte(match.Groups[3].Value, 16);
						if (ReadFeatureData(command, out ret)) {
							SerialNumber = _SN;
							return new Message(Status.Complete, "New serialnumer set!", Error.None);
						} else {
							return new Message(Status.Busy, "Could not set serialnumber!", Error.Invalid_Answer);
						}
					} else {
						return new Message(Status.Busy, "Could not parse serialnumber!", Error.Invalid_Answer);
					}
				} catch (Exception) {
					return new Message(Status.Busy, "Could not parse serialnumber!", Error.Invalid_Answer);
				}
			}
			internal Message Get_Active_Key(out int key, out bool programMode)
			{
				Message ret_Msg = new Message(Status.Busy);
				key = -1;
				programMode = false;
				byte[] command = new byte[HIDdevice.Capabilities.FeatureReportByteLength];
				command[1] = (byte)HID_Feature_Commands.HID_FEATURE_CMD_GET_ACTIVE_KEYPAD;
				// Reply byte 3 set to 0 means the key number in byte 2 is active. Any other value
				// leaves key at -1, and the status is still Complete. Byte 4 set to 1 reports
				// programming mode.
				if (ReadFeatureData(command, out byte[] ret) && ret[1] == command[1]) {
					if (ret[3] == 0) {
						key = ret[2];
						ret_Msg = new Message(Status.Complete, string.Format("Active key: {0}", key));
					} else {
						ret_Msg = new Message(Status.Complete, "No key active");
					}
					if (ret[4] == 1) {
						programMode = true;
					}
				} else {
					ret_Msg = new Message(Status.Busy, "Could not request active key!", Error.Invalid_Answer);
				}
				return ret_Msg;

			}
			internal Key Get_Key_Config(byte layer, byte key)
			{
				List<byte> funcDown = new List<byte>();
				List<byte> funcPressed = new List<byte>();
				List<byte> funcUp = new List<byte>();

				bool typematic = false;

				byte[] command = new byte[HIDdevice.Capabilities.FeatureReportByteLength];
				byte[] ret;
				bool read = true;

				// Layer and key stay in bytes 2 and 3 for every request in this method, and only
				// the command code in byte 1 changes.
				command[2] = layer;
				command[3] = key;
				command[1] = (byte)HID_Feature_Commands.HID_FEATURE_CMD_GET_KEYPAD_CFG_RESET;
				// The RESET request starts the read, and a non-zero reply byte 4 marks the key as
				// typematic. If this exchange fails, the key is returned with empty lists and
				// typematic off.
				if (ReadFeatureData(command, out ret) && ret[1] == command[1]) {
					if ((ret[4]) == 0) {
						typematic = false;
					} else {
						typematic = true;
					}
					command[1] = (byte)HID_Feature_Commands.HID_FEATURE_CMD_GET_KEYPAD_CFG_KEYDOWN;
					// The same request is repeated, and each reply adds the pair in bytes 3 and 4.
					// The loop stops at a 0,0 pair or a failed exchange, so replies (1,4), (2,5),
					// (0,0) give [1,4,2,5].
					while (read && ReadFeatureData(command, out ret) && ret[1] == command[1]) {
						if (((ret[3]) == 0) && (ret[4] == 0)) {
							read = false;
						} else {
							funcDown.Add(ret[3]);
							funcDown.Add(ret[4]);
						}
					}
					read = true;
					command[1] = (byte)HID_Feature_Commands.HID_FEATURE_CMD_GET_KEYPAD_CFG_KEYPRESSED;
					while (read && ReadFeatureData(command, out ret) && ret[1] == command[1]) {
						if (((ret[3]) == 0) && (ret[4] == 0)) {
							read = false;
						} else {
							funcPressed.Add(ret[3]);
							funcPressed.Add(ret[4]);
						}
					}
					read = true;
					command[1] = (byte)HID_Feature_Commands.HID_FEATURE_CMD_GET_KEYPAD_CFG_KEYUP;
					while (read && ReadFeatureData(command, out ret) && ret[1] == command[1]) {
						if (((ret[3]) == 0) && (ret[4] == 0)) {
							read = false;
						} else {
							funcUp.Add(ret[3]);
							funcUp.Add(ret[4]);
						}
					}
				} else {
					read = false;
				}
				return new Key(funcDown, funcPressed, funcUp, typematic);
			}
			internal KeyLED Get_LED_Config(byte id)
			{
				// Starts as an invalid entry of type NONE, so a failed exchange returns that entry
				// with Valid cleared.
				KeyLED ret_Key = new KeyLED(id, KeyLED.KeyLED_Type.KEYBOARD_LED_TYPE_NONE, 0);

				byte[] command = new byte[HIDdevice.Capabilities.FeatureReportByteLength];
				command[2] = id;
				command[3] = 0;
				command[1] = (byte)HID_Feature_Commands.HID_FEATURE_CMD_GET_LED_CFG;
				if (ReadFeatureData(command, out byte[] ret) && ret[1] == command[1]) {
					// Reply byte 2 is the LED type and byte 3 the key ID for the requested LED.
					ret_Key = new KeyLED(id, (KeyLED.KeyLED_Type)ret[2], ret[3]);
				} else {
					ret_Key.Valid = false;
				}
				return ret_Key;
			}
			public List<Key> Get_Key_Layer_Configuration(byte layer)
			{
				List<Key> ret_Keys = new List<Key>();
				int progress_Value = 0;
				int progress_cnt = 0;

                if (ProgressChanged != null) {
                    ProgressChanged(new Message(Status.In_Progress, "Downloading key layer configuration...", Error.None), progress_Value);
                }
				// The key count comes from KEYPAD/KEYPADMAX of the active profile, which
				// Get_Config stores as a boxed int. A count of 0 throws DivideByZeroException on
				// the next line before any key is read.
				int key_Max = (int)Configuration.Get_ConfigOption_Value(Get_Config_Name(Config_Category.Keypad), Get_Config_Name(Config_Option.Key_Max_Number), 0, (int)Active_Profile);

				// The step is 100 / key_Max + 1, capped at 100. With 12 keys the step is 9, so
				// progress goes 9, 18, and so on to 99 and then 100. An event is raised only when
				// the value changes.
				int value_Part = (100 / key_Max) + 1;
				for (int key = 0; key < key_Max; key++) {
					ret_Keys.Add(Get_Key_Config(layer, (byte)key));
					progress_Value += value_Part;
					if (progress_Value > 100) {
						progress_Value = 100;
					}
					if (progress_cnt != progress_Value) {
						progress_cnt = progress_Value;
                        if (ProgressChanged != null) {
                            ProgressChanged(new Message(Status.In_Progress, "Downloading key layer configuration...", Error.None), progress_Value);
                        }
					}
				}
                if (ProgressChanged != null) {
                    ProgressChanged(new Message(Status.Complete, "Download key layer configuration complete!", Error.None), progress_Value);
                }
				return ret_Keys;
			}
			public List<KeyLED> Get_KeyLED_Configuration()
			{
				List<KeyLED> ret_Keys = new List<KeyLED>();
				int progress_Value = 0;
				int progress_cnt = 0;
                if (ProgressChanged != null) {
                    ProgressChanged(new Message(Status.In_Progress, "Downloading key led configuration...", Error.None), progress_Value);
                }
				// The LED count is fixed at 12, which gives the same 9-point progress steps as a
				// 12-key layer.
				int key_Max = 12;

				int value_Part = (100 / key_Max) + 1;
				for (int key = 0; key < key_Max; key++) {
					ret_Keys.Add(Get_LED_Config((byte)key));
					progress_Value += value_Part;
					if (progress_Value > 100) {
						progress_Value = 100;
					}
					if (progress_cnt != progress_Value) {
						progress_cnt = progress_Value;
                        if (ProgressChanged != null) {
                            ProgressChanged(new Message(Status.In_Progress, "Downloading key led configuration...", Error.None), progress_Value);
                        }
					}
				}
                if (ProgressChanged != null) {
                    ProgressChanged(new Message(Status.Complete, "Download key led configuration complete!", Error.None), progress_Value);
                }
				return ret_Keys;
			}
			internal Message Set_Key_Config(byte layer, byte keyNb, Key key)
			{
				Message ret_Msg = new Message(Status.Complete, string.Format("Uploaded key {0} configuration!", keyNb));

				List<byte> funcDown = new List<byte>();
				List<byte> funcPressed = new List<byte>();
				List<byte> funcUp = new List<byte>();

				byte[] command = new byte[HIDdevice.Capabilities.FeatureReportByteLength];
				byte[] ret;
				bool write = true;

				// The RESET write carries layer, key and the typematic flag in bytes 2 to 4. After
				// a successful reset, byte 2 is replaced with the key number for all the writes
				// that follow.
				command[2] = layer;
				command[3] = keyNb;

				if (key.Typematic == true) {
					command[4] = 1;
				} else {
					command[4] = 0;
				}

				command[1] = (byte)HID_Feature_Commands.HID_FEATURE_CMD_SET_KEYPAD_CFG_RESET;
				if (ReadFeatureData(command, out ret) && ret[1] == command[1]) {
					command[2] = keyNb;
					switch (key.Type) {
						// An empty key only sends a 0,0 terminator for the down, pressed and up
						// phases, and the replies are not checked.
						case Key.Key_Type.Empty:
							command[3] = 0x00;
							command[4] = 0x00;
							command[1] = (byte)HID_Feature_Commands.HID_FEATURE_CMD_SET_KEYPAD_CFG_KEYDOWN;
							ReadFeatureData(command, out ret);
							command[1] = (byte)HID_Feature_Commands.HID_FEATURE_CMD_SET_KEYPAD_CFG_KEYPRESSED;
							ReadFeatureData(command, out ret);
							command[1] = (byte)HID_Feature_Commands.HID_FEATURE_CMD_SET_KEYPAD_CFG_KEYUP;
							ReadFeatureData(command, out ret);
							break;
						default:
							write = true;

							command[1] = (byte)HID_Feature_Commands.HID_FEATURE_CMD_SET_KEYPAD_CFG_KEYDOWN;
							funcDown = key.Get_KeyDown_Bytes();
							// Pairs are taken two bytes at a time from the front of the list, so a
							// single odd byte left at the end is not sent. The first failed write
							// stops this phase, and the 0,0 terminator is still sent.
							while (write && funcDown.Count > 1) {
								command[3] = funcDown[0];
								command[4] = funcDown[1];
								funcDown.RemoveRange(0, 2);
								if (ReadFeatureData(command, out ret) && ret[1] == command[1]) {
								} else {
									// A failure keeps the "Uploaded" text but sets Busy with
									// Write_Failed, so callers must check the status rather than
									// the text.
									ret_Msg = new Message(Status.Busy, string.Format("Uploaded key {0} configuration!", keyNb), Error.Write_Failed);
									write = false;
									break;
								}
							}
							command[3] = 0x00;
							command[4] = 0x00;
							command[1] = (byte)HID_Feature_Commands.HID_FEATURE_CMD_SET_KEYPAD_CFG_KEYDOWN;
							if (ReadFeatureData(command, out ret) && ret[1] == command[1]) {
							} else {
								ret_Msg = new Message(Status.Busy, string.Format("Uploaded key {0} configuration!", keyNb), Error.Write_Failed);
							}

							write = true;
							command[1] = (byte)HID_Feature_Commands.HID_FEATURE_CMD_SET_KEYPAD_CFG_KEYPRESSED;
							funcPressed = key.Get_KeyPressed_Bytes();
							while (write && funcPressed.Count > 1) {
								command[3] = funcPressed[0];
								command[4] = funcPressed[1];
								funcPressed.RemoveRange(0, 2);
								if (ReadFeatureData(command, out ret) && ret[1] == command[1]) {
								} else {
									ret_Msg = new Message(Status.Busy, string.Format("Uploaded key {0} configuration!", keyNb), Error.Write_Failed);
									write = false;
									break;
								}
							}
							command[3] = 0x00;
							command[4] = 0x00;
							command[1] = (byte)HID_Feature_Commands.HID_FEATURE_CMD_SET_KEYPAD_CFG_KEYPRESSED;
							if (ReadFeatureData(command, out ret) && ret[1] == command[1]) {
							} else {
								ret_Msg = new Message(Status.Busy, string.Format("Uploaded key {0} configuration!", keyNb), Error.Write_Failed);
							}

							write = true;
							command[1] = (byte)HID_Feature_Commands.HID_FEATURE_CMD_SET_KEYPAD_CFG_KEYUP;
							funcUp = key.Get_KeyUp_Bytes();
							while (write && funcUp.Count > 1) {
								command[3] = funcUp[0];
								command[4] = funcUp[1];
								funcUp.RemoveRange(0, 2);
								if (ReadFeatureData(command, out ret) && ret[1] == command[1]) {
								} else {
									ret_Msg = new Message(Status.Busy, string.Format("Uploaded key {0} configuration!", keyNb), Error.Write_Failed);
									write = false;
									break;
								}
							}
							command[3] = 0x00;
							command[4] = 0x00;
							command[1] = (byte)HID_Feature_Commands.HID_FEATURE_CMD_SET_KEYPAD_CFG_KEYUP;
							if (ReadFeatureData(command, out ret) && ret[1] == command[1]) {
							} else {
								ret_Msg = new Message(Status.Busy, string.Format("Uploaded key {0} configuration!", keyNb), Error.Write_Failed);
							}
							break;
					}
				}
				return ret_Msg;
			}
            public Message Set_Key_Layer_Configuration(byte layer, List<Key> keys)
            {
                Message ret_Msg = new Message(Status.In_Progress, "Uploading key layer configuration...");

                #region Progress bar
                int progress_Value = 0;
                int progress_cnt = 0;
                if (ProgressChanged != null) {
                    ProgressChanged(new Message(Status.In_Progress, "Uploading key layer configuration..."), progress_Value);
                }
                #endregion
                int key_Max = (int)Configuration.Get_ConfigOption_Value(Get_Config_Name(Config_Category.Keypad), Get_Config_Name(Config_Option.Key_Max_Number), 0, (int)Active_Profile);
                #region Progress bar
                int value_Part = (100 / key_Max) + 1;
                #endregion

                int key_Err = -1;
                // Keys missing from the list are skipped but still move the progress on. key_Err
                // holds the last failing key index, and -1 means none.
                for (int key = 0; key < key_Max; key++) {
                    if (key < keys.Count) {
                        if (Set_Key_Config(layer, (byte)key, keys[key]).Status != Status.Complete) {
                            key_Err = key;
                        }
                    }
                    #region Progress bar
                    progress_Value += value_Part;
                    if (progress_Value > 100) {
                        progress_Value = 100;
                    }
                    if (progress_cnt != progress_Value) {
                        progress_cnt = progress_Value;
                        if (ProgressChanged != null) {
                            ProgressChanged(new Message(Status.In_Progress, "Uploading key layer configuration..."), progress_Value);
                        }
                    }
                    #endregion
                }
                #region Progress bar
                if (ProgressChanged != null) {
                    ProgressChanged(new Message(Status.Complete, "Upload key layer configuration complete!", Error.None), progress_Value);
                }
                #endregion

                // The layer is saved to the device only when every key upload completed.
                if (key_Err >= 0) {
                    ret_Msg = new Message(Status.Busy, string.Format("Error uploading key: {0}", key_Err), Error.Write_Failed);
                } else {
                    if (Save_Layer(layer).Status == Status.Complete) {
                        ret_Msg = new Message(Status.Complete, "Upload key layer configuration complete!", Error.None);
                    } else {
                        ret_Msg = new Message(Status.Busy, "Error saving key layer configuration!", Error.Invalid_Answer);
                    }
                }
                return ret_Msg;
            }

            internal Message Set_LED_Config(byte row, KeyLED key)
			{
				Message ret_Msg = new Message(Status.Busy, string.Format("Failed to upload led {0} configuration!", row), Error.Command_Failed);

				byte[] command = new byte[HIDdevice.Capabilities.FeatureReportByteLength];
				byte[] ret;
				// Byte 2 is the row, byte 3 the LED type and byte 4 the key ID. The failure
				// message is replaced only when the device echoes SET_LED_CFG.
				command[2] = row;
				command[3] = (byte)key.Type;
				command[4] = key.KeyID;

				command[1] = (byte)HID_Feature_Commands.HID_FEATURE_CMD_SET_LED_CFG;
				if (ReadFeatureData(command, out ret) && ret[1] == command[1]) {
					ret_Msg = new Message(Status.Complete, string.Format("Uploaded led {0} configuration!", row), Error.None);
				}

				return ret_Msg;
			}
			public Message Set_LED_Configuration(List<KeyLED> leds)
			{
				Message ret_Msg = new Message(Status.In_Progress, "Uploading LED configuration...");

				#region Progress bar
				int progress_Value = 0;
				int progress_cnt = 0;
                if (ProgressChanged != null) {
                    ProgressChanged(new Message(Status.In_Progress, "Uploading LED configuration..."), progress_Value);
                }
                #endregion
                int key_Max = 12;
				#region Progress bar
				int value_Part = (100 / key_Max) + 1;
				#endregion

				// The 12 rows are uploaded from the list in order. The LED configuration is saved
				// only while key_Err stays 0.
				int key_Err = 0;
				for (int key = 0; key < key_Max; key++) {
					if (key < leds.Count) {
						if (Set_LED_Config((byte)key, leds[key]).Status != Status.Complete) {
							key_Err = key;
						}
					}
					#region Progress bar
					progress_Value += value_Part;
					if (progress_Value > 100) {
						progress_Value = 100;
					}
					if (progress_cnt != progress_Value) {
						progress_cnt = progress_Value;
                        if (ProgressChanged != null) {
                            ProgressChanged(new Message(Status.In_Progress, "Uploading LED configuration..."), progress_Value);
                        }
                    }
                    #endregion
                }
                #region Progress bar
                if (ProgressChanged != null) {
                    ProgressChanged(new Message(Status.Complete, "Upload LED configuration complete!", Error.None), progress_Value);
                }
                #endregion

                if (key_Err > 0) {
					ret_Msg = new Message(Status.Busy, string.Format("Error uploading LED configuration: {0}", key_Err), Error.Write_Failed);
				} else {
					ret_Msg = Save_LED_Configuration();
				}
				return ret_Msg;
			}
			internal Message Save_LED_Configuration()
			{
				Message ret_Msg = new Message(Status.Busy);
				byte[] command = new byte[HIDdevice.Capabilities.FeatureReportByteLength];
				// SAVE with the LEDCFG argument stores the LED rows uploaded by Set_LED_Config.
				command[1] = (byte)HID_Feature_Commands.HID_FEATURE_CMD_SAVE;
				command[2] = (byte)HID_Feature_Commands.HID_FEATURE_CMD_SAVELOADRESET_ARG_LEDCFG;
				command[3] = 0;
				if (ReadFeatureData(command, out byte[] ret) && ret[1] == command[1]) {
					ret_Msg = new Message(Status.Complete, "Save led configuration complete!", Error.None);
				} else {
					ret_Msg = new Message(Status.Busy, "Could not save led configuration!", Error.Invalid_Answer);
				}
				return ret_Msg;
			}
			internal Message Save_Layer(byte layer)
			{
				Message ret_Msg = new Message(Status.Busy);
				byte[] command = new byte[HIDdevice.Capabilities.FeatureReportByteLength];
				// SAVE with the LAYER argument stores the given layer. Set_Key_Layer_Configuration
				// calls it after a fully successful upload.
				command[1] = (byte)HID_Feature_Commands.HID_FEATURE_CMD_SAVE;
				command[2] = (byte)HID_Feature_Commands.HID_FEATURE_CMD_SAVELOADRESET_ARG_LAYER;
				command[3] = layer;
				if (ReadFeatureData(command, out byte[] ret) && ret[1] == command[1]) {
					ret_Msg = new Message(Status.Complete, string.Format("Save key layer {0} complete!", layer), Error.None);
				} else {
					ret_Msg = new Message(Status.Busy, string.Format("Could not save key layer: {0}", layer), Error.Invalid_Answer);
				}
				return ret_Msg;
			}
			internal Message Load_Layer(byte layer)
			{
				Message ret_Msg = new Message(Status.Busy);
				byte[] command = new byte[HIDdevice.Capabilities.FeatureReportByteLength];
				// LOAD uses the same argument layout as Save_Layer.
				command[1] = (byte)HID_Feature_Commands.HID_FEATURE_CMD_LOAD;
				command[2] = (byte)HID_Feature_Commands.HID_FEATURE_CMD_SAVELOADRESET_ARG_LAYER;
				command[3] = layer;
				if (ReadFeatureData(command, out byte[] ret) && ret[1] == command[1]) {
					ret_Msg = new Message(Status.Complete, string.Format("Load key layer {0} complete!", layer), Error.None);
				} else {
					ret_Msg = new Message(Status.Busy, string.Format("Could not load key layer: {0}", layer), Error.Invalid_Answer);
				}
				return ret_Msg;
			}
			private bool ReadFeatureData(byte[] command, out byte[] data)
			{
				// Waits in 5 ms steps until no other exchange is running, then marks this one as
				// running. It is cleared at the end even if an exception was caught.
				while (cmd_InProgress) {
					Thread.Sleep(5);
				}
				cmd_InProgress = true;
				bool ret = false;
				// Both buffers use the device's feature report length. data is therefore never
				// null, and callers can index its fixed bytes even after a failure.
				data = new byte[HIDdevice.Capabilities.FeatureReportByteLength];

				byte[] rpd = new byte[HIDdevice.Capabilities.FeatureReportByteLength];

				try {
					int retries = 5;
					int timeout = 5;
					// Allows six write attempts, as retries counts down from 5 to 0. After each
					// successful write, up to five reads are tried. A disconnected device ends the
					// exchange at once.
					while (retries >= 0) {
						timeout = 5;
						if (HIDdevice.WriteFeatureData(command)) {
							while ((timeout > 0) && (rpd[1] == 0)) {
								ret = HIDdevice.ReadFeatureData(out rpd);
								if (ret) {
									break;
								} else {
									if (!HIDdevice.IsConnected) {
										break;
									}
								}
								if (timeout > 0) {
									timeout--;
								}
							}
							if (ret) {
								break;
							} else {
								if (HIDdevice.IsConnected) {
									if (retries > 0) {
										retries--;
									} else {
										break;
									}
								} else {
									break;
								}
							}
						} else {
							if (HIDdevice.IsConnected && (retries > 0)) {
								retries--;
							} else {
								break;
							}
						}
					}
					// The reply counts only if byte 1 echoes the command code, so every caller's
					// success already implies the echo. An exception is caught and the result then
					// depends on ret at that point.
					if (ret) {
						Array.Copy(rpd, 0, data, 0, Math.Min(rpd.Length, data.Length));
						if (data[1] == command[1]) {
							ret = true;
						} else {
							ret = false;
						}
					}
				} catch {
				}
				cmd_InProgress = false;
				return ret;
			}
            #endregion
            /// <summary>
            /// msg describes the phase and progress is the 0 to 100 value computed by the bulk
            /// transfer methods.
            /// </summary>
            public delegate void ProgressEventHandler(Message msg, int progress);

            #region  HID Feature Commands and Arguments Enum
            /// <summary>
            /// Command codes go in report byte 1 and argument codes in bytes 2 or 3, all in one
            /// enum. Values therefore repeat across groups, for example KEEP_ALIVE and
            /// CONFIG_ARG_GENERAL_COUNTRY are both 0x01, so a member is meaningful only in its own
            /// byte position.
            /// </summary>
            enum HID_Feature_Commands
			{
				HID_FEATURE_CMD_KEEP_ALIVE = 0x01,
				HID_FEATURE_CMD_START_UDM = 0x02,
				HID_FEATURE_CMD_SET_OUTPUT_WORD = 0x10,
				HID_FEATURE_CMD_SET_KEYPAD_KEY = 0x20,
				HID_FEATURE_CMD_SET_KEYPAD_CFG_KEYDOWN = 0x21,
				HID_FEATURE_CMD_SET_KEYPAD_CFG_KEYPRESSED = 0x22,
				HID_FEATURE_CMD_SET_KEYPAD_CFG_KEYUP = 0x23,
				HID_FEATURE_CMD_SET_KEYPAD_CFG_RESET = 0x24,
				HID_FEATURE_CMD_SET_LED_CFG = 0x25,

				HID_FEATURE_CMD_PROGRAM_KEYPAD_LAYER = 0x30,

				HID_FEATURE_CMD_SET_CONFIG = 0x40,

				HID_FEATURE_CMD_SAVE = 0x60,
				HID_FEATURE_CMD_LOAD = 0x61,

				HID_FEATURE_CMD_RESET = 0x63,
				HID_FEATURE_CMD_RESTART = 0x64,
				HID_FEATURE_CMD_LOGIN = 0x65,
				HID_FEATURE_CMD_COPY = 0x66,
				HID_FEATURE_CMD_UPDATE = 0x67,

				HID_FEATURE_CMD_QERROR = 0x70,

				HID_FEATURE_CMD_GET_OUTPUT_WORD = 0x90,
				HID_FEATURE_CMD_GET_KEYPAD_KEY = 0xA0,
				HID_FEATURE_CMD_GET_ACTIVE_KEYPAD = 0xA1,
				HID_FEATURE_CMD_GET_KEYPAD_CFG_KEYDOWN = 0xA2,
				HID_FEATURE_CMD_GET_KEYPAD_CFG_KEYPRESSED = 0xA3,
				HID_FEATURE_CMD_GET_KEYPAD_CFG_KEYUP = 0xA4,
				HID_FEATURE_CMD_GET_KEYPAD_CFG_RESET = 0xA5,
				HID_FEATURE_CMD_GET_LED_CFG = 0xA6,

				HID_FEATURE_CMD_GET_CONFIG = 0xC0,

				HID_FEATURE_CMD_GET_VERSION = 0xD0,
				HID_FEATURE_CMD_GET_REVISION = 0xD1,
				HID_FEATURE_CMD_GET_SNHW_PART1 = 0xD2,
				HID_FEATURE_CMD_GET_SN = 0xDA,
				HID_FEATURE_CMD_SET_SN = 0xDB,

				HID_FEATURE_CMD_ERROR = 0xFF,

				/*!< General Configuration */
				HID_FEATURE_CMD_CONFIG_ARG_GENERAL_COUNTRY = 0x01,
				HID_FEATURE_CMD_CONFIG_ARG_GENERAL_ERROR = 0x02,
				/*!< Monitor Port Configuration */
				HID_FEATURE_CMD_CONFIG_ARG_MONPORT_BAUD = 0x08,
				HID_FEATURE_CMD_CONFIG_ARG_MONPORT_ECHO = 0x9,
				HID_FEATURE_CMD_CONFIG_ARG_MONPORT_PARITY = 0x0A,
				HID_FEATURE_CMD_CONFIG_ARG_MONPORT_STOPBITS = 0x0B,
				/*!< Keypad Configuration */
				HID_FEATURE_CMD_CONFIG_ARG_KEYPAD_SIZE = 0x10,
				HID_FEATURE_CMD_CONFIG_ARG_KEYPAD_LAYER = 0x11,
				HID_FEATURE_CMD_CONFIG_ARG_KEYPAD_ASCIIOUT = 0x12,
				HID_FEATURE_CMD_CONFIG_ARG_KEYPAD_DELAY = 0x13,
				HID_FEATURE_CMD_CONFIG_ARG_KEYPAD_RATE = 0x14,
				HID_FEATURE_CMD_CONFIG_ARG_KEYPAD_LAYERMAX = 0x15,
				HID_FEATURE_CMD_CONFIG_ARG_KEYPAD_MAX = 0x16,
				/*!< Keyboard Configuration */
				HID_FEATURE_CMD_CONFIG_ARG_KEYBOARD_ASCIIOUT = 0x20,
				HID_FEATURE_CMD_CONFIG_ARG_KEYBOARD_OUTPRIO = 0x21,
				/*!< MODE Configuration */
				HID_FEATURE_CMD_CONFIG_ARG_MODE_SILENT = 0x30,
				/*!< GPO Configuration */
				HID_FEATURE_CMD_CONFIG_ARG_GPO_MODE = 0x40,
				HID_FEATURE_CMD_CONFIG_ARG_GPO_LED = 0x50,
				/*!< TOOLS Configuration */
				HID_FEATURE_CMD_CONFIG_ARG_TOOLS_LOGOUTPUT = 0x60,

				HID_FEATURE_CMD_SAVELOADRESET_ARG_SETTINGS = 0x10,
				HID_FEATURE_CMD_SAVELOADRESET_ARG_RESETCONFIG = 0x11,
				HID_FEATURE_CMD_SAVELOADRESET_ARG_LAYER = 0x12,
				HID_FEATURE_CMD_SAVELOADRESET_ARG_LEDCFG = 0x13,
				/*!< Error commands */
				HID_FEATURE_CMD_QERROR_COUNT = 0x0F,
				HID_FEATURE_CMD_QERROR_ERROR = 0x10,
			};


			/// <summary>
			/// USB_Feature is the first member, so it is the default value of Interface before
			/// Initialize runs.
			/// </summary>
			internal enum Connection_Interface {
				USB_Feature, USB_CDC
			}
            #endregion

            public enum Tests
            {
                TBD
            }
            public enum Init_Commands
            {
                TBD
            }
        }
	}
}
