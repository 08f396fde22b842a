namespace Zenmelor.QuanoRen.Data
{
    partial class Config_UI
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.sc_Main = new System.Windows.Forms.SplitContainer();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.but_Save_Default = new System.Windows.Forms.Button();
            this.but_Import = new System.Windows.Forms.Button();
            this.but_Export = new System.Windows.Forms.Button();
            this.but_Default = new System.Windows.Forms.Button();
            this.but_Previous_Config = new System.Windows.Forms.Button();
            this.but_Save_Config = new System.Windows.Forms.Button();
            this.but_Close = new System.Windows.Forms.Button();
            this.cb_Language = new System.Windows.Forms.ComboBox();
            this.sc_Config = new System.Windows.Forms.SplitContainer();
            this.tc_Profiles = new System.Windows.Forms.TabControl();
            this.cb_LoginLvl = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.sc_Main)).BeginInit();
            this.sc_Main.Panel1.SuspendLayout();
            this.sc_Main.Panel2.SuspendLayout();
            this.sc_Main.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sc_Config)).BeginInit();
            this.sc_Config.Panel1.SuspendLayout();
            this.sc_Config.SuspendLayout();
            this.SuspendLayout();
            // 
            // sc_Main
            // 
            this.sc_Main.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.sc_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sc_Main.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.sc_Main.IsSplitterFixed = true;
            this.sc_Main.Location = new System.Drawing.Point(0, 0);
            this.sc_Main.Name = "sc_Main";
            // 
            // sc_Main.Panel1
            // 
            this.sc_Main.Panel1.Controls.Add(this.flowLayoutPanel1);
            // 
            // sc_Main.Panel2
            // 
            this.sc_Main.Panel2.Controls.Add(this.sc_Config);
            this.sc_Main.Size = new System.Drawing.Size(875, 655);
            this.sc_Main.SplitterDistance = 156;
            this.sc_Main.TabIndex = 11;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.but_Save_Default);
            this.flowLayoutPanel1.Controls.Add(this.but_Import);
            this.flowLayoutPanel1.Controls.Add(this.but_Export);
            this.flowLayoutPanel1.Controls.Add(this.but_Default);
            this.flowLayoutPanel1.Controls.Add(this.but_Previous_Config);
            this.flowLayoutPanel1.Controls.Add(this.but_Save_Config);
            this.flowLayoutPanel1.Controls.Add(this.but_Close);
            this.flowLayoutPanel1.Controls.Add(this.cb_Language);
            this.flowLayoutPanel1.Controls.Add(this.cb_LoginLvl);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(154, 653);
            this.flowLayoutPanel1.TabIndex = 9;
            // 
            // but_Save_Default
            // 
            this.but_Save_Default.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.but_Save_Default.Location = new System.Drawing.Point(3, 3);
            this.but_Save_Default.Name = "but_Save_Default";
            this.but_Save_Default.Size = new System.Drawing.Size(146, 40);
            this.but_Save_Default.TabIndex = 8;
            this.but_Save_Default.Text = "Save to default file";
            this.but_Save_Default.UseVisualStyleBackColor = true;
            this.but_Save_Default.Click += new System.EventHandler(this.but_Save_Default_Click);
            // 
            // but_Import
            // 
            this.but_Import.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.but_Import.Location = new System.Drawing.Point(3, 49);
            this.but_Import.Name = "but_Import";
            this.but_Import.Size = new System.Drawing.Size(146, 40);
            this.but_Import.TabIndex = 1;
            this.but_Import.Text = "Import from file";
            this.but_Import.UseVisualStyleBackColor = true;
            this.but_Import.Click += new System.EventHandler(this.but_Import_XML_Click);
            // 
            // but_Export
            // 
            this.but_Export.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.but_Export.Location = new System.Drawing.Point(3, 95);
            this.but_Export.Name = "but_Export";
            this.but_Export.Size = new System.Drawing.Size(146, 40);
            this.but_Export.TabIndex = 2;
            this.but_Export.Text = "Export to file";
            this.but_Export.UseVisualStyleBackColor = true;
            this.but_Export.Click += new System.EventHandler(this.but_Export_XML_Click);
            // 
            // but_Default
            // 
            this.but_Default.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.but_Default.Location = new System.Drawing.Point(3, 141);
            this.but_Default.Name = "but_Default";
            this.but_Default.Size = new System.Drawing.Size(146, 40);
            this.but_Default.TabIndex = 6;
            this.but_Default.Text = "Set default values";
            this.but_Default.UseVisualStyleBackColor = true;
            this.but_Default.Click += new System.EventHandler(this.button6_Click);
            // 
            // but_Previous_Config
            // 
            this.but_Previous_Config.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.but_Previous_Config.Location = new System.Drawing.Point(3, 187);
            this.but_Previous_Config.Name = "but_Previous_Config";
            this.but_Previous_Config.Size = new System.Drawing.Size(146, 40);
            this.but_Previous_Config.TabIndex = 4;
            this.but_Previous_Config.Text = "Set previous config";
            this.but_Previous_Config.UseVisualStyleBackColor = true;
            this.but_Previous_Config.Click += new System.EventHandler(this.button4_Click);
            // 
            // but_Save_Config
            // 
            this.but_Save_Config.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.but_Save_Config.Location = new System.Drawing.Point(3, 233);
            this.but_Save_Config.Name = "but_Save_Config";
            this.but_Save_Config.Size = new System.Drawing.Size(146, 40);
            this.but_Save_Config.TabIndex = 3;
            this.but_Save_Config.Text = "Save configuration";
            this.but_Save_Config.UseVisualStyleBackColor = true;
            this.but_Save_Config.Click += new System.EventHandler(this.but_SaveConfiguration_Click);
            // 
            // but_Close
            // 
            this.but_Close.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.but_Close.Location = new System.Drawing.Point(3, 279);
            this.but_Close.Name = "but_Close";
            this.but_Close.Size = new System.Drawing.Size(146, 40);
            this.but_Close.TabIndex = 5;
            this.but_Close.Text = "Close";
            this.but_Close.UseVisualStyleBackColor = true;
            this.but_Close.Click += new System.EventHandler(this.but_Close_Click);
            // 
            // cb_Language
            // 
            this.cb_Language.FormattingEnabled = true;
            this.cb_Language.Location = new System.Drawing.Point(3, 325);
            this.cb_Language.Name = "cb_Language";
            this.cb_Language.Size = new System.Drawing.Size(146, 21);
            this.cb_Language.TabIndex = 9;
            // 
            // sc_Config
            // 
            this.sc_Config.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.sc_Config.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sc_Config.Location = new System.Drawing.Point(0, 0);
            this.sc_Config.Name = "sc_Config";
            // 
            // sc_Config.Panel1
            // 
            this.sc_Config.Panel1.Controls.Add(this.tc_Profiles);
            // 
            // sc_Config.Panel2
            // 
            this.sc_Config.Panel2.AutoScroll = true;
            this.sc_Config.Size = new System.Drawing.Size(715, 655);
            this.sc_Config.SplitterDistance = 339;
            this.sc_Config.TabIndex = 1;
            // 
            // tc_Profiles
            // 
            this.tc_Profiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tc_Profiles.Location = new System.Drawing.Point(0, 0);
            this.tc_Profiles.Name = "tc_Profiles";
            this.tc_Profiles.SelectedIndex = 0;
            this.tc_Profiles.Size = new System.Drawing.Size(337, 653);
            this.tc_Profiles.TabIndex = 0;
            // 
            // cb_LoginLvl
            // 
            this.cb_LoginLvl.FormattingEnabled = true;
            this.cb_LoginLvl.Location = new System.Drawing.Point(3, 352);
            this.cb_LoginLvl.Name = "cb_LoginLvl";
            this.cb_LoginLvl.Size = new System.Drawing.Size(146, 21);
            this.cb_LoginLvl.TabIndex = 10;
            // 
            // Config_UI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.sc_Main);
            this.Name = "Config_UI";
            this.Size = new System.Drawing.Size(875, 655);
            this.Load += new System.EventHandler(this.Config_UI_Load);
            this.sc_Main.Panel1.ResumeLayout(false);
            this.sc_Main.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sc_Main)).EndInit();
            this.sc_Main.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.sc_Config.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sc_Config)).EndInit();
            this.sc_Config.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.SplitContainer sc_Main;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Button but_Save_Default;
        private System.Windows.Forms.Button but_Import;
        private System.Windows.Forms.Button but_Export;
        private System.Windows.Forms.Button but_Default;
        private System.Windows.Forms.Button but_Previous_Config;
        private System.Windows.Forms.Button but_Save_Config;
        private System.Windows.Forms.Button but_Close;
        private System.Windows.Forms.SplitContainer sc_Config;
        private System.Windows.Forms.TabControl tc_Profiles;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.ComboBox cb_Language;
        private System.Windows.Forms.ComboBox cb_LoginLvl;
    }
}
