/*
 * Each file-transfer step or reply has an explicit number from 0 to 10, so reordering members
 * keeps the numbers cast to or from integers.
 */
namespace Zenmelor.Communication.FileTransfer
{
    public enum TransferStatus
    {
        None = 0,
        Start = 1,
        End = 2,
        Complete = 3,
        Read = 4,
        Next = 5,
        Resend = 6,
        Abort = 7,
        Ack = 8,
        Nack = 9,
        Error = 10,
    }
}
