/*
 * Hosts a ConnectionUI filling a topmost window. With the control box turned off, the Close button
 * is the only visible way to dismiss it, and that button only hides the form.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Net.Sockets;
using System.ComponentModel;
using Zenmelor.Communication;

namespace Zenmelor.Utils.UserInterfaces
{
    public class ConnectionForm : Form
    {
        public ConnectionUI connectionUI;
        public ConnectionForm()
        {
            InitializeComponent();
            this.TopMost = true;
        }

        private void but_Hide_Click(object sender, EventArgs e)
        {
            // Hiding rather than closing keeps this form and its connectionUI alive, so the same
            // instance can be shown again.
            this.Hide();
        }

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
            this.connectionUI = new Zenmelor.Utils.UserInterfaces.ConnectionUI();
            this.but_Hide = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // connectionUI
            // 
            this.connectionUI.Dock = System.Windows.Forms.DockStyle.Fill;
            this.connectionUI.Location = new System.Drawing.Point(0, 0);
            this.connectionUI.Name = "connectionUI";
            this.connectionUI.Size = new System.Drawing.Size(249, 200);
            this.connectionUI.TabIndex = 0;
            // 
            // but_Hide
            // 
            this.but_Hide.Location = new System.Drawing.Point(174, 153);
            this.but_Hide.Name = "but_Hide";
            this.but_Hide.Size = new System.Drawing.Size(71, 38);
            this.but_Hide.TabIndex = 1;
            this.but_Hide.Text = "Close";
            this.but_Hide.UseVisualStyleBackColor = true;
            this.but_Hide.Click += new System.EventHandler(this.but_Hide_Click);
            // 
            // ConnectionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(249, 200);
            this.ControlBox = false;
            this.Controls.Add(this.but_Hide);
            this.Controls.Add(this.connectionUI);
            this.Name = "ConnectionForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Connection";
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        private Button but_Hide;
    }
}
