namespace Zenmelor.USB_PMC_Control.UI
{
    partial class Key_UI
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.but_Set_Key = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // but_Set_Key
            // 
            this.but_Set_Key.Dock = System.Windows.Forms.DockStyle.Fill;
            this.but_Set_Key.Location = new System.Drawing.Point(0, 0);
            this.but_Set_Key.Name = "but_Set_Key";
            this.but_Set_Key.Size = new System.Drawing.Size(50, 50);
            this.but_Set_Key.TabIndex = 0;
            this.but_Set_Key.Text = "button1";
            this.but_Set_Key.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.but_Set_Key.UseVisualStyleBackColor = true;
            this.but_Set_Key.MouseClick += new System.Windows.Forms.MouseEventHandler(this.but_Set_Key_MouseClick);
            // 
            // Key_UI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.but_Set_Key);
            this.Name = "Key_UI";
            this.Size = new System.Drawing.Size(50, 50);
            this.Load += new System.EventHandler(this.Key_UI_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button but_Set_Key;
    }
}
