using System.Windows.Forms;

namespace Zenmelor.USB_PMC_Control.UI
{
    /// <summary>
    /// Dialog with the device information of the active keypad.
    /// </summary>
    public class USB_PMC_Info : Form
    {
        public USB_PMC_Info(USB_PMC_Device_UI deviceUI)
        {
            USB_PMC_Info_UI info_UI = new USB_PMC_Info_UI(deviceUI) { Dock = DockStyle.Fill };
            Text = "Device information";
            // Sized to the control's own design size, which the docked control then fills exactly.
            ClientSize = info_UI.Size;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(info_UI);
        }

        /// <summary>
        /// Closes the dialog from another thread, e.g. when the device is removed.
        /// </summary>
        public void Close_Externally()
        {
            // BeginInvoke throws without a window handle, so a dialog not yet shown is left alone;
            // the close runs on the UI thread.
            if (IsHandleCreated)
                BeginInvoke((MethodInvoker)Close);
        }
    }
}
