using System.Windows.Forms;
using Zenmelor.Communication;

namespace Zenmelor.Utils.Forms
{
    /// <summary>
    /// Settings_Serial_Connection edits the port, baud rate, data bits, parity and stop bits of a serial connection.
    /// </summary>
    internal class Settings_Serial_Connection : Form
    {
        public Serial_Connection_Info Info { get; private set; }

        public Settings_Serial_Connection(Serial_Connection_Info info)
        {
            // A field-by-field copy, so edits in the property grid never reach the caller's info.
            // Read Info after the dialog closes.
            Info = new Serial_Connection_Info { Port = info.Port, Baud_Rate = info.Baud_Rate, DataBits = info.DataBits, Parity = info.Parity, StopBits = info.StopBits };
            Text = "Serial connection";
            Controls.Add(new PropertyGrid { SelectedObject = Info, Dock = DockStyle.Fill, ToolbarVisible = false });
            Controls.Add(Settings_TCPIP_Connection.OkButton(this));
        }
    }
}
