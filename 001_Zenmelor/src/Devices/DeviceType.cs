/*
 * Identifies device and adapter models, with Unknown fixed at 0 and the rest numbered implicitly
 * in declaration order, so FSH1 is 1 and TorqueTester is 18.
 */
using System.ComponentModel.DataAnnotations;

namespace Zenmelor.Devices
{
    public enum DeviceType
    {
        [Display(Description = "Unknown")] Unknown = 0,
        [Display(Description = "FSH1")] FSH1,
        [Display(Description = "FSH4")] FSH4,
        [Display(Description = "MWR")] MWR,
        [Display(Description = "DAZ")] DAZ,
        [Display(Description = "FileTransferDevice")] FileTransferDevice,
        [Display(Description = "Focus6x_Mainboard")] Focus6x_Mainboard,
        [Display(Description = "Focus6x")] Focus6x,
        [Display(Description = "Focus61")] Focus61, 
        [Display(Description = "Focus60")] Focus60,
        [Display(Description = "FSB")] FSB,
        [Display(Description = "FSBii")] FSBii,
        /// <summary>
        /// The description "Lan_Bus_Adapter" differs from the member name LAN_Adapter, so text
        /// taken from the description and text taken from the name do not match; TorqueTester and
        /// "Torque_Tester" differ the same way.
        /// </summary>
        [Display(Description = "Lan_Bus_Adapter")] LAN_Adapter,
        [Display(Description = "XPort")] XPort,
        [Display(Description = "MPC")] MPC,
        [Display(Description = "VGA_Adapter")] VGA_Adapter,
        [Display(Description = "USB_PMC")] USB_PMC,
        [Display(Description = "TN9000")] TN9000,
        [Display(Description = "Torque_Tester")] TorqueTester
    }
}
