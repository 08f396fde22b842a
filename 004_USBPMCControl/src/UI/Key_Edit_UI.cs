/*
 * Lets the user edit one keypad key's configuration, kept as a string of literal characters and
 * brace tokens. The text box, the clipboard button and button panels built from the utility,
 * modifier, special, system and multimedia code enums each append to or replace KeyConfig.Text and
 * set KeyConfig.Type. The constructor clones the given Key and fills the panels. Change_KeyID then
 * points the editor at a Key_UI, after closing any open modifier sequence and writing the current
 * config back to the previous view. Each edit ends in UpdateText, which rewrites the text box and
 * pushes KeyConfig to the active Key_UI.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;

using Zenmelor.Utils;

using Zenmelor.Devices.USB_PMC.Components;

using static Zenmelor.Devices.USB_PMC.Components.Key;

namespace Zenmelor.USB_PMC_Control.UI
{
    internal class Key_Edit_UI : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Stored in each generated button's Tag, so that the click handlers can read the code the
        /// button stands for and the hover handler can read its tooltip text.
        /// </summary>
        private struct keyButtonTag
        {
            /// <summary>
            /// The code value that the click handlers turn into a "{Name}" token.
            /// </summary>
            public System.Enum enu;
            /// <summary>
            /// The description that Utils.GetDescription returned for enu, shown on hover.
            /// </summary>
            public string toolTip;

            public keyButtonTag(Enum enu, string toolTip)
            {
                this.enu = enu;
                this.toolTip = toolTip;
            }
        }

        /// <summary>
        /// The key view being edited; null until the first Change_KeyID, so Update_KeyUI checks for
        /// null before using it.
        /// </summary>
        private Key_UI keyUI;
        /// <summary>
        /// The working configuration. It is always a clone of a source Key or a fresh Key, never
        /// the caller's instance, so edits reach a Key_UI only through Set_Key_Config.
        /// </summary>
        public Key KeyConfig { get; private set; }

        /// <summary>
        /// Keypad index of the edited key; a negative value shows row and column as 0.
        /// </summary>
        public int KeyID { get; private set; }

        private bool keyModified;
        /// <summary>
        /// True between the {KEYMODSEQ_ON} token and its matching {KEYMODSEQ_OFF}, i.e. while at
        /// least one modifier button is latched red.
        /// </summary>
        private bool keyModifierSeqActive;

        /// <summary>
        /// One tooltip shared by all generated buttons; its text is set on hover from the button's
        /// tag.
        /// </summary>
        private System.Windows.Forms.ToolTip tt_Buttons;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox tb_Text;
        private System.Windows.Forms.Button but_Text_Clear;
        private System.Windows.Forms.Label l_Text_Record;
        private System.Windows.Forms.Button but_FromClipboard;
        private System.Windows.Forms.Panel p_Text;
        private System.Windows.Forms.FlowLayoutPanel flp_UtilityKeys;
        private System.Windows.Forms.FlowLayoutPanel flp_Main;
        private System.Windows.Forms.CheckBox chk_Typematic;
        private System.Windows.Forms.FlowLayoutPanel flp_SpecialKeys;
        private System.Windows.Forms.FlowLayoutPanel flp_SystemCtrlKeys;
        private System.Windows.Forms.GroupBox gb_Text;
        private System.Windows.Forms.GroupBox gb_Utility;
        private System.Windows.Forms.GroupBox gb_System;
        private System.Windows.Forms.PictureBox pb_Info_Text;
        private System.Windows.Forms.PictureBox pb_Info_Utility;
        private System.Windows.Forms.PictureBox pb_Info_Special;
        private System.Windows.Forms.PictureBox pb_Info_System;
        private System.Windows.Forms.Panel p_Utility;
        private System.Windows.Forms.Panel p_Special;
        private System.Windows.Forms.Panel p_System;
        private System.Windows.Forms.FlowLayoutPanel flp_ModifierKeys;
        private System.Windows.Forms.GroupBox gb_KeypadInfo;
        private System.Windows.Forms.Panel p_KeypadInfo;
        private System.Windows.Forms.Label l_KeypadInfo_Col;
        private System.Windows.Forms.Label l_KeypadInfo_Row;
        private System.Windows.Forms.Label l_KeypadInfo_2;
        private System.Windows.Forms.Label l_KeypadInfo_1;

        public Key_Edit_UI(int id, Key key)
        {
            InitializeComponent();

            //  Create ToolTip component:
            tt_Buttons = new ToolTip();
            tt_Buttons.ShowAlways = true;
            tt_Buttons.ToolTipIcon = ToolTipIcon.Info;

            //----

            ToolTip tt_Info_Text = new ToolTip();
            tt_Info_Text.AutoPopDelay = 60000;
            tt_Info_Text.SetToolTip(pb_Info_Text, "Selecting a key or entering the textbox will activate the record mode.\n"
                + "A single key char up to sequences of chars or modifier sequences (e.g. \"ctrl + alt + delete\") can now be programmed by using a connected standard "
                + "keyboard, pressing the modifier, special, system or multimedia key buttons.\n"
                + "\nEven unicodes can be programmed using the windows clipboard and importing its content.\n"
                + "(Printing unicodes in windows require the activation of the \"Hex numpad\" function. Using the internet various manuals and inforation can be found.)");
            ToolTip tt_Info_Utility = new ToolTip();
            tt_Info_Utility.AutoPopDelay = 60000;
            tt_Info_Utility.SetToolTip(pb_Info_Utility, "These codes are used for controlling the layer switching, e.g. switch from layer 0 to 1, e.g. in analogy to the shift key.");
            ToolTip tt_Info_Special = new ToolTip();
            tt_Info_Special.AutoPopDelay = 60000;
            tt_Info_Special.SetToolTip(pb_Info_Special, "These codes enable the programming of special keys, e.g. tabulator, print, etc.");
            ToolTip tt_Info_System = new ToolTip();
            tt_Info_System.AutoPopDelay = 60000;
            tt_Info_System.SetToolTip(pb_Info_System, "These codes enables system and multimedia control, e.g. power off, brightness, loudness, etc.");

            //----

            KeyID = id;
            // Edits go to a clone, and Typematic is then set explicitly from the source key.
            KeyConfig = key.Clone();
            KeyConfig.Typematic = key.Typematic;

            // The index maps to row = id % 12 and column = id / 12, e.g. id 27 shows row 3, column
            // 2.
            if (id >= 0)
            {
                l_KeypadInfo_Row.Text = string.Format("{0}", id % 12);
                l_KeypadInfo_Col.Text = string.Format("{0}", id / 12);
            }
            else
            {
                l_KeypadInfo_Row.Text = "0";
                l_KeypadInfo_Col.Text = "0";
            }

            //----

            //  Add utility keys:
            foreach (Enum val in System.Enum.GetValues(typeof(PMC_Utility_Code)))
            {
                // Utility values not matched by the switch keep this plain Button, which has no
                // tag, image or hover handler.
                Button but = new Button();
                switch (val)
                {
                    case PMC_Utility_Code.USB_KEYCODE_UT0:
                        but = Create_Button($"but_UtilityKey{val.GetTypeCode()}", "0", val);
                        break;
                    case PMC_Utility_Code.USB_KEYCODE_UT1:
                        but = Create_Button($"but_UtilityKey{val.GetTypeCode()}", "1", val);
                        break;
                    case PMC_Utility_Code.USB_KEYCODE_UT2:
                        but = Create_Button($"but_UtilityKey{val.GetTypeCode()}", "2", val);
                        break;
                    case PMC_Utility_Code.USB_KEYCODE_UT4:
                        but = Create_Button($"but_UtilityKey{val.GetTypeCode()}", "0↨", val);
                        break;
                    case PMC_Utility_Code.USB_KEYCODE_UT5:
                        but = Create_Button($"but_UtilityKey{val.GetTypeCode()}", "1↨", val);
                        break;
                    case PMC_Utility_Code.USB_KEYCODE_UT6:
                        but = Create_Button($"but_UtilityKey{val.GetTypeCode()}", "2↨", val);
                        break;
                }

                try
                {
                    // Value 0 of each code enum is skipped here and in the loops below, so it
                    // never gets a button. Any exception while wiring or adding the button is
                    // swallowed, and that button is left out.
                    if (!val.Equals((PMC_Utility_Code)0))
                    {
                        but.Click += but_UtilityKey_Click;
                        flp_UtilityKeys.Controls.Add(but);
                    }
                }
                catch { }
            }

            //----

            //  Add modifier keys:
            foreach (PMC_Modifier_Code val in System.Enum.GetValues(typeof(PMC_Modifier_Code)))
            {
                if (!val.Equals((PMC_Modifier_Code)0))
                {
                    Button but;
                    // Shift and GUI share the captions "Left" and "Right"; Create_Button gives
                    // them images, while alt and ctrl get text only.
                    switch (val)
                    {
                        case PMC_Modifier_Code.USB_KEYCODE_LEFTALT:
                            but = Create_Button($"but_ModifierKey{(int)val}", "alt", val);
                            break;
                        case PMC_Modifier_Code.USB_KEYCODE_RIGHTALT: // AltGr
                            but = Create_Button($"but_ModifierKey{(int)val}", "alt gr", val);
                            break;
                        case PMC_Modifier_Code.USB_KEYCODE_LEFTCTRL:
                            but = Create_Button($"but_ModifierKey{(int)val}", "ctrl Left", val);
                            break;
                        case PMC_Modifier_Code.USB_KEYCODE_RIGHTCTRL:
                            but = Create_Button($"but_ModifierKey{(int)val}", "ctrl Right", val);
                            break;
                        case PMC_Modifier_Code.USB_KEYCODE_LEFTSHIFT:
                        case PMC_Modifier_Code.USB_KEYCODE_LEFTGUI:    // "Windows key"
                            but = Create_Button($"but_ModifierKey{(int)val}", "Left", val);
                            break;
                        case PMC_Modifier_Code.USB_KEYCODE_RIGHTSHIFT:
                        case PMC_Modifier_Code.USB_KEYCODE_RIGHTGUI:    // "Windows key"
                            but = Create_Button($"but_ModifierKey{(int)val}", "Right", val);
                            break;
                        default:
                            // Fallback for modifier values not listed above: an untagged button.
                            // Clicking it would fail the tag cast in but_ModifierKey_Click.
                            but = new Button();
                            break;
                    }

                    but.Click += but_ModifierKey_Click;
                    flp_ModifierKeys.Controls.Add(but);
                }
            }

            //----

            //  Add special keys:
            foreach (Enum val in System.Enum.GetValues(typeof(PMC_Special_Code)))
            {
                if (!val.Equals((PMC_Special_Code)0))
                {
                    // The name must contain "SpecialKey" because Create_Button picks the image by
                    // that substring. The same holds for the other name prefixes.
                    Button but = Create_Button($"but_SpecialKey{(int)(PMC_Special_Code)val}", "", val);
                    but.Click += but_SpecialKey_Click;
                    flp_SpecialKeys.Controls.Add(but);
                }
            }

            //----

            //  Add system and multimedia control keys:
            foreach (Enum val in System.Enum.GetValues(typeof(PMC_SystemCtrl_Code)))
            {
                if (!val.Equals((PMC_SystemCtrl_Code)0))
                {
                    Button but = Create_Button($"but_SystemCtrlKey{(int)(PMC_SystemCtrl_Code)val}", "", val);
                    but.Click += but_SystemCtrlKey_Click;
                    flp_SystemCtrlKeys.Controls.Add(but);
                }
            }

            foreach (Enum val in System.Enum.GetValues(typeof(PMC_Multimedia_Code)))
            {
                if (!val.Equals((PMC_Multimedia_Code)0))
                {
                    Button but = Create_Button($"but_MediaCtrlKey{(int)(PMC_Multimedia_Code)val}", "", val);
                    but.Click += but_MultimediaKey_Click;

                    // Multimedia buttons share the system panel, but their click handler sets a
                    // different key type.
                    flp_SystemCtrlKeys.Controls.Add(but);
                }
            }
            //----

            tb_Text.Text = KeyConfig.Text;
            l_Text_Record.Text = "Stop";
            l_Text_Record.BackColor = Color.Green;

            // Creates the window handles so the focus calls that follow can take effect.
            CreateControl();
            Focus();
            tb_Text.Focus();
            tb_Text.Select();
            // The flags are reset last, after the initial text and any checkbox events, so the
            // editor starts unmodified and outside a modifier sequence.
            keyModified = false;
            keyModifierSeqActive = false;
        }

        //-----

        private Button Create_Button(string name, string text, Enum enu)
        {
            // Builds a tagged 75x35 button. Its image is looked up in Key_Layout by the prefix
            // substring of name, using the enum's numeric value.
            Button but = new Button();
            but.Name = name;
            but.Text = text;
            but.TextAlign = ContentAlignment.MiddleCenter;
            but.Tag = new keyButtonTag(enu, Utils.Utils.GetDescription(enu));

            but.Size = new Size(75, 35);
            but.Font = new System.Drawing.Font("Arial", 10, FontStyle.Regular);
            but.BackColor = Color.Transparent;

            // The four alt and ctrl modifiers are shown by caption alone. Every other code gets an
            // image placed before its text.
            if (enu.Equals(PMC_Modifier_Code.USB_KEYCODE_LEFTALT)
                || enu.Equals(PMC_Modifier_Code.USB_KEYCODE_RIGHTALT)
                || enu.Equals(PMC_Modifier_Code.USB_KEYCODE_RIGHTCTRL)
                || enu.Equals(PMC_Modifier_Code.USB_KEYCODE_LEFTCTRL))
            {
                but.Image = null;
            }
            else
            {
                //  Get image resources:
                if (name.Contains("ModifierKey"))
                    but.Image = Key_Layout.Get_Button_Image_Modifier((int)Convert.ChangeType(enu, enu.GetTypeCode()));
                else if (name.Contains("SpecialKey"))
                    but.Image = Key_Layout.Get_Button_Image_Special((int)Convert.ChangeType(enu, enu.GetTypeCode()));
                else if (name.Contains("UtilityKey"))
                    but.Image = Key_Layout.Get_Button_Image_Utility((int)Convert.ChangeType(enu, enu.GetTypeCode()));
                else if (name.Contains("SystemCtrlKey"))
                    but.Image = Key_Layout.Get_Button_Image_System((int)Convert.ChangeType(enu, enu.GetTypeCode()));
                else if (name.Contains("MediaCtrlKey"))
                    but.Image = Key_Layout.Get_Button_Image_Multimedia((int)Convert.ChangeType(enu, enu.GetTypeCode()));
                else
                    but.Image = null;

                but.ImageAlign = ContentAlignment.MiddleCenter;

                but.TextImageRelation = TextImageRelation.ImageBeforeText;
            }

            // Only buttons made here get the hover handler, because that handler expects a
            // keyButtonTag in Tag.
            but.MouseHover += But_MouseHover;

            return but;
        }

        private void But_MouseHover(object sender, EventArgs e)
        {
            tt_Buttons.SetToolTip(((Button)sender), ((keyButtonTag)((Button)sender).Tag).toolTip);
        }

        private void but_UtilityKey_Click(object sender, EventArgs e)
        {
            // Pattern shared by the click handlers: existing text of another key type is discarded
            // only after the user confirms with Yes; No leaves everything unchanged.
            if (KeyConfig.Text != "" && KeyConfig.Type != Key_Type.Utility)
            {
                DialogResult res = System.Windows.Forms.MessageBox.Show("This operation will remove the existing key configuration! Continue?",
                                                                       "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (res == DialogResult.No)
                    return;
                KeyConfig.Text = "";
            }

            KeyConfig.Type = Key_Type.Utility;

            // A utility key holds exactly one token. The text is replaced, not appended, e.g.
            // "{USB_KEYCODE_UT1}".
            KeyConfig.Text = $"{{{((keyButtonTag)((Button)sender).Tag).enu}}}";

            keyModified = true;
            UpdateText();
        }

        private void but_ModifierKey_Click(object sender, EventArgs e)
        {
            // Modifiers belong to Text-type configurations, so any non-Text content must be
            // discarded before a sequence can start.
            if (KeyConfig.Text != "" && KeyConfig.Type != Key_Type.Text)
            {
                DialogResult res = System.Windows.Forms.MessageBox.Show("This operation will remove the existing key configuration! Continue?",
                                                                                      "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (res == DialogResult.No)
                    return;
                KeyConfig.Text = "";
            }

            KeyConfig.Type = Key_Type.Text;

            // Each click toggles the button between latched (red) and released. Both pressing and
            // releasing append the modifier token. Only the first press of a sequence adds
            // {KEYMODSEQ_ON}.
            if ((((Button)sender).BackColor == Color.Red))
                ((Button)sender).BackColor = System.Windows.Forms.Control.DefaultBackColor;
            else
            {
                ((Button)sender).BackColor = Color.Red;

                if (!keyModifierSeqActive)
                {
                    keyModifierSeqActive = true;
                    KeyConfig.Text += "{KEYMODSEQ_ON}";
                }
            }

            KeyConfig.Text += $"{{{((keyButtonTag)((Button)sender).Tag).enu}}}";

            // After the token is added, the sequence closes once no modifier button is still red.
            // Example: ctrl Left, then alt, then Delete typed, then ctrl Left, then alt gives
            // "{KEYMODSEQ_ON}{USB_KEYCODE_LEFTCTRL}{USB_KEYCODE_LEFTALT}{KEYCODE_Delete}{USB_KEYCODE_LEFTCTRL}{USB_KEYCODE_LEFTALT}{KEYMODSEQ_OFF}".
            if (keyModifierSeqActive)
            {
                bool backColorCheck = false;
                // Every control in this panel is a Button, since the constructor adds only buttons
                // here.
                foreach (Button item in flp_ModifierKeys.Controls)
                {
                    if (item.BackColor == Color.Red)
                    {
                        backColorCheck = true;
                        break;
                    }
                }

                if (!backColorCheck)
                {
                    if (keyModifierSeqActive)
                    {
                        //  Close the key modifier sequence:
                        keyModifierSeqActive = false;
                        KeyConfig.Text += "{KEYMODSEQ_OFF}";
                    }
                }
            }

            keyModified = true;
            UpdateText();
            // Focus goes back to the text box so keys typed on the keyboard keep recording inside
            // the open sequence.
            Focus();
            tb_Text.Focus();
            tb_Text.Select();
        }

        private void but_SpecialKey_Click(object sender, EventArgs e)
        {
            if (KeyConfig.Text != "" && KeyConfig.Type != Key_Type.Text)
            {
                DialogResult res = System.Windows.Forms.MessageBox.Show("This operation will remove the existing key configuration! Continue?",
                                       "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (res == DialogResult.No)
                    return;
                KeyConfig.Text = "";
            }

            KeyConfig.Type = Key_Type.Text;

            // Special keys append to existing Text content, so they can be mixed with typed
            // characters.
            KeyConfig.Text += $"{{{((keyButtonTag)((Button)sender).Tag).enu}}}";

            keyModified = true;
            UpdateText();
        }

        private void but_MultimediaKey_Click(object sender, EventArgs e)
        {
            if (KeyConfig.Text != "" && KeyConfig.Type != Key_Type.MultimediaSequence)
            {
                DialogResult res = System.Windows.Forms.MessageBox.Show("This operation will remove the existing key configuration! Continue?",
                                       "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (res == DialogResult.No)
                    return;
                KeyConfig.Text = "";
            }

            // System and multimedia tokens each use their own key type. Mixing the two therefore
            // triggers the discard prompt.
            KeyConfig.Type = Key_Type.MultimediaSequence;

            KeyConfig.Text += $"{{{((keyButtonTag)((Button)sender).Tag).enu}}}";

            keyModified = true;
            UpdateText();
        }

        private void but_SystemCtrlKey_Click(object sender, EventArgs e)
        {
            if (KeyConfig.Text != "" && KeyConfig.Type != Key_Type.SystemCtrlSequence)
            {
                DialogResult res = System.Windows.Forms.MessageBox.Show("This operation will remove the existing key configuration! Continue?",
                                       "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (res == DialogResult.No)
                    return;
                KeyConfig.Text = "";
            }

            KeyConfig.Type = Key_Type.SystemCtrlSequence;

            KeyConfig.Text += $"{{{((keyButtonTag)((Button)sender).Tag).enu}}}";

            keyModified = true;
            UpdateText();
        }

        private void tb_Text_KeyDown(object sender, KeyEventArgs e)
        {
            // Typematic is switched on only when the first entry goes into an empty key. Once text
            // exists it is switched off. Changing the checkbox runs chk_Typematic_CheckedChanged,
            // which copies the state into KeyConfig.
            if (KeyConfig.Text == "")
            {
                chk_Typematic.Checked = true;
            }
            else
                chk_Typematic.Checked = false;

            PMC_Modifier_Code pmcModifierCode = default(PMC_Modifier_Code);

            // Keys accepted by the scancode check are recorded by their Keys name, e.g.
            // "{KEYCODE_Delete}". Here non-Text content is dropped without the confirmation prompt
            // used elsewhere.
            if (Convert_To_USB_Scancode(e.KeyCode, out _))
            {
                if (KeyConfig.Text != "" && KeyConfig.Type != Key_Type.Text)
                    KeyConfig.Text = "";

                KeyConfig.Type = Key_Type.Text;

                KeyConfig.Text += $"{{KEYCODE_{e.KeyCode}}}";

                e.Handled = true;
                l_Text_Record.Text = "Recording...";

                keyModified = true;

                e.Handled = true;
                UpdateText();
            }
            else if (Convert_ModifierKey_To_PMC_ModifierCode(e, out pmcModifierCode))
            {
                if (KeyConfig.Text == "")
                {
                    KeyConfig.Type = Key_Type.Modifier;

                    KeyConfig.Text = $"{{{pmcModifierCode}}}";
                    e.Handled = true;

                    keyModified = true;

                    UpdateText();
                }
            }
        }

        private void tb_Text_Enter(object sender, EventArgs e)
        {
            l_Text_Record.Text = "Recording...";
            l_Text_Record.BackColor = Color.Red;

        }

        private void tb_Text_Leave(object sender, EventArgs e)
        {
            l_Text_Record.Text = "Stop";
            l_Text_Record.BackColor = Color.Green;
        }

        /// <summary>
        /// The latched modifiers are released first, through the normal click path, so their colors
        /// and keyModifierSeqActive are reset. The text they append is then thrown away by the
        /// clear below.
        /// </summary>
        private void but_Text_Clear_Click(object sender, EventArgs e)
        {
            //  Release all modifier keys:
            foreach (Button item in flp_ModifierKeys.Controls)
            {
                if (item.BackColor == Color.Red)
                {
                    but_ModifierKey_Click(item, new EventArgs());
                }
            }

            l_Text_Record.Text = "Stop";
            l_Text_Record.BackColor = Color.Green;
            KeyConfig.Text = "";

            // Empty type, so the next entry of any kind is accepted without a prompt.
            KeyConfig.Type = Key_Type.Empty;

            keyModified = true;

            UpdateText();
        }

        private void tb_Text_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (KeyConfig.Text != "" && KeyConfig.Type != Key_Type.Text)
            {
                DialogResult res = System.Windows.Forms.MessageBox.Show("This operation will remove the existing key configuration! Continue?",
                                                                      "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (res == DialogResult.No)
                    return;
                KeyConfig.Text = "";
            }

            KeyConfig.Type = Key_Type.Text;

            // Applies the same typematic rule as KeyDown, checked after any discard so that a
            // discarded key counts as empty.
            if (KeyConfig.Text == "")
            {
                chk_Typematic.Checked = true;
            }
            else
                chk_Typematic.Checked = false;

            if (Convert_To_USB_Scancode(e.KeyChar, out _))
            {
                // Printable characters are stored literally. Control characters, high surrogates
                // and braces become "{KEYCHAR_0x....}", e.g. '{' gives "{KEYCHAR_0x007b}", so that
                // literal braces cannot be read as token delimiters.
                if (!char.IsControl(e.KeyChar) && !char.IsHighSurrogate(e.KeyChar) && e.KeyChar != '{' && e.KeyChar != '}')
                    KeyConfig.Text += e.KeyChar.ToString();
                else
                    KeyConfig.Text = KeyConfig.Text + "{KEYCHAR_0x" + string.Format("{0:x4}", (byte)e.KeyChar) + "}";

                // Marks the character handled so the text box does not insert it; UpdateText
                // rewrites the box from KeyConfig instead. Characters that fail the scancode check
                // are left unhandled.
                e.Handled = true;

                keyModified = true;
            }

            UpdateText();
            l_Text_Record.Text = "Recording...";
        }

        /// <summary>
        /// Wired to Load by InitializeComponent; it does nothing.
        /// </summary>
        private void Key_Edit_UI_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The single place where KeyConfig reaches the screen: the text box shows the token string
        /// verbatim, and the active key view is updated and kept red.
        /// </summary>
        public void UpdateText()
        {
            // TextChanged is detached around the programmatic write, so this write does not raise
            // it.
            tb_Text.TextChanged -= tb_Text_TextChanged;
            tb_Text.Text = KeyConfig.Text;
            tb_Text.TextChanged += tb_Text_TextChanged;
            Update_KeyUI(true);
        }

        /// <summary>
        /// keepActive true keeps the view marked red as the key being edited. false hands the color
        /// back to the view, used when the editor moves away from it.
        /// </summary>
        private void Update_KeyUI(bool keepActive)
        {
            if (keyUI != null)
            {
                keyUI.Set_Key_Config(KeyConfig);
                if(keepActive)
                    keyUI.Set_Backcolor(Color.Red);
                else
                    keyUI.Update_Backcolor();
            }
        }

        /// <summary>
        /// Empty. UpdateText detaches and reattaches it around its own writes.
        /// </summary>
        private void tb_Text_TextChanged(object sender, EventArgs e)
        {
        }

        private void but_FromClipboard_Click(object sender, EventArgs e)
        {
            if (KeyConfig.Text != "" && KeyConfig.Type != Key_Type.Text)
            {
                DialogResult res = System.Windows.Forms.MessageBox.Show("This operation will remove the existing key configuration! Continue?",
                                                       "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (res == DialogResult.No)
                    return;
                KeyConfig.Text = "";
            }

            KeyConfig.Type = Key_Type.Text;

            try
            {
                // Each UTF-16 code unit is handled on its own, so a surrogate pair becomes two
                // tokens. Clipboard content is always appended, with typematic off.
                string clipboardText = System.Windows.Forms.Clipboard.GetText(TextDataFormat.UnicodeText);
                chk_Typematic.Checked = false;

                foreach (char item in clipboardText)
                {
                    if (Convert_To_USB_Scancode(item, out _))
                    {
                        // Same encoding as tb_Text_KeyPress for characters that pass the scancode
                        // check.
                        if (!char.IsControl(item) && !char.IsHighSurrogate(item) && item != '{' && item != '}')
                            KeyConfig.Text += item.ToString();
                        else
                            KeyConfig.Text = KeyConfig.Text + "{KEYCHAR_0x" + string.Format("{0:x4}", (byte)item) + "}";
                    }
                    else
                    {
                        // Characters the check rejects become their code in hex, e.g. a character
                        // with code 0x20AC becomes "{UNICODE_20ac}".
                        uint code = Convert.ToUInt32(item);
                        KeyConfig.Text = KeyConfig.Text + "{UNICODE_" + string.Format("{0:x4}", code) + "}";
                    }
                }
            }
            catch { }

            l_Text_Record.Text = "Stop";

            keyModified = true;

            UpdateText();
        }

        /// <summary>
        /// Acts only when the cleared key is the one being edited. The editor then reloads it
        /// through Change_KeyID, which clones ui.Key again.
        /// </summary>
        public void Clear_KeyID(Key_UI ui, int keyID)
        {
            if(keyID == KeyID)
            {
                //  Clear key:
                KeyConfig = ui.Key.Clone();
                Change_KeyID(ui, keyID);
            }
        }

        /// <summary>
        /// The order matters. Open modifier sequences are closed and the finished config is pushed
        /// to the previous view with its color restored, and only then do keyUI and KeyID move to
        /// the new key.
        /// </summary>
        public void Change_KeyID(Key_UI ui, int keyID)
        {
            //  Release all modifier keys:
            foreach (Button item in flp_ModifierKeys.Controls)
            {
                if (item.BackColor == Color.Red)
                {
                    but_ModifierKey_Click(item, new EventArgs());
                }
            }

            //  Update Key UI:
            Update_KeyUI(false);

            keyUI = ui;
            KeyID = keyID;
            keyUI.Set_Backcolor(Color.Red);

            if (KeyID >= 0)
            {
                l_KeypadInfo_Row.Text = $"{KeyID % 12}";
                l_KeypadInfo_Col.Text = $"{KeyID / 12}";
            }
            else
            {
                l_KeypadInfo_Row.Text = "0";
                l_KeypadInfo_Col.Text = "0";
            }

            keyModified = false;
            keyModifierSeqActive = false;

            KeyConfig = ui.Key.Clone();
            // The prompt appears only while the control is enabled. The designer starts it
            // disabled, so until then an existing configuration is loaded without asking.
            if (Enabled && KeyConfig.Text != "" &&
                System.Windows.Forms.MessageBox.Show("Key already programmed: Clear configuration before proceeding?",
                       "Information", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                //  Clear key:
                KeyConfig = new Key(new List<byte>(), new List<byte>(), new List<byte>(), true);
            }

            // The handler is detached while the checkbox is loaded from the new key, so loading
            // does not count as an edit. Typematic is then copied into KeyConfig by hand.
            chk_Typematic.CheckedChanged -= chk_Typematic_CheckedChanged;
            chk_Typematic.Checked = ui.Key.Typematic;
            KeyConfig.Typematic = chk_Typematic.Checked;
            chk_Typematic.CheckedChanged += chk_Typematic_CheckedChanged;

            UpdateText();
            Focus();
            tb_Text.Focus();
            tb_Text.Select();
        }

        /// <summary>
        /// User changes to the checkbox go straight into KeyConfig and the active view.
        /// </summary>
        private void chk_Typematic_CheckedChanged(object sender, EventArgs e)
        {
            KeyConfig.Typematic = chk_Typematic.Checked;
            keyModified = true;
            Update_KeyUI(true);
        }

        /// <summary>
        /// Draws a colored border around the panels that have this handler attached, chosen by the
        /// panel's Name. Text and Special get gold, Utility light blue, System orange; other names
        /// get no border.
        /// </summary>
        private void p_Paint(object sender, PaintEventArgs e)
        {
            Panel panel = sender as Panel;
            switch (panel.Name)
            {
                case ("p_Text"):
                    ControlPaint.DrawBorder(e.Graphics, panel.DisplayRectangle, Color.Gold, ButtonBorderStyle.Solid);
                    break;
                case ("p_Utility"):
                    ControlPaint.DrawBorder(e.Graphics, panel.DisplayRectangle, Color.LightBlue, ButtonBorderStyle.Solid);
                    break;
                case ("p_Special"):
                    ControlPaint.DrawBorder(e.Graphics, panel.DisplayRectangle, Color.Gold, ButtonBorderStyle.Solid);
                    break;
                case ("p_System"):
                    ControlPaint.DrawBorder(e.Graphics, panel.DisplayRectangle, Color.Orange, ButtonBorderStyle.Solid);
                    break;
            }
        }

        #region Generated Dispose and InitializeComponent
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container when called from code, then lets the base
            // UserControl dispose its child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tb_Text = new System.Windows.Forms.TextBox();
            this.but_Text_Clear = new System.Windows.Forms.Button();
            this.l_Text_Record = new System.Windows.Forms.Label();
            this.but_FromClipboard = new System.Windows.Forms.Button();
            this.p_Text = new System.Windows.Forms.Panel();
            this.flp_ModifierKeys = new System.Windows.Forms.FlowLayoutPanel();
            this.chk_Typematic = new System.Windows.Forms.CheckBox();
            this.pb_Info_Text = new System.Windows.Forms.PictureBox();
            this.flp_UtilityKeys = new System.Windows.Forms.FlowLayoutPanel();
            this.flp_Main = new System.Windows.Forms.FlowLayoutPanel();
            this.gb_KeypadInfo = new System.Windows.Forms.GroupBox();
            this.p_KeypadInfo = new System.Windows.Forms.Panel();
            this.l_KeypadInfo_Col = new System.Windows.Forms.Label();
            this.l_KeypadInfo_Row = new System.Windows.Forms.Label();
            this.l_KeypadInfo_2 = new System.Windows.Forms.Label();
            this.l_KeypadInfo_1 = new System.Windows.Forms.Label();
            this.gb_Text = new System.Windows.Forms.GroupBox();
            this.p_Special = new System.Windows.Forms.Panel();
            this.flp_SpecialKeys = new System.Windows.Forms.FlowLayoutPanel();
            this.pb_Info_Special = new System.Windows.Forms.PictureBox();
            this.gb_Utility = new System.Windows.Forms.GroupBox();
            this.p_Utility = new System.Windows.Forms.Panel();
            this.pb_Info_Utility = new System.Windows.Forms.PictureBox();
            this.gb_System = new System.Windows.Forms.GroupBox();
            this.p_System = new System.Windows.Forms.Panel();
            this.flp_SystemCtrlKeys = new System.Windows.Forms.FlowLayoutPanel();
            this.pb_Info_System = new System.Windows.Forms.PictureBox();
            this.p_Text.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_Info_Text)).BeginInit();
            this.flp_Main.SuspendLayout();
            this.gb_KeypadInfo.SuspendLayout();
            this.p_KeypadInfo.SuspendLayout();
            this.gb_Text.SuspendLayout();
            this.p_Special.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_Info_Special)).BeginInit();
            this.gb_Utility.SuspendLayout();
            this.p_Utility.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_Info_Utility)).BeginInit();
            this.gb_System.SuspendLayout();
            this.p_System.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_Info_System)).BeginInit();
            this.SuspendLayout();
            // 
            // tb_Text
            // 
            this.tb_Text.Location = new System.Drawing.Point(3, 6);
            this.tb_Text.Multiline = true;
            this.tb_Text.Name = "tb_Text";
            this.tb_Text.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tb_Text.Size = new System.Drawing.Size(249, 87);
            this.tb_Text.TabIndex = 5;
            this.tb_Text.TextChanged += new System.EventHandler(this.tb_Text_TextChanged);
            this.tb_Text.Enter += new System.EventHandler(this.tb_Text_Enter);
            this.tb_Text.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tb_Text_KeyDown);
            this.tb_Text.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tb_Text_KeyPress);
            this.tb_Text.Leave += new System.EventHandler(this.tb_Text_Leave);
            // 
            // but_Text_Clear
            // 
            this.but_Text_Clear.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.but_Text_Clear.Location = new System.Drawing.Point(258, 59);
            this.but_Text_Clear.Name = "but_Text_Clear";
            this.but_Text_Clear.Size = new System.Drawing.Size(59, 34);
            this.but_Text_Clear.TabIndex = 10;
            this.but_Text_Clear.Text = "Clear";
            this.but_Text_Clear.UseVisualStyleBackColor = true;
            this.but_Text_Clear.Click += new System.EventHandler(this.but_Text_Clear_Click);
            // 
            // l_Text_Record
            // 
            this.l_Text_Record.AutoSize = true;
            this.l_Text_Record.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.l_Text_Record.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.l_Text_Record.Location = new System.Drawing.Point(3, 96);
            this.l_Text_Record.Name = "l_Text_Record";
            this.l_Text_Record.Size = new System.Drawing.Size(43, 20);
            this.l_Text_Record.TabIndex = 11;
            this.l_Text_Record.Text = "Stop";
            // 
            // but_FromClipboard
            // 
            this.but_FromClipboard.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.but_FromClipboard.Location = new System.Drawing.Point(258, 6);
            this.but_FromClipboard.Name = "but_FromClipboard";
            this.but_FromClipboard.Size = new System.Drawing.Size(59, 34);
            this.but_FromClipboard.TabIndex = 12;
            this.but_FromClipboard.Text = "From clipboard";
            this.but_FromClipboard.UseVisualStyleBackColor = true;
            this.but_FromClipboard.Click += new System.EventHandler(this.but_FromClipboard_Click);
            // 
            // p_Text
            // 
            this.p_Text.AutoSize = true;
            this.p_Text.BackColor = System.Drawing.SystemColors.Control;
            this.p_Text.Controls.Add(this.flp_ModifierKeys);
            this.p_Text.Controls.Add(this.chk_Typematic);
            this.p_Text.Controls.Add(this.pb_Info_Text);
            this.p_Text.Controls.Add(this.tb_Text);
            this.p_Text.Controls.Add(this.but_FromClipboard);
            this.p_Text.Controls.Add(this.but_Text_Clear);
            this.p_Text.Controls.Add(this.l_Text_Record);
            this.p_Text.Location = new System.Drawing.Point(6, 19);
            this.p_Text.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.p_Text.Name = "p_Text";
            this.p_Text.Size = new System.Drawing.Size(346, 259);
            this.p_Text.TabIndex = 13;
            this.p_Text.Paint += new System.Windows.Forms.PaintEventHandler(this.p_Paint);
            // 
            // flp_ModifierKeys
            // 
            this.flp_ModifierKeys.AutoScroll = true;
            this.flp_ModifierKeys.AutoSize = true;
            this.flp_ModifierKeys.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flp_ModifierKeys.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.flp_ModifierKeys.Location = new System.Drawing.Point(3, 149);
            this.flp_ModifierKeys.MaximumSize = new System.Drawing.Size(340, 300);
            this.flp_ModifierKeys.MinimumSize = new System.Drawing.Size(340, 20);
            this.flp_ModifierKeys.Name = "flp_ModifierKeys";
            this.flp_ModifierKeys.Size = new System.Drawing.Size(340, 20);
            this.flp_ModifierKeys.TabIndex = 18;
            // 
            // chk_Typematic
            // 
            this.chk_Typematic.AutoSize = true;
            this.chk_Typematic.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.chk_Typematic.Location = new System.Drawing.Point(3, 119);
            this.chk_Typematic.Name = "chk_Typematic";
            this.chk_Typematic.Size = new System.Drawing.Size(100, 24);
            this.chk_Typematic.TabIndex = 16;
            this.chk_Typematic.Text = "Typematic";
            this.chk_Typematic.UseVisualStyleBackColor = true;
            this.chk_Typematic.CheckedChanged += new System.EventHandler(this.chk_Typematic_CheckedChanged);
            // 
            // pb_Info_Text
            // 
            this.pb_Info_Text.BackColor = System.Drawing.SystemColors.Control;
            this.pb_Info_Text.Image = global::Zenmelor.USB_PMC_Control.Properties.Resources.Info_16x;
            this.pb_Info_Text.Location = new System.Drawing.Point(323, 3);
            this.pb_Info_Text.Name = "pb_Info_Text";
            this.pb_Info_Text.Size = new System.Drawing.Size(16, 16);
            this.pb_Info_Text.TabIndex = 17;
            this.pb_Info_Text.TabStop = false;
            // 
            // flp_UtilityKeys
            // 
            this.flp_UtilityKeys.AutoScroll = true;
            this.flp_UtilityKeys.AutoSize = true;
            this.flp_UtilityKeys.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flp_UtilityKeys.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.flp_UtilityKeys.Location = new System.Drawing.Point(3, 25);
            this.flp_UtilityKeys.MaximumSize = new System.Drawing.Size(340, 400);
            this.flp_UtilityKeys.MinimumSize = new System.Drawing.Size(340, 20);
            this.flp_UtilityKeys.Name = "flp_UtilityKeys";
            this.flp_UtilityKeys.Size = new System.Drawing.Size(340, 20);
            this.flp_UtilityKeys.TabIndex = 14;
            // 
            // flp_Main
            // 
            this.flp_Main.AutoScroll = true;
            this.flp_Main.Controls.Add(this.gb_KeypadInfo);
            this.flp_Main.Controls.Add(this.gb_Text);
            this.flp_Main.Controls.Add(this.gb_Utility);
            this.flp_Main.Controls.Add(this.gb_System);
            this.flp_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flp_Main.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flp_Main.Location = new System.Drawing.Point(0, 0);
            this.flp_Main.Name = "flp_Main";
            this.flp_Main.Size = new System.Drawing.Size(740, 502);
            this.flp_Main.TabIndex = 15;
            // 
            // gb_KeypadInfo
            // 
            this.gb_KeypadInfo.AutoSize = true;
            this.gb_KeypadInfo.Controls.Add(this.p_KeypadInfo);
            this.gb_KeypadInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.gb_KeypadInfo.Location = new System.Drawing.Point(3, 3);
            this.gb_KeypadInfo.Name = "gb_KeypadInfo";
            this.gb_KeypadInfo.Size = new System.Drawing.Size(358, 102);
            this.gb_KeypadInfo.TabIndex = 24;
            this.gb_KeypadInfo.TabStop = false;
            this.gb_KeypadInfo.Text = "Active keypad";
            // 
            // p_KeypadInfo
            // 
            this.p_KeypadInfo.AutoSize = true;
            this.p_KeypadInfo.BackColor = System.Drawing.SystemColors.Control;
            this.p_KeypadInfo.Controls.Add(this.l_KeypadInfo_Col);
            this.p_KeypadInfo.Controls.Add(this.l_KeypadInfo_Row);
            this.p_KeypadInfo.Controls.Add(this.l_KeypadInfo_2);
            this.p_KeypadInfo.Controls.Add(this.l_KeypadInfo_1);
            this.p_KeypadInfo.Location = new System.Drawing.Point(6, 19);
            this.p_KeypadInfo.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.p_KeypadInfo.Name = "p_KeypadInfo";
            this.p_KeypadInfo.Size = new System.Drawing.Size(346, 61);
            this.p_KeypadInfo.TabIndex = 13;
            // 
            // l_KeypadInfo_Col
            // 
            this.l_KeypadInfo_Col.AutoSize = true;
            this.l_KeypadInfo_Col.Location = new System.Drawing.Point(87, 34);
            this.l_KeypadInfo_Col.Name = "l_KeypadInfo_Col";
            this.l_KeypadInfo_Col.Size = new System.Drawing.Size(18, 20);
            this.l_KeypadInfo_Col.TabIndex = 3;
            this.l_KeypadInfo_Col.Text = "0";
            // 
            // l_KeypadInfo_Row
            // 
            this.l_KeypadInfo_Row.AutoSize = true;
            this.l_KeypadInfo_Row.Location = new System.Drawing.Point(87, 12);
            this.l_KeypadInfo_Row.Name = "l_KeypadInfo_Row";
            this.l_KeypadInfo_Row.Size = new System.Drawing.Size(18, 20);
            this.l_KeypadInfo_Row.TabIndex = 2;
            this.l_KeypadInfo_Row.Text = "0";
            // 
            // l_KeypadInfo_2
            // 
            this.l_KeypadInfo_2.AutoSize = true;
            this.l_KeypadInfo_2.Location = new System.Drawing.Point(14, 34);
            this.l_KeypadInfo_2.Name = "l_KeypadInfo_2";
            this.l_KeypadInfo_2.Size = new System.Drawing.Size(67, 20);
            this.l_KeypadInfo_2.TabIndex = 1;
            this.l_KeypadInfo_2.Text = "Column:";
            // 
            // l_KeypadInfo_1
            // 
            this.l_KeypadInfo_1.AutoSize = true;
            this.l_KeypadInfo_1.Location = new System.Drawing.Point(14, 12);
            this.l_KeypadInfo_1.Name = "l_KeypadInfo_1";
            this.l_KeypadInfo_1.Size = new System.Drawing.Size(45, 20);
            this.l_KeypadInfo_1.TabIndex = 0;
            this.l_KeypadInfo_1.Text = "Row:";
            // 
            // gb_Text
            // 
            this.gb_Text.AutoSize = true;
            this.gb_Text.Controls.Add(this.p_Special);
            this.gb_Text.Controls.Add(this.p_Text);
            this.gb_Text.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.gb_Text.Location = new System.Drawing.Point(3, 111);
            this.gb_Text.Name = "gb_Text";
            this.gb_Text.Size = new System.Drawing.Size(358, 364);
            this.gb_Text.TabIndex = 20;
            this.gb_Text.TabStop = false;
            this.gb_Text.Text = "Text";
            // 
            // p_Special
            // 
            this.p_Special.AutoSize = true;
            this.p_Special.BackColor = System.Drawing.SystemColors.Control;
            this.p_Special.Controls.Add(this.flp_SpecialKeys);
            this.p_Special.Controls.Add(this.pb_Info_Special);
            this.p_Special.Location = new System.Drawing.Point(6, 281);
            this.p_Special.Name = "p_Special";
            this.p_Special.Size = new System.Drawing.Size(346, 58);
            this.p_Special.TabIndex = 21;
            this.p_Special.Paint += new System.Windows.Forms.PaintEventHandler(this.p_Paint);
            // 
            // flp_SpecialKeys
            // 
            this.flp_SpecialKeys.AutoScroll = true;
            this.flp_SpecialKeys.AutoSize = true;
            this.flp_SpecialKeys.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flp_SpecialKeys.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.flp_SpecialKeys.Location = new System.Drawing.Point(3, 25);
            this.flp_SpecialKeys.MaximumSize = new System.Drawing.Size(340, 300);
            this.flp_SpecialKeys.MinimumSize = new System.Drawing.Size(340, 20);
            this.flp_SpecialKeys.Name = "flp_SpecialKeys";
            this.flp_SpecialKeys.Size = new System.Drawing.Size(340, 20);
            this.flp_SpecialKeys.TabIndex = 17;
            // 
            // pb_Info_Special
            // 
            this.pb_Info_Special.BackColor = System.Drawing.SystemColors.Control;
            this.pb_Info_Special.Image = global::Zenmelor.USB_PMC_Control.Properties.Resources.Info_16x;
            this.pb_Info_Special.Location = new System.Drawing.Point(324, 2);
            this.pb_Info_Special.Name = "pb_Info_Special";
            this.pb_Info_Special.Size = new System.Drawing.Size(16, 16);
            this.pb_Info_Special.TabIndex = 20;
            this.pb_Info_Special.TabStop = false;
            // 
            // gb_Utility
            // 
            this.gb_Utility.AutoSize = true;
            this.gb_Utility.Controls.Add(this.p_Utility);
            this.gb_Utility.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.gb_Utility.Location = new System.Drawing.Point(367, 3);
            this.gb_Utility.Name = "gb_Utility";
            this.gb_Utility.Size = new System.Drawing.Size(358, 114);
            this.gb_Utility.TabIndex = 23;
            this.gb_Utility.TabStop = false;
            this.gb_Utility.Text = "Utility";
            // 
            // p_Utility
            // 
            this.p_Utility.AutoSize = true;
            this.p_Utility.BackColor = System.Drawing.SystemColors.Control;
            this.p_Utility.Controls.Add(this.flp_UtilityKeys);
            this.p_Utility.Controls.Add(this.pb_Info_Utility);
            this.p_Utility.Location = new System.Drawing.Point(6, 25);
            this.p_Utility.Name = "p_Utility";
            this.p_Utility.Size = new System.Drawing.Size(346, 64);
            this.p_Utility.TabIndex = 20;
            this.p_Utility.Paint += new System.Windows.Forms.PaintEventHandler(this.p_Paint);
            // 
            // pb_Info_Utility
            // 
            this.pb_Info_Utility.BackColor = System.Drawing.SystemColors.Control;
            this.pb_Info_Utility.Image = global::Zenmelor.USB_PMC_Control.Properties.Resources.Info_16x;
            this.pb_Info_Utility.Location = new System.Drawing.Point(324, 3);
            this.pb_Info_Utility.Name = "pb_Info_Utility";
            this.pb_Info_Utility.Size = new System.Drawing.Size(16, 16);
            this.pb_Info_Utility.TabIndex = 19;
            this.pb_Info_Utility.TabStop = false;
            // 
            // gb_System
            // 
            this.gb_System.AutoSize = true;
            this.gb_System.Controls.Add(this.p_System);
            this.gb_System.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.gb_System.Location = new System.Drawing.Point(367, 123);
            this.gb_System.Name = "gb_System";
            this.gb_System.Size = new System.Drawing.Size(361, 119);
            this.gb_System.TabIndex = 22;
            this.gb_System.TabStop = false;
            this.gb_System.Text = "System";
            // 
            // p_System
            // 
            this.p_System.AutoSize = true;
            this.p_System.BackColor = System.Drawing.SystemColors.Control;
            this.p_System.Controls.Add(this.flp_SystemCtrlKeys);
            this.p_System.Controls.Add(this.pb_Info_System);
            this.p_System.Location = new System.Drawing.Point(6, 25);
            this.p_System.Name = "p_System";
            this.p_System.Size = new System.Drawing.Size(349, 69);
            this.p_System.TabIndex = 23;
            this.p_System.Paint += new System.Windows.Forms.PaintEventHandler(this.p_Paint);
            // 
            // flp_SystemCtrlKeys
            // 
            this.flp_SystemCtrlKeys.AutoScroll = true;
            this.flp_SystemCtrlKeys.AutoSize = true;
            this.flp_SystemCtrlKeys.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flp_SystemCtrlKeys.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.flp_SystemCtrlKeys.Location = new System.Drawing.Point(6, 28);
            this.flp_SystemCtrlKeys.MaximumSize = new System.Drawing.Size(340, 300);
            this.flp_SystemCtrlKeys.MinimumSize = new System.Drawing.Size(340, 20);
            this.flp_SystemCtrlKeys.Name = "flp_SystemCtrlKeys";
            this.flp_SystemCtrlKeys.Size = new System.Drawing.Size(340, 20);
            this.flp_SystemCtrlKeys.TabIndex = 19;
            // 
            // pb_Info_System
            // 
            this.pb_Info_System.BackColor = System.Drawing.SystemColors.Control;
            this.pb_Info_System.Image = global::Zenmelor.USB_PMC_Control.Properties.Resources.Info_16x;
            this.pb_Info_System.Location = new System.Drawing.Point(324, 6);
            this.pb_Info_System.Name = "pb_Info_System";
            this.pb_Info_System.Size = new System.Drawing.Size(16, 16);
            this.pb_Info_System.TabIndex = 22;
            this.pb_Info_System.TabStop = false;
            // 
            // Key_Edit_UI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.flp_Main);
            this.Enabled = false;
            this.Name = "Key_Edit_UI";
            this.Size = new System.Drawing.Size(740, 502);
            this.Load += new System.EventHandler(this.Key_Edit_UI_Load);
            this.p_Text.ResumeLayout(false);
            this.p_Text.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_Info_Text)).EndInit();
            this.flp_Main.ResumeLayout(false);
            this.flp_Main.PerformLayout();
            this.gb_KeypadInfo.ResumeLayout(false);
            this.gb_KeypadInfo.PerformLayout();
            this.p_KeypadInfo.ResumeLayout(false);
            this.p_KeypadInfo.PerformLayout();
            this.gb_Text.ResumeLayout(false);
            this.gb_Text.PerformLayout();
            this.p_Special.ResumeLayout(false);
            this.p_Special.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_Info_Special)).EndInit();
            this.gb_Utility.ResumeLayout(false);
            this.gb_Utility.PerformLayout();
            this.p_Utility.ResumeLayout(false);
            this.p_Utility.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_Info_Utility)).EndInit();
            this.gb_System.ResumeLayout(false);
            this.gb_System.PerformLayout();
            this.p_System.ResumeLayout(false);
            this.p_System.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_Info_System)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
