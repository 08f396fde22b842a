/*
 * Public delegate signature for handlers that receive file-transfer status event arguments.
 */
using Zenmelor.Communication.FileTransfer;

namespace Zenmelor.Devices
{
    public delegate void FileTransferEventHandler(object sender, FileTransferStatusEventArgs e);
}
