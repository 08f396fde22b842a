/*
 * Public delegate signature for handlers that receive dataset event arguments.
 */
using Zenmelor.Data;

namespace Zenmelor.Devices
{
    public delegate void DatasetEventHandler(object sender, DatasetEventArgs e);
}
