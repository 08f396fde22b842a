/*
 * Shows one LED slot as a single button whose caption, tooltip and image reflect a KeyLED
 * configuration. The owner turns ProgramMode on and sets ActiveKeyID. A click then either binds
 * the LED to that key or steps it to its next function type, and redraws. Update_ButtonLabel
 * derives the caption from the type; for user-key LEDs it turns KeyID back into a row and column.
 * The display methods check InvokeRequired so they can be called from other threads.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zenmelor.Utils;
using Zenmelor.Devices.USB_PMC.Components;

namespace Zenmelor.USB_PMC_Control.UI
{
    class LED_UI : UserControl
    {       
        #region Events
        public delegate void KeyLEDClickedEventHandler(LED_UI sender, int keyID);
        public event KeyLEDClickedEventHandler KeyLEDClicked;

        /// <summary>
        /// Raised by Clear_LED after the display is refreshed, carrying this control's ID.
        /// </summary>
        public delegate void KeyLEDClearedEventHandler(LED_UI sender, int keyID);
        public event KeyLEDClearedEventHandler KeyLEDCleared;
        #endregion
        #region Constructors and Deconstructors
        public LED_UI(int id, KeyLED led)
        {
            // Initialisiere GUI.
            this.InitializeComponent();
            this.ProgramMode = false;
            this.ID = id;
            this.led = led;
            // 255 fails the below-144 check in the click handler, so until the owner sets a key,
            // clicks only cycle the LED type.
            this.ActiveKeyID = 255;

            Update_Backcolor();
            // Creates the window handle before the label is drawn, since InvokeRequired only gives
            // a meaningful answer for a control that has one.
            this.CreateControl();
            this.Update_ButtonLabel();
        }
        #endregion

        private void LED_UI_Load(object sender, EventArgs e)
        {

        }
        #region Properties
        public int ID { get; private set; }

        public KeyLED LED
        {
            get
            {
                return led;
            }
        }
        private KeyLED led;

        ToolTip tt_Info;

        /// <summary>
        /// The key selected by the owner; it is read only when a click happens in ProgramMode.
        /// </summary>
        public byte ActiveKeyID { get; set; }
        public bool ProgramMode { get; set; }
        #endregion
        #region Methods
        public void Set_Backcolor(Color color)
        {

            if (but_Set_LED.InvokeRequired)
            {
                but_Set_LED.Invoke(new MethodInvoker(delegate { Set_Backcolor(color); }));
                return;
            }
            but_Set_LED.BackColor = color;
            
        }

        public void Update_Backcolor()
        {

            if (but_Set_LED.InvokeRequired)
            {
                but_Set_LED.Invoke(new MethodInvoker(delegate { Update_Backcolor(); }));
                return;
            }
            // Whatever the type, the button goes back to the default colour; highlighting is done
            // through Set_Backcolor.
            KeyLED.KeyLED_Type type = led.Type;
            
                Set_Backcolor(DefaultBackColor);
            
        }

        public void Set_LED_Config(KeyLED config)
        {
            // Replaces the whole configuration, then refreshes colour and caption so the button
            // matches the new type and KeyID.
            led = config;
            Update_Backcolor();
            Update_ButtonLabel();
        }
        #endregion
        #region Event Listeners



        private void but_Set_LED_Click(object sender, EventArgs e)
        {
            // Outside ProgramMode, clicks do nothing.
            if (ProgramMode)
            {
                
                // A different key below 144 binds the LED as a user-key LED: KeyID 5 with
                // ActiveKeyID 30 becomes KeyID 30, type USERKEY. Clicking again with the same
                // ActiveKeyID falls into the else branch and cycles the type.
                if (led.KeyID != ActiveKeyID && ActiveKeyID < 144)
                {
                    led.KeyID = ActiveKeyID;
                    led.Type = KeyLED.KeyLED_Type.KEYBOARD_LED_TYPE_USERKEY;
                }
                else
                {
                    // Steps through the enum by its underlying value. Going past USERKEY wraps to
                    // NONE, so the click after USERKEY yields NONE.
                    led.Type++;
                    if (led.Type > KeyLED.KeyLED_Type.KEYBOARD_LED_TYPE_USERKEY)
                    {
                        led.Type = KeyLED.KeyLED_Type.KEYBOARD_LED_TYPE_NONE;
                    }
                }

                Update_Backcolor();
                Update_ButtonLabel();
                
            }
        }

        /// <summary>
        /// Expects sender to be a Form whose first child is a Key_Edit_UI; any other layout fails
        /// the cast.
        /// </summary>
        private void F_Edit_Shown(object sender, EventArgs e)
        {
            ((Key_Edit_UI)((Form)sender).Controls[0]).UpdateText();
        }
#endregion

        /// <summary>
        /// Leaves the led configuration untouched; it redraws the current state and notifies
        /// subscribers.
        /// </summary>
        public void Clear_LED()
        {
            Update_ButtonLabel();
            Update_Backcolor();
            KeyLEDCleared?.Invoke(this, ID);
        }

        public void Update_ButtonLabel()
        {
            if (but_Set_LED.InvokeRequired)
            {
                but_Set_LED.Invoke(new MethodInvoker(delegate { Update_ButtonLabel(); }));
                return;
            }
            // A disabled LED only turns the background light grey and returns before the caption,
            // tooltip and image are set.
            if(!this.Enabled)
            {
                this.BackColor = System.Drawing.Color.LightGray;
                return;
            }
            else
            {
                this.BackColor = System.Drawing.Color.Black;

                string show = "";

                // The tooltip starts with the type's description text, or an empty string when
                // none is available.
                string textInfo = (led.Type.GetDescription() ?? "");

                switch (led.Type)
                {
                    case KeyLED.KeyLED_Type.KEYBOARD_LED_TYPE_NONE:
                        // ID is zero-based, so control 0 shows Row 1.
                        show = String.Format("Row {0}", ID + 1);
                        break;

                    case KeyLED.KeyLED_Type.KEYBOARD_LED_TYPE_TABLE0:
                        show = "Layer 0";
                        break;

                    case KeyLED.KeyLED_Type.KEYBOARD_LED_TYPE_TABLE1:
                        show = "Layer 1";
                        break;

                    case KeyLED.KeyLED_Type.KEYBOARD_LED_TYPE_TABLE2:
                        show = "Layer 2";
                        break;

                    case KeyLED.KeyLED_Type.KEYBOARD_LED_TYPE_ERROR:
                        show = "Info";
                        break;

                    case KeyLED.KeyLED_Type.KEYBOARD_LED_TYPE_STATUS:
                        show = "Status";
                        break;

                    case KeyLED.KeyLED_Type.KEYBOARD_LED_TYPE_NUMLOCK:
                        show = "num";
                        break;

                    case KeyLED.KeyLED_Type.KEYBOARD_LED_TYPE_CAPSLOCK:
                        show = "caps";
                        break;

                    case KeyLED.KeyLED_Type.KEYBOARD_LED_TYPE_SCROLLLOCK:
                        show = "scroll";
                        break;

                    case KeyLED.KeyLED_Type.KEYBOARD_LED_TYPE_USERKEY:
                        // Decodes the column-major key number with 12 keys per column: KeyID 27
                        // gives Row 4, Col 3.
                        show = string.Format("Row {0}\nCol {1}", led.KeyID % 12 + 1, led.KeyID / 12 + 1);
                        textInfo += string.Format("Row {0} column {1} ", led.KeyID % 12 + 1, led.KeyID / 12 + 1);
                        break;
                }

                string str = show ?? "";

                textInfo += "\n\nPlease select a function for a connected row LED by left clicking on the button!"
                    + "\n- None\n- Layer 0 active\n- Layer 1 active\n- Layer 2 active\n- Device information need to be read by PMC control\n- Device ready" +
                    "\n- NUM LOCK active\n- CAPS LOCK active\n- SCROLL LOCK active\n- A specified key is pressed (please select a key on the matrix before " +
                    "clicking the LED function button)\n\n\nConnecting a LED to a row:\nVcc (+5V) --- 1000 Ohm resistor --- LED >| --- row (1 to 12)";

                // The tooltip is created on the first enabled refresh and reused; later calls only
                // replace its text.
                if (tt_Info == null)
                {
                    tt_Info = new ToolTip();
                    tt_Info.AutoPopDelay = 5000;
                    tt_Info.InitialDelay = 1000;
                    tt_Info.ReshowDelay = 500;
                    tt_Info.ShowAlways = true;
                }

                tt_Info.SetToolTip(but_Set_LED, textInfo ?? "");
                // Ampersands are doubled so WinForms shows them literally instead of treating them
                // as mnemonic markers.
                but_Set_LED.Text = str.Replace("&", "&&");
            }
            Set_Button_Image(but_Set_LED, this.LED);
        }
        /// <summary>
        /// Takes the image for the LED type from Key_Layout and places the caption above it,
        /// centred at the bottom, in a small Arial font that fits the 55-pixel button.
        /// </summary>
        private void Set_Button_Image(Button but, KeyLED led)
        {
            but.Image = Key_Layout.Get_LEDButton_Image(led.Type);
            but.Font = new Font("Arial", 7F);
            if (led.Type != KeyLED.KeyLED_Type.KEYBOARD_LED_TYPE_NONE)
            {
                but.ImageAlign = ContentAlignment.BottomCenter;
                but.TextImageRelation = TextImageRelation.TextAboveImage;
            }
            else
            {
                but.ImageAlign = ContentAlignment.BottomCenter;
                but.TextImageRelation = TextImageRelation.TextAboveImage;
            }
        }


        #region Generated Code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.but_Set_LED = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // but_Set_LED
            // 
            this.but_Set_LED.Dock = System.Windows.Forms.DockStyle.Fill;
            this.but_Set_LED.Location = new System.Drawing.Point(0, 0);
            this.but_Set_LED.Name = "but_Set_LED";
            this.but_Set_LED.Size = new System.Drawing.Size(55, 55);
            this.but_Set_LED.TabIndex = 0;
            this.but_Set_LED.Text = "LED1";
            this.but_Set_LED.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.but_Set_LED.UseVisualStyleBackColor = true;
            this.but_Set_LED.Click += new System.EventHandler(this.but_Set_LED_Click);
            // 
            // LED_UI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.but_Set_LED);
            this.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.Name = "LED_UI";
            this.Size = new System.Drawing.Size(55, 55);
            this.Load += new System.EventHandler(this.LED_UI_Load);
            this.ResumeLayout(false);
        }

        #endregion

        private System.ComponentModel.IContainer components;
        private Button but_Set_LED;

        #endregion
    }
}
