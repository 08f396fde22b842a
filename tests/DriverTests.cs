/*
 * Runs the USB_PMC keypad driver against a simulated HID device. Connect points the
 * USB_PMC_SIMULATOR environment variable at a temporary file per test. That file being present
 * means the device is plugged in, and its text sets the active key. After Initialize, each test
 * writes configuration, key layers, LEDs, serial number or active key and reads them back. The
 * firmware update tests instead connect a driver with no device over loopback TCP to a small
 * update manager task. Test parallelization is off for the whole assembly, so no two tests change
 * the environment variable, registry key or simulated device at once.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Zenmelor.Communication;
using System.Threading;
using System.IO;
using System.Linq;
using HidLibrary;
using Xunit;
using Zenmelor;
using Zenmelor.Devices;
using Zenmelor.Devices.USB_PMC;
using Zenmelor.Devices.USB_PMC.Components;
using Zenmelor.Utils.Configuration;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The USB_PMC driver on the simulated keypad of the HidLibrary stand-in.
    /// </summary>
    public class DriverTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test has its own plug file, removed
        /// again in Dispose.
        /// </summary>
        internal readonly string plugFile = Path.GetTempFileName();

        internal static USB_PMC Connect(string plugFile)
        {
            Environment.SetEnvironmentVariable("USB_PMC_SIMULATOR", plugFile);
            // Single expects exactly one enumerated HID device and throws otherwise.
            HidDevice device = HidDevices.Enumerate().Single();
            USB_PMC pmc = new USB_PMC(device, device.Attributes.ProductId);
            Assert.Equal(Status.Complete, pmc.Initialize(null, 3, new Port_Configuration("ff", "ff"), false).Status);
            return pmc;
        }

        public void Dispose()
        {
            // File.Delete does not throw when the file is already gone, as it is after the
            // unplugging test.
            File.Delete(plugFile);
        }

        [Fact]
        public void Initialize_reads_versions_serial_numbers_and_configuration()
        {
            USB_PMC pmc = Connect(plugFile);

            // These are the values the simulated device reports after Initialize.
            Assert.Equal("v01.00.02.03", pmc.Firmware.ToString());
            Assert.Equal("PMC-SIM-0123456789ABCDEF", pmc.Hardware_SN);
            Assert.Equal("FS000000", pmc.SerialNumber);
            Assert.Equal(192, pmc.Configuration.Get_ConfigOption_Value("KEYPAD", "KEYPADMAX", 0, 1));
            Assert.Equal("12x12", pmc.Configuration.Get_ConfigOption_Value("KEYPAD", "SIZE", 0, 1));
        }
    
        [Fact]
        public void Configuration_written_and_saved_reads_back_with_its_error_bits()
        {
            USB_PMC pmc = Connect(plugFile);
            Config config = pmc.Get_Config();
            // set is taken before the edits yet carries them when sent, so Set_ConfigOption_Value
            // changes the ConfigSet objects in place.
            ConfigSet set = config.Profile_Configurations[1];
            Assert.True(config.Set_ConfigOption_Value("KEYPAD", "DELAY", 0, 1, "750"));
            Assert.True(config.Set_ConfigOption_Value("KEYPAD", "RATE", 0, 1, 24));
            Assert.True(config.Set_ConfigOption_Value("GEN", "ERROR", 0, 1, 0x03));
            Assert.Equal(Status.Complete, pmc.Set_Config(set, Profile.Default).Status);

            // The local object is changed after sending, yet 750 is read, so Get_Config returns a
            // new read, not the edited object.
            config.Set_ConfigOption_Value("KEYPAD", "DELAY", 0, 1, "150");
            config = pmc.Get_Config();
            Assert.Equal("750", config.Get_ConfigOption_Value("KEYPAD", "DELAY", 0, 1));
            Assert.Equal(24, config.Get_ConfigOption_Value("KEYPAD", "RATE", 0, 1));
            // The mask compares only the two bits written and leaves the other bits of the read
            // value out.
            Assert.Equal(3, (int)config.Get_ConfigOption_Value("GEN", "ERROR", 0, 1) & 0x03);
            Assert.Equal(192, config.Get_ConfigOption_Value("KEYPAD", "KEYPADMAX", 0, 1));
        }

        [Fact]
        public void Key_layer_written_reads_back_as_the_same_keys()
        {
            USB_PMC pmc = Connect(plugFile);
            List<Key> keys = new List<Key>();
            // A layer holds 192 keys, the KEYPADMAX value read at Initialize. Each key starts with
            // empty byte lists.
            for (int i = 0; i < 192; i++)
                keys.Add(new Key(new List<byte>(), new List<byte>(), new List<byte>(), false));
            keys[0] = new Key(new List<byte>(), new List<byte> { 0x00, 0x0B, 0x00, 0x0C }, new List<byte>(), true);   // text "hi"
            keys[1] = new Key(new List<byte> { 0x00, 0xE1 }, new List<byte>(), new List<byte>(), false);               // left shift
            keys[2] = new Key(new List<byte> { 0xFE, 0xF1 }, new List<byte>(), new List<byte>(), false);               // to layer 1
            keys[191] = new Key(new List<byte>(), new List<byte> { 0xFF, 0xFD, 0x01, 0x00, 0xFF, 0xFC }, new List<byte>(), false); // volume up
            Assert.Equal(new[] { Key.Key_Type.Text, Key.Key_Type.Modifier, Key.Key_Type.Utility, Key.Key_Type.MultimediaSequence },
                         new[] { keys[0].Type, keys[1].Type, keys[2].Type, keys[191].Type });

            Assert.Equal("hi", keys[0].Text);
            Assert.Equal(new List<byte> { 0x00, 0x0B, 0x00, 0x0C }, keys[0].Get_KeyPressed_Bytes());
            Assert.Equal(Status.Complete, pmc.Set_Key_Layer_Configuration(1, keys).Status);
            List<Key> read = pmc.Get_Key_Layer_Configuration(1);

            Assert.Equal(192, read.Count);
            Assert.Equal("hi", read[0].Text);
            // The last constructor argument, Typematic, survives the write and read.
            Assert.True(read[0].Typematic);
            // A modifier read back is shown as placeholder text in braces.
            Assert.Equal("{USB_KEYCODE_LEFTSHIFT}", read[1].Text);
            Assert.Equal(Key.Key_Type.Utility, read[2].Type);
            Assert.Equal("{USB_KEYCODE_UT1}", read[2].Text);
            Assert.Equal(Key.Key_Type.MultimediaSequence, read[191].Type);
            Assert.Equal(keys[191].Get_KeyPressed_Bytes(), read[191].Get_KeyPressed_Bytes());
            Assert.Equal(Key.Key_Type.Empty, read[3].Type);
            Assert.Equal(Key.Key_Type.Empty, pmc.Get_Key_Layer_Configuration(0)[0].Type);
        }

        /// <summary>
        /// Makes a key from pressed bytes only, so its Text is decoded from them.
        /// </summary>
        static Key Bytes(params byte[] pressed)
        {
            return new Key(new List<byte>(), new List<byte>(pressed), new List<byte>(), false);
        }

        /// <summary>
        /// Encodes the text to pressed bytes through a text key, then decodes those bytes in a
        /// fresh key, making a full round trip.
        /// </summary>
        static string Through_Bytes(string text)
        {
            Key key = new Key(new List<byte>(), new List<byte>(), new List<byte>(), false) { Type = Key.Key_Type.Text, Text = text };
            return Bytes(key.Get_KeyPressed_Bytes().ToArray()).Text;
        }

        [Fact]
        public void Key_text_keeps_modifiers_swapped_letters_unicode_and_modifier_sequences_through_its_bytes()
        {
            Assert.Equal("A", Bytes(0xE1, 0x04).Text);   // the left shift key as modifier code
            Assert.Equal("Zy", Through_Bytes("Zy"));
            Assert.Equal("{UNICODE_00e4}", Through_Bytes("{UNICODE_00e4}"));
            string ctrlF5 = "{USB_KEYCODE_LEFTCTRL}{KEYCODE_F5}{USB_KEYCODE_LEFTCTRL}";
            Assert.Equal(ctrlF5, Through_Bytes(ctrlF5));
            Assert.Equal(new List<byte> { 0x01, 0x04 }, Bytes(0x01, 0x04).Get_KeyPressed_Bytes());   // ctrl + a
            string sequence = "{KEYMODSEQ_ON}{USB_KEYCODE_LEFTSHIFT}a{USB_KEYCODE_LEFTCTRL}b{USB_KEYCODE_LEFTCTRL}{USB_KEYCODE_LEFTSHIFT}{KEYMODSEQ_OFF}";
            // The KEYMODSEQ markers and the modifiers between them come back in the same order.
            Assert.Equal(sequence, Through_Bytes(sequence));
        }

        [Fact]
        public void Device_log_entry_of_the_afternoon_keeps_its_time()
        {
            // A driver with no device and product id 0. Lines are fed straight into
            // Communication_Data_Interpreter.
            USB_PMC pmc = new USB_PMC(null, 0);
            pmc.Error_Log.Level = Zenmelor.Utils.Log.LogLevel.Debug;
            string line = "FS000000#01>>HOST#FF 3 7 01.02.2020 13:14:15 Overload";
            // The DataEventArgs carry the raw bytes, the text and the header matched by
            // Connection.Match_Receive_Header.
            pmc.Communication_Data_Interpreter(null, new DataEventArgs(System.Text.Encoding.ASCII.GetBytes(line), line, Connection.Match_Receive_Header(line)));
            Assert.Equal(Status.Complete, pmc.Error_Log.Last().Status);
            // An hour past 12 keeps its 24-hour value in Creation_DateTime.
            Assert.Equal(new DateTime(2020, 2, 1, 13, 14, 15), pmc.Error_Log.Last().Creation_DateTime);
        }

        [Fact]
        public void LEDs_written_read_back()
        {
            USB_PMC pmc = Connect(plugFile);
            List<KeyLED> leds = pmc.Get_KeyLED_Configuration();
            Assert.Equal(12, leds.Count);
            leds[0] = new KeyLED(0, KeyLED.KeyLED_Type.KEYBOARD_LED_TYPE_TABLE1, 0);
            leds[11] = new KeyLED(11, KeyLED.KeyLED_Type.KEYBOARD_LED_TYPE_USERKEY, 42);

            Assert.Equal(Status.Complete, pmc.Set_LED_Configuration(leds).Status);
            List<KeyLED> read = pmc.Get_KeyLED_Configuration();

            Assert.Equal(KeyLED.KeyLED_Type.KEYBOARD_LED_TYPE_TABLE1, read[0].Type);
            Assert.Equal(KeyLED.KeyLED_Type.KEYBOARD_LED_TYPE_USERKEY, read[11].Type);
            Assert.Equal(42, read[11].KeyID);
            // An LED that was not set reads back as NONE.
            Assert.Equal(KeyLED.KeyLED_Type.KEYBOARD_LED_TYPE_NONE, read[5].Type);
        }

        [Fact]
        public void Active_key_and_program_switch_follow_the_keypad()
        {
            USB_PMC pmc = Connect(plugFile);
            int key;
            bool programMode;
            Assert.Equal(Status.Complete, pmc.Get_Active_Key(out key, out programMode).Status);
            // With the plug file empty, no key is active, which is reported as -1.
            Assert.Equal(-1, key);
            Assert.False(programMode);

            // Writing a key number and PGM into the plug file makes the simulated keypad report
            // that key and program mode.
            File.WriteAllText(plugFile, "17 PGM");
            pmc.Get_Active_Key(out key, out programMode);
            Assert.Equal(17, key);
            Assert.True(programMode);
            Assert.Equal(Status.Complete, pmc.KeepAlive().Status);
        }

        [Fact]
        public void Serial_number_set_reads_back_and_update_manager_start_is_sent()
        {
            USB_PMC pmc = Connect(plugFile);
            // Update_System_Information reads the serial number back into SerialNumber.
            Assert.Equal(Status.Complete, pmc.Set_Serialnumber("FS12ab0f").Status);
            Assert.Equal(Status.Complete, pmc.Update_System_Information().Status);
            Assert.Equal("FS12ab0f", pmc.SerialNumber);
            // A serial without the FS prefix is refused with Busy.
            Assert.Equal(Status.Busy, pmc.Set_Serialnumber("12ab0f").Status);
            Assert.Equal(Status.Complete, pmc.Start_UDM().Status);
            pmc.Set_Serialnumber("FS000000");
        }

        [Fact]
        public void Unplugging_raises_Removed()
        {
            USB_PMC pmc = Connect(plugFile);
            ManualResetEvent removed = new ManualResetEvent(false);
            pmc.Removed += () => removed.Set();
            // Deleting the plug file unplugs the device, and Removed must fire within three
            // seconds.
            File.Delete(plugFile);
            Assert.True(removed.WaitOne(3000));
            Assert.Empty(HidDevices.Enumerate());
        }
    
        /// <summary>
        /// Plays the USB CDC update manager on 127.0.0.1: answers each line received, but for the one it leaves unanswered.
        /// </summary>
        static Task<List<string>> Update_Manager(TcpListener listener, string unanswered)
        {
            return Task.Run(() =>
            {
                List<string> received = new List<string>();
                using (TcpClient client = listener.AcceptTcpClient())
                using (StreamReader reader = new StreamReader(client.GetStream()))
                {
                    NetworkStream stream = client.GetStream();
                    string text = "";
                    int c;
                    while ((c = Read(reader)) >= 0)
                    {
                        // The connection sends CR as end of line, so received lines carry no LF.
                        if (c != '\r') { text += (char)c; continue; }
                        received.Add(text);
                        string reply = text.StartsWith("110000") ? "speed\r\n" : text == "1" ? "transfer file\r\n" : text == unanswered ? "" : "*";
                        byte[] bytes = System.Text.Encoding.ASCII.GetBytes(reply);
                        // An empty reply writes zero bytes, so the driver gets no answer to that
                        // line.
                        stream.Write(bytes, 0, bytes.Length);
                        text = "";
                    }
                }
                return received;
            });
        }

        /// <summary>
        /// An IOException from the socket counts as end of input and ends the reading loop.
        /// </summary>
        static int Read(StreamReader reader)
        {
            try { return reader.Read(); }
            catch (IOException) { return -1; }
        }

        /// <summary>
        /// Connects to the manager over TCP and feeds each received line into the driver's
        /// interpreter. It then runs Direct_Update on the lines joined by CR LF, with a CR LF after
        /// the last.
        /// </summary>
        static Message Direct_Update(int port, string[] lines, List<UpdateProgress> progress)
        {
            Connection con = new Connection(ConnectionType.TCPIP);
            con.Settings.Receive_EOT = EOT_Chars.CR_LF;
            con.Settings.Send_EOT = EOT_Chars.CR;
            USB_PMC pmc = new USB_PMC(null, 0);
            con.DataReceived += (s, e) => pmc.Communication_Data_Interpreter(s, e);
            Assert.True(con.Connect(new TCPIP_Connection_Info { IPAddress = IPAddress.Loopback, Port = port }));
            // The delegate sends each command text through the connection, since the driver has no
            // HID device here.
            pmc.Initialize((command, eot) => con.WriteData(command.Command, true), 2, new Port_Configuration("FF", "FF"), true);
            pmc.UDM_Active = true;
            pmc.StatusChanged += (s, e) => progress.Add((UpdateProgress)e.Objects[0]);
            byte[] file = System.Text.Encoding.ASCII.GetBytes(string.Join("\r\n", lines) + "\r\n");
            Message result = pmc.Direct_Update(con, new Zenmelor.Communication.FileTransfer.File("", "", "", "", "update.emh", file, false), "1234", pmc.Firmware);
            // Disconnecting ends the manager's read loop, so its task can return the received
            // lines.
            con.Disconnect();
            return result;
        }

        [Fact]
        public void Firmware_update_sends_speed_transfer_and_every_line_and_stops_on_a_missing_reply()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // Port 0 lets the system pick a free port, which is read back from the local endpoint.
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            string[] lines = { ":10000000AA", ":10001000BB", ":00000001FF" };

            List<UpdateProgress> progress = new List<UpdateProgress>();
            Task<List<string>> manager = Update_Manager(listener, "");
            Assert.Equal(Status.Complete, Direct_Update(port, lines, progress).Status);
            // the file ends with CR LF: its last, empty line is the one that needs no reply
            Assert.Equal(new[] { "110000000000000000000000000000ef", "1", ":10000000AA", ":10001000BB", ":00000001FF", "" }, manager.Result);
            // Four lines follow speed and transfer, the empty one included, so progress rises by
            // 100 / 4 = 25 per line.
            Assert.Equal(new[] { 25, 50, 75, 100 }, progress.Select(p => p.Progress));
            Assert.All(progress, p => Assert.Equal(UpdateProgress.UpdateInfoType.TRANSFER, p.Type));

            // The same listener accepts the second connection. This manager leaves the second data
            // line unanswered.
            manager = Update_Manager(listener, ":10001000BB");
            Message failed = Direct_Update(port, lines, new List<UpdateProgress>());
            Assert.NotEqual(Status.Complete, failed.Status);
            Assert.Equal(Error.Timeout, failed.Error);
            // After the missing reply the update stops, so the last line is never sent.
            Assert.DoesNotContain(":00000001FF", manager.Result);
            listener.Stop();
        }
    }
}
