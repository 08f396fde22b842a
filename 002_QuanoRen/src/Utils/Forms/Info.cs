/*
 * About box that shows the product name and the version of the entry assembly in a label filling
 * the window, closed by the shared OK button from Settings_TCPIP_Connection.
 */
using System.Reflection;
using System.Windows.Forms;

namespace Zenmelor.Utils.Forms
{
    /// <summary>
    /// Info is the about box of the program.
    /// </summary>
    internal class Info : Form
    {
        public Info()
        {
            // GetEntryAssembly gives null when the process was started from unmanaged code, so the
            // executing assembly is the fallback.
            Assembly assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            Text = "Info";
            ClientSize = new System.Drawing.Size(300, 100);
            Controls.Add(new Label { Text = Application.ProductName + "\r\nVersion " + assembly.GetName().Version + "\r\nZenmelor", Dock = DockStyle.Fill });
            Controls.Add(Settings_TCPIP_Connection.OkButton(this));
        }
    }
}
