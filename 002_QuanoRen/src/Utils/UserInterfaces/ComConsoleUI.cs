/*
 * Shows the traffic of a Connection and sends typed commands over it. Sent and received packets
 * arrive through connection events. They pass an optional S/N regex filter, are queued in
 * dataToDisplay under a lock and are written to the logs. A background thread, started once the
 * control's handle exists, drains the queue in batches and renders each batch on the UI thread.
 * Select_Console places one of three display controls in the upper panel: the fast text box, the
 * byte text box or the list box, chosen by fastMode first and then byteMode.
 */
using System;
using System.Text;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Generic;

using Zenmelor;
using Zenmelor.Communication;
using System.Text.RegularExpressions;

namespace Zenmelor.Utils.UserInterfaces
{
    internal class ComConsoleUI : UserControl
    {
        #region Eigenschaften

        /// <summary>
        /// External log. When it is set, AppendLog writes every accepted packet here as well as
        /// into logListBox.
        /// </summary>
        public Log Log { get; set; }

        #endregion Eigenschaften

        #region Klassenvariablen

        // Container 
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Panel1 holds whichever display control Select_Console picked; Panel2 holds the prefix,
        /// command and S/N row built in InitializeComponent.
        /// </summary>
        private SplitContainer sc_Console;
        private TableLayoutPanel tlp_Console_Command;
        // Konsole
        private ListBox lb_Console;
        /// <summary>
        /// Display control used when byteMode is on and fastMode is off.
        /// </summary>
        private TextBox tb_Console;
        /// <summary>
        /// Display control used whenever fastMode is on, regardless of byteMode; its text is capped
        /// at 50000 characters.
        /// </summary>
        private TextBox tb_Console_Fast;
        // Kommando
        private TextBox tb_Prefix;
        private Label label2;
        private Label l_Prefix;
        private TextBox tb_Command;
        // S/N
        private TextBox tb_SN_Filter;
        private Label l_SN_Filter;

        // Verbindung 
        private Connection con;
        // Anzeige
        private Thread t_DisplayData;              // Thread zur Darstellung der Daten
        /// <summary>
        /// Shared between the connection event handlers, which add to it, and the display thread,
        /// which drains it; both add and drain lock on the list itself.
        /// </summary>
        private List<DataEventArgs> dataToDisplay; // Lister der darzustellenden Daten
        /// <summary>
        /// Set by the display thread before a batch is rendered, and cleared inside the UI delegate
        /// that appended it or on a failure path. While it is true, the thread starts no new batch.
        /// </summary>
        private bool displayData;
        // Kommando
        private string command;
        // Darstellungsvariablen
        public enum FormatStyle { Default , Hex };
        /// <summary>
        /// Set by tb_SN_Filter_TextChanged: true whenever the S/N box is non-empty.
        /// </summary>
        private bool sn_Filter;           // S/N-Filterung aktiv ?
        /// <summary>
        /// Used as a regular expression pattern, not a literal, so "12.4" also matches "1234".
        /// </summary>
        private string sn;                // S/N-Filterungszeichenfolge 
        /// <summary>
        /// Has priority over byteMode in every mode switch in this class.
        /// </summary>
        private bool fastMode;            // Schnell: nur String darstellen
        private bool autoScroll;          // Anzeigeeinstellungen
        private Log logListBox;           // Loggingfunktion
        /// <summary>
        /// Starts as FormatStyle.Default. Get_Text reads it for every packet, so a change only
        /// affects batches rendered afterwards.
        /// </summary>
        private FormatStyle style;        // Anzeigestil
        /// <summary>
        /// viewDate and viewTime choose the timestamp prefix Get_Text puts before each packet.
        /// </summary>
        private bool viewDate;
        private bool viewTime;
        /// <summary>
        /// Copied from the connection's Settings.ByteMode here and again on every Select_Console.
        /// It picks tb_Console over lb_Console and makes the logs store hex text.
        /// </summary>
        private bool byteMode;            // Anzeige in Bytes
        #endregion Klassenvariablen

        #region Konstruktoren

        /// <summary>
        /// The three display controls are built here rather than in InitializeComponent, and each
        /// gets its own context menu instance. Which one is shown is decided later by
        /// Select_Console.
        /// </summary>
        public ComConsoleUI(Connection connection, string prefix, bool prefix_Locked,  string serialNumber, bool serialNumber_Filter)
        {
            // Userinterface
            InitializeComponent();

            // Konsole
            tb_Console = new TextBox();
            tb_Console.Dock = DockStyle.Fill;
            tb_Console.ReadOnly = true;
            tb_Console.ScrollBars = ScrollBars.Both;
            // Each control gets a fresh menu, but all menus read and toggle the same fields, so
            // their check marks agree when opened.
            tb_Console.ContextMenu = Create_ContextMenu();
            tb_Console.Multiline = true;
            tb_Console.Font = new Font("Arial", 10);

            lb_Console = new ListBox();
            lb_Console.Dock = DockStyle.Fill;
            lb_Console.ScrollAlwaysVisible = true;
            lb_Console.HorizontalScrollbar = true;
            lb_Console.ContextMenu = Create_ContextMenu();
            lb_Console.SelectionMode = SelectionMode.MultiExtended;
            lb_Console.Font = new Font("Arial", 10);

            tb_Console_Fast = new TextBox();
            tb_Console_Fast.Dock = DockStyle.Fill;
            tb_Console_Fast.ReadOnly = true;
            tb_Console_Fast.ScrollBars = ScrollBars.Both;
            tb_Console_Fast.ContextMenu = Create_ContextMenu();
            tb_Console_Fast.Multiline = true;
            tb_Console_Fast.Font = new Font("Arial", 10);

            logListBox = new Log();
            // Only stored here; the event subscriptions happen in ConsoleUI_HandleCreated once the
            // handle exists.
            con = connection;

            //Entspricht umgekehrt ByteMode im Connection
            if(connection != null)
                byteMode = connection.Settings.ByteMode;
            else
                byteMode = false;

            dataToDisplay = new List<DataEventArgs>();

            // Fast mode starts off, so the first Select_Console shows tb_Console or lb_Console
            // depending on byteMode.
            fastMode = false;     // Schnelle Konsolendarstellung in einer Control (extreme Schnell)
            autoScroll = true;

            // The handler is attached before CreateHandle, so it runs during construction when the
            // handle is created here. That subscribes to the connection, starts the display thread
            // and selects the first display control.
            HandleCreated += ConsoleUI_HandleCreated;
            if (!IsHandleCreated)
            {
                CreateHandle();
            }
            // Prefix / S/N
            command = "";

            // Setting Text raises tb_Prefix_TextChanged, which updates the prefix label.
            tb_Prefix.Text = prefix;
            tb_Prefix.Enabled = !prefix_Locked;

            // Setting Text raises tb_SN_Filter_TextChanged, which sets sn and sn_Filter from the
            // given serial number.
            tb_SN_Filter.Text = serialNumber;
            // A true serialNumber_Filter disables the box, so the passed serial number stays the
            // active filter.
            tb_SN_Filter.Enabled = !serialNumber_Filter;

            viewDate = false;
            viewTime = false;
        }
        #endregion Konstruktoren

        #region Public Methoden

       
        /// <summary>
        /// Auswahl des entsprechenden Displays auf der Konsole
        /// </summary>
        private void Select_Console()
        {
            //Multithreaded
            if(!IsDisposed && IsHandleCreated)
            {
                try
                {
                    // Invoke runs the switch on the UI thread even when called from
                    // con_StatusChanged or the menu. Exceptions from it, for example a handle
                    // destroyed between the check and the call, are swallowed by the empty catch.
                    Invoke((MethodInvoker)delegate
                    {
                        // Erst Clearen !!
                        Clear_Console();

                        // Re-reading the setting lets a changed Settings.ByteMode take effect on
                        // the next reconnect or connection change.
                        byteMode = con.Settings.ByteMode;
                        // Same priority as the display thread, Add_Text_To_Console and
                        // CopySelection_To_Clipboard, so text is always written to the control
                        // that is visible.
                        if (fastMode)
                        {
                            sc_Console.Panel1.Controls.Clear();
                            sc_Console.Panel1.Controls.Add(tb_Console_Fast);
                        }
                        else
                        {
                            sc_Console.Panel1.Controls.Clear();
                            if(byteMode)
                                sc_Console.Panel1.Controls.Add(tb_Console);
                            else
                                sc_Console.Panel1.Controls.Add(lb_Console);
                        }
                    });
                }
                catch { }
            }
        }

        /// <summary>
        /// Konstruktion des Kontextmenu der COM-Konsole
        /// </summary>
        /// <returns></returns>
        public ContextMenu Create_ContextMenu()
        {
            ContextMenu cm = new ContextMenu();
            // Check marks are not set when items are clicked; Cm_Popup recomputes them from the
            // fields each time the menu opens.
            cm.Popup += Cm_Popup;

            // Cm_Popup looks items up by Name through MenuItems[key], so these names must match
            // the keys used there.
            MenuItem fastMode = new MenuItem("Fast mode", FastMode); //Optionen
            fastMode.Name = "Fast mode";
            MenuItem autoscroll = new MenuItem("Auto scroll", Autoscroll);
            autoscroll.Name = "Auto scroll";

            // A caption of "-" produces a separator line.
            MenuItem f1 = new MenuItem("-");
            MenuItem clear = new MenuItem("Clear", Clear_Console);

            MenuItem f2 = new MenuItem("-");
            MenuItem copyAll = new MenuItem("Copy all", CopyAll_To_Clipboard);
            MenuItem copySel = new MenuItem("Copy selection", CopySelection_To_Clipboard);

            MenuItem f3 = new MenuItem("-");
            MenuItem selectFont = new MenuItem("Font", Select_Font);
            MenuItem format = new MenuItem("Format");
            format.Name = "Format";
            MenuItem format_Default = new MenuItem("Standard", Set_Format_Default);
            format_Default.Name = "Standard";
            MenuItem format_Hex = new MenuItem("Hex", Set_Format_Hex);
            format_Hex.Name = "Hex";
            MenuItem f4 = new MenuItem("-");
    
            MenuItem layout = new MenuItem("Content");
            layout.Name = "Content";
            MenuItem showDate = new MenuItem("Date", Change_ViewDate);
            showDate.Name = "Date";
            MenuItem showTime = new MenuItem("Time", Change_ViewTime);
            showTime.Name = "Time";

            cm.MenuItems.Add(fastMode);
            cm.MenuItems.Add(autoscroll);
            cm.MenuItems.Add(f1);
            cm.MenuItems.Add(clear);
            cm.MenuItems.Add(f2);
            cm.MenuItems.Add(copyAll);
            cm.MenuItems.Add(copySel);
            cm.MenuItems.Add(f3);
            cm.MenuItems.Add(selectFont);
            cm.MenuItems.Add(format);
            // Format and Content are submenus, so Cm_Popup reaches Standard, Hex, Date and Time
            // through two name lookups.
            format.MenuItems.Add(format_Default);
            format.MenuItems.Add(format_Hex);
            cm.MenuItems.Add(f4);
            cm.MenuItems.Add(layout);
            layout.MenuItems.Add(showDate);
            layout.MenuItems.Add(showTime);

            return cm;
        }

        /// <summary>
        /// Erstellung des Kontextmenus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Cm_Popup(object sender, EventArgs e)
        {
            // The sender is the menu that is opening; each display control has its own menu, but
            // all of them reflect the same fields.
            ContextMenu m = (ContextMenu)sender;
            m.MenuItems["Fast mode"].Checked = fastMode;
            m.MenuItems["Auto scroll"].Checked = autoScroll;

            m.MenuItems["Content"].MenuItems["Date"].Checked = viewDate;
            m.MenuItems["Content"].MenuItems["Time"].Checked = viewTime;

            // Exactly one of Standard and Hex is checked; any style other than Default is shown as
            // Hex.
            if (style == FormatStyle.Default)
            {
                m.MenuItems["Format"].MenuItems["Standard"].Checked = true;
                m.MenuItems["Format"].MenuItems["Hex"].Checked = false;
            }
            else
            {
                m.MenuItems["Format"].MenuItems["Standard"].Checked = false;
                m.MenuItems["Format"].MenuItems["Hex"].Checked = true;
            }

        }

        /// <summary>
        /// Wechsel der SerialPort-Instanz in der Console
        /// </summary>
        /// <param name="connection"></param>
        public void Change_Connection(Connection connection)
        {
            // Detaching from the old connection first means its packets no longer reach this
            // console after the switch.
            if (con != null)
            {
                con.StatusChanged -= con_StatusChanged;
                con.DataReceived -= con_DataReceived;
                con.DataSend -= con_DataSend;
            }

            // The new connection must not be null: Select_Console would read its Settings, and the
            // subscriptions below would throw.
            con = connection;
            Select_Console();
            
            // Subscribing after Select_Console means the console is cleared before packets from
            // the new connection are queued.
            con.StatusChanged += con_StatusChanged;
            con.DataReceived += con_DataReceived;
            con.DataSend += con_DataSend;
        }

        private void con_StatusChanged(object sender, ConnectionStatusEventArgs e)
        {
            // Only the Connected state reselects, which clears the console and refreshes byteMode;
            // other states leave the display as it is.
            if (e.State == ConnectionState.Connected)
            {
                Select_Console();
            }
        }

        /// <summary>
        /// Ändere Automatisches scrollen
        /// </summary>
        /// <param name="enabled"></param>
        public void Change_AutoScroll(bool enabled)
        {
            autoScroll = enabled;
        }

        /// <summary>
        /// Legt fest ob Datum dargestellt wird
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Change_ViewDate(object sender, EventArgs e)
        {
            // Toggled from the menu; only lines rendered after the toggle change, and already
            // displayed text keeps its old prefix.
            viewDate = !viewDate;
        }

        /// <summary>
        /// Legt fest ob Zeit dargestellt wird
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Change_ViewTime(object sender, EventArgs e)
        {
            viewTime = !viewTime;
        }

        /// <summary>
        /// Legt fest ob Datum dargestellt wird
        /// </summary>
        /// <param name="bool"></param>
        public void Set_ViewDate(bool enabled)
        {
            viewDate = enabled;
        }

        /// <summary>
        /// Legt fest ob Zeit dargestellt wird
        /// </summary>
        /// <param name="bool"></param>
        public void Set_ViewTime(bool enabled)
        {
            viewTime = enabled;
        }

        /// <summary>
        /// Gibt zurück ob das Datum dargestellt wird
        /// </summary>
        /// <param name="bool"></param>
        public bool Get_ViewDate()
        {
            return viewDate;
        }

        /// <summary>
        /// Gibt zurück ob die Zeit dargestellt wird
        /// </summary>
        /// <param name="bool"></param>
        public bool Get_ViewTime()
        {
            return viewTime;
        }

        /// <summary>
        /// Returns current format style enum.
        /// </summary>
        /// <returns></returns>
        public FormatStyle Get_Style()
        {
            return style;
        }

        /// <summary>
        /// Set format style to enum format style.
        /// </summary>
        /// <param name="style"></param>
        public void Set_Style(FormatStyle style)
        {
            // Already rendered text keeps the old style; the next batch uses the new one.
            this.style = style;
        }

        /// <summary>
        /// Sets format style to default view style.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Set_Format_Default(object sender, EventArgs e)
        {
            Set_Style(FormatStyle.Default);
        }

        /// <summary>
        /// Sets format style to hex view style.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Set_Format_Hex(object sender, EventArgs e)
        {
            Set_Style(FormatStyle.Hex);
        }

        /// <summary>
        /// Fenster zur Fontwahl
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Select_Font(object sender, EventArgs e)
        {
            // The dialog opens with tb_Console's current font preselected.
            FontDialog f = new FontDialog();
            f.Font = tb_Console.Font;

            DialogResult r = f.ShowDialog();
            // Yes is accepted as well as OK.
            if (r == DialogResult.OK || r == DialogResult.Yes)
            {
                SetFont(f.Font);
            }
        }

        /// <summary>
        /// Festlegen der Darstellungsfonts in der ConsolenUI
        /// </summary>
        /// <param name="font"></param>
        public void SetFont(Font font)
        {
            // Called with Arial 10 from ConsoleUI_HandleCreated and with the user's choice from
            // Select_Font.
            lb_Console.Font = font;
            tb_Console.Font = font;      // COM-Konsole
        }
        #endregion Public Methoden

        #region Private Methoden

        /// <summary>
        /// Handlerfunktion die aufgerufen wird, nachdem der Konsolen UI Konstruktor
        /// abgeschlossen wurde. Diese Funktion dient dem Anlegen des Com-Verbindungshandles
        /// und starten des Consolendarstellungsthreads.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ConsoleUI_HandleCreated(object sender, EventArgs e)
        {
            // With no connection at this point nothing is received until Change_Connection
            // subscribes.
            if(con != null)
            {
                con.StatusChanged += con_StatusChanged;
                con.DataReceived += con_DataReceived;
                con.DataSend += con_DataSend;
            }

            // Thread zur Darstellung der Daten in der COM-Konsole
            displayData = false;
            // Polling loop that turns the queue into batches; it ends once the control is disposed
            // or its handle is gone.
            t_DisplayData = new Thread(() =>
                {
                    while (!IsDisposed && IsHandleCreated) // Solange die  Klasse aufgerufen wird
                    {
                        // A new batch starts only when the previous one has been appended on the
                        // UI thread and the queue is not empty.
                        if (!displayData && dataToDisplay.Count > 0)
                        {
                            // Claimed before rendering. Add_Text_To_Console clears it inside its
                            // UI delegate, or the branches below clear it when nothing is
                            // rendered.
                            displayData = true;
                            try
                            {
                                //Darstellung im TextBox-Modus
                                if (fastMode)
                                {
                                    // With auto scroll off in fast or byte mode nothing is
                                    // rendered: the queue keeps growing and appears in one batch
                                    // once auto scroll is turned back on. In list mode auto scroll
                                    // only affects selection.
                                    if (autoScroll)
                                    {
                                        if (!tb_Console_Fast.IsDisposed && tb_Console_Fast.IsHandleCreated)
                                            Process_DataToDisplay();
                                        else
                                            displayData = false;
                                    }
                                    else
                                        displayData = false;
                                }
                                //Darstellung im Byte-Modus
                                else if (byteMode)
                                {
                                    if (autoScroll)
                                    {
                                        if (!tb_Console.IsDisposed && tb_Console.IsHandleCreated)
                                            Process_DataToDisplay();
                                        else
                                            displayData = false;
                                    }
                                    else
                                        displayData = false;
                                }
                                //Darstellung im Ascii-Modus
                                else
                                {
                                    // List mode renders regardless of auto scroll, as long as the
                                    // list box still has a live handle.
                                    if (!lb_Console.IsDisposed && lb_Console.IsHandleCreated)
                                        Process_DataToDisplay();
                                    else
                                        displayData = false;
                                }
                            }
                            catch
                            {
                                // nur in seltenen Fällen tritt bei Invokation eine Exception auf !!!
                                displayData = false;
                            }
                            // Waits 10 ms after each batch attempt and 50 ms when idle or busy.
                            Thread.Sleep(10);
                        }
                        else
                            Thread.Sleep(50);
                    }
                    // Belegten Speicher aufheben
                    lock (dataToDisplay) dataToDisplay.Clear();
                });
            // A background thread does not keep the process alive after the last foreground thread
            // ends; the name identifies it in thread lists.
            t_DisplayData.IsBackground = true;
            t_DisplayData.Name = "ComConsole";
            t_DisplayData.Start();

            // Voreinstellung des Fonts
            SetFont(new Font("Arial", 10));

            // The handle exists now, so Select_Console passes its IsHandleCreated check and places
            // the initial display control.
            Select_Console();
        }

        /// <summary>
        /// Schließen des Console UI's
        /// </summary>
        public void Close()
        {
            // Dispose(true) detaches the connection events, and the display loop stops because
            // IsDisposed becomes true.
            this.Dispose(true);
        }

        /// <summary>
        /// Funktion die zum Darstelen der Daten an das TextBox/Control logic weiterleitet
        /// </summary>
        private void Process_DataToDisplay()
        {
            // Copies and clears under the lock so event handlers can keep queuing while this batch
            // is formatted and rendered. Packets added after the copy wait for the next batch.
            List<DataEventArgs> display = new List<DataEventArgs>();
            lock (dataToDisplay)
            {
                display.AddRange(dataToDisplay);
                dataToDisplay.Clear();
            }

            Add_Text_To_Console(display);
        }

        /// <summary>
        /// Löscht die COM-Konsole
        /// </summary>
        public void Clear_Console()
        {
            // Forwards to the menu handler with this control as sender, so the log and all three
            // controls are cleared.
            Clear_Console(this, new EventArgs());
        }

        /// <summary>
        /// Aktiviert den FastMode ( Darstellung: String S/N oder -100 (keine Length, type, sender))
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FastMode(object sender, EventArgs e)
        {
            // Select_Console clears every display and the log, then swaps the visible control.
            fastMode = !fastMode;
            Select_Console();
        }

        /// <summary>
        /// Aktiviert die Autoscrollfunktion der COM-Konsole
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Autoscroll(object sender, EventArgs e)
        {
            // Only the display thread and the list box selection read this; queued data is not
            // dropped when it is turned off.
            autoScroll = !autoScroll;
        }

        /// <summary>
        /// Löscht die COM-Konsole und Log-Datei
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Clear_Console(object sender, EventArgs e)
        {
            // Logdatei löschen
            logListBox.Clear();

            // When reached from Select_Console this already runs inside Invoke, so the direct path
            // below is taken.
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)delegate
                {
                    tb_Console.Clear();
                    lb_Console.Items.Clear();
                    tb_Console_Fast.Clear();
                });
                // Returns so the controls are not cleared a second time from the calling thread.
                return;
            }

            // GUI-Konsole löschen
            tb_Console.Clear();
            lb_Console.Items.Clear();
            tb_Console_Fast.Clear();
        }

        /// <summary>
        /// Kopiert den gesamten Inhalt der COM-Konsole in die Zwischenablage
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void CopyAll_To_Clipboard(object sender, EventArgs e)
        {
            // Copies the internal log rather than the visible control, so it includes entries not
            // yet rendered. Entries hold hex or plain text depending on byteMode when they
            // arrived, not on style.
            Clipboard.SetText(logListBox.ToString());
        }

        /// <summary>
        /// Diese Funktion kopiert die anderen Ausgewählten Datenpackete in die Zwischenablage
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void CopySelection_To_Clipboard(object sender, EventArgs e)
        {
            // Empty selections are skipped because Clipboard.SetText rejects an empty string.
            if (fastMode)
            {
                if (tb_Console_Fast.SelectedText != "")
                {
                    Clipboard.SetText(tb_Console_Fast.SelectedText);
                }
            }
            else if (byteMode)
            {
                if (tb_Console.SelectedText != "")
                {
                    Clipboard.SetText(tb_Console.SelectedText);
                }
            }
            else
            {
                string data_Selection = "";
                // Ausgewählte Einträge zusammenfassen
                foreach (object o in lb_Console.SelectedItems)
                {
                    // Each selected item becomes one line: two items "A" and "B" give "A\r\nB\r\n"
                    // after the control-character replacement.
                    data_Selection += Utils.Replace_Control_Chars_ByHexValue(o.ToString()) + "\r\n";
                }

                // Auswahl nicht null !
                if (data_Selection != "")
                    Clipboard.SetText(data_Selection);
            }
        }

        /// <summary>
        /// Diese Funktion wird ausgeführt, wenn ein Datenpacket über den COM-Port gesendet wird
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void con_DataSend(object sender, DataEventArgs e)
        {
            // Runs on whatever thread raises DataSend. It only queues and logs; rendering is left
            // to the display thread.
            try
            {
                // With the filter on, packets missing Source or Destination are dropped. Otherwise
                // a packet is kept if sn matches either field, ignoring case.
                if (sn_Filter)
                {
                    if (e.Header.Source != null && e.Header.Destination != null)
                    {
                        // SN in Source oder Destination
                        if (Regex.IsMatch(e.Header.Source, this.sn, RegexOptions.IgnoreCase | RegexOptions.Compiled) ||
                            Regex.IsMatch(e.Header.Destination, this.sn, RegexOptions.IgnoreCase | RegexOptions.Compiled))
                        {
                            lock (dataToDisplay) dataToDisplay.Add(e);

                            if (byteMode)
                            {
                                // The log gets hyphen-separated hex such as "41-42" in byte mode,
                                // independent of the display style.
                                AppendLog(BitConverter.ToString(e.RawBytes), e.Created);
                            }
                            else
                            {
                                AppendLog(Encoding.Default.GetString(e.RawBytes), e.Created);
                            }
                        }
                    }
                }
                else
                {
                    lock (dataToDisplay) dataToDisplay.Add(e);
                    if (byteMode)
                    {
                        AppendLog(BitConverter.ToString(e.RawBytes), e.Created);
                    }
                    else
                    {
                        AppendLog(Encoding.Default.GetString(e.RawBytes), e.Created);
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Turns one packet into one display line, reading style, viewDate and viewTime at render
        /// time.
        /// </summary>
        private string Get_Text(DataEventArgs args)
        {
            string str = "";
            switch (style)
            {
                // Bytes 0x41 0x42 become "41-42", which never ends in CR or LF, so every hex line
                // gets "\r\n" appended below.
                case FormatStyle.Hex:
                    str = BitConverter.ToString(args.RawBytes);
                    break;

                default:
                    // Any other style decodes with Encoding.Default, as the log does outside byte
                    // mode.
                    str = Encoding.Default.GetString(args.RawBytes);
                    break;
            }

            // Erstelle ein Datum oder Zeit vor den Bytes
            if (viewDate && viewTime)
                str = string.Format("{0:}: {1:}", args.Created.ToString("dd.MM.yyyy HH:mm:ss:fff"), str);
            else if (viewTime)
                str = string.Format("{0:}: {1:}", args.Created.ToString("HH:mm:ss:fff"), str);
            else if (viewDate)
                str = string.Format("{0:}: {1:}", args.Created.ToString("dd.MM.yyyy"), str);

            // Abfangen von fehlenden Carriage Returns
            if (str.Length > 0 && str[str.Length - 1] != '\r' && str[str.Length - 1] != '\n')
                str += "\r\n";
            // Abfangen von fehlendem LineFeed
            else if (str.Length > 0 && str[str.Length - 1] == '\r')
                str += "\n";

            // The text now carries the chosen timestamp prefix followed by ": " and ends in a line
            // break. "ABC" gets "\r\n", "ABC\r" gets "\n", "ABC\n" is kept and an empty string
            // stays empty. Control characters are replaced after that, so the added terminators
            // pass through the replacement too.
            return Utils.Replace_Control_Chars_ByHexValue(str);
        }

        /// <summary>
        /// Ausgabeergebnis in der COM-Konsole (GUI)
        /// </summary>
        /// <param name="display"></param>
        private void Add_Text_To_Console(List<DataEventArgs> display)
        {
            // Text is built on the calling thread and only the append is marshalled with Invoke.
            // Exceptions other than OutOfMemoryException reach the display thread's catch, which
            // resets displayData.
            try
            {
                //Textbox schneller
                if (fastMode)
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (DataEventArgs args in display)
                    {
                        sb.Append(Get_Text(args));
                    }

                    // Text darstellen und wenn Überträge vorhanden, dann diese als String entfernen
                    tb_Console_Fast.Invoke((MethodInvoker)delegate
                    {
                        // Keeps the box at no more than 50000 characters. A batch longer than that
                        // alone replaces everything with its last 50000 characters.
                        if (sb.Length > 50000)
                        {
                            tb_Console_Fast.Text = "";
                            sb.Remove(0, sb.Length - 50000);
                        }
                        else if (tb_Console_Fast.Text.Length + sb.Length > 50000)
                        {
                            // Example: 45000 characters shown and an 8000-character batch gives
                            // Substring(3000), so the last 42000 old characters are kept and the
                            // total is exactly 50000.
                            sb.Insert(0, tb_Console_Fast.Text.Substring(tb_Console_Fast.Text.Length + sb.Length - 50000));
                            tb_Console_Fast.Text = "";
                        }

                        tb_Console_Fast.AppendText(sb.ToString());
                        displayData = false;
                    });
                }
                // Byte mode
                else if (byteMode)
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (DataEventArgs args in display)
                    {
                        sb.Append(Get_Text(args));
                    }

                    // Text darstellen und wenn Überträge vorhanden, dann diese als String entfernen
                    tb_Console.Invoke((MethodInvoker)delegate
                    {
                        // The limit is 1000 below int.MaxValue. When exceeded, only the tail of
                        // the existing text that leaves room for the batch is kept; there is no
                        // clear-only branch here.
                        if (tb_Console.Text.Length + sb.Length > 2147482647)
                        {
                            tb_Console.Text = tb_Console.Text.Substring(tb_Console.Text.Length + sb.Length - 2147482647);
                        }

                        tb_Console.AppendText(sb.ToString());
                        displayData = false;
                    });
                }
                // Langsamer, aber farbiger
                else
                {
                    // In list mode each packet becomes its own item, which keeps per-packet
                    // selection possible for copying.
                    List<String> msgs = new List<string>();
                    foreach (DataEventArgs args in display)
                    {
                        msgs.Add(Get_Text(args));
                    }

                    // When the item count would pass the same limit, the list is emptied before
                    // the new items are added.
                    lb_Console.Invoke((MethodInvoker)delegate
                    {
                        //Wenn alles voll ist erstmal leeren bevor exception
                        if(lb_Console.Items.Count + msgs.Count > 2147482647)
                            lb_Console.Items.Clear();

                        // Darstellung innerhalb der Konsole
                        int lastIndex = lb_Console.Items.Count - 1;
                        lb_Console.Items.AddRange(msgs.ToArray());

                        // Selecting the newest item scrolls it into view; the previous last item
                        // is then deselected so the selection follows the incoming data.
                        if (autoScroll)
                        {
                            int currIndex = lb_Console.Items.Count - 1;
                            lb_Console.SelectedIndex = currIndex;
                            if (lastIndex >= 0)
                                lb_Console.SetSelected(lastIndex, false);
                        }

                        // Cleared on the UI thread after the append, so the display thread cannot
                        // start the next batch while this one is still pending.
                        displayData = false;
                    });
                }
            }
            catch (OutOfMemoryException)
            {
                // On OutOfMemoryException the visible control is emptied instead of trimmed, and
                // the flag is reset so rendering continues.
                this.Invoke((MethodInvoker)delegate
                {
                    if (fastMode)
                        tb_Console_Fast.Clear();
                    else if (byteMode)
                        tb_Console.Clear();
                    else
                        lb_Console.Items.Clear();

                    displayData = false;
                });
            }
        }

        /// <summary>
        /// Fügt eine Zeichenfolge an den Log an
        /// </summary>
        /// <param name="text">Zeichenfolge als String</param>
        private void AppendLog(string text, DateTime created)
        {
            // The same text goes to logListBox, which Copy all reads, and to the external Log when
            // one is set, both at Info level with the packet's creation time.
            string logtext = Utils.Replace_Control_Chars_ByHexValue(text);
            if (logListBox != null)
            {
                logListBox.NewLogEntry(new Message(Status.Default, logtext, Error.Default, created), Log.LogLevel.Info);
            }
            if (Log != null)
            {
                Log.NewLogEntry(new Message(Status.Default, logtext, Error.Default, created), Log.LogLevel.Info);
            }
        }

        /// <summary>
        /// Renders one buffer at once when Destination matches sn, bypassing the queue and the
        /// display thread. sn must be non-null because it is used as the regex pattern.
        /// </summary>
        private void AppendSendData(Header_Information info, byte[] textBytes)
        {
            // Darstellung findet nur statt, wenn der S/N-Filter auf das Ziel greift
            if (info.Destination != null)
            {
                if (Regex.IsMatch(info.Destination, this.sn, RegexOptions.IgnoreCase | RegexOptions.Compiled))
                {
                    List<DataEventArgs> display = new List<DataEventArgs>();
                    display.Add(new DataEventArgs(textBytes, Encoding.Default.GetString(textBytes)));
                    Add_Text_To_Console(display);
                }
            }
        }

        /// <summary>
        /// Diese Funktion wird ausgeführt, wenn ein Datenpacket im COM-Port empfangen wird
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void con_DataReceived(object sender, DataEventArgs e)
        {
            // Same filtering, queuing and logging as con_DataSend, so sent and received packets
            // are interleaved in the queue in arrival order.
            try
            {
                if (sn_Filter)
                {
                    if (e.Header.Source != null && e.Header.Destination != null)
                    {
                        // SN in Source oder Destination
                        if(Regex.IsMatch(e.Header.Source, this.sn, RegexOptions.IgnoreCase | RegexOptions.Compiled) ||
                            Regex.IsMatch(e.Header.Destination, this.sn, RegexOptions.IgnoreCase | RegexOptions.Compiled))
                        {
                            lock (dataToDisplay) dataToDisplay.Add(e);

                            if (byteMode)
                            {
                                AppendLog(BitConverter.ToString(e.RawBytes), e.Created);
                            } else
                            {
                                AppendLog(Encoding.Default.GetString(e.RawBytes), e.Created);
                            }
                        }
                    }
                }
                else
                {
                    lock (dataToDisplay) dataToDisplay.Add(e);
                    if (byteMode)
                    {
                        AppendLog(BitConverter.ToString(e.RawBytes), e.Created);
                    }
                    else
                    {
                        AppendLog(Encoding.Default.GetString(e.RawBytes), e.Created);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Ereignisbehandlung bei Änderung des TextBox-Inhalts
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tb_Console_TextChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Einstellung des Console UI Dock-Style auf DockStyle.Fill
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ConsoleUI_Load(object sender, EventArgs e)
        {
            // ComConsole also docks this control, so setting it here covers hosts that do not.
            this.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Behandelt einkommende Tastenaktionen im Kommandotextfeld.
        /// Sendet bei Enter das Kommando
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tb_Command_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter sends prefix plus command text; for example, prefix "AT" and command "+X" send
            // "AT+X". The box is not cleared, so pressing Enter again resends the same command.
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;

                // Ausgabe eines Kommandos
                string command = string.Format("{0:}{1:}", tb_Prefix.Text, tb_Command.Text);
                // Without a connection, Enter does nothing beyond being marked as handled.
                if (con != null)
                    con.WriteData(command, true);
            }
        }

        /// <summary>
        /// Wenn die Tastendruckaktionen in die COM-Konsole getätigt werden,
        /// wird die Eingabe auf den Port geschrieben, wenn Return gedrückt wird
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tb_Console_KeyDown(object sender, KeyEventArgs e)
        {
            // Sobald Enter gedrückt wird
            if (e.KeyCode == Keys.Return)
            {
                // Ausgabe des Kommandos falls COM-Port Handle nicht null ist
                if (con != null)
                    con.WriteData(string.Format("{0:}{1:}", tb_Prefix.Text, this.command), true);
                // The buffer is emptied even when no connection exists, so the keys typed so far
                // are discarded.
                command = "";
            }
            else if (e.KeyCode == Keys.Back) // Wenn Back Taste gedrückt wurde
            {
                // Wenn die Länge des Kommandos größer 0 dann lösche das letzte Zeichen
                if (command.Length >= 1)
                {
                    // Back on an empty buffer leaves it unchanged.
                    command = command.Remove(command.Length - 1, 1);
                }
            }
            else // Sonst speicher das Zeichen
            {
                // The key code is cast to a char and lowercased unless Shift is held: A alone adds
                // "a", Shift+A adds "A".
                if (e.Shift)
                {
                    command += ((char)e.KeyValue).ToString();
                }
                else
                {
                    command += ((char)e.KeyValue).ToString().ToLower();
                }
            }
        }

        /// <summary>
        /// TextBox-Eingabeevent: Validiert den S/N - Filter
        /// 
        /// Bei Eingabe des SN-Filters -> enablen der Filterfunktionen
        /// Bei Löschen des SN-Filters -> disablen der Filterfunktionen
        /// 
        /// Speichere die Eingabe des Filters auf der Instanz
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tb_SN_Filter_TextChanged(object sender, EventArgs e)
        {
            // Abfangen ob S/N Filter eingestellt ist (Bsp. 123.4567.1234)
            if (tb_SN_Filter.Text != "")
            {
                // Any non-empty text turns filtering on. The box's MaxLength of 9 limits the
                // pattern length.
                sn_Filter = true;
                l_SN_Filter.Text = "S/N filter: on";
            }
            else
            {
                sn_Filter = false;
                l_SN_Filter.Text = "S/N filter: off";
            }
            // Stored even when empty; the filter flag, not sn, decides whether packets are
            // filtered.
            sn = tb_SN_Filter.Text;
        }

        /// <summary>
        /// TextBox-Eingabeevent: Validiert den Prefix
        /// 
        /// Bei Eingabe des Prefixes -> anzeigen "Prefix on"
        /// Bei Löschen des Prefixes -> anzeigen "Prefix off"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tb_Prefix_TextChanged(object sender, EventArgs e)
        {
            // Only the label changes; the prefix text itself is read each time a command is sent.
            if (tb_Prefix.Text != "")
                l_Prefix.Text = "Prefix: on";
            else
                l_Prefix.Text = "Prefix: off";
        }
        #endregion Private Methoden

        #region Dispose Methode

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            // Detaching here stops the connection from calling into a disposed control; the
            // display loop then ends on IsDisposed.
            if (disposing && con != null)
            {
                con.StatusChanged -= con_StatusChanged;
                con.DataReceived -= con_DataReceived;
                con.DataSend -= con_DataSend;
            }
            if( disposing && ( components != null ) ) 
            {
                components.Dispose();
            }
            // Base disposal destroys the handle, which also fails the display loop's
            // IsHandleCreated check.
            base.Dispose( disposing );
        }

        #endregion Dispose Methode

        #region Component Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            sc_Console = new SplitContainer();
            tlp_Console_Command = new TableLayoutPanel();
            tb_Prefix = new TextBox();
            label2 = new Label();
            l_Prefix = new Label();
            tb_Command = new TextBox();
            l_SN_Filter = new Label();
            tb_SN_Filter = new TextBox();
            ((System.ComponentModel.ISupportInitialize)this.sc_Console).BeginInit();
            this.sc_Console.Panel2.SuspendLayout();
            this.sc_Console.SuspendLayout();
            this.tlp_Console_Command.SuspendLayout();
            this.SuspendLayout();
            // 
            // sc_Console
            // 
            this.sc_Console.Dock = DockStyle.Fill;
            this.sc_Console.FixedPanel = FixedPanel.Panel2;
            this.sc_Console.IsSplitterFixed = true;
            this.sc_Console.Location = new Point(0, 0);
            this.sc_Console.Name = "sc_Console";
            this.sc_Console.Orientation = Orientation.Horizontal;
            this.sc_Console.Panel2.Controls.Add(this.tlp_Console_Command);
            this.sc_Console.Size = new Size(593, 539);
            this.sc_Console.SplitterDistance = 492;
            this.sc_Console.TabIndex = 0;
            // 
            // tlp_Console_Command
            // 
            this.tlp_Console_Command.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
            this.tlp_Console_Command.ColumnCount = 3;
            this.tlp_Console_Command.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
            this.tlp_Console_Command.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tlp_Console_Command.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 124F));
            this.tlp_Console_Command.Controls.Add(this.tb_Prefix, 0, 1);
            this.tlp_Console_Command.Controls.Add(this.label2, 1, 0);
            this.tlp_Console_Command.Controls.Add(this.l_Prefix, 0, 0);
            this.tlp_Console_Command.Controls.Add(this.tb_Command, 1, 1);
            this.tlp_Console_Command.Controls.Add(this.l_SN_Filter, 2, 0);
            this.tlp_Console_Command.Controls.Add(this.tb_SN_Filter, 2, 1);
            this.tlp_Console_Command.Dock = DockStyle.Fill;
            this.tlp_Console_Command.Location = new Point(0, 0);
            this.tlp_Console_Command.Name = "tlp_Console_Command";
            this.tlp_Console_Command.RowCount = 2;
            this.tlp_Console_Command.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
            this.tlp_Console_Command.RowStyles.Add(new RowStyle(SizeType.Percent, 66.66666F));
            this.tlp_Console_Command.Size = new Size(593, 43);
            this.tlp_Console_Command.TabIndex = 0;
            // 
            // tb_Prefix
            // 
            this.tb_Prefix.Dock = DockStyle.Fill;
            this.tb_Prefix.Location = new Point(4, 18);
            this.tb_Prefix.Name = "tb_Prefix";
            this.tb_Prefix.Size = new Size(94, 20);
            this.tb_Prefix.TabIndex = 3;
            this.tb_Prefix.TextChanged += tb_Prefix_TextChanged;
            // 
            // label2
            // 
            this.label2.Anchor = AnchorStyles.Left;
            this.label2.AutoSize = true;
            this.label2.Location = new Point(105, 1);
            this.label2.Name = "label2";
            this.label2.Size = new Size(57, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Command:";
            // 
            // l_Prefix
            // 
            this.l_Prefix.Anchor = AnchorStyles.Left;
            this.l_Prefix.AutoSize = true;
            this.l_Prefix.Location = new Point(4, 1);
            this.l_Prefix.Name = "l_Prefix";
            this.l_Prefix.Size = new Size(36, 13);
            this.l_Prefix.TabIndex = 0;
            this.l_Prefix.Text = "Prefix:";
            // 
            // tb_Command
            // 
            this.tb_Command.Dock = DockStyle.Fill;
            this.tb_Command.Location = new Point(105, 18);
            this.tb_Command.Name = "tb_Command";
            this.tb_Command.Size = new Size(359, 20);
            this.tb_Command.TabIndex = 2;
            this.tb_Command.KeyDown += tb_Command_KeyDown;
            // 
            // l_SN_Filter
            // 
            this.l_SN_Filter.Anchor = AnchorStyles.Left;
            this.l_SN_Filter.AutoSize = true;
            this.l_SN_Filter.Location = new Point(471, 1);
            this.l_SN_Filter.Name = "l_SN_Filter";
            this.l_SN_Filter.Size = new Size(52, 13);
            this.l_SN_Filter.TabIndex = 4;
            this.l_SN_Filter.Text = "S/N filter:";
            // 
            // tb_SN_Filter
            // 
            this.tb_SN_Filter.Dock = DockStyle.Fill;
            this.tb_SN_Filter.Location = new Point(471, 18);
            this.tb_SN_Filter.MaxLength = 9;
            this.tb_SN_Filter.Name = "tb_SN_Filter";
            this.tb_SN_Filter.Size = new Size(118, 20);
            this.tb_SN_Filter.TabIndex = 5;
            this.tb_SN_Filter.TextChanged += tb_SN_Filter_TextChanged;
            // 
            // ComConsoleUI
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.sc_Console);
            this.Name = "ComConsoleUI";
            this.Size = new Size(593, 539);
            this.Load += ConsoleUI_Load;
            this.sc_Console.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sc_Console)).EndInit();
            this.sc_Console.ResumeLayout(false);
            this.tlp_Console_Command.ResumeLayout(false);
            this.tlp_Console_Command.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion Component Designer generierter Code
    }
}
