namespace Zenmelor.Utils.UserInterfaces
{
    partial class Connection_SerialUI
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
            this.label1 = new System.Windows.Forms.Label();
            this.tb_Connection_Name = new System.Windows.Forms.TextBox();
            this.cb_Port = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.but_Connection_Settings = new System.Windows.Forms.Button();
            this.but_Connection_Settings_Advanced = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.cb_Baud = new System.Windows.Forms.ComboBox();
            this.but_Connect = new System.Windows.Forms.Button();
            this.p_Settings = new System.Windows.Forms.Panel();
            this.p_Settings.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(3, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(48, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "Name:";
            // 
            // tb_Connection_Name
            // 
            this.tb_Connection_Name.Location = new System.Drawing.Point(57, 2);
            this.tb_Connection_Name.MaxLength = 15;
            this.tb_Connection_Name.Name = "tb_Connection_Name";
            this.tb_Connection_Name.Size = new System.Drawing.Size(108, 20);
            this.tb_Connection_Name.TabIndex = 1;
            this.tb_Connection_Name.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.tb_Connection_Name.TextChanged += new System.EventHandler(this.tb_Connection_Name_TextChanged);
            // 
            // cb_Port
            // 
            this.cb_Port.FormattingEnabled = true;
            this.cb_Port.Location = new System.Drawing.Point(57, 28);
            this.cb_Port.Name = "cb_Port";
            this.cb_Port.Size = new System.Drawing.Size(108, 21);
            this.cb_Port.TabIndex = 2;
            this.cb_Port.SelectedIndexChanged += new System.EventHandler(this.cb_Port_SelectedIndexChanged);
            this.cb_Port.Click += new System.EventHandler(this.cb_Port_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(3, 29);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(35, 16);
            this.label2.TabIndex = 3;
            this.label2.Text = "Port:";
            // 
            // but_Connection_Settings
            // 
            this.but_Connection_Settings.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.but_Connection_Settings.Location = new System.Drawing.Point(6, 82);
            this.but_Connection_Settings.Name = "but_Connection_Settings";
            this.but_Connection_Settings.Size = new System.Drawing.Size(75, 27);
            this.but_Connection_Settings.TabIndex = 4;
            this.but_Connection_Settings.Text = "Settings";
            this.but_Connection_Settings.UseVisualStyleBackColor = true;
            this.but_Connection_Settings.Click += new System.EventHandler(this.but_Connection_Settings_Click);
            // 
            // but_Connection_Settings_Advanced
            // 
            this.but_Connection_Settings_Advanced.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.but_Connection_Settings_Advanced.Location = new System.Drawing.Point(87, 82);
            this.but_Connection_Settings_Advanced.Name = "but_Connection_Settings_Advanced";
            this.but_Connection_Settings_Advanced.Size = new System.Drawing.Size(78, 27);
            this.but_Connection_Settings_Advanced.TabIndex = 5;
            this.but_Connection_Settings_Advanced.Text = "Advanced";
            this.but_Connection_Settings_Advanced.UseVisualStyleBackColor = true;
            this.but_Connection_Settings_Advanced.Click += new System.EventHandler(this.but_Connection_Settings_Advanced_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(3, 56);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(43, 16);
            this.label3.TabIndex = 7;
            this.label3.Text = "Baud:";
            // 
            // cb_Baud
            // 
            this.cb_Baud.FormattingEnabled = true;
            this.cb_Baud.Location = new System.Drawing.Point(57, 55);
            this.cb_Baud.Name = "cb_Baud";
            this.cb_Baud.Size = new System.Drawing.Size(108, 21);
            this.cb_Baud.TabIndex = 6;
            this.cb_Baud.SelectedIndexChanged += new System.EventHandler(this.cb_Baud_SelectedIndexChanged);
            // 
            // but_Connect
            // 
            this.but_Connect.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.but_Connect.Location = new System.Drawing.Point(9, 118);
            this.but_Connect.Name = "but_Connect";
            this.but_Connect.Size = new System.Drawing.Size(159, 40);
            this.but_Connect.TabIndex = 8;
            this.but_Connect.Text = "Connect";
            this.but_Connect.UseVisualStyleBackColor = true;
            this.but_Connect.Click += new System.EventHandler(this.but_Connect_Click);
            // 
            // p_Settings
            // 
            this.p_Settings.Controls.Add(this.but_Connection_Settings_Advanced);
            this.p_Settings.Controls.Add(this.label1);
            this.p_Settings.Controls.Add(this.label3);
            this.p_Settings.Controls.Add(this.tb_Connection_Name);
            this.p_Settings.Controls.Add(this.cb_Baud);
            this.p_Settings.Controls.Add(this.cb_Port);
            this.p_Settings.Controls.Add(this.label2);
            this.p_Settings.Controls.Add(this.but_Connection_Settings);
            this.p_Settings.Location = new System.Drawing.Point(3, 3);
            this.p_Settings.Name = "p_Settings";
            this.p_Settings.Size = new System.Drawing.Size(173, 116);
            this.p_Settings.TabIndex = 9;
            // 
            // Connection_SerialUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.p_Settings);
            this.Controls.Add(this.but_Connect);
            this.Name = "Connection_SerialUI";
            this.Size = new System.Drawing.Size(175, 165);
            this.p_Settings.ResumeLayout(false);
            this.p_Settings.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tb_Connection_Name;
        private System.Windows.Forms.ComboBox cb_Port;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button but_Connection_Settings;
        private System.Windows.Forms.Button but_Connection_Settings_Advanced;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cb_Baud;
        private System.Windows.Forms.Button but_Connect;
        private System.Windows.Forms.Panel p_Settings;
    }
}
