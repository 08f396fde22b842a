/*
 * One-line prompt: the text box starts with the default text, and Input reads its current text, so
 * the caller reads it after the dialog closes.
 */
using System.Windows.Forms;

namespace Zenmelor.Utils.Forms
{
    /// <summary>
    /// InputDialogBox asks for one line of text.
    /// </summary>
    internal class InputDialogBox : Form
    {
        private readonly TextBox tb_Input;

        public string Input { get { return tb_Input.Text; } }

        public InputDialogBox(string defaultInput, string prompt)
        {
            Text = prompt;
            ClientSize = new System.Drawing.Size(300, 75);
            tb_Input = new TextBox { Text = defaultInput, Dock = DockStyle.Top };
            Controls.Add(tb_Input);
            // Added after the text box so that it docks above it, since WinForms docks the
            // controls added later first, at the outer edge.
            Controls.Add(new Label { Text = prompt, Dock = DockStyle.Top });
            Controls.Add(Settings_TCPIP_Connection.OkButton(this));
        }
    }
}
