/*
 * Public delegate signatures for device status and device event notifications.
 */
namespace Zenmelor.Devices
{
    public delegate void DeviceStatusEventHandler(object sender, DeviceStatusEventArgs e);
    public delegate void DeviceEventEventHandler(object sender, DeviceEventEventArgs e);
}
