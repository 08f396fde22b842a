/*
 * Declares the queue states Active, Inactive and Interrupted, and the two transfer directions.
 */
using Zenmelor.Utils;

namespace Zenmelor.Communication.FileTransfer
{
    public enum Status_FileQueue
    {
        Active,                 
        Inactive,               
        Interrupted,            
    }

    public enum TransferType
    {
        Upload,
        Download
    }
}
