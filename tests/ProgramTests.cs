/*
 * Runs the whole MainGUI against a simulated keypad chosen through an environment variable that
 * points at a temporary file. xUnit builds a new instance for each test. The constructor starts
 * the GUI and waits for the device view, and Dispose removes the file and waits for the view to
 * go. Tests plug, unplug or hold a key by writing or deleting that file. A 100 ms timer answers
 * message boxes from a queue, recording their text, and passes other modal dialogs to onDialog.
 * Keypad opens a second driver on the same device, so tests can check what the GUI transferred.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Zenmelor.Devices.USB_PMC;
using Zenmelor.Devices;
using Zenmelor.Devices.USB_PMC.Components;
using Zenmelor.QuanoRen.Data;
using Zenmelor.Utils.Configuration;
using Zenmelor.Utils.Forms;
using Zenmelor.USB_PMC_Control;
using Zenmelor.USB_PMC_Control.UI;

namespace Tests
{
    /// <summary>
    /// The program as a user runs it: MainGUI with the simulated keypad, under the display of xvfb-run.
    /// </summary>
    public class ProgramTests : IDisposable
    {
        /// <summary>
        /// GetTempFileName creates the file at once, so the keypad is plugged from the start.
        /// Deleting the file unplugs it, and its text carries a held key number and the PGM word.
        /// </summary>
        readonly string plugFile = Path.GetTempFileName();
        readonly MainGUI gui;
        readonly System.Windows.Forms.Timer answering = new System.Windows.Forms.Timer { Interval = 100 };
        /// <summary>
        /// Answers for the next message boxes, taken in order. When the queue is empty, a box gets
        /// OK.
        /// </summary>
        readonly Queue<DialogResult> answers = new Queue<DialogResult>();
        readonly List<string> questions = new List<string>();
        /// <summary>
        /// Given each modal dialog that is not a message box. It returns true once it has handled
        /// one, and is then reset so it acts only once.
        /// </summary>
        Func<Form, bool> onDialog = form => false;

        public ProgramTests()
        {
            // Set before MainGUI is created, since its start-up device search is what the first
            // Pump waits on.
            Environment.SetEnvironmentVariable("USB_PMC_SIMULATOR", plugFile);
            answering.Tick += Answer_MessageBox;
            // Started before the GUI, so message boxes raised during start-up are answered too.
            answering.Start();
            gui = new MainGUI();
            gui.Show();
            // Three layer tabs mean the device view is fully built, not just assigned.
            Pump(() => DeviceUI != null && Layers.TabPages.Count == 3);
        }

        public void Dispose()
        {
            // Stops answering, unplugs, and waits until the device view is gone before closing the
            // main window.
            answering.Stop();
            File.Delete(plugFile);
            Pump(() => DeviceUI == null);
            gui.Close();
        }

        static void Pump(Func<bool> until)
        {
            FormsTests.Pump(until);
        }

        object Field(string name)
        {
            // Reads a private instance field of the GUI. DeviceUI returns null while no device is
            // shown.
            return typeof(MainGUI).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(gui);
        }

        USB_PMC_Device_UI DeviceUI { get { return (USB_PMC_Device_UI)Field("deviceUI"); } }
        TabControl Layers { get { return FormsTests.Find<TabControl>(DeviceUI, "tc_Key_Layers"); } }
        /// <summary>
        /// Single fails if the layer holds no key, or more than one, with that number.
        /// </summary>
        Key_UI Grid(int layer, int key) { return FormsTests.All<Key_UI>(Layers.TabPages[layer]).Single(k => k.keyNb == key); }
        void Click(string button) { ((ToolStripButton)Field(button)).PerformClick(); }

        /// <summary>
        /// Answers the next message boxes with the answers queued, as a user would.
        /// </summary>
        void Answer_MessageBox(object sender, EventArgs e)
        {
            // ToList copies the open forms, because handling a dialog can close it and change the
            // collection.
            foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.GetType().Name != "MessageBoxForm").ToList())
                if (onDialog(dialog))
                    onDialog = form => false;
            foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
            {
                // Stores the box's text from a private field, so tests can check which questions
                // were asked.
                questions.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                DialogResult answer = answers.Count > 0 ? answers.Dequeue() : DialogResult.OK;
                // Clicks the button that carries the answer's DialogResult. If the box has none,
                // the first button is clicked instead.
                Button button = FormsTests.All<Button>(box).FirstOrDefault(b => b.DialogResult == answer) ?? FormsTests.All<Button>(box).First();
                button.PerformClick();
            }
        }

        [Fact]
        public void Start_logs_beside_the_program_and_detects_the_plugged_keypad()
        {
            // Single requires exactly one log file matching the pattern in the Log folder next to
            // the program.
            string log = Directory.GetFiles(Path.Combine(Application.StartupPath, "Log"), "Log*L.log").Single();
            Assert.Contains("Searching devices...", File.ReadAllText(log));
            Assert.Equal("Connected", ((ToolStripStatusLabel)Field("tssl_Status")).Text);
            Assert.Equal(new[] { "Layer 0", "Layer 1", "Layer 2" }, Layers.TabPages.Cast<TabPage>().Select(p => p.Text));
            // Each layer shows 192 keys, and the device view shows 12 LED rows.
            Assert.Equal(192, FormsTests.All<Key_UI>(Layers.TabPages[0]).Count());
            Assert.Equal(12, FormsTests.All<LED_UI>(DeviceUI).Count());
        }
    
        /// <summary>
        /// A second driver on the same keypad, for what the keypad holds.
        /// </summary>
        USB_PMC Keypad()
        {
            // Single requires exactly one HID device, the simulated keypad that the GUI also has
            // open.
            HidLibrary.HidDevice device = HidLibrary.HidDevices.Enumerate().Single();
            USB_PMC pmc = new USB_PMC(device, device.Attributes.ProductId);
            pmc.Initialize(null, 3, new Port_Configuration("ff", "ff"), false);
            return pmc;
        }

        static List<Key> Empty_Layer()
        {
            // 192 empty keys, one per key of a layer.
            return Enumerable.Range(0, 192).Select(i => new Key(new List<byte>(), new List<byte>(), new List<byte>(), false)).ToList();
        }

        [Fact]
        public void Reading_layers_shows_what_the_keypad_holds_with_progress()
        {
            List<Key> keys = Empty_Layer();
            keys[5] = new Key(new List<byte>(), new List<byte> { 0x00, 0x04, 0x00, 0x05 }, new List<byte>(), false);   // "ab"
            // The list is changed only after layer 2 has been written. The final checks show that
            // layer 2 keeps "ab" while layer 1 gets "c" at key 5.
            Keypad().Set_Key_Layer_Configuration(2, keys);
            keys[5] = new Key(new List<byte>(), new List<byte> { 0x00, 0x06 }, new List<byte>(), false);               // "c"
            Keypad().Set_Key_Layer_Configuration(1, keys);

            Layers.SelectedIndex = 2;
            // Reads only the selected layer 2, so layer 1 stays empty until all layers are read.
            // The progress bar ends at 100.
            Click("tsb_ReadCurrLayerFromPMC");
            Assert.Equal("ab", Grid(2, 5).Key.Text);
            Assert.Equal(Key.Key_Type.Empty, Grid(1, 5).Key.Type);
            Assert.Equal(100, ((ToolStripProgressBar)Field("tspgb_Transfer")).Value);
            Assert.Contains("complete", ((ToolStripStatusLabel)Field("tssl_Progress")).Text);

            Click("tsb_ReadAllLayersFromPMC");
            Assert.Equal("c", Grid(1, 5).Key.Text);
            Assert.Equal("ab", Grid(2, 5).Key.Text);
        }

        [Fact]
        public void Program_mode_enables_writing_and_stopping_offers_to_write_all_layers()
        {
            ToolStripButton writeAll = (ToolStripButton)Field("tsb_WriteAllLayersToPMC"), writeCurrent = (ToolStripButton)Field("tsb_WriteCurrLayerToPMC");
            Click("tsb_PGM");
            Assert.True(DeviceUI.ProgramMode && writeAll.Enabled && writeCurrent.Enabled);
            // Answered in order: the first message box raised by stopping gets OK, the next gets
            // No. The upload question must be among them.
            answers.Enqueue(DialogResult.OK);
            answers.Enqueue(DialogResult.No);
            Click("tsb_PGM_Stop");
            Assert.False(DeviceUI.ProgramMode || writeAll.Enabled || writeCurrent.Enabled);
            Assert.Contains(questions, q => q.Contains("Upload key configurations to the device?"));
        }

        [Fact]
        public void Key_editor_makes_typed_text_a_modifier_and_a_layer_switch_the_key_and_its_caption()
        {
            Click("tsb_PGM");
            Key_UI key = Grid(0, 7);
            // The private mouse handler opens the key editor form held in f_KeyEdit, set up for
            // key 7.
            FormsTests.Raise(key, "but_Set_Key_MouseClick", null, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            Key_Edit_UI editor = FormsTests.All<Key_Edit_UI>((Form)typeof(USB_PMC_Device_UI).GetField("f_KeyEdit", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(DeviceUI)).Single();
            Assert.True(editor.Enabled);
            TextBox text = FormsTests.Find<TextBox>(editor, "tb_Text");
            // Each character goes through the KeyPress handler as if typed. Both the key's text
            // and its caption button follow.
            foreach (char c in "Hi!")
                FormsTests.Raise(editor, "tb_Text_KeyPress", text, new KeyPressEventArgs(c));
            Assert.Equal("Hi!", key.Key.Text);
            Assert.Equal("Hi!", FormsTests.All<Button>(key).Single().Text);

            // A modifier button appends sequence tokens to the text rather than replacing it.
            FormsTests.All<Button>(FormsTests.Find<FlowLayoutPanel>(editor, "flp_ModifierKeys")).First(b => b.Text == "ctrl Left").PerformClick();
            Assert.Equal("Hi!{KEYMODSEQ_ON}{USB_KEYCODE_LEFTCTRL}", key.Key.Text);

            // The queued Yes answers the message box raised by choosing a utility key. The key
            // then becomes a utility key and its caption shows the button's label.
            answers.Enqueue(DialogResult.Yes);
            FormsTests.All<Button>(FormsTests.Find<FlowLayoutPanel>(editor, "flp_UtilityKeys")).First(b => b.Text == "1").PerformClick();
            Assert.Equal(Key.Key_Type.Utility, key.Key.Type);
            Assert.Equal("{USB_KEYCODE_UT1}", key.Key.Text);
            Assert.Equal("1", FormsTests.All<Button>(key).Single().Text);
        }

        [Fact]
        public void LED_column_is_set_and_cleared()
        {
            Click("tsb_PGM");
            LED_UI row = FormsTests.All<LED_UI>(DeviceUI).Single(l => l.ID == 3);
            // With 200, outside the 192 key numbers of a layer, the button makes a status LED.
            // With 17 it binds the LED to that key.
            row.ActiveKeyID = 200;
            FormsTests.All<Button>(row).Single().PerformClick();
            Assert.Equal(KeyLED.KeyLED_Type.KEYBOARD_LED_TYPE_STATUS, row.LED.Type);
            row.ActiveKeyID = 17;
            FormsTests.All<Button>(row).Single().PerformClick();
            Assert.Equal(KeyLED.KeyLED_Type.KEYBOARD_LED_TYPE_USERKEY, row.LED.Type);
            Assert.Equal(17, row.LED.KeyID);

            ((Button)typeof(USB_PMC_Device_UI).GetField("but_KeyLEDs_Clear", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(DeviceUI)).PerformClick();
            Assert.All(DeviceUI.LEDs, led => Assert.Equal(KeyLED.KeyLED_Type.KEYBOARD_LED_TYPE_NONE, led.Type));
        }

        [Fact]
        public void Written_layers_and_LEDs_read_back_from_the_keypad()
        {
            Click("tsb_PGM");
            // The last constructor argument sets Typematic, which is checked again after reading
            // back.
            Grid(0, 9).Set_Key_Config(new Key(new List<byte>(), new List<byte> { 0x00, 0x1E }, new List<byte>(), true));   // "1"
            Grid(1, 9).Set_Key_Config(new Key(new List<byte> { 0xFE, 0xF2 }, new List<byte>(), new List<byte>(), false));
            FormsTests.All<LED_UI>(DeviceUI).Single(l => l.ID == 0).Set_LED_Config(new KeyLED(0, KeyLED.KeyLED_Type.KEYBOARD_LED_TYPE_TABLE1, 0));
            Layers.SelectedIndex = 0;
            // Writing the current layer 0 also writes the LED settings, but leaves layer 1 on the
            // device empty.
            Click("tsb_WriteCurrLayerToPMC");
            Assert.Equal("1", Keypad().Get_Key_Layer_Configuration(0)[9].Text);
            Assert.Equal(KeyLED.KeyLED_Type.KEYBOARD_LED_TYPE_TABLE1, Keypad().Get_KeyLED_Configuration()[0].Type);
            Assert.Equal(Key.Key_Type.Empty, Keypad().Get_Key_Layer_Configuration(1)[9].Type);

            Click("tsb_WriteAllLayersToPMC");
            Assert.Equal("{USB_KEYCODE_UT2}", Keypad().Get_Key_Layer_Configuration(1)[9].Text);
            // Clears the key only in the view. Reading all layers back must restore it from the
            // keypad, typematic flag included.
            Grid(0, 9).Clear_Key();
            Click("tsb_ReadAllLayersFromPMC");
            Assert.Equal("1", Grid(0, 9).Key.Text);
            Assert.True(Grid(0, 9).Key.Typematic);
        }

        [Fact]
        public void Configuration_edited_in_the_settings_dialog_is_written_and_error_bits_are_acknowledged()
        {
            USB_PMC keypad = Keypad();
            // Sets error bits 0x03 in profile 1 on the device before the GUI reads it. The queued
            // Yes answers a message box, and the bits read back as 0 afterwards.
            keypad.Configuration.Set_ConfigOption_Value("GEN", "ERROR", 0, 1, 0x03);
            keypad.Set_Config(keypad.Configuration.Profile_Configurations[1], Profile.Default);
            answers.Enqueue(DialogResult.Yes);
            // When the settings dialog opens, sets RATE to 27 and saves. Returning true resets
            // onDialog.
            onDialog = dialog =>
            {
                if (!(dialog is Settings))
                    return false;
                Config_UI ui = FormsTests.All<Config_UI>(dialog).Single();
                TreeView tree = FormsTests.All<TreeView>(ui).First();
                TreeNode rate = tree.Nodes["KEYPAD"].Nodes["RATE"].Nodes["0"];
                FormsTests.Raise(ui, "Tv_Cat_NodeMouseClick", tree, new TreeNodeMouseClickEventArgs(rate, MouseButtons.Left, 1, 0, 0));
                FormsTests.Find<NumericUpDown>(ui, "ValueCtrl").Value = 27;
                FormsTests.Find<Button>(ui, "but_Save_Config").PerformClick();
                return true;
            };
            // Reading the configuration reports the active errors, opens the settings dialog, and
            // writes the result back with a restart message.
            Click("tsb_ReadCfg");

            Assert.Contains(questions, q => q.Contains("Errors active!!! Code: 03"));
            Assert.Contains(questions, q => q.Contains("Download complete! Device will restart now!"));
            Config written = Keypad().Get_Config();
            Assert.Equal(27, written.Get_ConfigOption_Value("KEYPAD", "RATE", 0, 1));
            Assert.Equal(0, written.Get_ConfigOption_Value("GEN", "ERROR", 0, 1));
        }

        [Fact]
        public void Configuration_saved_to_XML_loads_back_and_a_legacy_file_loads_too()
        {
            string file = Path.GetTempFileName();
            Grid(2, 4).Set_Key_Config(new Key(new List<byte>(), new List<byte> { 0x00, 0x07 }, new List<byte>(), false));   // "d"
            FormsTests.All<LED_UI>(DeviceUI).Single(l => l.ID == 2).Set_LED_Config(new KeyLED(2, KeyLED.KeyLED_Type.KEYBOARD_LED_TYPE_USERKEY, 4));
            // Values are passed and read back as strings here.
            DeviceUI.ActiveDevice.Configuration.Set_ConfigOption_Value("KEYPAD", "DELAY", 0, 1, "1000");
            Assert.True(DeviceUI.Save_Configuration(file));

            Grid(2, 4).Clear_Key();
            DeviceUI.ActiveDevice.Configuration.Set_ConfigOption_Value("KEYPAD", "DELAY", 0, 1, "150");
            // Each load below raises one message box, answered No.
            answers.Enqueue(DialogResult.No);
            Assert.True(DeviceUI.Load_Configuration(file));
            Assert.Equal("d", Grid(2, 4).Key.Text);
            Assert.Equal(4, DeviceUI.LEDs[2].KeyID);
            Assert.Equal("1000", DeviceUI.ActiveDevice.Configuration.Get_ConfigOption_Value("KEYPAD", "DELAY", 0, 1));

            // a file of settings alone
            System.Xml.Linq.XDocument settingsOnly = System.Xml.Linq.XDocument.Load(file);
            settingsOnly.Root.Element("KEYLAYERS").Remove();
            settingsOnly.Save(file);
            DeviceUI.ActiveDevice.Configuration.Set_ConfigOption_Value("KEYPAD", "DELAY", 0, 1, "150");
            answers.Enqueue(DialogResult.No);
            Assert.True(DeviceUI.Load_Configuration(file));
            Assert.Equal("1000", DeviceUI.ActiveDevice.Configuration.Get_ConfigOption_Value("KEYPAD", "DELAY", 0, 1));

            // An older file format: the key at column 0, row 3 of layer_nr 1 must land on key 3 of
            // layer 1.
            File.WriteAllText(file, "<PMC><keypad><keypad_layer layer_nr=\"1\"><key column=\"0\" row=\"3\">0x0009</key></keypad_layer></keypad></PMC>");
            answers.Enqueue(DialogResult.No);
            Assert.True(DeviceUI.Load_Configuration(file));
            Assert.Equal("f", Grid(1, 3).Key.Text);
            File.Delete(file);
        }

        [Fact]
        public void Device_info_shows_versions_sets_the_serial_number_and_starts_the_update_manager()
        {
            bool opened = false;
            // Closes the info dialog by setting its DialogResult inside the condition. The
            // expression is true only for a USB_PMC_Info that was still open, and that truth
            // becomes both opened and the return value.
            onDialog = dialog => opened = dialog is USB_PMC_Info && dialog.DialogResult == DialogResult.None && (dialog.DialogResult = DialogResult.OK) == DialogResult.OK;
            Click("tsb_Info");
            Assert.True(opened);
            DeviceUI.ActiveDevice.Interface = USB_PMC.Connection_Interface.USB_CDC;   // no communication: no information
            Assert.False(DeviceUI.Update_Version_Information());
            DeviceUI.ActiveDevice.Interface = USB_PMC.Connection_Interface.USB_Feature;

            // Built directly rather than through the dialog, so its labels and buttons can be read
            // and clicked.
            USB_PMC_Info_UI info = new USB_PMC_Info_UI(DeviceUI);
            Assert.Equal("Firmware: v01.00.02.03", FormsTests.Find<Label>(info, "l_Firmware").Text);
            Assert.Equal("PMC-SIM-0123456789ABCDEF", FormsTests.Find<TextBox>(info, "tb_SN").Text);
            Button setSN = FormsTests.Find<Button>(info, "but_SetSN");
            Assert.True(setSN.Visible);
            // Answers the serial number input box with the new value and closes it with OK.
            onDialog = input =>
            {
                if (!(input is InputDialogBox))
                    return false;
                FormsTests.All<TextBox>(input).Single().Text = "FS0a0b0c";
                input.DialogResult = DialogResult.OK;
                return true;
            };
            setSN.PerformClick();
            Assert.Equal("FS0a0b0c", FormsTests.Find<Label>(info, "l_FS").Text);
            Assert.Equal("FS0a0b0c", Keypad().SerialNumber);
            answers.Enqueue(DialogResult.OK);
            FormsTests.Find<Button>(info, "but_UDM").PerformClick();
            Assert.Contains(questions, q => q.Contains("Start update manager?"));
            // Writes another serial number to the keypad after the checks.
            Keypad().Set_Serialnumber("FS000000");

            bool about = false;
            onDialog = dialog => about = dialog is Info && (dialog.DialogResult = DialogResult.OK) == DialogResult.OK;
            // Clicking the logo opens the Info dialog, which the handler closes with OK.
            FormsTests.Raise(DeviceUI, "pb_Logo_Click", null, EventArgs.Empty);
            Assert.True(about);
        }

        [Fact]
        public void A_key_held_on_the_keypad_is_opened_and_the_program_switch_disables_the_tools()
        {
            // A key number in the plug file stands for that key held on the keypad. The open key
            // editor follows it, showing row and column, and the key's button turns red.
            File.WriteAllText(plugFile, "21");
            Key_Edit_UI editor = FormsTests.All<Key_Edit_UI>(Application.OpenForms.Cast<Form>().Single(f => f.Text == "Keypad configuration")).Single();
            Pump(() => editor.KeyID == 21);
            Assert.Equal(21, editor.KeyID);
            Assert.Equal(new[] { "9", "1" }, new[] { FormsTests.Find<Label>(editor, "l_KeypadInfo_Row").Text, FormsTests.Find<Label>(editor, "l_KeypadInfo_Col").Text });
            Assert.Equal(Color.Red, FormsTests.All<Button>(Grid(0, 21)).Single().BackColor);
            // Adding PGM disables the toolbar, and emptying the file enables it again.
            File.WriteAllText(plugFile, "21 PGM");
            Pump(() => !((ToolStrip)Field("ts_Controls")).Enabled);
            Assert.False(((ToolStrip)Field("ts_Controls")).Enabled);
            File.WriteAllText(plugFile, "");
            Pump(() => ((ToolStrip)Field("ts_Controls")).Enabled);
            Assert.True(((ToolStrip)Field("ts_Controls")).Enabled);
        }

        [Fact]
        public void Unplugging_closes_the_device_view_rotates_the_log_and_searching_resumes()
        {
            string logFolder = Path.Combine(Application.StartupPath, "Log");
            // A new log file starts once the device is removed. The earlier file, named without
            // the L, records the removal.
            string before = Directory.GetFiles(logFolder, "Log*L.log").Single();
            File.Delete(plugFile);
            Pump(() => DeviceUI == null);
            Assert.Null(DeviceUI);
            Assert.Equal("Disconnected", ((ToolStripStatusLabel)Field("tssl_Status")).Text);
            string after = Directory.GetFiles(logFolder, "Log*L.log").Single();
            Assert.NotEqual(before, after);
            Assert.Contains("Device removed!", File.ReadAllText(before.Replace("L.log", ".log")));
            Assert.Contains("Searching devices...", File.ReadAllText(after));

            File.WriteAllText(plugFile, "");
            Pump(() => DeviceUI != null && Layers.TabPages.Count == 3);
            Assert.Equal("Connected", ((ToolStripStatusLabel)Field("tssl_Status")).Text);

            // a second removal is reported to the device that was removed, not to the one removed before
            List<object> crashes = new List<object>();
            UnhandledExceptionEventHandler crashed = (s, e) => crashes.Add(e.ExceptionObject);
            // Catches exceptions thrown on any thread during the second removal and re-plug. The
            // handler is detached again before the checks.
            AppDomain.CurrentDomain.UnhandledException += crashed;
            File.Delete(plugFile);
            Pump(() => DeviceUI == null);
            Assert.Contains("Device removed!", File.ReadAllText(after.Replace("L.log", ".log")));
            File.WriteAllText(plugFile, "");
            Pump(() => DeviceUI != null && Layers.TabPages.Count == 3);
            AppDomain.CurrentDomain.UnhandledException -= crashed;
            Assert.Empty(crashes);
            Assert.Equal("Connected", ((ToolStripStatusLabel)Field("tssl_Status")).Text);
        }

        [Fact]
        public void Log_files_button_opens_the_log_folder_with_explorer()
        {
            // Puts the stubs folder, four levels above the test assembly, in front of PATH, joined
            // with a colon, so the log button starts the stub. The check is that the click does
            // not throw.
            string stubs = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(ProgramTests).Assembly.Location), "..", "..", "..", "..", "stubs"));
            Environment.SetEnvironmentVariable("PATH", stubs + ":" + Environment.GetEnvironmentVariable("PATH"));
            Click("tsb_LogFiles");
        }

        [Fact]
        public void Update_search_ends_without_an_adapter_when_WMI_is_missing()
        {
            // Unplugs first, so the search finds no device, leaves the device view empty and keeps
            // the main window open.
            File.Delete(plugFile);
            Pump(() => DeviceUI == null);
            Click("tsb_FindDevice");
            Assert.Null(DeviceUI);
            Assert.True(gui.Visible);
        }
    }
}
