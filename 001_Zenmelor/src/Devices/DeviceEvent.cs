/*
 * Enumerates the notification kinds a device event can carry, numbered implicitly from Connection
 * as 0, each with a Display description holding a message text. Most describe received
 * information; the last three follow a list transfer through start, end and progress.
 */
using System.ComponentModel.DataAnnotations;

namespace Zenmelor.Devices
{
    public enum DeviceEvent
    {
        [Display(Description = "Connection status changed!")] Connection,
        [Display(Description = "Ping information received!")] Ping,
        [Display(Description = "Profile changed!")] Profile_Changed,
        [Display(Description = "Firmware changed!")] Firmware_Changed,
        [Display(Description = "Wrench information received!")] Wrench,
        [Display(Description = "State information received!")] State,
        [Display(Description = "System information received!")] System_Info,
        [Display(Description = "Script information received!")] Script_Info,
        [Display(Description = "Update information received!")] Update_Info,
        [Display(Description = "Configuration update information received!")] Config_Update_Info,
        [Display(Description = "Configuration transfer information received!")] Config_Transfer_Info,
        [Display(Description = "Backup information received!")] Backup_Info,
        /// <summary>
        /// Station_Init and Station_Events_Init carry identical description text, so only their
        /// values, 12 and 14, tell them apart.
        /// </summary>
        [Display(Description = "Station event received!")] Station_Init,
        [Display(Description = "Script station information received!")] Station_Info,
        [Display(Description = "Station event received!")] Station_Events_Init,
        [Display(Description = "List transfer started!")] List_Transfer_Start,
        [Display(Description = "List transfer ended!")] List_Transfer_End,
        [Display(Description = "List transfer in progress!")] List_Transfer_Progress
    }
}
