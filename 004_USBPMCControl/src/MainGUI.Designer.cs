namespace Zenmelor.USB_PMC_Control
{
    partial class MainGUI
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainGUI));
            this.tsc_UI_Controls = new System.Windows.Forms.ToolStripContainer();
            this.sstrip_Program = new System.Windows.Forms.StatusStrip();
            this.tssl_Status = new System.Windows.Forms.ToolStripStatusLabel();
            this.tspgb_Transfer = new System.Windows.Forms.ToolStripProgressBar();
            this.tssl_Progress = new System.Windows.Forms.ToolStripStatusLabel();
            this.ts_Controls = new System.Windows.Forms.ToolStrip();
            this.tsb_LoadFile = new System.Windows.Forms.ToolStripButton();
            this.tsb_SaveFile = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsb_ReadCurrLayerFromPMC = new System.Windows.Forms.ToolStripButton();
            this.tsb_WriteCurrLayerToPMC = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsb_ReadAllLayersFromPMC = new System.Windows.Forms.ToolStripButton();
            this.tsb_WriteAllLayersToPMC = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsb_ReadCfg = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.tsb_LogFiles = new System.Windows.Forms.ToolStripButton();
            this.tsl_ProgramMode = new System.Windows.Forms.ToolStripLabel();
            this.tsb_PGM = new System.Windows.Forms.ToolStripButton();
            this.tsb_PGM_Stop = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.ts_AlwaysActive = new System.Windows.Forms.ToolStrip();
            this.tsb_Info = new System.Windows.Forms.ToolStripButton();
            this.tsb_FindDevice = new System.Windows.Forms.ToolStripButton();
            this.tsc_UI_Controls.BottomToolStripPanel.SuspendLayout();
            this.tsc_UI_Controls.TopToolStripPanel.SuspendLayout();
            this.tsc_UI_Controls.SuspendLayout();
            this.sstrip_Program.SuspendLayout();
            this.ts_Controls.SuspendLayout();
            this.ts_AlwaysActive.SuspendLayout();
            this.SuspendLayout();
            // 
            // tsc_UI_Controls
            // 
            // 
            // tsc_UI_Controls.BottomToolStripPanel
            // 
            this.tsc_UI_Controls.BottomToolStripPanel.Controls.Add(this.sstrip_Program);
            // 
            // tsc_UI_Controls.ContentPanel
            // 
            this.tsc_UI_Controls.ContentPanel.Size = new System.Drawing.Size(1384, 810);
            this.tsc_UI_Controls.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tsc_UI_Controls.Location = new System.Drawing.Point(0, 0);
            this.tsc_UI_Controls.Name = "tsc_UI_Controls";
            this.tsc_UI_Controls.Size = new System.Drawing.Size(1384, 861);
            this.tsc_UI_Controls.TabIndex = 0;
            this.tsc_UI_Controls.Text = "toolStripContainer1";
            // 
            // tsc_UI_Controls.TopToolStripPanel
            // 
            this.tsc_UI_Controls.TopToolStripPanel.BackColor = System.Drawing.Color.LightBlue;
            this.tsc_UI_Controls.TopToolStripPanel.Controls.Add(this.ts_Controls);
            this.tsc_UI_Controls.TopToolStripPanel.Controls.Add(this.ts_AlwaysActive);
            // 
            // sstrip_Program
            // 
            this.sstrip_Program.Dock = System.Windows.Forms.DockStyle.None;
            this.sstrip_Program.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tssl_Status,
            this.tspgb_Transfer,
            this.tssl_Progress});
            this.sstrip_Program.Location = new System.Drawing.Point(0, 0);
            this.sstrip_Program.Name = "sstrip_Program";
            this.sstrip_Program.Size = new System.Drawing.Size(1384, 22);
            this.sstrip_Program.TabIndex = 0;
            // 
            // tssl_Status
            // 
            this.tssl_Status.BackColor = System.Drawing.Color.Red;
            this.tssl_Status.Name = "tssl_Status";
            this.tssl_Status.Size = new System.Drawing.Size(79, 17);
            this.tssl_Status.Text = "Disconnected";
            // 
            // tspgb_Transfer
            // 
            this.tspgb_Transfer.Name = "tspgb_Transfer";
            this.tspgb_Transfer.Size = new System.Drawing.Size(200, 16);
            // 
            // tssl_Progress
            // 
            this.tssl_Progress.Name = "tssl_Progress";
            this.tssl_Progress.Size = new System.Drawing.Size(52, 17);
            this.tssl_Progress.Text = "Progress";
            // 
            // ts_Controls
            // 
            this.ts_Controls.BackColor = System.Drawing.Color.LightBlue;
            this.ts_Controls.Dock = System.Windows.Forms.DockStyle.None;
            this.ts_Controls.Enabled = false;
            this.ts_Controls.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.ts_Controls.ImageScalingSize = new System.Drawing.Size(22, 22);
            this.ts_Controls.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsb_LoadFile,
            this.tsb_SaveFile,
            this.toolStripSeparator1,
            this.tsb_ReadCurrLayerFromPMC,
            this.tsb_WriteCurrLayerToPMC,
            this.toolStripSeparator2,
            this.tsb_ReadAllLayersFromPMC,
            this.tsb_WriteAllLayersToPMC,
            this.toolStripSeparator3,
            this.tsb_ReadCfg,
            this.toolStripSeparator5,
            this.tsb_LogFiles,
            this.tsl_ProgramMode,
            this.tsb_PGM,
            this.tsb_PGM_Stop,
            this.toolStripSeparator6});
            this.ts_Controls.Location = new System.Drawing.Point(3, 0);
            this.ts_Controls.Name = "ts_Controls";
            this.ts_Controls.Size = new System.Drawing.Size(387, 29);
            this.ts_Controls.TabIndex = 23;
            this.ts_Controls.Text = "ts_Controls";
            // 
            // tsb_LoadFile
            // 
            this.tsb_LoadFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsb_LoadFile.Image = ((System.Drawing.Image)(resources.GetObject("tsb_LoadFile.Image")));
            this.tsb_LoadFile.ImageTransparentColor = System.Drawing.Color.White;
            this.tsb_LoadFile.Name = "tsb_LoadFile";
            this.tsb_LoadFile.Size = new System.Drawing.Size(26, 26);
            this.tsb_LoadFile.Text = "toolStripButton1";
            this.tsb_LoadFile.ToolTipText = "Open PMC key layer and configuration file.";
            this.tsb_LoadFile.Click += new System.EventHandler(this.tsb_LoadFile_Click);
            // 
            // tsb_SaveFile
            // 
            this.tsb_SaveFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsb_SaveFile.Image = global::Zenmelor.USB_PMC_Control.Properties.Resources.Save_file_24x;
            this.tsb_SaveFile.ImageTransparentColor = System.Drawing.Color.White;
            this.tsb_SaveFile.Name = "tsb_SaveFile";
            this.tsb_SaveFile.Size = new System.Drawing.Size(26, 26);
            this.tsb_SaveFile.Text = "toolStripButton1";
            this.tsb_SaveFile.ToolTipText = "Save PMC key layer and configuration to file.";
            this.tsb_SaveFile.Click += new System.EventHandler(this.tsb_SaveFile_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 29);
            // 
            // tsb_ReadCurrLayerFromPMC
            // 
            this.tsb_ReadCurrLayerFromPMC.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsb_ReadCurrLayerFromPMC.Image = global::Zenmelor.USB_PMC_Control.Properties.Resources.layer_read_single;
            this.tsb_ReadCurrLayerFromPMC.ImageTransparentColor = System.Drawing.Color.White;
            this.tsb_ReadCurrLayerFromPMC.Name = "tsb_ReadCurrLayerFromPMC";
            this.tsb_ReadCurrLayerFromPMC.Size = new System.Drawing.Size(26, 26);
            this.tsb_ReadCurrLayerFromPMC.Text = "toolStripButton1";
            this.tsb_ReadCurrLayerFromPMC.ToolTipText = "Read current key layer from PMC";
            this.tsb_ReadCurrLayerFromPMC.Click += new System.EventHandler(this.tsb_ReadCurrLayerFromPMC_Click);
            // 
            // tsb_WriteCurrLayerToPMC
            // 
            this.tsb_WriteCurrLayerToPMC.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsb_WriteCurrLayerToPMC.Enabled = false;
            this.tsb_WriteCurrLayerToPMC.Image = global::Zenmelor.USB_PMC_Control.Properties.Resources.layer_write_single;
            this.tsb_WriteCurrLayerToPMC.ImageTransparentColor = System.Drawing.Color.White;
            this.tsb_WriteCurrLayerToPMC.Name = "tsb_WriteCurrLayerToPMC";
            this.tsb_WriteCurrLayerToPMC.Size = new System.Drawing.Size(26, 26);
            this.tsb_WriteCurrLayerToPMC.Text = "toolStripButton2";
            this.tsb_WriteCurrLayerToPMC.ToolTipText = "Write current key layer to PMC";
            this.tsb_WriteCurrLayerToPMC.Click += new System.EventHandler(this.tsb_WriteCurrLayerToPMC_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 29);
            // 
            // tsb_ReadAllLayersFromPMC
            // 
            this.tsb_ReadAllLayersFromPMC.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsb_ReadAllLayersFromPMC.Image = global::Zenmelor.USB_PMC_Control.Properties.Resources.layer_read_all;
            this.tsb_ReadAllLayersFromPMC.ImageTransparentColor = System.Drawing.Color.White;
            this.tsb_ReadAllLayersFromPMC.Name = "tsb_ReadAllLayersFromPMC";
            this.tsb_ReadAllLayersFromPMC.Size = new System.Drawing.Size(26, 26);
            this.tsb_ReadAllLayersFromPMC.Text = "toolStripButton1";
            this.tsb_ReadAllLayersFromPMC.ToolTipText = "Read all key layers from PMC";
            this.tsb_ReadAllLayersFromPMC.Click += new System.EventHandler(this.tsb_ReadAllLayersFromPMC_Click);
            // 
            // tsb_WriteAllLayersToPMC
            // 
            this.tsb_WriteAllLayersToPMC.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsb_WriteAllLayersToPMC.Enabled = false;
            this.tsb_WriteAllLayersToPMC.Image = global::Zenmelor.USB_PMC_Control.Properties.Resources.layer_write_all;
            this.tsb_WriteAllLayersToPMC.ImageTransparentColor = System.Drawing.Color.White;
            this.tsb_WriteAllLayersToPMC.Name = "tsb_WriteAllLayersToPMC";
            this.tsb_WriteAllLayersToPMC.Size = new System.Drawing.Size(26, 26);
            this.tsb_WriteAllLayersToPMC.Text = "toolStripButton1";
            this.tsb_WriteAllLayersToPMC.ToolTipText = "Write all key layers to PMC";
            this.tsb_WriteAllLayersToPMC.Click += new System.EventHandler(this.tsb_WriteAllLayersToPMC_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 29);
            // 
            // tsb_ReadCfg
            // 
            this.tsb_ReadCfg.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsb_ReadCfg.Image = global::Zenmelor.USB_PMC_Control.Properties.Resources.Settings_24x;
            this.tsb_ReadCfg.ImageTransparentColor = System.Drawing.Color.White;
            this.tsb_ReadCfg.Name = "tsb_ReadCfg";
            this.tsb_ReadCfg.Size = new System.Drawing.Size(26, 26);
            this.tsb_ReadCfg.Text = "toolStripButton1";
            this.tsb_ReadCfg.ToolTipText = "Read configuration from PMC";
            this.tsb_ReadCfg.Click += new System.EventHandler(this.tsb_ReadCfg_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 29);
            // 
            // tsb_LogFiles
            // 
            this.tsb_LogFiles.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsb_LogFiles.Image = ((System.Drawing.Image)(resources.GetObject("tsb_LogFiles.Image")));
            this.tsb_LogFiles.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsb_LogFiles.Name = "tsb_LogFiles";
            this.tsb_LogFiles.Size = new System.Drawing.Size(26, 26);
            this.tsb_LogFiles.Text = "toolStripButton1";
            this.tsb_LogFiles.ToolTipText = "Open log file folder";
            this.tsb_LogFiles.Click += new System.EventHandler(this.tsb_LogFiles_Click);
            // 
            // tsl_ProgramMode
            // 
            this.tsl_ProgramMode.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tsl_ProgramMode.Name = "tsl_ProgramMode";
            this.tsl_ProgramMode.Size = new System.Drawing.Size(94, 26);
            this.tsl_ProgramMode.Text = "Normal mode";
            // 
            // tsb_PGM
            // 
            this.tsb_PGM.BackColor = System.Drawing.Color.Transparent;
            this.tsb_PGM.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsb_PGM.Image = global::Zenmelor.USB_PMC_Control.Properties.Resources.RecON_24x;
            this.tsb_PGM.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsb_PGM.Name = "tsb_PGM";
            this.tsb_PGM.Size = new System.Drawing.Size(26, 26);
            this.tsb_PGM.ToolTipText = "Start program mode";
            this.tsb_PGM.Click += new System.EventHandler(this.tsb_PGM_Click);
            // 
            // tsb_PGM_Stop
            // 
            this.tsb_PGM_Stop.BackColor = System.Drawing.Color.Transparent;
            this.tsb_PGM_Stop.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsb_PGM_Stop.Image = global::Zenmelor.USB_PMC_Control.Properties.Resources.RecOFF_24x;
            this.tsb_PGM_Stop.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsb_PGM_Stop.Name = "tsb_PGM_Stop";
            this.tsb_PGM_Stop.Size = new System.Drawing.Size(26, 26);
            this.tsb_PGM_Stop.ToolTipText = "Stop program mode";
            this.tsb_PGM_Stop.Click += new System.EventHandler(this.tsb_PGM_Stop_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 29);
            // 
            // ts_AlwaysActive
            // 
            this.ts_AlwaysActive.BackColor = System.Drawing.Color.LightBlue;
            this.ts_AlwaysActive.Dock = System.Windows.Forms.DockStyle.None;
            this.ts_AlwaysActive.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.ts_AlwaysActive.ImageScalingSize = new System.Drawing.Size(22, 22);
            this.ts_AlwaysActive.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsb_Info,
            this.tsb_FindDevice});
            this.ts_AlwaysActive.Location = new System.Drawing.Point(390, 0);
            this.ts_AlwaysActive.Name = "ts_AlwaysActive";
            this.ts_AlwaysActive.Size = new System.Drawing.Size(86, 29);
            this.ts_AlwaysActive.TabIndex = 24;
            // 
            // tsb_Info
            // 
            this.tsb_Info.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsb_Info.Image = global::Zenmelor.USB_PMC_Control.Properties.Resources.Info_24x;
            this.tsb_Info.ImageTransparentColor = System.Drawing.Color.White;
            this.tsb_Info.Name = "tsb_Info";
            this.tsb_Info.Size = new System.Drawing.Size(26, 26);
            this.tsb_Info.Text = "toolStripButton1";
            this.tsb_Info.ToolTipText = "Info";
            this.tsb_Info.Click += new System.EventHandler(this.tsb_Info_Click);
            // 
            // tsb_FindDevice
            // 
            this.tsb_FindDevice.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsb_FindDevice.Image = global::Zenmelor.USB_PMC_Control.Properties.Resources.Search_24x;
            this.tsb_FindDevice.ImageTransparentColor = System.Drawing.Color.White;
            this.tsb_FindDevice.Name = "tsb_FindDevice";
            this.tsb_FindDevice.Size = new System.Drawing.Size(26, 26);
            this.tsb_FindDevice.Text = "toolStripButton3";
            this.tsb_FindDevice.ToolTipText = "Find an USB-PMC device";
            this.tsb_FindDevice.Click += new System.EventHandler(this.tsb_FindDevice_Click);
            // 
            // MainGUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(1384, 861);
            this.Controls.Add(this.tsc_UI_Controls);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MainGUI";
            this.Text = "Form1";
            this.Shown += new System.EventHandler(this.MainGUI_Shown);
            this.tsc_UI_Controls.BottomToolStripPanel.ResumeLayout(false);
            this.tsc_UI_Controls.BottomToolStripPanel.PerformLayout();
            this.tsc_UI_Controls.TopToolStripPanel.ResumeLayout(false);
            this.tsc_UI_Controls.TopToolStripPanel.PerformLayout();
            this.tsc_UI_Controls.ResumeLayout(false);
            this.tsc_UI_Controls.PerformLayout();
            this.sstrip_Program.ResumeLayout(false);
            this.sstrip_Program.PerformLayout();
            this.ts_Controls.ResumeLayout(false);
            this.ts_Controls.PerformLayout();
            this.ts_AlwaysActive.ResumeLayout(false);
            this.ts_AlwaysActive.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ToolStripContainer tsc_UI_Controls;
        private System.Windows.Forms.ToolStrip ts_Controls;
        private System.Windows.Forms.ToolStripButton tsb_LoadFile;
        private System.Windows.Forms.ToolStripButton tsb_SaveFile;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tsb_ReadCurrLayerFromPMC;
        private System.Windows.Forms.ToolStripButton tsb_WriteCurrLayerToPMC;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton tsb_ReadAllLayersFromPMC;
        private System.Windows.Forms.ToolStripButton tsb_WriteAllLayersToPMC;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton tsb_ReadCfg;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.StatusStrip sstrip_Program;
        private System.Windows.Forms.ToolStripProgressBar tspgb_Transfer;
        private System.Windows.Forms.ToolStripStatusLabel tssl_Status;
        private System.Windows.Forms.ToolStripButton tsb_LogFiles;
        private System.Windows.Forms.ToolStripStatusLabel tssl_Progress;
        private System.Windows.Forms.ToolStripButton tsb_PGM;
        private System.Windows.Forms.ToolStrip ts_AlwaysActive;
        private System.Windows.Forms.ToolStripButton tsb_FindDevice;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripButton tsb_PGM_Stop;
        private System.Windows.Forms.ToolStripLabel tsl_ProgramMode;
        private System.Windows.Forms.ToolStripButton tsb_Info;
    }
}
