/*
 * Builds one layer page of the key editor: a side panel with a clear-all button and one copy-to
 * button per other layer, and a 16-column by 12-row grid of Key_UI controls when at least 192 key
 * configurations are supplied. The grid panel tlp_Keys is the shared state that every lookup and
 * update method scans, finding each Key_UI by its keyNb. Clicks and clears on single keys are
 * re-raised as this control's own events. Copy requests go out through the constructor's delegate
 * together with the current Keys list. Colour updates move themselves onto the UI thread first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zenmelor.Devices;
using Zenmelor.Devices.USB_PMC;
using Zenmelor.Devices.USB_PMC.Components;
using Zenmelor.Utils;

namespace Zenmelor.USB_PMC_Control.UI
{
    class Key_Layer_UI : UserControl
    {
        #region Constants

        /// <summary>
        /// Equals 12 rows times 16 columns. The grid is only built when the supplied key list holds
        /// at least this many entries, so keys[keyNr] up to index 191 stays in range.
        /// </summary>
        private const int MAX_NUMBER_KEYS = 192;
        private const int MAX_NUMBER_ROWS = 12;
        private const int MAX_NUMBER_COLS = 16;

        #endregion

        #region Event Handler

        /// <summary>
        /// Re-raised from every Key_UI in the grid via UiKey_KeyClicked, so a parent subscribes
        /// here once instead of to each of the 192 child controls.
        /// </summary>
        public event Key_UI.KeyClickedEventHandler KeyClicked;
        public event Key_UI.KeyClearedEventHandler KeyCleared;
        #endregion
        #region Properties
        /// <summary>
        /// Collects the Key of each Key_UI in the grid's control order, which follows the
        /// constructor's column-major insertion: keys 0..11 in column 0, then 12..23, and so on.
        /// Returns an empty list when no grid was built.
        /// </summary>
        public List<Key> Keys
        {
            get
            {
                List<Key> keys = new List<Key>();
                if (tlp_Keys != null)
                {
                    foreach (Control control in tlp_Keys.Controls)
                    {
                        if (control.GetType() == typeof(Key_UI))
                        {
                            Key key = ((Key_UI)control).Key;
                            keys.Add(key);
                        }
                    }
                }
                return keys;

            }
        }
        #endregion
        #region Constructors & Deconstructors

        /// <summary>
        /// id is this layer's own number and gets no copy button, while maxLayers decides how many
        /// copy buttons exist. For example, id 1 with maxLayers 3 yields buttons for layers 0 and
        /// 2.
        /// </summary>
        public Key_Layer_UI(int id, string layerSize, List<Key> keys, int maxLayers, USB_PMC_Device_UI.Create_Key_Config_GUI_CALLBACK del_CopyToLayer, USB_PMC_Device_UI.Create_Key_Config_GUI_CALLBACK del_ClearLayer)
        {
            // Initialisiere GUI.
            this.InitializeComponent();
            //Initialize tooltips for buttons.
            this.tt_Buttons = new ToolTip();
            tt_Buttons.ShowAlways = true;
            tt_Buttons.ToolTipIcon = ToolTipIcon.Info;
            // The hover handler unboxes every button's Tag as a buttonTag, so the clear-all button
            // needs one too, even though its layer byte is not read on click.
            buttonTag bt = default(buttonTag);
            bt.b = 0;
            bt.toolTip = "Clears all key configurations of the current layer!";
            but_Layer_ClearAll.Tag = bt;

            // Initialisiere jeweilige Layout-Kommunikations-Delegaten.
            this.del_CopyToLayer = del_CopyToLayer;
            this.del_ClearLayer = del_ClearLayer;

            Label l_CopyTo = new Label();
            l_CopyTo.AutoSize = true;
            l_CopyTo.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            l_CopyTo.Location = new Point(3, 57);
            l_CopyTo.Name = "l_CopyTo";
            l_CopyTo.Size = new Size(62, 13);
            l_CopyTo.TabIndex = 1;
            l_CopyTo.Text = "Copy current layer to:";
            this.flp_Layer_Controls.Controls.Add(l_CopyTo);

            for (int layer = 0; layer < maxLayers; layer++)
            {
                if (layer != id)
                {
                    Button btn = new Button();
                    // Copy buttons take the clear-all button's size so the flow panel lines them
                    // up evenly.
                    btn.Size = but_Layer_ClearAll.Size;
                    btn.Font = new Font(but_Layer_ClearAll.Font.FontFamily, 12f);
                    btn.Name = string.Format("but_CopyTo_{0}", layer);
                    btn.Text = "Layer " + layer.ToString();
                    buttonTag bt2 = default(buttonTag);
                    // The target layer travels in the tag, and but_Layer_CopyTo_Click reads it
                    // back from there rather than from the button name.
                    bt2.b = (byte)layer;
                    bt2.toolTip = String.Format("Copies current layer to layer {0}!", layer);
                    btn.Tag = bt2;
                    btn.Click += but_Layer_CopyTo_Click;
                    btn.MouseHover += but_MouseHover;
                    this.flp_Layer_Controls.Controls.Add(btn);
                }
                
            }
            
            

            // With fewer than 192 keys no grid is created and tlp_Keys stays null. Every method
            // below then falls back to an empty list, null, false or no action.
            if (keys.Count >= MAX_NUMBER_KEYS)
            {
                // Erstelle Touch-Tasten des Layers.
                this.tlp_Keys = new TableLayoutPanel();
                this.tlp_Keys.AutoSize = true;
                this.tlp_Keys.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;

                int maxColumns = MAX_NUMBER_COLS;
                int maxRows = MAX_NUMBER_ROWS;
                int max_Usable_Cols = 8;
                int max_Usable_Rows = 8;

                // Any layout string not listed keeps the 8x8 defaults set above. Only the usable
                // area changes; the grid itself is always 16 by 12, so key numbers stay the same
                // across layouts.
                switch (layerSize)
                {
                    case "8x8":
                        // Nutze Standard-Spaltengröße für ein 8x8.
                        max_Usable_Rows = 8;
                        max_Usable_Cols = 8;
                        break;

                    case "6x10":
                        // 6x10
                        max_Usable_Rows = 6;
                        max_Usable_Cols = 10;
                        break;

                    case "12x12":
                        // 12x12
                        max_Usable_Rows = 12;
                        max_Usable_Cols = 12;
                        break;

                    case "8x16":
                        // 8x16
                        max_Usable_Rows = 8;
                        max_Usable_Cols = 16;
                        break;
                }

                this.tlp_Keys.ColumnCount = maxColumns;
                this.tlp_Keys.RowCount = maxRows;

                // Auto-sized rows and columns fit each key, and the trailing 100 percent row and
                // column styles take whatever space remains.
                for (int i = 0; i <= this.tlp_Keys.RowCount; i++)
                {
                    tlp_Keys.RowStyles.Add(new RowStyle(SizeType.AutoSize, 30));
                }
                tlp_Keys.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
                for (int i = 0; i <= tlp_Keys.ColumnCount; i++)
                {
                    tlp_Keys.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize, 60));
                }
                tlp_Keys.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
                for (int j = 0; j < tlp_Keys.ColumnCount; j++)
                {
                    if (j < maxColumns)
                    {
                        for (int i = 0; i < tlp_Keys.RowCount; i++)
                        {
                            if (i < maxRows)
                            {
                                // Numbering is column-major with 12 consecutive keys per column,
                                // so column 2, row 3 gives 2 * 12 + 3 = 27. LED_UI decodes KeyID
                                // the same way: 27 % 12 + 1 = row 4 and 27 / 12 + 1 = column 3.
                                int keyNr = j * MAX_NUMBER_ROWS + i;
                                try
                                {
                                    // Initialisiere den jeweiligen Key.
                                    Key_UI uiKey = new Key_UI(keyNr, keys[keyNr]);

                                    // Event-Handler.
                                    uiKey.KeyClicked += new Key_UI.KeyClickedEventHandler(this.UiKey_KeyClicked);
                                    uiKey.KeyCleared += new Key_UI.KeyClearedEventHandler(this.UiKey_KeyCleared);

                                    // Deaktiviere unbenutzte Zeilen/Spalten.
                                    if (j >= max_Usable_Cols || i >= max_Usable_Rows)
                                    {
                                        uiKey.Enabled = false;
                                    }

                                    // Fertigstellung.
                                    uiKey.Update_ButtonLabel();
                                    tlp_Keys.Controls.Add(uiKey, j, i);
                                }
                                catch
                                {
                                    // Any failure while building a key is replaced by an exception
                                    // naming the key number; the original exception is not
                                    // attached.
                                    throw new Exception(string.Format("Failed to create Key_UI: {0}", keyNr));
                                }
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                // The grid goes into the right-hand split panel, whose AutoScroll lets the 16 by
                // 12 grid scroll when it outgrows the control.
                this.sc_Layer_Controls.Panel2.Controls.Add(this.tlp_Keys);
            }
        }
        #endregion

        #region UI_Key EventHandler
        /// <summary>
        /// Wird verwendet um einen UI-Event an die nächste Form weiter zu leiten.
        /// </summary>
        private void UiKey_KeyClicked(Key_UI sender, int keyID)
        {
            // The null-conditional invoke drops the click silently when nobody has subscribed.
            this.KeyClicked?.Invoke(sender, keyID);
        }

        /// <summary>
        /// Wird verwendet um einen UI-Event an die nächste Form weiter zu leiten.
        /// </summary>
        private void UiKey_KeyCleared(Key_UI sender, int keyID)
        {
            this.KeyCleared?.Invoke(sender, keyID);
        }
        #endregion
        #region Events Listener

        private void Key_Layer_UI_Load(object sender, EventArgs e)
        {
            // Docking is set at load time so the layer fills whatever container it was added to.
            this.Dock = System.Windows.Forms.DockStyle.Fill;
        }

        /// <summary>
        /// Kopiert den aktuellen Layer auf den gewählten Layer.
        /// </summary>
        private void but_Layer_CopyTo_Click(object sender, EventArgs e)
        {
            Button clickedButton = (Button)sender;
            buttonTag bt = (buttonTag)clickedButton.Tag;
            // Passes the target layer from the tag plus a fresh snapshot of this layer's keys. The
            // callback decides what copying does; this control changes nothing itself.
            this.del_CopyToLayer.Invoke(bt.b, Keys);
            
        }

        /// <summary>
        /// Clears a complete layer.
        /// </summary>
        private void but_Layer_ClearAll_Click(object sender, EventArgs e)
        {
            // Clears locally through each Key_UI; the del_ClearLayer delegate is not called on
            // this path.
            Clear_All_KeysOfSelectedLayer();
        }

        private void but_Layer_ClearLayer_Click(object sender, EventArgs e)
        {
            Button clickedButton = (Button)sender;
            buttonTag bt = (buttonTag)clickedButton.Tag;
            
            del_ClearLayer.Invoke(bt.b, Keys);
        }


        #endregion
        #region Methods
        /// <summary>
        /// Calls Clear_Key on every Key_UI, disabled ones included, so keys outside the active
        /// layout are reset as well.
        /// </summary>
        public void Clear_All_KeysOfSelectedLayer()
        {
            if (tlp_Keys != null)
            {
                foreach (Control c in tlp_Keys.Controls)
                {
                    if (c.GetType() == typeof(Key_UI))
                    {
                        ((Key_UI)c).Clear_Key();
                    }
                }
            }
        }

        /// <summary>
        /// Enables or disables the layer controls (copy and clear buttons).
        /// </summary>
        public void Set_Controls_Enable(bool enabled)
        {
            // flp_Layer_Controls holds the label and all copy buttons, so disabling it disables
            // every copy target at once. The clear-all button sits in the other split panel and
            // needs its own call.
            flp_Layer_Controls.Enabled = enabled;
            but_Layer_ClearAll.Enabled = enabled;
        }

        /// <summary>
        /// Scans the grid linearly by keyNb and returns null when the number is not present or no
        /// grid exists.
        /// </summary>
        public Key_UI Get_Key(int key)
        {
            if (tlp_Keys != null)
            {
                foreach (Control c in tlp_Keys.Controls)
                {
                    if (c.GetType() == typeof(Key_UI))
                    {
                        if (((Key_UI)c).keyNb == key)
                        {
                            return (Key_UI)c;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns true when a Key_UI with that number was found and updated, false otherwise. A
        /// Text key with zero-length text is stored as Empty, and that type change is written onto
        /// the key_Config passed in.
        /// </summary>
        public bool Set_Key(int key, Key key_Config)
        {
            bool wasSet = false;
            if (tlp_Keys != null)
            {
                foreach (Control c in tlp_Keys.Controls)
                {
                    if (c.GetType() == typeof(Key_UI))
                    {
                        if (((Key_UI)c).keyNb == key)
                        {
                            if (key_Config.Type == Key.Key_Type.Text)
                            {
                                if(key_Config.Text.Length > 0)
                                {
                                    ((Key_UI)c).Set_Key_Config(key_Config);
                                }
                                else
                                {
                                    key_Config.Type = Key.Key_Type.Empty;
                                    ((Key_UI)c).Set_Key_Config(key_Config);
                                }
                            }
                            else
                            {
                                ((Key_UI)c).Set_Key_Config(key_Config);
                            }
                            
                            wasSet = true;
                            // The scan stops at the first Key_UI whose keyNb matches.
                            break;
                        }

                    }
                }
            }
            return wasSet;
        }

        /// <summary>
        /// Set back color for all keys of layer.
        /// </summary>
        public void Reset_Key_Backcolor()
        {

            // When called off the UI thread, Invoke re-runs this method on the UI thread and
            // blocks the caller until it finishes.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(delegate { Reset_Key_Backcolor(); }));
                return;
            }
            if (tlp_Keys != null)
            {
                foreach (Control c in tlp_Keys.Controls)
                {
                    if (c.GetType() == typeof(Key_UI))
                    {
                        ((Key_UI)c).Set_Backcolor(Control.DefaultBackColor);
                    }
                }
            }
            
        }

        /// <summary>
        /// Set back color for a select key of layer.
        /// </summary>
        public void Set_Key_Backcolor(int key, Color color)
        {

            if (InvokeRequired)
            {
                // Same thread hand-off as Reset_Key_Backcolor; the delegate captures key and color
                // for the re-entry.
                Invoke(new MethodInvoker(delegate { Set_Key_Backcolor(key, color); }));
                return;
            }
            if (tlp_Keys != null)
            {
                foreach (Control c in tlp_Keys.Controls)
                {
                    if (c.GetType() == typeof(Key_UI))
                    {
                        if (((Key_UI)c).keyNb == key)
                        {
                            ((Key_UI)c).Set_Backcolor(color);
                            break;
                        }

                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// ToolTip der Layer-Buttons beim Hover anzeigen.
        /// </summary>
        private void but_MouseHover(object sender, EventArgs e)
        {
            Button btn_Hover = (Button)sender;
            buttonTag bt = (buttonTag)((Button)sender).Tag;
            // The tooltip text is read from the buttonTag at hover time, so every button wired to
            // this handler must carry a buttonTag in its Tag.
            tt_Buttons.SetToolTip(btn_Hover, bt.toolTip);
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
            // tt_Buttons is created in the constructor rather than added to the designer
            // container, so it is disposed here separately.
            if (disposing && tt_Buttons != null)
                tt_Buttons.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

            /// <summary> 
            /// Required method for Designer support - do not modify 
            /// the contents of this method with the code editor.
            /// </summary>
        private void InitializeComponent()
        {
            this.sc_Layer_Controls = new System.Windows.Forms.SplitContainer();
            this.sc_LayerControls = new System.Windows.Forms.SplitContainer();
            this.flp_Layer_Controls = new System.Windows.Forms.FlowLayoutPanel();
            this.but_Layer_ClearAll = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.sc_Layer_Controls)).BeginInit();
            this.sc_Layer_Controls.Panel1.SuspendLayout();
            this.sc_Layer_Controls.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sc_LayerControls)).BeginInit();
            this.sc_LayerControls.Panel1.SuspendLayout();
            this.sc_LayerControls.Panel2.SuspendLayout();
            this.sc_LayerControls.SuspendLayout();
            this.SuspendLayout();
            // 
            // sc_Layer_Controls
            // 
            this.sc_Layer_Controls.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.sc_Layer_Controls.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sc_Layer_Controls.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.sc_Layer_Controls.IsSplitterFixed = true;
            this.sc_Layer_Controls.Location = new System.Drawing.Point(0, 0);
            this.sc_Layer_Controls.Name = "sc_Layer_Controls";
            // 
            // sc_Layer_Controls.Panel1
            // 
            this.sc_Layer_Controls.Panel1.Controls.Add(this.sc_LayerControls);
            // 
            // sc_Layer_Controls.Panel2
            // 
            this.sc_Layer_Controls.Panel2.AutoScroll = true;
            this.sc_Layer_Controls.Size = new System.Drawing.Size(603, 560);
            this.sc_Layer_Controls.SplitterDistance = 117;
            this.sc_Layer_Controls.TabIndex = 0;
            // 
            // sc_LayerControls
            // 
            this.sc_LayerControls.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.sc_LayerControls.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sc_LayerControls.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.sc_LayerControls.IsSplitterFixed = true;
            this.sc_LayerControls.Location = new System.Drawing.Point(0, 0);
            this.sc_LayerControls.Name = "sc_LayerControls";
            this.sc_LayerControls.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // sc_LayerControls.Panel1
            // 
            this.sc_LayerControls.Panel1.Controls.Add(this.flp_Layer_Controls);
            // 
            // sc_LayerControls.Panel2
            // 
            this.sc_LayerControls.Panel2.Controls.Add(this.but_Layer_ClearAll);
            this.sc_LayerControls.Size = new System.Drawing.Size(113, 556);
            this.sc_LayerControls.SplitterDistance = 490;
            this.sc_LayerControls.TabIndex = 1;
            // 
            // flp_Layer_Controls
            // 
            this.flp_Layer_Controls.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flp_Layer_Controls.Location = new System.Drawing.Point(0, 0);
            this.flp_Layer_Controls.Name = "flp_Layer_Controls";
            this.flp_Layer_Controls.Size = new System.Drawing.Size(111, 488);
            this.flp_Layer_Controls.TabIndex = 0;
            // 
            // but_Layer_ClearAll
            // 
            this.but_Layer_ClearAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.but_Layer_ClearAll.Image = global::Zenmelor.USB_PMC_Control.Properties.Resources.RecycleBin_32x;
            this.but_Layer_ClearAll.Location = new System.Drawing.Point(3, 5);
            this.but_Layer_ClearAll.Name = "but_Layer_ClearAll";
            this.but_Layer_ClearAll.Size = new System.Drawing.Size(107, 52);
            this.but_Layer_ClearAll.TabIndex = 0;
            this.but_Layer_ClearAll.UseVisualStyleBackColor = true;
            this.but_Layer_ClearAll.Click += new System.EventHandler(this.but_Layer_ClearAll_Click);
            this.but_Layer_ClearAll.MouseHover += new System.EventHandler(this.but_MouseHover);
            // 
            // Key_Layer_UI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.sc_Layer_Controls);
            this.Name = "Key_Layer_UI";
            this.Size = new System.Drawing.Size(603, 560);
            this.Load += new System.EventHandler(this.Key_Layer_UI_Load);
            this.sc_Layer_Controls.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sc_Layer_Controls)).EndInit();
            this.sc_Layer_Controls.ResumeLayout(false);
            this.sc_LayerControls.Panel1.ResumeLayout(false);
            this.sc_LayerControls.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sc_LayerControls)).EndInit();
            this.sc_LayerControls.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion


        private ToolTip tt_Buttons;
        /// <summary>
        /// Only assigned when the constructor received enough keys; every accessor checks it for
        /// null.
        /// </summary>
        private TableLayoutPanel tlp_Keys;
        private USB_PMC_Device_UI.Create_Key_Config_GUI_CALLBACK del_CopyToLayer;
        private USB_PMC_Device_UI.Create_Key_Config_GUI_CALLBACK del_ClearLayer;
        private System.ComponentModel.IContainer components;
        private SplitContainer sc_Layer_Controls;
        private FlowLayoutPanel flp_Layer_Controls;
        private Button but_Layer_ClearAll;
        private SplitContainer sc_LayerControls;

        #region Nested type: buttonTag

        /// <summary>
        /// Payload stored in a button's Tag. b is the target layer for copy buttons and 0 on
        /// clear-all; toolTip is the hover text.
        /// </summary>
        struct buttonTag
        {
            public byte b;
            public string toolTip;

            public buttonTag(byte b, string toolTip)
            {
                this.b = b;
                this.toolTip = toolTip;
            }
        }
        #endregion
        #endregion
    }
}
