namespace Zenmelor.Utils.UserInterfaces
{
    partial class ConnectionUI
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
            this.cb_ConnectionType = new System.Windows.Forms.ComboBox();
            this.sc_Connection = new System.Windows.Forms.SplitContainer();
            this.but_Console = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.sc_Connection)).BeginInit();
            this.sc_Connection.Panel1.SuspendLayout();
            this.sc_Connection.SuspendLayout();
            this.SuspendLayout();
            // 
            // cb_ConnectionType
            // 
            this.cb_ConnectionType.FormattingEnabled = true;
            this.cb_ConnectionType.Location = new System.Drawing.Point(3, 3);
            this.cb_ConnectionType.Name = "cb_ConnectionType";
            this.cb_ConnectionType.Size = new System.Drawing.Size(91, 21);
            this.cb_ConnectionType.TabIndex = 0;
            // 
            // sc_Connection
            // 
            this.sc_Connection.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sc_Connection.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.sc_Connection.IsSplitterFixed = true;
            this.sc_Connection.Location = new System.Drawing.Point(0, 0);
            this.sc_Connection.Name = "sc_Connection";
            this.sc_Connection.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // sc_Connection.Panel1
            // 
            this.sc_Connection.Panel1.Controls.Add(this.but_Console);
            this.sc_Connection.Panel1.Controls.Add(this.cb_ConnectionType);
            this.sc_Connection.Size = new System.Drawing.Size(247, 230);
            this.sc_Connection.SplitterDistance = 29;
            this.sc_Connection.TabIndex = 2;
            // 
            // but_Console
            // 
            this.but_Console.Location = new System.Drawing.Point(174, 1);
            this.but_Console.Name = "but_Console";
            this.but_Console.Size = new System.Drawing.Size(68, 23);
            this.but_Console.TabIndex = 2;
            this.but_Console.Text = "Console";
            this.but_Console.UseVisualStyleBackColor = true;
            this.but_Console.Click += new System.EventHandler(this.but_Console_Click);
            // 
            // ConnectionUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.sc_Connection);
            this.Name = "ConnectionUI";
            this.Size = new System.Drawing.Size(247, 230);
            this.Load += new System.EventHandler(this.ConnectionUI_Load);
            this.sc_Connection.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sc_Connection)).EndInit();
            this.sc_Connection.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ComboBox cb_ConnectionType;
        private System.Windows.Forms.SplitContainer sc_Connection;
        private System.Windows.Forms.Button but_Console;
    }
}
