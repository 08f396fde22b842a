/*
 * Hosts a ComConsoleUI that fills a 600x400 client area. The connection, prefix and S/N settings
 * are passed to it unchanged, and later connection changes are forwarded to it.
 */
using System.Drawing;
using System.Windows.Forms;
using Zenmelor.Communication;
using Zenmelor.Utils.UserInterfaces;

namespace Zenmelor.Utils.Forms
{
    /// <summary>
    /// ComConsole is the window around the console of a connection.
    /// </summary>
    internal class ComConsole : Form
    {
        private readonly ComConsoleUI console;

        public ComConsole(string name, Connection connection, string prefix, bool prefix_Locked, string serialNumber, bool serialNumber_Filter)
        {
            Text = name;
            ClientSize = new Size(600, 400);
            console = new ComConsoleUI(connection, prefix, prefix_Locked, serialNumber, serialNumber_Filter) { Dock = DockStyle.Fill };
            Controls.Add(console);
            // Closing the form disposes the console, which unsubscribes it from its connection and
            // lets its display thread end.
            FormClosed += (sender, e) => console.Close();
        }

        public void Change_Connection(Connection connection)
        {
            console.Change_Connection(connection);
        }
    }
}
