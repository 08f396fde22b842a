namespace Zenmelor.QuanoRen.Data
{
    partial class Config_Edit_Argument_UI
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
            this.l_Arg_Name = new System.Windows.Forms.Label();
            this.gb_Description = new System.Windows.Forms.GroupBox();
            this.tb_Information = new System.Windows.Forms.TextBox();
            this.but_Default = new System.Windows.Forms.Button();
            this.gb_Description.SuspendLayout();
            this.SuspendLayout();
            // 
            // l_Arg_Name
            // 
            this.l_Arg_Name.AutoSize = true;
            this.l_Arg_Name.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.l_Arg_Name.Location = new System.Drawing.Point(13, 13);
            this.l_Arg_Name.Name = "l_Arg_Name";
            this.l_Arg_Name.Size = new System.Drawing.Size(99, 24);
            this.l_Arg_Name.TabIndex = 0;
            this.l_Arg_Name.Text = "Name: xyz";
            // 
            // gb_Description
            // 
            this.gb_Description.Controls.Add(this.tb_Information);
            this.gb_Description.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gb_Description.Location = new System.Drawing.Point(17, 131);
            this.gb_Description.Name = "gb_Description";
            this.gb_Description.Size = new System.Drawing.Size(411, 281);
            this.gb_Description.TabIndex = 1;
            this.gb_Description.TabStop = false;
            this.gb_Description.Text = "Description";
            // 
            // tb_Information
            // 
            this.tb_Information.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tb_Information.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tb_Information.Location = new System.Drawing.Point(3, 22);
            this.tb_Information.Multiline = true;
            this.tb_Information.Name = "tb_Information";
            this.tb_Information.ReadOnly = true;
            this.tb_Information.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.tb_Information.Size = new System.Drawing.Size(405, 256);
            this.tb_Information.TabIndex = 0;
            // 
            // but_Default
            // 
            this.but_Default.Location = new System.Drawing.Point(17, 102);
            this.but_Default.Name = "but_Default";
            this.but_Default.Size = new System.Drawing.Size(75, 23);
            this.but_Default.TabIndex = 3;
            this.but_Default.Text = "Default";
            this.but_Default.UseVisualStyleBackColor = true;
            this.but_Default.Click += new System.EventHandler(this.but_Default_Click);
            // 
            // Config_Edit_Argument_UI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.but_Default);
            this.Controls.Add(this.gb_Description);
            this.Controls.Add(this.l_Arg_Name);
            this.Name = "Config_Edit_Argument_UI";
            this.Size = new System.Drawing.Size(447, 437);
            this.gb_Description.ResumeLayout(false);
            this.gb_Description.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label l_Arg_Name;
        private System.Windows.Forms.GroupBox gb_Description;
        private System.Windows.Forms.TextBox tb_Information;
        private System.Windows.Forms.Button but_Default;
    }
}
