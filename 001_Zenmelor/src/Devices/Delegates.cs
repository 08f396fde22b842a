/*
 * Internal delegate signature for handlers that receive Communication data event arguments.
 */
namespace Zenmelor.Devices
{
    delegate void DataEventHandler(object sender, Communication.DataEventArgs e);
}
