namespace Zenmelor.USB_PMC_Control.UI
{
    partial class USB_PMC_Info_UI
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
            this.but_UDM = new System.Windows.Forms.Button();
            this.l_Firmware = new System.Windows.Forms.Label();
            this.l_FS = new System.Windows.Forms.Label();
            this.l_HW_SN = new System.Windows.Forms.Label();
            this.but_SetSN = new System.Windows.Forms.Button();
            this.tb_SN = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // but_UDM
            // 
            this.but_UDM.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.but_UDM.Location = new System.Drawing.Point(0, 95);
            this.but_UDM.Name = "but_UDM";
            this.but_UDM.Size = new System.Drawing.Size(160, 34);
            this.but_UDM.TabIndex = 1;
            this.but_UDM.Text = "Update manager";
            this.but_UDM.UseVisualStyleBackColor = true;
            this.but_UDM.Click += new System.EventHandler(this.but_UDM_Click);
            // 
            // l_Firmware
            // 
            this.l_Firmware.AutoSize = true;
            this.l_Firmware.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.l_Firmware.Location = new System.Drawing.Point(3, 72);
            this.l_Firmware.Name = "l_Firmware";
            this.l_Firmware.Size = new System.Drawing.Size(137, 20);
            this.l_Firmware.TabIndex = 2;
            this.l_Firmware.Text = "Firmware: v0.0.0.0";
            // 
            // l_FS
            // 
            this.l_FS.AutoSize = true;
            this.l_FS.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.l_FS.Location = new System.Drawing.Point(3, 10);
            this.l_FS.Name = "l_FS";
            this.l_FS.Size = new System.Drawing.Size(84, 20);
            this.l_FS.TabIndex = 3;
            this.l_FS.Text = "FS000000";
            // 
            // l_HW_SN
            // 
            this.l_HW_SN.AutoSize = true;
            this.l_HW_SN.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.l_HW_SN.Location = new System.Drawing.Point(3, 33);
            this.l_HW_SN.Name = "l_HW_SN";
            this.l_HW_SN.Size = new System.Drawing.Size(39, 20);
            this.l_HW_SN.TabIndex = 4;
            this.l_HW_SN.Text = "S/N:";
            // 
            // but_SetSN
            // 
            this.but_SetSN.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.but_SetSN.Location = new System.Drawing.Point(93, 10);
            this.but_SetSN.Name = "but_SetSN";
            this.but_SetSN.Size = new System.Drawing.Size(61, 20);
            this.but_SetSN.TabIndex = 5;
            this.but_SetSN.Text = "Set";
            this.but_SetSN.UseVisualStyleBackColor = true;
            this.but_SetSN.Click += new System.EventHandler(this.but_SetSN_Click);
            // 
            // tb_SN
            // 
            this.tb_SN.Location = new System.Drawing.Point(48, 33);
            this.tb_SN.MaxLength = 23;
            this.tb_SN.Name = "tb_SN";
            this.tb_SN.ReadOnly = true;
            this.tb_SN.Size = new System.Drawing.Size(125, 20);
            this.tb_SN.TabIndex = 6;
            this.tb_SN.Text = "00 00 00 00 00 00 00 00";
            // 
            // USB_PMC_Info_UI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tb_SN);
            this.Controls.Add(this.but_SetSN);
            this.Controls.Add(this.l_HW_SN);
            this.Controls.Add(this.l_FS);
            this.Controls.Add(this.l_Firmware);
            this.Controls.Add(this.but_UDM);
            this.Name = "USB_PMC_Info_UI";
            this.Size = new System.Drawing.Size(602, 132);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button but_UDM;
        private System.Windows.Forms.Label l_Firmware;
        private System.Windows.Forms.Label l_FS;
        private System.Windows.Forms.Label l_HW_SN;
        private System.Windows.Forms.Button but_SetSN;
        private System.Windows.Forms.TextBox tb_SN;
    }
}
