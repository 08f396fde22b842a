/*
 * Hosts an editor for a Config object: each profile becomes a tab holding a checkbox tree of
 * categories, options and arguments, and clicking an argument node opens a Config_Edit_Argument_UI
 * in the right-hand panel. Construction keeps two copies of the incoming config: a snapshot for
 * restoring, and a working copy that edits, default resets and imports all write into. It then
 * builds the tree three times, as Change_Config, Change_LoginLvl and Change_Language each call
 * ShowConfiguration. ShowConfiguration clears every tab and lets CreateConfigurationGroup rebuild
 * them, so any change of language, login level or config redraws everything. Results leave through
 * GetNewConfig and the DialogResultChanged and StatusChanged events.
 */
using Zenmelor.Utils;
using Zenmelor.Utils.Configuration;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;

namespace Zenmelor.QuanoRen.Data
{
    public partial class Config_UI : UserControl
    {
        /// <summary>
        /// Each flag is one bit of the controlsOptions mask; OR them together to pick buttons. For
        /// example, 1 | 32 = 33 shows only Close and Save, while Int32.MaxValue has all eight bits
        /// set and shows every control.
        /// </summary>
        public static byte CONFIG_CONTROL_CLOSE = 1;
        public static byte CONFIG_CONTROL_DEFAULT = 2;
        public static byte CONFIG_CONTROL_EXPORT = 4;
        public static byte CONFIG_CONTROL_IMPORT = 8;
        public static byte CONFIG_CONTROL_PREVIOUS = 16;
        public static byte CONFIG_CONTROL_SAVE = 32;
        public static byte CONFIG_CONTROL_SAVE_AS_DEFAULT = 64;
        public static byte CONFIG_CONTROL_LOGINLVL = 128;

        /// <summary>
        /// Set true by ArgUI_ValueChanged when an argument editor reports a change, and cleared
        /// only at the end of construction; but_Close_Click uses it to decide whether to ask before
        /// closing.
        /// </summary>
        public bool ValuesChanged { get; private set; }

        public delegate void DialogResultEventHandler(object sender, DialogResult dr);
        /// <summary>
        /// Raised with OK after the save buttons and with Abort from Close; the host decides what
        /// happens to the control.
        /// </summary>
        public event DialogResultEventHandler DialogResultChanged;

        public delegate void StatusMessageEventHandler(object sender, string message, Color color);
        /// <summary>
        /// Carries status text and colour from UpdateProgramStatus to the host; nothing is sent
        /// when no handler is attached.
        /// </summary>
        public event StatusMessageEventHandler StatusChanged;

        private System.Drawing.Font labelFont = new System.Drawing.Font("Arial", 10, FontStyle.Bold);
        private System.Drawing.Font valueFont = new System.Drawing.Font("Arial", 10);

        /// <summary>
        /// Working copy, edited in place by the tree, argument editors, default reset and import,
        /// and handed out by GetNewConfig.
        /// </summary>
        private Config actualSettings;
        /// <summary>
        /// Snapshot taken in Change_Config; button4_Click restores from a copy of it, so the
        /// snapshot itself stays as taken.
        /// </summary>
        private Config oldSettings;
        /// <summary>
        /// Options whose Access_Level is above this value are left out of the tree.
        /// </summary>
        private Access_Level loginLvl;
        /// <summary>
        /// Read by CreateConfigurationGroup: when true, each shown argument is overwritten with its
        /// default value while the tree is built.
        /// </summary>
        private bool useDefaultValues;
        private Language language;
        private int smallestProfile;
        private string filename = "";

        /// <summary>
        /// Shows every control that showControls allows, because Int32.MaxValue sets all the flag
        /// bits.
        /// </summary>
        public Config_UI(Config config, Access_Level loginLvl, Language language, bool showControls)
        {
            InitializeComponent();
            Config_UI_Init(config, loginLvl, language, showControls, Int32.MaxValue);
        }
        public Config_UI(Config config, Access_Level loginLvl, Language language, bool showControls, int controlsOptions)
        {
            InitializeComponent();
            Config_UI_Init(config, loginLvl, language, showControls, controlsOptions);
        }

        /// <summary>
        /// Each button is visible only when showControls is true and its bit is set in
        /// controlsOptions.
        /// </summary>
        private void Config_UI_Init(Config config, Access_Level loginLvl, Language language, bool showControls, int controlsOptions)
        {
            this.but_Close.Visible = showControls && (controlsOptions & CONFIG_CONTROL_CLOSE) == CONFIG_CONTROL_CLOSE;
            this.but_Default.Visible = showControls && (controlsOptions & CONFIG_CONTROL_DEFAULT) == CONFIG_CONTROL_DEFAULT;
            this.but_Export.Visible = showControls && (controlsOptions & CONFIG_CONTROL_EXPORT) == CONFIG_CONTROL_EXPORT;
            this.but_Import.Visible = showControls && (controlsOptions & CONFIG_CONTROL_IMPORT) == CONFIG_CONTROL_IMPORT;
            this.but_Previous_Config.Visible = showControls && (controlsOptions & CONFIG_CONTROL_PREVIOUS) == CONFIG_CONTROL_PREVIOUS;
            this.but_Save_Config.Visible = showControls && (controlsOptions & CONFIG_CONTROL_SAVE) == CONFIG_CONTROL_SAVE;
            // & binds tighter than &&, so this reads (Filename not empty & showControls) && flag
            // bit; the save-to-default button also needs the config to carry a file name.
            this.but_Save_Default.Visible = config.Filename != "" & showControls && (controlsOptions & CONFIG_CONTROL_SAVE_AS_DEFAULT) == CONFIG_CONTROL_SAVE_AS_DEFAULT;
            this.cb_LoginLvl.Visible = showControls && (controlsOptions & CONFIG_CONTROL_LOGINLVL) == CONFIG_CONTROL_LOGINLVL;

            //Language:
            foreach (Enum e in Enum.GetValues(typeof(Language)))
            {
                this.cb_Language.Items.Add(e);
            }
            this.cb_Language.SelectedItem = language;
            // The handler is attached only after SelectedItem is set, so filling the combo does
            // not call Change_Language before Change_Config has created the two settings copies it
            // uses.
            this.cb_Language.SelectedIndexChanged += cb_Language_SelectedIndexChanged;

            //LoginLevel
            foreach (Enum e in Enum.GetValues(typeof(Zenmelor.Utils.Configuration.Access_Level)))
            {
                this.cb_LoginLvl.Items.Add(e);
            }
            this.cb_LoginLvl.SelectedItem = loginLvl;
            this.cb_LoginLvl.SelectedIndexChanged += cb_LoginLvl_SelectedIndexChanged;

            this.toolTip = new ToolTip();
            // Change_Config must run first, because Change_LoginLvl and Change_Language both
            // dereference actualSettings and oldSettings; each of the three calls rebuilds the
            // tree.
            Change_Config(config);
            Change_LoginLvl(loginLvl);
            Change_Language(language);

            // Reset last so that building the tree above does not count as a user change.
            ValuesChanged = false;
        }
        /// <summary>
        /// Returns the working instance itself, so edits made later in this control still show up
        /// in the object the caller holds.
        /// </summary>
        public Config GetNewConfig()
        {
            return actualSettings;
        }

        /// <summary>
        /// Discards all tabs and rebuilds one per profile key; with setDefaultValues true, the
        /// rebuild also writes defaults into the config passed in.
        /// </summary>
        private void ShowConfiguration(Config configuration, Boolean setDefaultValues)
        {
            this.useDefaultValues = setDefaultValues;
            this.tc_Profiles.TabPages.Clear();

            foreach (int cfg in configuration.Profile_Configurations.Keys)
            {
                CreateConfigurationGroup(cfg, configuration.Profile_Configurations[cfg]);
            }
            // Guards against a config without profiles, where there is no tab to select;
            // ArgUI_ValueChanged later searches the selected tab.
            if (this.tc_Profiles.TabCount > 0) { this.tc_Profiles.SelectedIndex = 0; }
            UpdateProgramStatus("Ready!", Color.Green);
        }

        #region Fill elements
        /// <summary>
        /// Builds or extends the tab for one profile as a three-level tree: category nodes keyed by
        /// name, option nodes keyed by name, and argument nodes keyed by their index as a string.
        /// Failures are swallowed at three depths: a bad argument skips that argument, a bad option
        /// skips that option, and anything else ends this profile.
        /// </summary>
        private void CreateConfigurationGroup(int profile, ConfigSet cfgSet)
        {
            try
            {
                // Tab Name and Text are the same string (profile 3 gives "Profil 3"), so the
                // ContainsKey lookup finds a tab already built in the same rebuild.
                string tabPageName = string.Format("Profil {0:}", profile);

                TabPage tabPage;
                TreeView treeView;
                if (!this.tc_Profiles.TabPages.ContainsKey(tabPageName))
                {
                    tabPage = new System.Windows.Forms.TabPage();
                    tabPage.Text = tabPageName;
                    tabPage.Name = tabPageName;

                    TreeView tv_Cat = new System.Windows.Forms.TreeView();
                    tv_Cat.Name = string.Format("Profil {0:} categories", profile);
                    tv_Cat.Dock = System.Windows.Forms.DockStyle.Fill;
                    tv_Cat.CheckBoxes = true;
                    tv_Cat.NodeMouseClick += Tv_Cat_NodeMouseClick;
                    tv_Cat.BeforeCheck += Tv_Category_BeforeCheck;
                    tv_Cat.AfterCheck += Tv_Cat_AfterCheck;
                    // Creates the tree view's window handle now, before the tab is shown;
                    // HideCheckBox needs node handles, which exist only once the tree has one.
                    tv_Cat.CreateControl();
                    tabPage.Controls.Add(tv_Cat);

                    this.tc_Profiles.TabPages.Add(tabPage);
                }
                else
                {
                    tabPage = this.tc_Profiles.TabPages[tabPageName];
                }
                // The tree view is the tab's only control, so index 0 finds it; ArgUI_ValueChanged
                // relies on the same position.
                treeView = (TreeView)tabPage.Controls[0];

                foreach (ConfigCategory cat in cfgSet.Categories.Values)
                {
                    TreeNode treeNode_Category;
                    if (!treeView.Nodes.ContainsKey(cat.Name))
                    {
                        TreeNode node = new System.Windows.Forms.TreeNode();
                        node.Name = cat.Name;
                        // Every node gets a Config_Node_Tag, because the event handlers cast Tag
                        // without checking for null.
                        node.Tag = new Config_Node_Tag(Config_Node_Tag.Config_Node_Type.Config_Category, cat);
                        node.Text = cat.Display_Name + ":" + cat.Information;
                        treeView.Nodes.Add(node);
                        // Categories carry no checkbox of their own.
                        TreeViewExtensions.HideCheckBox(node);
                    }
                    treeNode_Category = treeView.Nodes[cat.Name];

                    foreach (ConfigOption option in cat.Options.Values)
                    {
                        try
                        {
                            // Options above the current login level get no node, and their
                            // arguments are not touched, not even by the default reset.
                            if (option.Access_Level <= this.loginLvl)
                            {
                                TreeNode treeNode_Option;
                                if (!treeNode_Category.Nodes.ContainsKey(option.Name))
                                {
                                    TreeNode node = new System.Windows.Forms.TreeNode();
                                    node.Name = option.Name;
                                    node.Tag = new Config_Node_Tag(Config_Node_Tag.Config_Node_Type.Config_Option, option);
                                    node.Text = option.Display_Name + ":" + option.Information;
                                    treeNode_Category.Nodes.Add(node);
                                }
                                treeNode_Option = treeNode_Category.Nodes[option.Name];

                                for (int i = 0; i < option.Arguments.Keys.Count; i++)
                                {
                                    try
                                    {
                                        ConfigArgument arg = option.Arguments[i];
                                        // Writes into the config itself, so "Set default values"
                                        // changes the data and not just the display.
                                        if (this.useDefaultValues)
                                            arg.Value = arg.Info.Default_Value;
                                        if (!treeNode_Option.Nodes.ContainsKey(i.ToString()))
                                        {

                                            TreeNode node = new System.Windows.Forms.TreeNode();
                                            // The index string is the key that
                                            // Tv_Cat_NodeMouseClick converts back to the argument
                                            // index.
                                            node.Name = i.ToString();
                                            node.Tag = new Config_Node_Tag(Config_Node_Tag.Config_Node_Type.Config_Argument, arg);
                                            String val;
                                            // A List argument shows the display name of the
                                            // matching range item when the found index is below
                                            // the item count (index 2 with 3 items, for example);
                                            // otherwise the option's string conversion is used.
                                            if (arg.Info.Format.Type == Zenmelor.Utils.Configuration.ArgumentFormatType.List)
                                            {
                                                int index = arg.Find_RangeItemIndex();
                                                if (arg.Info.Range.Items.Count >= (index + 1))
                                                {
                                                    val = arg.Info.Range.Items[index].Display_Name;
                                                }
                                                else
                                                {
                                                    val = option.Convert_Argument_ToString(i, false).Value;
                                                }
                                            }
                                            else
                                            {
                                                val = option.Convert_Argument_ToString(i, false).Value;
                                            }
                                            // Unnamed arguments are labelled by their index, for
                                            // example "0: 42".
                                            if (arg.Info.Display_Name == "")
                                            {
                                                node.Text = string.Format("{0}: {1}", i, val);
                                            }
                                            else
                                            {
                                                node.Text = arg.Info.Display_Name + ": " + val;
                                            }
                                            treeNode_Option.Nodes.Add(node);
                                            TreeViewExtensions.HideCheckBox(node);
                                        }
                                    }
                                    catch { }
                                }

                                // Assigning Checked raises BeforeCheck and AfterCheck; for options
                                // with ShowEnabled false, Tv_Category_BeforeCheck cancels the
                                // change, and the checkbox is hidden right after.
                                treeNode_Option.Checked = option.Enabled;
                                if (!option.ShowEnabled)
                                {
                                    TreeViewExtensions.HideCheckBox(treeNode_Option);
                                }
                            }
                        }
                        catch { }
                    }
                    // Drops categories whose options were all filtered out or failed.
                    if (treeNode_Category.Nodes.Count == 0)
                    {
                        treeNode_Category.Remove();
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region check events in options
        /// <summary>
        /// Copies the checkbox state back to the option only for options that expose it; category
        /// and argument nodes are ignored.
        /// </summary>
        private void Tv_Cat_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if(((Config_Node_Tag)e.Node.Tag).Type == Config_Node_Tag.Config_Node_Type.Config_Option)
            {
                ConfigOption cfgOp = (ConfigOption)((Config_Node_Tag)e.Node.Tag).Value;
                if(cfgOp.ShowEnabled)
                {
                    cfgOp.Enabled = e.Node.Checked;
                }
            }
        }

        /// <summary>
        /// Only option nodes with ShowEnabled may toggle; every other check change, whether by
        /// mouse, keyboard or code, is cancelled.
        /// </summary>
        private void Tv_Category_BeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
            if (((Config_Node_Tag)e.Node.Tag).Type == Config_Node_Tag.Config_Node_Type.Config_Option)
            {
                ConfigOption cfgOp = (ConfigOption)((Config_Node_Tag)e.Node.Tag).Value;
                if (!cfgOp.ShowEnabled)
                {
                    e.Cancel = true;
                }
            }
            else{
                e.Cancel = true;
            }
        }
        #endregion

        #region UI events
        /// <summary>
        /// Any click empties the editor panel; only an argument node then gets a new editor, built
        /// from its parent option and the index parsed from the node name.
        /// </summary>
        private void Tv_Cat_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {

            this.sc_Config.Panel2.Controls.Clear();
            if (((Config_Node_Tag)e.Node.Tag).Type == Config_Node_Tag.Config_Node_Type.Config_Argument)
            {
                Config_Edit_Argument_UI ui = new Config_Edit_Argument_UI((ConfigOption)((Config_Node_Tag)e.Node.Parent.Tag).Value, Convert.ToInt32(e.Node.Name));
                ui.ValueChanged += ArgUI_ValueChanged;
                this.sc_Config.Panel2.Controls.Add(ui);
            }
        }

        /// <summary>
        /// Runs through Invoke so the tree is updated on the UI thread, whichever thread raised the
        /// event. It finds the option by name in the selected tab, relabels the argument node at
        /// position Index in red, and stops at the first match.
        /// </summary>
        private void ArgUI_ValueChanged(ConfigOption option, ConfigArgument arg, int Index)
        {
            this.Invoke(new MethodInvoker(() =>
            {
                ValuesChanged = true;
                bool break_all = false;
                foreach (TreeNode category in ((TreeView)tc_Profiles.SelectedTab.Controls[0]).Nodes)
                {
                    foreach (TreeNode opt in category.Nodes)
                    {
                        ConfigOption cfgOption = (ConfigOption)((Config_Node_Tag)opt.Tag).Value;
                        if (cfgOption.Name == option.Name)
                        {
                            for (int i = 0; i < opt.Nodes.Count; i++)
                            {
                                // Matches the child node's position against the argument index,
                                // relying on argument nodes being added in index order.
                                if (i == Index)
                                {
                                    opt.Nodes[i].ForeColor = Color.Red;
                                    String val = "";
                                    if (arg.Info.Format.Type == Zenmelor.Utils.Configuration.ArgumentFormatType.List)
                                    {
                                        int index = arg.Find_RangeItemIndex();
                                        if (arg.Info.Range.Items.Count >= (index + 1))
                                        {
                                            val = arg.Info.Range.Items[index].Display_Name;
                                        }
                                        else
                                        {
                                            val = cfgOption.Convert_Argument_ToString(Index, false).Value;
                                        }
                                    }
                                    else
                                    {
                                        val = cfgOption.Convert_Argument_ToString(Index, false).Value;
                                    }
                                    if (arg.Info.Display_Name == "")
                                    {
                                        opt.Nodes[i].Text = string.Format("{0}: {1}", Index, val);
                                    }
                                    else
                                    {
                                        opt.Nodes[i].Text = arg.Info.Display_Name + ": " + val;
                                    }
                                    
                                    // For an option not marked as a profile parameter, and only
                                    // when more than one profile exists, the user may copy the
                                    // value into every profile; with No, the other profiles keep
                                    // their values.
                                    if (!option.Profile_Parameters && this.actualSettings.Profile_Configurations.Keys.Count > 1)
                                    {
                                        if (MessageBox.Show("Option is no profile option! Set value for all profiles?", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                                        {
                                            foreach (int val_key in this.actualSettings.Profile_Configurations.Keys)
                                            {
                                                // Writes by category name, option name, argument
                                                // index and profile key, including the profile being
                                                // edited.
                                                this.actualSettings.Set_ConfigOption_Value(category.Name, opt.Name, Index, val_key, arg.Value);
                                            }
                                            foreach (TabPage tabPage in tc_Profiles.TabPages)
                                            {
                                                // Reset for each tab, so every tab is searched anew
                                                // and at most one node per tab is relabelled.
                                                break_all = false;
                                                foreach (TreeNode iter_category in ((TreeView)tabPage.Controls[0]).Nodes)
                                                {
                                                    foreach (TreeNode iter_opt in iter_category.Nodes)
                                                    {
                                                        if (((ConfigOption)((Config_Node_Tag)iter_opt.Tag).Value).Name == option.Name) 
                                                        {
                                                            for (int j = 0; j < iter_opt.Nodes.Count; j++)
                                                            {
                                                                if (j == Index)
                                                                {
                                                                    iter_opt.Nodes[j].ForeColor = Color.Red;
                                                                    if (arg.Info.Display_Name == "")
                                                                    {
                                                                        iter_opt.Nodes[j].Text = string.Format("{0}: {1}", Index, val);
                                                                    }
                                                                    else
                                                                    {
                                                                        iter_opt.Nodes[j].Text = arg.Info.Display_Name + ": " + val;
                                                                    }
                                                                    break_all = true;
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                    }
                                                    if (break_all){break;}
                                                }
                                            }
                                        }
                                    }
                                    // Ends the search after the first matching option in the
                                    // selected tab.
                                    break_all = true;
                                    break;
                                }
                            }
                        }
                    }
                    if (break_all) { return; }
                }
            }));
        }

        private void Edit_Option_Parameter()
        {
        }

        /// <summary>
        /// With unsaved changes, Yes raises Abort and No leaves the editor open without any event;
        /// without changes, Abort is raised at once. Nothing is saved in either case.
        /// </summary>
        private void but_Close_Click(object sender, EventArgs e)
        {
            if(ValuesChanged)
            {
                if (MessageBox.Show("Values changed! Close without saving?", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    if (DialogResultChanged != null) DialogResultChanged(this, System.Windows.Forms.DialogResult.Abort);
                    return;
                }
            }
            else
            {
                if (DialogResultChanged != null) DialogResultChanged(this, System.Windows.Forms.DialogResult.Abort);
            }
        }

        private void Settings_FormClosing(object sender, FormClosingEventArgs e)
        {

        }

        /// <summary>
        /// Disposes this control when a form's close event reaches this handler.
        /// </summary>
        private void Settings_FormClosed(object sender, FormClosedEventArgs e)
        {
            this.Dispose();
        }

        /// <summary>
        /// Replaces the working config with a fresh copy of the snapshot, so repeated restores all
        /// start from the same state; the language is then applied again to the new copy.
        /// </summary>
        private void button4_Click(object sender, EventArgs e)
        {
            this.actualSettings = this.oldSettings.Copy();
            this.actualSettings.Set_Language(this.language);
            ShowConfiguration(this.actualSettings, false);
        }

        /// <summary>
        /// Rebuilds with defaults written into the working config for every argument the current
        /// login level shows.
        /// </summary>
        private void button6_Click(object sender, EventArgs e)
        {
            ShowConfiguration(this.actualSettings, true);
        }

        /// <summary>
        /// Parses the chosen file into the existing working config rather than a new one. The
        /// reader prohibits DTDs and has no resolver, so no external entities or documents are
        /// loaded. Any error shows the full exception text, and the tree is not rebuilt.
        /// </summary>
        private void but_Import_XML_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "Configuration Files (XML)|*.xml";
            dlg.FileName = "";
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    XmlReaderSettings readerSettings = new XmlReaderSettings();
                    readerSettings.DtdProcessing = DtdProcessing.Prohibit;
                    readerSettings.XmlResolver = null;
                    using (XmlReader reader = XmlReader.Create(dlg.FileName, readerSettings))
                    {
                        this.actualSettings.Parse(System.Xml.Linq.XDocument.Load(reader));
                        this.actualSettings.Set_Language(this.language);
                    }
                    ShowConfiguration(this.actualSettings, false);
                }
                catch (Exception except)
                {
                    MessageBox.Show("Failed to load settings: " + except.ToString(),
                        "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Points the working config at the chosen path only for the SaveConfig call, then restores
        /// the old Filename even when saving fails, so later saves still go to the original file.
        /// </summary>
        private void but_Export_XML_Click(object sender, EventArgs e)
        {
            
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "Configuration Files (XML)|*.xml";
            dlg.DefaultExt = ".XML";
            dlg.FileName = "";
            DialogResult dr = dlg.ShowDialog();
            if (dr == System.Windows.Forms.DialogResult.OK ||
                dr == System.Windows.Forms.DialogResult.Yes)
            {
                string _filename = actualSettings.Filename;
                string  n_filename = dlg.FileName;
                actualSettings.Filename = n_filename;
                try
                {
                    actualSettings.SaveConfig();
                    UpdateProgramStatus("Configuration saved to file!", Color.Green);
                }
                catch (Exception)
                { 
                    UpdateProgramStatus("Save configuration to file failed!", Color.Red);
                }
                actualSettings.Filename = _filename;
            }
        }

            
        
        void UpdateProgramStatus(string status, Color statusColor)
        {
            if (StatusChanged != null) StatusChanged(this, status, statusColor);
        }
        #endregion

        /// <summary>
        /// Saves to the working config's own Filename, then reports OK; if SaveConfig throws, the
        /// handler leaves before the event is raised.
        /// </summary>
        private void but_SaveConfiguration_Click(object sender, EventArgs e)
        {
            actualSettings.SaveConfig();
            if (DialogResultChanged != null) DialogResultChanged(this, System.Windows.Forms.DialogResult.OK);
        }

        /// <summary>
        /// Reports OK to the host on both success and failure; a failure only adds the red status
        /// and a message box.
        /// </summary>
        private void but_Save_Default_Click(object sender, EventArgs e)
        {
            try
            {
                actualSettings.SaveConfig();
                UpdateProgramStatus("Configuration saved to file!", Color.Green);
                if (DialogResultChanged != null) DialogResultChanged(this, System.Windows.Forms.DialogResult.OK);
            }
            catch (Exception)
            {
                UpdateProgramStatus("Save configuration to file failed!", Color.Red);
                MessageBox.Show("ERROR! Could not save configuration as default!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                if (DialogResultChanged != null) DialogResultChanged(this, System.Windows.Forms.DialogResult.OK);
            }
        }

        private void cb_Language_SelectedIndexChanged(object sender, EventArgs e)
        {
            Change_Language((Language)this.cb_Language.SelectedItem);
        }

        private void cb_LoginLvl_SelectedIndexChanged(object sender, EventArgs e)
        {
            Change_LoginLvl((Zenmelor.Utils.Configuration.Access_Level)this.cb_LoginLvl.SelectedItem);
        }

        /// <summary>
        /// Language.Deutsch gets German captions and every other value falls to the English ones.
        /// Both configs take the new language, and the tree is rebuilt under the current login
        /// level.
        /// </summary>
        public void Change_Language(Language _language)
        {
            this.language = _language;
            switch (this.language)
            {
                case Language.Deutsch:
                    this.but_Save_Default.Text = "Speicher Standarddatei";
                    this.but_Save_Config.Text = "Speichern und schließen";
                    this.but_Previous_Config.Text = "Vorherige Konfiguration";
                    this.but_Import.Text = "Import von Datei";
                    this.but_Export.Text = "Export in Datei";
                    this.but_Close.Text = "Schließen";
                    this.but_Default.Text = "Standardwerte";
                    break;
                default:
                    this.but_Save_Default.Text = "Save to default file";
                    this.but_Save_Config.Text = "Save and close";
                    this.but_Previous_Config.Text = "Set previous config";
                    this.but_Import.Text = "Import from file";
                    this.but_Export.Text = "Export to file";
                    this.but_Close.Text = "Close";
                    this.but_Default.Text = "Set default values";
                    break;
            }
            this.oldSettings.Set_Language(language);
            this.actualSettings.Set_Language(this.language);
            ShowConfiguration(this.actualSettings, false);
        }

        /// <summary>
        /// Rebuilds the tree, so options above the new level disappear and those at or below it
        /// appear.
        /// </summary>
        public void Change_LoginLvl(Zenmelor.Utils.Configuration.Access_Level _level)
        {
            this.loginLvl = _level;
            ShowConfiguration(this.actualSettings, false);
           
        }

        /// <summary>
        /// Keeps two separate copies of the config: a snapshot for restoring and one to edit.
        /// During construction this.language still holds its default value here; Change_Language
        /// later applies the chosen language to both copies.
        /// </summary>
        public void Change_Config(Zenmelor.Utils.Configuration.Config _cfg)
        {
            this.oldSettings = _cfg.Copy();
            this.oldSettings.Set_Language(this.language);
            this.actualSettings = _cfg.Copy();
            this.actualSettings.Set_Language(this.language);

            // Takes the minimum of the profile keys, starting from 99: keys {2, 5} give 2, and
            // with no keys or only keys of 99 and above, the value stays 99.
            this.smallestProfile = 99;
            foreach (int iter_profile in this.actualSettings.Profile_Configurations.Keys)
            {
                if (iter_profile < this.smallestProfile)
                {
                    this.smallestProfile = iter_profile;
                }
            }

            ShowConfiguration(this.actualSettings, false);
        }

        private void Config_UI_Load(object sender, EventArgs e)
        {
            // Fills whatever container the control is placed in, once it loads.
            this.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Hides one node's checkbox by sending the Win32 TVM_SETITEM message in its wide-character
        /// form, which clears the node's state image; the tree view draws the checkbox as that
        /// state image.
        /// </summary>
        private class TreeViewExtensions
        {

            private const int TV_FIRST = 0x1100;
            private const int TVM_SETITEM = TV_FIRST + 63;
            private const int TVIS_STATEIMAGEMASK = 0xF000;
            private const int TVIF_STATE = 0x8;

            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto, Pack = 8)]
            private struct TVITEM
            {
                public int mask;
                public IntPtr hItem;
                public int state;
                public int stateMask;
                [MarshalAs(UnmanagedType.LPTStr)]
                public string lpszText;
                public int cchTextMax;
                public int iImage;
                public int iSelectedImage;
                public int cChildren;
                public IntPtr lParam;
            }

            [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = CharSet.Auto)]
            private static extern IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, ref TVITEM lParam);

            /// <summary>
            /// Only the state flag is set in mask, so lpszText and the other fields are ignored.
            /// Both node.Handle and node.TreeView.Handle need the node to be in a tree view, which
            /// is why callers add it first.
            /// </summary>
            public static void HideCheckBox(TreeNode node)
            {
                TVITEM tvi = new TVITEM();
                tvi.hItem = node.Handle;
                tvi.mask = TVIF_STATE;
                tvi.stateMask = TVIS_STATEIMAGEMASK;
                tvi.state = 0;
                SendMessage(node.TreeView.Handle, TVM_SETITEM, IntPtr.Zero, ref tvi);
            }
        }

        /// <summary>
        /// Tags every tree node so the handlers know which cast Value takes: a ConfigCategory,
        /// ConfigOption or ConfigArgument, according to Type.
        /// </summary>
        private class Config_Node_Tag
        {
            public enum Config_Node_Type
            {
                Config_Category,
                Config_Option,
                Config_Argument
            }
            public Config_Node_Type Type { get; private set; }
            public Object Value { get; private set; }

            public Config_Node_Tag(Config_Node_Type type, Object obj)
            {
                this.Type = type;
                this.Value = obj;
            }
        }
    }
}
