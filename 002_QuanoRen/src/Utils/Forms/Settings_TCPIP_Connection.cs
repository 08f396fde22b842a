/*
 * Edits the IP address, port and host name of a TCP/IP connection in three docked fields. The
 * given info only fills the fields. Info stays null unless the form closes with OK and a parseable
 * IP address, and then it gets a new TCPIP_Connection_Info. OkButton is shared by the other
 * dialogs of this folder.
 */
using System.Net;
using System.Windows.Forms;
using Zenmelor.Communication;

namespace Zenmelor.Utils.Forms
{
    /// <summary>
    /// Settings_TCPIP_Connection edits the IP address, port and host name of a TCP/IP connection.
    /// </summary>
    internal class Settings_TCPIP_Connection : Form
    {
        public TCPIP_Connection_Info Info { get; private set; }

        public Settings_TCPIP_Connection(TCPIP_Connection_Info info)
        {
            Text = "TCP/IP connection";
            TextBox tb_IP = new TextBox { Text = info.IPAddress.ToString(), Dock = DockStyle.Top };
            // Maximum is set before Value, so info.Port must lie between 0 and 65535, or setting
            // Value throws.
            NumericUpDown nud_Port = new NumericUpDown { Maximum = 65535, Value = info.Port, Dock = DockStyle.Top };
            TextBox tb_Hostname = new TextBox { Text = info.Hostname, Dock = DockStyle.Top };
            Controls.Add(tb_Hostname);
            Controls.Add(nud_Port);
            // The IP field is added last, so it docks at the top, with the port below it and the
            // host name below that.
            Controls.Add(tb_IP);
            Controls.Add(OkButton(this));
            FormClosing += (sender, e) =>
            {
                IPAddress ip = null;
                // An IP address that does not parse cancels the closing on OK, so the user can
                // correct it. Any other result closes the form without touching Info.
                if (DialogResult == DialogResult.OK && !IPAddress.TryParse(tb_IP.Text, out ip))
                    e.Cancel = true;
                else if (DialogResult == DialogResult.OK)
                    Info = new TCPIP_Connection_Info { IPAddress = ip, Port = (int)nud_Port.Value, Hostname = tb_Hostname.Text };
            };
        }

        internal static Button OkButton(Form form)
        {
            // Clicking a button whose DialogResult is OK closes a modal form with that result, and
            // AcceptButton makes Enter do the same.
            Button but_Ok = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            form.AcceptButton = but_Ok;
            return but_Ok;
        }
    }
}
