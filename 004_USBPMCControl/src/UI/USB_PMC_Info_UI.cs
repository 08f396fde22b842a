/*
 * Shows the firmware version, hardware serial and FS number of the device held by the given
 * USB_PMC_Device_UI. After an OK on a warning box it starts the device's update manager. The Set
 * button is visible only while the FS number reads "FS000000". When the device accepts a new FS
 * number, the system information is reloaded and the fields are refreshed from the device.
 */
using System;
using System.Windows.Forms;
using Zenmelor.Utils.Forms;
using Zenmelor.USB_PMC_Control.Properties;

namespace Zenmelor.USB_PMC_Control.UI
{
    public partial class USB_PMC_Info_UI : UserControl
    {
        /// <summary>
        /// Source of ActiveDevice; every read and command here goes through it.
        /// </summary>
        private USB_PMC_Device_UI deviceUI;

        public USB_PMC_Info_UI(USB_PMC_Device_UI deviceUI)
        {
            this.InitializeComponent();
            this.deviceUI = deviceUI;
            l_Firmware.Text = "Firmware: " + deviceUI.ActiveDevice.Firmware.ToString();
            tb_SN.Text = deviceUI.ActiveDevice.Hardware_SN.Trim() ?? "";
            l_FS.Text = deviceUI.ActiveDevice.SerialNumber??"";
            but_SetSN.Visible = l_FS.Text == "FS000000";
        }

        private void but_UDM_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Start update manager? Please save the configuration before proceeding. All unsaved data will be lost!\r\n\r\nPress the search button in the tool strip" +
                " in order to detect the PMC USB CDC device and start update the update procedure. A reboot of the device will abort the update!", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
                deviceUI.ActiveDevice.Start_UDM();
        }

        private void but_SetSN_Click(object sender, EventArgs e)
        {
            InputDialogBox dlg = new InputDialogBox("FS000000", "Please enter new FS number!");
            DialogResult result = dlg.ShowDialog();
            if (result == DialogResult.OK || result == DialogResult.Yes)
            {
                // Only a Status.OK result re-reads the system information and refreshes the
                // fields; the new values come from the device, not from the dialog input. Once the
                // FS number no longer reads "FS000000", the Set button is hidden.
                if (deviceUI.ActiveDevice.Set_Serialnumber(dlg.Input).Status == Status.OK)
                {
                    deviceUI.ActiveDevice.Update_System_Information();
                    MessageBox.Show("New FS number set!", "Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    tb_SN.Text = deviceUI.ActiveDevice.Hardware_SN.Trim() ?? "";
                    l_FS.Text = deviceUI.ActiveDevice.SerialNumber ?? "";
                    but_SetSN.Visible = l_FS.Text == "FS000000";
                }
                else
                {
                    MessageBox.Show("Failed to set new FS number!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }
    }
}
