namespace Zenmelor.Utils.Forms
{
    partial class Settings_Connection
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.l_Receive_EOT = new System.Windows.Forms.Label();
            this.cb_Receive_EOT = new System.Windows.Forms.ComboBox();
            this.but_Ok = new System.Windows.Forms.Button();
            this.but_Abort = new System.Windows.Forms.Button();
            this.cb_Send_EOT = new System.Windows.Forms.ComboBox();
            this.l_Send_EOT = new System.Windows.Forms.Label();
            this.l_RxBuffer = new System.Windows.Forms.Label();
            this.nud_RxBuffer = new System.Windows.Forms.NumericUpDown();
            this.nud_TxBuffer = new System.Windows.Forms.NumericUpDown();
            this.l_TxBuffer = new System.Windows.Forms.Label();
            this.nud_TxTimeout = new System.Windows.Forms.NumericUpDown();
            this.l_TxTimeout = new System.Windows.Forms.Label();
            this.nud_RxTimeout = new System.Windows.Forms.NumericUpDown();
            this.l_RxTimeout = new System.Windows.Forms.Label();
            this.cb_AutoReconnect = new System.Windows.Forms.CheckBox();
            this.nud_ReplyTimeout = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.chk_ByteMode = new System.Windows.Forms.CheckBox();
            this.chk_NoDelay = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.nud_RxBuffer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_TxBuffer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_TxTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_RxTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_ReplyTimeout)).BeginInit();
            this.SuspendLayout();
            // 
            // l_Receive_EOT
            // 
            this.l_Receive_EOT.AutoSize = true;
            this.l_Receive_EOT.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.l_Receive_EOT.Location = new System.Drawing.Point(12, 9);
            this.l_Receive_EOT.Name = "l_Receive_EOT";
            this.l_Receive_EOT.Size = new System.Drawing.Size(111, 20);
            this.l_Receive_EOT.TabIndex = 0;
            this.l_Receive_EOT.Text = "Receive_EOT:";
            // 
            // cb_Receive_EOT
            // 
            this.cb_Receive_EOT.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cb_Receive_EOT.FormattingEnabled = true;
            this.cb_Receive_EOT.Location = new System.Drawing.Point(129, 9);
            this.cb_Receive_EOT.Name = "cb_Receive_EOT";
            this.cb_Receive_EOT.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.cb_Receive_EOT.Size = new System.Drawing.Size(121, 24);
            this.cb_Receive_EOT.TabIndex = 1;
            this.cb_Receive_EOT.SelectedIndexChanged += new System.EventHandler(this.cb_Receive_EOT_SelectedIndexChanged);
            // 
            // but_Ok
            // 
            this.but_Ok.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.but_Ok.Location = new System.Drawing.Point(16, 276);
            this.but_Ok.Name = "but_Ok";
            this.but_Ok.Size = new System.Drawing.Size(90, 30);
            this.but_Ok.TabIndex = 7;
            this.but_Ok.Text = "OK";
            this.but_Ok.UseVisualStyleBackColor = true;
            this.but_Ok.Click += new System.EventHandler(this.but_Ok_Click);
            // 
            // but_Abort
            // 
            this.but_Abort.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.but_Abort.Location = new System.Drawing.Point(129, 276);
            this.but_Abort.Name = "but_Abort";
            this.but_Abort.Size = new System.Drawing.Size(90, 30);
            this.but_Abort.TabIndex = 8;
            this.but_Abort.Text = "Abort";
            this.but_Abort.UseVisualStyleBackColor = true;
            this.but_Abort.Click += new System.EventHandler(this.but_Abort_Click);
            // 
            // cb_Send_EOT
            // 
            this.cb_Send_EOT.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cb_Send_EOT.FormattingEnabled = true;
            this.cb_Send_EOT.Location = new System.Drawing.Point(129, 38);
            this.cb_Send_EOT.Name = "cb_Send_EOT";
            this.cb_Send_EOT.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.cb_Send_EOT.Size = new System.Drawing.Size(121, 24);
            this.cb_Send_EOT.TabIndex = 10;
            this.cb_Send_EOT.SelectedIndexChanged += new System.EventHandler(this.cb_Send_EOT_SelectedIndexChanged);
            // 
            // l_Send_EOT
            // 
            this.l_Send_EOT.AutoSize = true;
            this.l_Send_EOT.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.l_Send_EOT.Location = new System.Drawing.Point(12, 38);
            this.l_Send_EOT.Name = "l_Send_EOT";
            this.l_Send_EOT.Size = new System.Drawing.Size(92, 20);
            this.l_Send_EOT.TabIndex = 9;
            this.l_Send_EOT.Text = "Send_EOT:";
            // 
            // l_RxBuffer
            // 
            this.l_RxBuffer.AutoSize = true;
            this.l_RxBuffer.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.l_RxBuffer.Location = new System.Drawing.Point(12, 71);
            this.l_RxBuffer.Name = "l_RxBuffer";
            this.l_RxBuffer.Size = new System.Drawing.Size(118, 20);
            this.l_RxBuffer.TabIndex = 11;
            this.l_RxBuffer.Text = "RxBuffer [byte]:";
            // 
            // nud_RxBuffer
            // 
            this.nud_RxBuffer.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nud_RxBuffer.Location = new System.Drawing.Point(129, 71);
            this.nud_RxBuffer.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.nud_RxBuffer.Name = "nud_RxBuffer";
            this.nud_RxBuffer.Size = new System.Drawing.Size(121, 22);
            this.nud_RxBuffer.TabIndex = 12;
            this.nud_RxBuffer.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nud_RxBuffer.Value = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nud_RxBuffer.ValueChanged += new System.EventHandler(this.nud_RxBuffer_ValueChanged);
            // 
            // nud_TxBuffer
            // 
            this.nud_TxBuffer.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nud_TxBuffer.Location = new System.Drawing.Point(129, 96);
            this.nud_TxBuffer.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.nud_TxBuffer.Name = "nud_TxBuffer";
            this.nud_TxBuffer.Size = new System.Drawing.Size(121, 22);
            this.nud_TxBuffer.TabIndex = 14;
            this.nud_TxBuffer.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nud_TxBuffer.Value = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nud_TxBuffer.ValueChanged += new System.EventHandler(this.nud_TxBuffer_ValueChanged);
            // 
            // l_TxBuffer
            // 
            this.l_TxBuffer.AutoSize = true;
            this.l_TxBuffer.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.l_TxBuffer.Location = new System.Drawing.Point(12, 96);
            this.l_TxBuffer.Name = "l_TxBuffer";
            this.l_TxBuffer.Size = new System.Drawing.Size(115, 20);
            this.l_TxBuffer.TabIndex = 13;
            this.l_TxBuffer.Text = "TxBuffer [byte]:";
            // 
            // nud_TxTimeout
            // 
            this.nud_TxTimeout.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nud_TxTimeout.Location = new System.Drawing.Point(129, 154);
            this.nud_TxTimeout.Maximum = new decimal(new int[] {
            60000,
            0,
            0,
            0});
            this.nud_TxTimeout.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            this.nud_TxTimeout.Name = "nud_TxTimeout";
            this.nud_TxTimeout.Size = new System.Drawing.Size(121, 22);
            this.nud_TxTimeout.TabIndex = 18;
            this.nud_TxTimeout.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nud_TxTimeout.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nud_TxTimeout.ValueChanged += new System.EventHandler(this.nud_TxTimeout_ValueChanged);
            // 
            // l_TxTimeout
            // 
            this.l_TxTimeout.AutoSize = true;
            this.l_TxTimeout.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.l_TxTimeout.Location = new System.Drawing.Point(12, 154);
            this.l_TxTimeout.Name = "l_TxTimeout";
            this.l_TxTimeout.Size = new System.Drawing.Size(119, 20);
            this.l_TxTimeout.TabIndex = 17;
            this.l_TxTimeout.Text = "TxTimeout [ms]:";
            // 
            // nud_RxTimeout
            // 
            this.nud_RxTimeout.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nud_RxTimeout.Location = new System.Drawing.Point(129, 129);
            this.nud_RxTimeout.Maximum = new decimal(new int[] {
            60000,
            0,
            0,
            0});
            this.nud_RxTimeout.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            this.nud_RxTimeout.Name = "nud_RxTimeout";
            this.nud_RxTimeout.Size = new System.Drawing.Size(121, 22);
            this.nud_RxTimeout.TabIndex = 16;
            this.nud_RxTimeout.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nud_RxTimeout.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nud_RxTimeout.ValueChanged += new System.EventHandler(this.nud_RxTimeout_ValueChanged);
            // 
            // l_RxTimeout
            // 
            this.l_RxTimeout.AutoSize = true;
            this.l_RxTimeout.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.l_RxTimeout.Location = new System.Drawing.Point(12, 129);
            this.l_RxTimeout.Name = "l_RxTimeout";
            this.l_RxTimeout.Size = new System.Drawing.Size(122, 20);
            this.l_RxTimeout.TabIndex = 15;
            this.l_RxTimeout.Text = "RxTimeout [ms]:";
            // 
            // cb_AutoReconnect
            // 
            this.cb_AutoReconnect.AutoSize = true;
            this.cb_AutoReconnect.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cb_AutoReconnect.Location = new System.Drawing.Point(16, 226);
            this.cb_AutoReconnect.Name = "cb_AutoReconnect";
            this.cb_AutoReconnect.Size = new System.Drawing.Size(137, 24);
            this.cb_AutoReconnect.TabIndex = 19;
            this.cb_AutoReconnect.Text = "Auto reconnect";
            this.cb_AutoReconnect.UseVisualStyleBackColor = true;
            this.cb_AutoReconnect.CheckedChanged += new System.EventHandler(this.cb_AutoReconnect_CheckedChanged);
            // 
            // nud_ReplyTimeout
            // 
            this.nud_ReplyTimeout.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nud_ReplyTimeout.Location = new System.Drawing.Point(148, 250);
            this.nud_ReplyTimeout.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.nud_ReplyTimeout.Name = "nud_ReplyTimeout";
            this.nud_ReplyTimeout.Size = new System.Drawing.Size(102, 22);
            this.nud_ReplyTimeout.TabIndex = 21;
            this.nud_ReplyTimeout.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nud_ReplyTimeout.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nud_ReplyTimeout.ValueChanged += new System.EventHandler(this.nud_ReplyTimeout_ValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(12, 249);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(130, 20);
            this.label1.TabIndex = 20;
            this.label1.Text = "Reply timeout [s]:";
            // 
            // chk_ByteMode
            // 
            this.chk_ByteMode.AutoSize = true;
            this.chk_ByteMode.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chk_ByteMode.Location = new System.Drawing.Point(16, 182);
            this.chk_ByteMode.Name = "chk_ByteMode";
            this.chk_ByteMode.Size = new System.Drawing.Size(187, 24);
            this.chk_ByteMode.TabIndex = 22;
            this.chk_ByteMode.Text = "Byte mode (advanced)";
            this.chk_ByteMode.UseVisualStyleBackColor = true;
            this.chk_ByteMode.CheckedChanged += new System.EventHandler(this.chk_ByteMode_CheckedChanged);
            // 
            // chk_NoDelay
            // 
            this.chk_NoDelay.AutoSize = true;
            this.chk_NoDelay.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chk_NoDelay.Location = new System.Drawing.Point(16, 204);
            this.chk_NoDelay.Name = "chk_NoDelay";
            this.chk_NoDelay.Size = new System.Drawing.Size(171, 24);
            this.chk_NoDelay.TabIndex = 23;
            this.chk_NoDelay.Text = "NoDelay (advanced)";
            this.chk_NoDelay.UseVisualStyleBackColor = true;
            this.chk_NoDelay.CheckedChanged += new System.EventHandler(this.chk_NoDelay_CheckedChanged);
            // 
            // Settings_Connection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(257, 317);
            this.ControlBox = false;
            this.Controls.Add(this.chk_NoDelay);
            this.Controls.Add(this.chk_ByteMode);
            this.Controls.Add(this.nud_ReplyTimeout);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cb_AutoReconnect);
            this.Controls.Add(this.nud_TxTimeout);
            this.Controls.Add(this.l_TxTimeout);
            this.Controls.Add(this.nud_RxTimeout);
            this.Controls.Add(this.l_RxTimeout);
            this.Controls.Add(this.nud_TxBuffer);
            this.Controls.Add(this.l_TxBuffer);
            this.Controls.Add(this.nud_RxBuffer);
            this.Controls.Add(this.l_RxBuffer);
            this.Controls.Add(this.cb_Send_EOT);
            this.Controls.Add(this.l_Send_EOT);
            this.Controls.Add(this.but_Abort);
            this.Controls.Add(this.but_Ok);
            this.Controls.Add(this.cb_Receive_EOT);
            this.Controls.Add(this.l_Receive_EOT);
            this.Name = "Settings_Connection";
            this.Text = "Connection Settings";
            ((System.ComponentModel.ISupportInitialize)(this.nud_RxBuffer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_TxBuffer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_TxTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_RxTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_ReplyTimeout)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label l_Receive_EOT;
        private System.Windows.Forms.ComboBox cb_Receive_EOT;
        private System.Windows.Forms.Button but_Ok;
        private System.Windows.Forms.Button but_Abort;
        private System.Windows.Forms.ComboBox cb_Send_EOT;
        private System.Windows.Forms.Label l_Send_EOT;
        private System.Windows.Forms.Label l_RxBuffer;
        private System.Windows.Forms.NumericUpDown nud_RxBuffer;
        private System.Windows.Forms.NumericUpDown nud_TxBuffer;
        private System.Windows.Forms.Label l_TxBuffer;
        private System.Windows.Forms.NumericUpDown nud_TxTimeout;
        private System.Windows.Forms.Label l_TxTimeout;
        private System.Windows.Forms.NumericUpDown nud_RxTimeout;
        private System.Windows.Forms.Label l_RxTimeout;
        private System.Windows.Forms.CheckBox cb_AutoReconnect;
        private System.Windows.Forms.NumericUpDown nud_ReplyTimeout;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox chk_ByteMode;
        private System.Windows.Forms.CheckBox chk_NoDelay;
    }
}
