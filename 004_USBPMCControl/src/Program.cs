/*
 * Sets up Windows Forms rendering, then runs a MainGUI form until it closes.
 */
using System;
using System.Windows.Forms;

namespace Zenmelor.USB_PMC_Control
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainGUI());
        }
    }
}
