/*
 * Base class for the devices. It holds the device type, the identity, the settings loaded from a
 * resource and the configuration with its active profile. It also runs a blocking command
 * dialogue. Init_Communication must first supply the function that writes commands and the reply
 * timeout. Another thread then feeds received lines through Add_Communication_Data into a locked
 * queue. GetList clears that queue, sends the command and polls it until a line matches the
 * command's EOT pattern, the timeout passes or Send_Abort or Dispose sets the abort flag.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;
using Zenmelor.Communication;
using Zenmelor.Utils;
using Zenmelor.Utils.Configuration;

namespace Zenmelor.Devices
{
    /// <summary>
    /// Base class of the devices: settings, identity and the command dialogue with the device.
    /// </summary>
    public abstract class Device : IDisposable
    {
        /// <summary>
        /// Takes the command and a flag, which is always true here. It returns false when the send
        /// failed. It is null until Init_Communication runs and again after Dispose.
        /// </summary>
        private Func<CommandInfo, bool, bool> writeData;
        /// <summary>
        /// Reply timeout in seconds, because GetList adds it with AddSeconds.
        /// </summary>
        private int timeout_Rx = 10;
        /// <summary>
        /// Lines received and not yet read by GetList. Every access locks the queue, because the
        /// receiving thread and the waiting thread both use it.
        /// </summary>
        private readonly Queue<string> rxData = new Queue<string>();
        /// <summary>
        /// Set by Send_Abort and Dispose to end the wait in GetList early. GetList clears it at the
        /// start of each command.
        /// </summary>
        private bool abort;

        internal DeviceType Type { get; private set; }
        internal bool Init_Complete { get; set; }
        internal string Settings_RootID { get; set; }
        /// <summary>Settings of the device as loaded from its resource.</summary>
        internal XDocument Settings { get; private set; }
        internal Config Configuration { get; set; }
        internal Profile Active_Profile { get; set; }
        internal Login_Level Login_Level { get; set; }
        internal string Login_Password { get; set; }
        public string SerialNumber { get; internal set; }
        public Firmware Firmware { get; internal set; }
        public Hardware Hardware { get; internal set; }
        internal UpdateProgress Update { get; set; }
        internal bool Use_Command_Dialog { get; set; }
        internal List<string> config_Port_InUse { get; private set; }
        public Log Log { get; private set; }

        public event DeviceStatusEventHandler StatusChanged;

        protected Device(DeviceType type)
        {
            Type = type;
            Settings_RootID = "";
            Configuration = new Config();
            Active_Profile = Profile.Default;
            Login_Password = "";
            SerialNumber = "";
            Firmware = new Firmware("");
            Hardware = new Hardware("");
            Use_Command_Dialog = true;
            config_Port_InUse = new List<string>();
            Log = new Log();
        }

        /// <summary>
        /// Gets the wrench type of its code, Undefined for an unknown code.
        /// </summary>
        internal static WrenchType Get_WrenchType(int code)
        {
            // A code that is not a defined WrenchType gives Undefined instead of an out-of-range
            // enum value.
            return Enum.IsDefined(typeof(WrenchType), code) ? (WrenchType)code : WrenchType.Undefined;
        }

        /// <summary>
        /// Loads the settings named Settings_RootID from the resources and the configuration they hold.
        /// </summary>
        internal bool Initialize_Settings(ResourceSet resources)
        {
            try
            {
                string xml = resources.GetString(Settings_RootID);
                // A missing or empty resource returns false without logging, and Settings keeps
                // its earlier value.
                if (string.IsNullOrEmpty(xml))
                    return false;
                Settings = XDocument.Parse(xml);
                Config config = new Config("", Settings);
                // Configuration is replaced only when the parsed config is valid, so a failure
                // keeps the previous one.
                if (!config.Valid)
                    return false;
                config.Set_Language(Language.English);
                Configuration = config;
                return true;
            }
            catch (Exception ex)
            {
                // XML parse errors and other exceptions are logged as fatal, and the method
                // returns false.
                Log.NewLogEntry(new Message(Status.Error, "Could not load settings: " + ex.Message, Error.Fatal));
                return false;
            }
        }

        internal abstract string Get_Command_Port();
        internal abstract string Get_BarcodeInterface_Port();
        internal abstract string Get_Config_Port_BGN();
        internal abstract string Get_Config_Port_END();
        internal abstract string Get_Config_Port_BCK();
        public abstract void Update_Status();

        internal virtual ConfigOption Get_Config(string category, string option, Profile profile)
        {
            return Configuration.Get_ConfigOption(category, option, (int)profile);
        }

        internal virtual Config Get_Config()
        {
            return Configuration;
        }

        internal virtual Message Save_Settings(SaveSettingsOptions option)
        {
            // The base class only reports the operation as unsupported, with Busy and
            // Command_Failed. Devices that can save override it.
            return new Message(Status.Busy, "Saving settings is not supported by this interface!", Error.Command_Failed);
        }

        internal Message Save_Settings()
        {
            return Save_Settings(SaveSettingsOptions.None);
        }

        internal virtual Message Set_Config(ConfigSet cfgset, Profile profile)
        {
            return new Message(Status.Busy, "Writing settings is not supported by this interface!", Error.Command_Failed);
        }

        internal virtual Message Set_Config(string category, ConfigOption item, Profile profile)
        {
            return new Message(Status.Busy, "Writing settings is not supported by this interface!", Error.Command_Failed);
        }

        internal Message Change_Active_Profile(Profile profile, bool save)
        {
            Active_Profile = profile;
            // The event is raised before saving, so listeners see the new profile even when the
            // save fails.
            Trigger_StatusChanged(this, new DeviceStatusEventArgs(SerialNumber, DeviceEvent.Profile_Changed, profile.ToString(), Error.None, new object[] { profile }));
            if (save)
                return Save_Settings();
            return new Message(Status.Complete, "Active profile: " + profile, Error.None);
        }

        internal void Trigger_StatusChanged(object sender, DeviceStatusEventArgs e)
        {
            if (StatusChanged != null)
                StatusChanged(sender, e);
        }

        #region Command dialogue

        /// <summary>
        /// Sets the function that writes commands to the device and the reply timeout in seconds.
        /// </summary>
        internal void Init_Communication(Func<CommandInfo, bool, bool> writeData, int timeout_Rx)
        {
            this.writeData = writeData;
            this.timeout_Rx = timeout_Rx;
            // Clears any lines left from an earlier connection.
            lock (rxData)
                rxData.Clear();
        }

        /// <summary>
        /// Data received from the device.
        /// </summary>
        internal void Add_Communication_Data(DataEventArgs e)
        {
            lock (rxData)
                rxData.Enqueue(e.Data ?? e.RawData ?? "");
        }

        /// <summary>
        /// Sends the command and waits for the reply line that matches its EOT pattern (any line where it is empty).
        /// </summary>
        internal Message Send_Command(CommandInfo command)
        {
            ReplyList reply = GetList(command, true);
            return reply.Message;
        }

        /// <summary>
        /// Sends the command and collects the reply lines (those matching its reply pattern) up to the line
        /// that matches its EOT pattern, which is in the list when includeEOT is set.
        /// </summary>
        internal ReplyList GetList(CommandInfo command, bool includeEOT)
        {
            List<string> list = new List<string>();
            if (writeData == null)
                return new ReplyList(list, new Message(Status.Busy, "No communication!", Error.Connection));
            lock (rxData)
                rxData.Clear();
            abort = false;
            if (Use_Command_Dialog)
                Log.NewLogEntry(new Message(Status.Complete, "TX: " + command.Command, Error.None), Log.LogLevel.Debug);
            if (!writeData(command, true))
                return new ReplyList(list, new Message(Status.Busy, "Could not send command: " + command.Command, Error.Transfer));

            // The deadline is fixed once. Each received line does not extend it.
            DateTime end = DateTime.Now.AddSeconds(timeout_Rx);
            while (DateTime.Now < end && !abort)
            {
                string line = null;
                lock (rxData)
                    if (rxData.Count > 0)
                        line = rxData.Dequeue();
                if (line == null)
                {
                    // A 5 ms sleep between empty polls keeps the wait from spinning.
                    Thread.Sleep(5);
                    continue;
                }
                if (Use_Command_Dialog)
                    Log.NewLogEntry(new Message(Status.Complete, "RX: " + line, Error.None), Log.LogLevel.Debug);
                // An empty EOT pattern ends the dialogue at the first line received.
                bool eot = command.EOT_Pattern == "" || Regex.IsMatch(line, command.EOT_Pattern, RegexOptions.IgnoreCase);
                // Example: with EOT pattern "^OK", an empty reply pattern and the lines "A=1" then
                // "OK", the list is ["A=1"] when includeEOT is false and ["A=1","OK"] when it is
                // true.
                if ((!eot || includeEOT) && (command.Reply_Pattern == "" || Regex.IsMatch(line, command.Reply_Pattern, RegexOptions.IgnoreCase)))
                    list.Add(line);
                if (eot)
                    return new ReplyList(list, new Message(Status.Complete, line, Error.None));
            }
            // An abort is reported as a Request error and a timeout as a Timeout error. Both
            // return the lines collected so far.
            return new ReplyList(list, new Message(Status.Busy, abort ? "Aborted: " + command.Command : "No reply to: " + command.Command, abort ? Error.Request : Error.Timeout));
        }

        /// <summary>
        /// Ends a waiting command and sends the abort command.
        /// </summary>
        internal void Send_Abort(CommandInfo command)
        {
            // The flag is set before the abort command is written, so a waiting GetList stops at
            // its next poll.
            abort = true;
            if (writeData != null)
                writeData(command, true);
        }

        #endregion

        public void Dispose()
        {
            // The flag ends any running wait. Clearing writeData makes later commands return "No
            // communication!".
            abort = true;
            writeData = null;
        }
    }

    /// <summary>
    /// Ports of the configuration dialogue.
    /// </summary>
    internal class Port_Configuration
    {
        public string Config_BGN { get; private set; }
        public string Config_END { get; private set; }
        public string Log { get; private set; }

        public Port_Configuration(string config_BGN, string config_END)
        {
            Config_BGN = config_BGN;
            Config_END = config_END;
            // Log uses the same port as Config_END.
            Log = config_END;
        }
    }
}
