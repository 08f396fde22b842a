namespace Zenmelor.USB_PMC_Control.UI
{
    partial class USB_PMC_Device_UI
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(USB_PMC_Device_UI));
            this.sc_UI_Main = new System.Windows.Forms.SplitContainer();
            this.sc_KeyLayer_Control = new System.Windows.Forms.SplitContainer();
            this.sc_KeyLayers = new System.Windows.Forms.SplitContainer();
            this.tc_Key_Layers = new System.Windows.Forms.TabControl();
            this.tlp_KeyLEDs = new System.Windows.Forms.TableLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.tb_TestText = new System.Windows.Forms.TextBox();
            this.sc_LogLogo = new System.Windows.Forms.SplitContainer();
            this.pb_Logo = new System.Windows.Forms.PictureBox();
            this.tb_Console = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.sc_UI_Main)).BeginInit();
            this.sc_UI_Main.Panel1.SuspendLayout();
            this.sc_UI_Main.Panel2.SuspendLayout();
            this.sc_UI_Main.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sc_KeyLayer_Control)).BeginInit();
            this.sc_KeyLayer_Control.Panel1.SuspendLayout();
            this.sc_KeyLayer_Control.Panel2.SuspendLayout();
            this.sc_KeyLayer_Control.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sc_KeyLayers)).BeginInit();
            this.sc_KeyLayers.Panel1.SuspendLayout();
            this.sc_KeyLayers.Panel2.SuspendLayout();
            this.sc_KeyLayers.SuspendLayout();
            this.tlp_KeyLEDs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sc_LogLogo)).BeginInit();
            this.sc_LogLogo.Panel1.SuspendLayout();
            this.sc_LogLogo.Panel2.SuspendLayout();
            this.sc_LogLogo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_Logo)).BeginInit();
            this.SuspendLayout();
            // 
            // sc_UI_Main
            // 
            this.sc_UI_Main.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.sc_UI_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sc_UI_Main.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.sc_UI_Main.IsSplitterFixed = true;
            this.sc_UI_Main.Location = new System.Drawing.Point(0, 0);
            this.sc_UI_Main.Name = "sc_UI_Main";
            this.sc_UI_Main.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.sc_UI_Main.Panel1.Controls.Add(this.sc_KeyLayer_Control);
            this.sc_UI_Main.Panel2.Controls.Add(this.sc_LogLogo);
            this.sc_UI_Main.Panel2MinSize = 60;
            this.sc_UI_Main.Size = new System.Drawing.Size(1176, 613);
            this.sc_UI_Main.SplitterDistance = 453;
            this.sc_UI_Main.SplitterWidth = 10;
            this.sc_UI_Main.TabIndex = 0;
            this.sc_UI_Main.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.sc_UI_Main_SplitterMoved);
            // 
            // sc_KeyLayer_Control
            // 
            this.sc_KeyLayer_Control.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.sc_KeyLayer_Control.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sc_KeyLayer_Control.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.sc_KeyLayer_Control.Location = new System.Drawing.Point(0, 0);
            this.sc_KeyLayer_Control.Name = "sc_KeyLayer_Control";
            this.sc_KeyLayer_Control.Panel1.AutoScroll = true;
            this.sc_KeyLayer_Control.Panel1.Controls.Add(this.sc_KeyLayers);
            this.sc_KeyLayer_Control.Panel1MinSize = 600;
            this.sc_KeyLayer_Control.Panel2.AutoScroll = true;
            this.sc_KeyLayer_Control.Panel2.Controls.Add(this.tb_TestText);
            this.sc_KeyLayer_Control.Size = new System.Drawing.Size(1176, 453);
            this.sc_KeyLayer_Control.SplitterDistance = 907;
            this.sc_KeyLayer_Control.SplitterWidth = 10;
            this.sc_KeyLayer_Control.TabIndex = 1;
            // 
            // sc_KeyLayers
            // 
            this.sc_KeyLayers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sc_KeyLayers.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.sc_KeyLayers.IsSplitterFixed = true;
            this.sc_KeyLayers.Location = new System.Drawing.Point(0, 0);
            this.sc_KeyLayers.Name = "sc_KeyLayers";
            this.sc_KeyLayers.Panel1.Controls.Add(this.tc_Key_Layers);
            this.sc_KeyLayers.Panel2.Controls.Add(this.tlp_KeyLEDs);
            this.sc_KeyLayers.Size = new System.Drawing.Size(903, 449);
            this.sc_KeyLayers.SplitterDistance = 827;
            this.sc_KeyLayers.TabIndex = 1;
            // 
            // tc_Key_Layers
            // 
            this.tc_Key_Layers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tc_Key_Layers.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.tc_Key_Layers.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tc_Key_Layers.Location = new System.Drawing.Point(0, 0);
            this.tc_Key_Layers.Name = "tc_Key_Layers";
            this.tc_Key_Layers.SelectedIndex = 0;
            this.tc_Key_Layers.Size = new System.Drawing.Size(827, 449);
            this.tc_Key_Layers.TabIndex = 0;
            this.tc_Key_Layers.SelectedIndexChanged += new System.EventHandler(this.tc_Key_Layers_SelectedIndexChanged);
            // 
            // tlp_KeyLEDs
            // 
            this.tlp_KeyLEDs.AutoScroll = true;
            this.tlp_KeyLEDs.ColumnCount = 1;
            this.tlp_KeyLEDs.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlp_KeyLEDs.Controls.Add(this.label1, 0, 0);
            this.tlp_KeyLEDs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlp_KeyLEDs.Enabled = false;
            this.tlp_KeyLEDs.Location = new System.Drawing.Point(0, 0);
            this.tlp_KeyLEDs.Name = "tlp_KeyLEDs";
            this.tlp_KeyLEDs.RowCount = 1;
            this.tlp_KeyLEDs.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlp_KeyLEDs.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 523F));
            this.tlp_KeyLEDs.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 523F));
            this.tlp_KeyLEDs.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 523F));
            this.tlp_KeyLEDs.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 523F));
            this.tlp_KeyLEDs.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 523F));
            this.tlp_KeyLEDs.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 523F));
            this.tlp_KeyLEDs.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 523F));
            this.tlp_KeyLEDs.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 523F));
            this.tlp_KeyLEDs.Size = new System.Drawing.Size(72, 449);
            this.tlp_KeyLEDs.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(40, 32);
            this.label1.TabIndex = 0;
            this.label1.Text = "Row LEDs";
            // 
            // tb_TestText
            // 
            this.tb_TestText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tb_TestText.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tb_TestText.Location = new System.Drawing.Point(0, 0);
            this.tb_TestText.Multiline = true;
            this.tb_TestText.Name = "tb_TestText";
            this.tb_TestText.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tb_TestText.Size = new System.Drawing.Size(255, 449);
            this.tb_TestText.TabIndex = 1;
            this.tb_TestText.Text = resources.GetString("tb_TestText.Text");
            // 
            // sc_LogLogo
            // 
            this.sc_LogLogo.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.sc_LogLogo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sc_LogLogo.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.sc_LogLogo.Location = new System.Drawing.Point(0, 0);
            this.sc_LogLogo.Name = "sc_LogLogo";
            this.sc_LogLogo.Panel1.Controls.Add(this.pb_Logo);
            this.sc_LogLogo.Panel2.Controls.Add(this.tb_Console);
            this.sc_LogLogo.Size = new System.Drawing.Size(1176, 150);
            this.sc_LogLogo.SplitterDistance = 664;
            this.sc_LogLogo.SplitterWidth = 10;
            this.sc_LogLogo.TabIndex = 1;
            // 
            // pb_Logo
            // 
            this.pb_Logo.BackColor = System.Drawing.Color.White;
            this.pb_Logo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pb_Logo.Image = global::Zenmelor.USB_PMC_Control.Properties.Resources.Logo_58x20;
            this.pb_Logo.Location = new System.Drawing.Point(0, 0);
            this.pb_Logo.Name = "pb_Logo";
            this.pb_Logo.Size = new System.Drawing.Size(660, 146);
            this.pb_Logo.TabIndex = 0;
            this.pb_Logo.TabStop = false;
            this.pb_Logo.Click += new System.EventHandler(this.pb_Logo_Click);
            // 
            // tb_Console
            // 
            this.tb_Console.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tb_Console.Location = new System.Drawing.Point(0, 0);
            this.tb_Console.Multiline = true;
            this.tb_Console.Name = "tb_Console";
            this.tb_Console.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tb_Console.Size = new System.Drawing.Size(498, 146);
            this.tb_Console.TabIndex = 0;
            // 
            // USB_PMC_Device_UI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.sc_UI_Main);
            this.Name = "USB_PMC_Device_UI";
            this.Size = new System.Drawing.Size(1176, 613);
            this.Load += new System.EventHandler(this.USB_PMC_Device_UI_Load);
            this.sc_UI_Main.Panel1.ResumeLayout(false);
            this.sc_UI_Main.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sc_UI_Main)).EndInit();
            this.sc_UI_Main.ResumeLayout(false);
            this.sc_KeyLayer_Control.Panel1.ResumeLayout(false);
            this.sc_KeyLayer_Control.Panel2.ResumeLayout(false);
            this.sc_KeyLayer_Control.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sc_KeyLayer_Control)).EndInit();
            this.sc_KeyLayer_Control.ResumeLayout(false);
            this.sc_KeyLayers.Panel1.ResumeLayout(false);
            this.sc_KeyLayers.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sc_KeyLayers)).EndInit();
            this.sc_KeyLayers.ResumeLayout(false);
            this.tlp_KeyLEDs.ResumeLayout(false);
            this.tlp_KeyLEDs.PerformLayout();
            this.sc_LogLogo.Panel1.ResumeLayout(false);
            this.sc_LogLogo.Panel2.ResumeLayout(false);
            this.sc_LogLogo.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sc_LogLogo)).EndInit();
            this.sc_LogLogo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pb_Logo)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.SplitContainer sc_UI_Main;
        private System.Windows.Forms.TextBox tb_Console;
        private System.Windows.Forms.TabControl tc_Key_Layers;
        private System.Windows.Forms.SplitContainer sc_KeyLayer_Control;
        private System.Windows.Forms.SplitContainer sc_LogLogo;
        private System.Windows.Forms.PictureBox pb_Logo;
        private System.Windows.Forms.SplitContainer sc_KeyLayers;
        private System.Windows.Forms.TableLayoutPanel tlp_KeyLEDs;
        private System.Windows.Forms.TextBox tb_TestText;
        private System.Windows.Forms.Label label1;
    }
}
