/*
 * Shows one configurable key as a single button whose colour, label, tooltip and image are all
 * derived from the Key held in the key field. Replacing that field through the constructor,
 * Set_Key_Config or Clear_Key is followed by a refresh of colour and label, and Update_ButtonLabel
 * finishes by calling Set_Button_Image. Calls from other threads are marshalled onto the button's
 * thread with Invoke. A mouse click raises KeyClicked and Clear_Key raises KeyCleared, both
 * carrying keyNb so a handler can tell which key fired.
 */
using Zenmelor.Devices.USB_PMC.Components;
using Zenmelor.USB_PMC_Control.Properties;
using Zenmelor.Utils;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Zenmelor.USB_PMC_Control.UI
{
    internal partial class Key_UI : UserControl
    {
        #region -=[ Delegates ]=-
        /// <summary>
        /// Both handlers receive the control itself and its keyNb.
        /// </summary>
        public delegate void KeyClearedEventHandler(Key_UI sender, int keyID);
        public delegate void KeyClickedEventHandler(Key_UI sender, int keyID);
        #endregion
        #region -=[ Events ]=-
        public event KeyClickedEventHandler KeyClicked;
        public event KeyClearedEventHandler KeyCleared;
        #endregion

        #region -=[ Variables ]=-
        /// <summary>
        /// Current key configuration, read by the colour, label and image code; it is replaced
        /// whole and never edited in place here.
        /// </summary>
        private Key key;
        /// <summary>
        /// Created lazily on the first enabled label update and reused afterwards, so the button
        /// keeps a single tooltip.
        /// </summary>
        private ToolTip tt_Info;
        #endregion

        #region -=[ Properties ]=-
        public int keyNb { get; private set; }
        public Key Key { get { return key; } }
        #endregion

        #region -=[ Constructor ]=-
        /// <summary>
        /// The key must be assigned before the colour and label updates run, because both read
        /// key.Type and key.Text.
        /// </summary>
        public Key_UI(int keyNb, Key key)
        {
            InitializeComponent();
            this.keyNb = keyNb;
            this.key = key;
            Update_Backcolor();
            CreateControl();
            Update_ButtonLabel();
        }
        private void Key_UI_Load(object sender, System.EventArgs e)
        {
        }
        #endregion

        #region -=[ Set Button Backcolor ]=-
        /// <summary>
        /// When called off the UI thread it re-enters itself through Invoke, which blocks until the
        /// colour has been set.
        /// </summary>
        public void Set_Backcolor(Color color)
        {
            if (but_Set_Key.InvokeRequired)
                but_Set_Key.Invoke((MethodInvoker)(() => Set_Backcolor(color)));
            else
                but_Set_Key.BackColor = color;
        }
        /// <summary>
        /// Picks the colour from key.Type: gold for TextSequence, orange for Text,
        /// MultimediaSequence and SystemCtrlSequence, green for Modifier, light blue for Utility,
        /// otherwise the default control colour.
        /// </summary>
        public void Update_Backcolor()
        {
            if (but_Set_Key.InvokeRequired)
                but_Set_Key.Invoke((MethodInvoker)(() => Update_Backcolor()));
            else
            {
                switch (key.Type)
                {
                    case Key.Key_Type.TextSequence: Set_Backcolor(Color.Gold); break;
                    case Key.Key_Type.Text:
                    case Key.Key_Type.MultimediaSequence:
                    case Key.Key_Type.SystemCtrlSequence: Set_Backcolor(Color.Orange); break;
                    case Key.Key_Type.Modifier: Set_Backcolor(Color.Green); break;
                    case Key.Key_Type.Utility: Set_Backcolor(Color.LightBlue); break;
                    default: Set_Backcolor(Control.DefaultBackColor); break;
                }
            }
        }
        /// <summary>
        /// The colour is refreshed before the label; a disabled control then only gets its grey
        /// background.
        /// </summary>
        public void Set_Key_Config(Key config)
        {
            key = config;
            Update_Backcolor();
            Update_ButtonLabel();
        }
        #endregion

        /// <summary>
        /// Expects the shown form's first control to be a Key_Edit_UI and asks it to refresh its
        /// text.
        /// </summary>
        private void F_Edit_Shown(object sender, System.EventArgs e)
        {
            ((Key_Edit_UI)((Form)sender).Controls[0]).UpdateText();
        }

        /// <summary>
        /// Replaces the key with one built from three empty byte lists, refreshes the display, then
        /// notifies listeners with keyNb.
        /// </summary>
        public void Clear_Key()
        {
            key = new Key(new List<byte>(), new List<byte>(), new List<byte>(), false);
            Update_ButtonLabel();
            Update_Backcolor();
            KeyCleared?.Invoke(this, keyNb);
        }

        public void Update_ButtonLabel()
        {
            // A disabled key only turns its background grey and returns, leaving the button text,
            // tooltip and image as they were.
            if (!Enabled)
            {
                BackColor = Color.LightGray;
                return;
            }
            else
            {
                // This sets the UserControl's background, not the button's.
                BackColor = Color.Black;

                string txt = "";
                string ttt = "";
                if (tt_Info is null)
                {
                    tt_Info = new ToolTip
                    {
                        AutoPopDelay = 5000,
                        InitialDelay = 1000,
                        ReshowDelay = 500,
                        ShowAlways = true
                    };
                }
                // Matches text that starts with a braced name and captures that name, e.g.
                // "{USB_KEYCODE_UT0}..." gives group 1 "USB_KEYCODE_UT0".
                Match m = Regex.Match(key.Text, @"^{([\w_]+)}[\w\W]*", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                switch (Key.Type)
                {
                    case Key.Key_Type.Modifier:
                        if (m.Success)
                        {
                            // Enum.Parse throws an ArgumentException if the captured name is not a
                            // member of the enum; txt stays empty, so the label shows only the
                            // type description while the tooltip carries the code's description.
                            PMC_Modifier_Code code = (PMC_Modifier_Code)Enum.Parse(typeof(PMC_Modifier_Code), m.Groups[1].Value);
                            txt = "";
                            ttt = code.GetDescription();
                        }
                        break;
                    case Key.Key_Type.Utility:
                        if (m.Success)
                        {
                            PMC_Utility_Code code = (PMC_Utility_Code)Enum.Parse(typeof(PMC_Utility_Code), m.Groups[1].Value);
                            txt = "";
                            ttt = code.GetDescription();
                        }
                        break;
                    case Key.Key_Type.MultimediaSequence:
                        if (m.Success)
                        {
                            PMC_Multimedia_Code code = (PMC_Multimedia_Code)Enum.Parse(typeof(PMC_Multimedia_Code), m.Groups[1].Value);
                            txt = "";
                            ttt = code.GetDescription();
                        }
                        break;
                    case Key.Key_Type.SystemCtrlSequence:
                        if (m.Success)
                        {
                            PMC_SystemCtrl_Code code = (PMC_SystemCtrl_Code)Enum.Parse(typeof(PMC_SystemCtrl_Code), m.Groups[1].Value);
                            txt = "";
                            ttt = code.GetDescription();
                        }
                        break;
                    case Key.Key_Type.Text:
                    case Key.Key_Type.TextSequence:
                        // The tooltip gets the full text, broken after five characters. For
                        // "HelloWorld!" (11 chars) the break makes it 13 chars, over 10, so the
                        // label becomes its first 9 chars, "Hello", the line break, "Wo", then
                        // "...".
                        ttt = Key.Text;
                        if (ttt.Length > 5) ttt = ttt.Insert(5, "\r\n");
                        if (ttt.Length > 10)
                            txt += ttt.Substring(0, Math.Min(ttt.Length, 9)) + "...";
                        else
                            txt += ttt;
                        break;
                    default: break;
                }
                string tmpText;
                // Text keys show just the shortened text; every other type shows its type
                // description above txt.
                if (Key.Type == Key.Key_Type.Text || Key.Type == Key.Key_Type.TextSequence)
                    tmpText = txt ?? "";
                else
                    tmpText = Key.Type.GetDescription() + "\r\n" + txt ?? "";

                // The tooltip is set on the calling thread, before any marshalling.
                tt_Info.SetToolTip(but_Set_Key, ttt ?? "");
                // Off the UI thread, text and image are both set inside the Invoke and the method
                // returns, so the image call at the end is not also run from the wrong thread.
                if (but_Set_Key.InvokeRequired)
                {
                    but_Set_Key.Invoke((MethodInvoker)(() =>
                    {
                        but_Set_Key.Text = tmpText.Replace("&", "&&");
                        Set_Button_Image(this.but_Set_Key, Key);
                    }));
                    return;
                }
                else
                    but_Set_Key.Text = tmpText.Replace("&", "&&");

            }
            Set_Button_Image(this.but_Set_Key, Key);
        }

        /// <summary>
        /// Chooses an image from the same braced code: Utility, Multimedia and SystemCtrl keys each
        /// look up their code's image in Key_Layout, and other types get none.
        /// </summary>
        private void Set_Button_Image(Button but, Key key)
        {
            Match m = Regex.Match(key.Text, @"^{([\w_]+)}[\w\W]*", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            if (m.Success)
            {
                switch (key.Type)
                {
                    case Key.Key_Type.Utility:
                        PMC_Utility_Code code = (PMC_Utility_Code)Enum.Parse(typeof(PMC_Utility_Code), m.Groups[1].Value);
                        but.Image = Key_Layout.Get_Button_Image_Utility((int)code);
                        // These assignments overwrite the label written by Update_ButtonLabel,
                        // which is why this method must run after the text is set.
                        switch (code)
                        {
                            case PMC_Utility_Code.USB_KEYCODE_UT0: but.Text = "0"; break;
                            case PMC_Utility_Code.USB_KEYCODE_UT1: but.Text = "1"; break;
                            case PMC_Utility_Code.USB_KEYCODE_UT2: but.Text = "2"; break;
                            case PMC_Utility_Code.USB_KEYCODE_UT4: but.Text = "0↨"; break;
                            case PMC_Utility_Code.USB_KEYCODE_UT5: but.Text = "1↨"; break;
                            case PMC_Utility_Code.USB_KEYCODE_UT6: but.Text = "2↨"; break;
                            default: break;
                        }
                        break;
                    case Key.Key_Type.MultimediaSequence:
                        but.Image = Key_Layout.Get_Button_Image_Multimedia((int)(PMC_Multimedia_Code)Enum.Parse(typeof(PMC_Multimedia_Code), m.Groups[1].Value));
                        break;
                    case Key.Key_Type.SystemCtrlSequence:
                        but.Image = Key_Layout.Get_Button_Image_System((int)(PMC_SystemCtrl_Code)Enum.Parse(typeof(PMC_SystemCtrl_Code), m.Groups[1].Value));
                        break;
                    default: but.Image = null; break;
                }
                but.ImageAlign = ContentAlignment.MiddleCenter;
                but.TextImageRelation = TextImageRelation.ImageBeforeText;
            }
            else
            {
                // Text without a braced code gets no image, and Overlay lets the text use the
                // whole button.
                but.Image = null;
                but.TextImageRelation = TextImageRelation.Overlay;
            }
        }

        private void but_Set_Key_MouseClick(object sender, MouseEventArgs e)
        {
            KeyClicked?.Invoke(this, keyNb);
        }
    }
}
