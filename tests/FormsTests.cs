/*
 * Drives the dialogs and controls in process, through their real controls. Helpers find nested
 * controls by name or type, call private event handlers by reflection, and pump the message loop
 * until a condition holds or about five seconds pass. Each test builds a dialog or control, works
 * it as a user would, and checks what it shows and what it returns. Modal message boxes and file
 * dialogs are answered by Windows Forms timers. Their Tick events keep firing while a modal
 * dialog's own loop pumps messages, so they can click buttons in a dialog that is blocking the
 * test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Zenmelor.Communication;
using Zenmelor.QuanoRen.Data;
using Zenmelor.Utils.Configuration;
using Zenmelor.Utils.Forms;
using Zenmelor.Utils.UserInterfaces;

namespace Tests
{
    /// <summary>
    /// The controls and dialogs of QuanoRen, run under the display of xvfb-run.
    /// </summary>
    public class FormsTests
    {
        /// <summary>
        /// Searches the whole subtree, because searchAllChildren is true. Single throws when the
        /// name matches no control or more than one, so a test that relies on a name fails at once
        /// if that name is missing or ambiguous. The cast throws if the control found has another
        /// type.
        /// </summary>
        internal static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Walks the tree depth first and yields each matching child before its own descendants. It
        /// also descends into children that do not match, so a Button inside a panel is found. The
        /// parent itself is never yielded. Enumeration is lazy, so callers that click while
        /// iterating should copy the results first.
        /// </summary>
        internal static IEnumerable<T> All<T>(Control parent) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                if (child is T)
                    yield return (T)child;
                foreach (T inner in All<T>(child))
                    yield return inner;
            }
        }

        /// <summary>
        /// Calls a handler of the control as its event would.
        /// </summary>
        internal static void Raise(object control, string handler, params object[] args)
        {
            // GetMethod with NonPublic | Instance finds a private handler declared on the runtime
            // type itself, but not a private one declared on a base type. An unknown name returns
            // null, and Invoke then fails with NullReferenceException. An exception thrown by the
            // handler arrives wrapped in TargetInvocationException.
            control.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, args);
        }

        /// <summary>
        /// Runs at most 500 rounds of DoEvents plus a 10 ms sleep, so it waits roughly five
        /// seconds. On timeout it returns quietly, which is why every caller repeats the condition
        /// as an assertion afterwards. DoEvents lets work that other threads marshal onto the UI
        /// thread actually run.
        /// </summary>
        internal static void Pump(Func<bool> until)
        {
            for (int i = 0; i < 500 && !until(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        [Fact]
        public void Task_dialog_runs_its_action_to_the_end_survives_an_exception_and_cancels()
        {
            bool done = false, cancelled = false;
            // ShowDialog blocks until the dialog closes. The done flag shows that the action ran
            // to its end before OK came back.
            Assert.Equal(DialogResult.OK, new Task_Dialog("Working...", () => { Thread.Sleep(300); done = true; }).ShowDialog());
            Assert.True(done);
            // An exception thrown by the action does not propagate out of ShowDialog; the dialog
            // still closes with OK.
            Assert.Equal(DialogResult.OK, new Task_Dialog("Failing...", () => { throw new ArgumentException("Connect failed!"); }).ShowDialog());

            // The action never finishes on its own. It spins until the fourth argument, the cancel
            // callback, sets cancelled, so the dialog can only end through cancelling.
            Task_Dialog waiting = new Task_Dialog("Waiting...", () => { while (!cancelled) Thread.Sleep(10); }, FormWindowState.Normal, () => cancelled = true);
            // Shown fires once the dialog is on screen. Single also checks that the dialog holds
            // exactly one button, and clicking it must give Cancel and run the callback.
            waiting.Shown += (s, e) => waiting.Controls.OfType<Button>().Single().PerformClick();
            Assert.Equal(DialogResult.Cancel, waiting.ShowDialog());
            Assert.True(cancelled);
        }

        [Fact]
        public void Settings_dialog_shows_edits_resets_to_defaults_and_returns_the_new_configuration()
        {
            // The OR-ed flags choose which buttons the dialog offers: close, default and save
            // here. At User level, options above that login level are left out of the tree.
            Settings settings = new Settings(ConfigTests.Load(), Access_Level.User, Language.English, Settings.CONFIG_CONTROL_CLOSE | Settings.CONFIG_CONTROL_DEFAULT | Settings.CONFIG_CONTROL_SAVE);
            settings.Show();
            Config_UI ui = settings.Controls.OfType<Config_UI>().Single();
            TabControl profiles = Find<TabControl>(ui, "tc_Profiles");
            // Each profile gets its own tab, and the first control on each tab is that profile's
            // TreeView.
            Assert.Equal(new[] { "Profil 1", "Profil 2" }, profiles.TabPages.Cast<TabPage>().Select(p => p.Text));
            TreeView tree = (TreeView)profiles.TabPages[0].Controls[0];
            TreeNode gen = tree.Nodes["GEN"];
            Assert.Null(gen.Nodes["ERROR"]);   // above the login level
            // Nodes are keyed category, then option, then argument index as a string. Their text
            // reads "name: value".
            TreeNode country = gen.Nodes["COUNTRY"].Nodes["0"];
            Assert.Equal("country: 49", country.Text);
            Assert.Equal("delay: 500 ms", tree.Nodes["KEYPAD"].Nodes["DELAY"].Nodes["0"].Text);

            // Calls the private click handler with a left click on the node, which puts the
            // argument's editor into ui as ValueCtrl.
            Raise(ui, "Tv_Cat_NodeMouseClick", tree, new TreeNodeMouseClickEventArgs(country, MouseButtons.Left, 1, 0, 0));
            NumericUpDown value = Find<NumericUpDown>(ui, "ValueCtrl");
            // The numeric editor takes its bounds from the option's range in the loaded
            // configuration.
            Assert.Equal(99, value.Maximum);
            value.Value = 42;
            // Pumps until the node shows the new value; the assertion after it turns a timeout
            // into a failure.
            Pump(() => country.Text == "country: 42");
            Assert.Equal("country: 42", country.Text);

            // an option of all profiles, set for all profiles: each profile's tab shows the new value
            System.Windows.Forms.Timer yes = new System.Windows.Forms.Timer { Interval = 100 };
            // A change that affects all profiles asks a question in a message box. Each tick
            // clicks Yes in every open MessageBoxForm, matched by runtime type name. ToList copies
            // OpenForms before clicking, because a click closes a form and changes that
            // collection.
            yes.Tick += (s, e) => { foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList()) All<Button>(box).Single(b => b.Text == "Yes").PerformClick(); };
            yes.Start();
            Raise(ui, "Tv_Cat_NodeMouseClick", tree, new TreeNodeMouseClickEventArgs(tree.Nodes["KEYPAD"].Nodes["DELAY"].Nodes["0"], MouseButtons.Left, 1, 0, 0));
            ComboBox delay = Find<ComboBox>(ui, "ValueCtrl");
            // Going through index 0 first makes index 1 a real change, so SelectedIndexChanged
            // fires for it. The second profile's tab must then show 500 ms as well.
            delay.SelectedIndex = 0;
            delay.SelectedIndex = 1;
            yes.Stop();
            Assert.Equal("delay: 500 ms", ((TreeView)profiles.TabPages[1].Controls[0]).Nodes["KEYPAD"].Nodes["DELAY"].Nodes["0"].Text);

            // the previous configuration is shown with its names
            Raise(ui, "button4_Click", null, EventArgs.Empty);
            Assert.Equal("country: 49", ((TreeView)profiles.TabPages[0].Controls[0]).Nodes["GEN"].Nodes["COUNTRY"].Nodes["0"].Text);
            Assert.Equal("delay: 150 ms", ((TreeView)profiles.TabPages[1].Controls[0]).Nodes["KEYPAD"].Nodes["DELAY"].Nodes["0"].Text);

            // More than one but_Default exists under ui. The one in flowLayoutPanel1 resets the
            // whole configuration, not a single argument.
            All<Button>(ui).Single(b => b.Name == "but_Default" && b.Parent.Name == "flowLayoutPanel1").PerformClick();
            // The tree is fetched again from the tab, so the following checks run against what the
            // tab holds after the reset.
            tree = (TreeView)profiles.TabPages[1].Controls[0];
            Assert.Equal("country: 49", tree.Nodes["GEN"].Nodes["COUNTRY"].Nodes["0"].Text);

            country = tree.Nodes["GEN"].Nodes["COUNTRY"].Nodes["0"];
            // Selects the second profile's tab before its node is clicked, as a user would have
            // to.
            profiles.SelectedIndex = 1;
            Raise(ui, "Tv_Cat_NodeMouseClick", tree, new TreeNodeMouseClickEventArgs(country, MouseButtons.Left, 1, 0, 0));
            // Narrowing the search to the last argument editor means Find's Single only sees that
            // editor's ValueCtrl.
            Find<NumericUpDown>(All<Config_Edit_Argument_UI>(ui).Last(), "ValueCtrl").Value = 7;
            // Saving closes the dialog with OK, and GetNewConfig then returns the edited
            // configuration.
            Find<Button>(ui, "but_Save_Config").PerformClick();
            Assert.Equal(DialogResult.OK, settings.DialogResult);
            Config result = settings.GetNewConfig();
            // The last argument is the profile number, counted from 1. Tab index 1 is profile 2,
            // which got 7, while profile 1 keeps 49.
            Assert.Equal(7, result.Get_ConfigOption_Value("GEN", "COUNTRY", 0, 2));
            Assert.Equal(49, result.Get_ConfigOption_Value("GEN", "COUNTRY", 0, 1));
        }

        [Fact]
        public void Connection_control_connects_over_TCPIP_shows_its_state_and_takes_serial_settings()
        {
            // Port 0 lets the system choose a free port, which is read back from LocalEndpoint.
            TcpListener server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            Form form = new Form();
            ConnectionUI ui = new ConnectionUI(true);
            form.Controls.Add(ui);
            form.Show();

            // Set_TCPIP fills the TCP/IP settings that the control shows and then uses for
            // Connect.
            ui.Set_TCPIP(IPAddress.Loopback, ((IPEndPoint)server.LocalEndpoint).Port);
            Assert.Equal(IPAddress.Loopback, ui.TCPIPUI.Settings_TCPIP.IPAddress);
            Assert.True(ui.Connect());
            Button connect = Find<Button>(ui.TCPIPUI, "but_Connect");
            // The button's caption follows the connection state, so it is the visible signal that
            // the connection is up.
            Pump(() => connect.Text == "Disconnect");
            Assert.Equal("Disconnect", connect.Text);
            // Accepts the pending connection on the server side. It is disposed only after
            // Disconnect and the caption change have been checked.
            using (TcpClient accepted = server.AcceptTcpClient())
            {
                Assert.True(ui.Disconnect());
                Pump(() => connect.Text == "Connect");
                Assert.Equal("Connect", connect.Text);
            }
            server.Stop();

            // After switching to serial, the default baud rate is 38400. Choosing a combo box item
            // writes straight through to Settings_Serial.
            ui.Set_Serial();
            Assert.Equal(Baudrates.Baud_38400, ui.SerialUI.Settings_Serial.Baud_Rate);
            Find<ComboBox>(ui.SerialUI, "cb_Baud").SelectedItem = Baudrates.Baud_115200;
            Assert.Equal(Baudrates.Baud_115200, ui.SerialUI.Settings_Serial.Baud_Rate);
            // The port list equals what the system reports, so on a machine without serial ports
            // both sides are empty.
            Assert.Equal(System.IO.Ports.SerialPort.GetPortNames(), Find<ComboBox>(ui.SerialUI, "cb_Port").Items.Cast<string>());
            form.Close();
        }

        [Fact]
        public void Connection_settings_dialog_returns_edited_values_and_keeps_the_others()
        {
            // Properties left out of the initializer keep their defaults. Send_EOT is one of them
            // and stays CR_LF.
            Connection_Settings old = new Connection_Settings { StarException = true, Ping_Before_Connect = true, ReplyTimeout = 5 };
            Settings_Connection dialog = new Settings_Connection(old);
            Find<ComboBox>(dialog, "cb_Send_EOT").SelectedItem = EOT_Chars.CR;
            Find<NumericUpDown>(dialog, "nud_RxTimeout").Value = 2500;
            // Only the EOT sent and the receive timeout are edited in the dialog. Everything else
            // must come back as it was in old.
            Connection_Settings edited = dialog.Settings;
            Assert.Equal(EOT_Chars.CR, edited.Send_EOT);
            Assert.Equal(2500, edited.ReceiveTimeout);
            Assert.Equal(old.Receive_EOT, edited.Receive_EOT);
            Assert.Equal(5, edited.ReplyTimeout);
            Assert.True(edited.StarException && edited.Ping_Before_Connect);
            // Editing the dialog leaves the object it was given unchanged.
            Assert.Equal(EOT_Chars.CR_LF, old.Send_EOT);
        }

        [Fact]
        public void COM_console_shows_a_received_line_and_sends_a_command_with_its_prefix()
        {
            TCPIP_Connection_Info info = new TCPIP_Connection_Info { IPAddress = IPAddress.Loopback, Port = CommunicationTests.FreePort() };
            // One connection is a TCP server standing in for the device, the other a TCP client.
            // Whatever the client sends is collected in atDevice.
            Connection device = new Connection(ConnectionType.TCPIPServer), connection = new Connection(ConnectionType.TCPIP);
            List<string> atDevice = new List<string>();
            device.DataReceived += (s, e) => atDevice.Add(e.Data);
            // The server's Connect runs on a worker task because it waits for a client. The client
            // retries up to 50 times, 100 ms apart, in case the server is not listening yet.
            System.Threading.Tasks.Task<bool> listening = System.Threading.Tasks.Task.Run(() => device.Connect(info));
            for (int i = 0; i < 50 && !connection.Connect(info); i++)
                Thread.Sleep(100);
            Assert.True(listening.Result);

            // The third argument is the prefix that the console puts in front of each command it
            // sends.
            ComConsole console = new ComConsole("PMC", connection, "PMC#01>>", false, "", false);
            console.Show();
            device.WriteData("hello console", true);
            ListBox lines = All<ListBox>(console).Single();
            Pump(() => lines.Items.Count > 0);
            // The true argument to WriteData adds a line end. The console lists control characters
            // as hex codes in angle brackets.
            Assert.Equal("hello console<0D><0A>", lines.Items[0]);

            TextBox command = All<TextBox>(console).Single(t => t.Name == "tb_Command");
            command.Text = "?VERSION";
            // Return in the command box sends the text. The handler lives on the console's first
            // control, so that control is passed to Raise.
            Raise(console.Controls[0], "tb_Command_KeyDown", command, new KeyEventArgs(Keys.Return));
            Pump(() => atDevice.Count > 0);
            Assert.Equal(new[] { "PMC#01>>?VERSION" }, atDevice);
            console.Close();
            // Reflection reads the backing fields of the connection's events. Null means the
            // console removed all its handlers when it closed.
            foreach (string handler in new[] { "DataReceived", "DataSend", "StatusChanged" })   // the closed console no longer listens
                Assert.Null(typeof(Connection).GetField(handler, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(connection));
            connection.Disconnect();
        }

        [Fact]
        public void Argument_editor_resets_a_colour_to_its_default_and_reports_the_change()
        {
            // A minimal configuration with one colour parameter: a profile 1 value, its default
            // and a %c format.
            Config config = new Config("", System.Xml.Linq.XDocument.Parse("<ROOT><version>v1.0.0.0</version><CONFIG><LED><COLOR><PARAM index=\"0\" name=\"colour\">" +
                "<value profile=\"1\">-65536</value><argType>System.Int32</argType><default>-16776961</default><range><min>0</min><max>0</max><step>1</step></range><format>%c</format></PARAM></COLOR></LED></CONFIG></ROOT>"));
            // The third argument selects profile 1. The editor built next works on argument 0 of
            // that option.
            ConfigOption colour = config.Get_ConfigOption("LED", "COLOR", 1);
            Config_Edit_Argument_UI ui = new Config_Edit_Argument_UI(colour, 0);
            int changes = 0;
            ui.ValueChanged += (option, argument, index) => changes++;
            // The editor's default button writes the default into the argument, marks the option
            // changed and raises ValueChanged exactly once.
            Find<Button>(ui, "but_Default").PerformClick();
            Assert.Equal(-16776961, colour.Arguments[0].Value);
            Assert.True(colour.ArgumentsChanged);
            Assert.Equal(1, changes);
        }
    
        /// <summary>
        /// Answers the next file dialog with the file name, as a user would type it.
        /// </summary>
        static System.Windows.Forms.Timer Answer_FileDialog(string fileName)
        {
            // Checks every 100 ms for a modal form that has a Save or Open button. Other modal
            // forms are skipped and the timer keeps running.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    Button openSave = All<Button>(dialog).FirstOrDefault(b => b.Text == "Save" || b.Text == "Open");
                    if (openSave == null)
                        continue;
                    // Stops before clicking, so the timer cannot also answer a later dialog. The
                    // caller gets the timer back to stop it if no dialog appears.
                    timer.Stop();
                    // The file name goes into the first combo box with DropDown style, where a
                    // user would type it.
                    All<ComboBox>(dialog).First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = fileName;
                    openSave.PerformClick();
                }
            };
            timer.Start();
            return timer;
        }

        [Fact]
        public void Configuration_editor_exports_and_imports_XML_with_names()
        {
            // A random name in the temporary folder keeps parallel or repeated runs from sharing a
            // file.
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName() + ".xml");
            // Service level with the import, export and save flags makes the dialog show those
            // buttons.
            Settings settings = new Settings(ConfigTests.Load(), Access_Level.Service, Language.English, Settings.CONFIG_CONTROL_IMPORT | Settings.CONFIG_CONTROL_EXPORT | Settings.CONFIG_CONTROL_SAVE);
            settings.Show();
            Config_UI ui = settings.Controls.OfType<Config_UI>().Single();
            // The answering timer must start before the click, because the click blocks inside the
            // modal file dialog until it is answered.
            Answer_FileDialog(file);
            Find<Button>(ui, "but_Export").PerformClick();
            Assert.True(System.IO.File.Exists(file));

            // Changes profile 1's value 49 to 55 by text replacement. This depends on the export
            // writing that exact element; if it does not, the file stays as it was and the later
            // checks fail.
            System.IO.File.WriteAllText(file, System.IO.File.ReadAllText(file).Replace("<value profile=\"1\">49</value>", "<value profile=\"1\">55</value>"));
            Answer_FileDialog(file);
            Find<Button>(ui, "but_Import").PerformClick();
            TreeView tree = (TreeView)Find<TabControl>(ui, "tc_Profiles").TabPages[0].Controls[0];
            // After the import, category nodes begin with their display names, so names survive
            // the round trip through XML.
            Assert.StartsWith("General:", tree.Nodes["GEN"].Text);
            Assert.Equal("country: 55", tree.Nodes["GEN"].Nodes["COUNTRY"].Nodes["0"].Text);
            Find<Button>(ui, "but_Save_Config").PerformClick();
            // Saving makes the imported value part of the configuration the dialog returns.
            Assert.Equal(55, settings.GetNewConfig().Get_ConfigOption_Value("GEN", "COUNTRY", 0, 1));
            System.IO.File.Delete(file);
        }
    }
}
