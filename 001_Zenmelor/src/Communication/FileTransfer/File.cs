/*
 * Models the file transfer queue. File is an item to upload (built with its bytes) or to download
 * (built with its expected size). Upload cuts the content into numbered "UPL" lines that carry a
 * checksum, and it keeps the last line so it can be resent. Download appends the received lines to
 * a stream and writes the joined bytes back to the File. Both build a FileStatus snapshot on each
 * read, and FileTransferStatusEventArgs carries that snapshot with the queue and error state.
 */
using System;
using System.IO;
using Zenmelor.Utils;

namespace Zenmelor.Communication.FileTransfer
{
    /// <summary>
    /// A file of the transfer queue: with its content to upload, or with its size to download.
    /// </summary>
    public class File
    {
        public string Destination { get; private set; }
        public string Port_Command { get; private set; }
        public string Port_Reply { get; private set; }
        public string Path { get; private set; }
        public string FileName { get; private set; }
        /// <summary>
        /// Joins with a backslash only when Path is not empty, so "" and "a.txt" give "a.txt".
        /// </summary>
        public string FullName { get { return Path == "" ? FileName : Path + "\\" + FileName; } }
        public string Extension { get { return System.IO.Path.GetExtension(FileName); } }
        public byte[] Content { get; set; }
        public DateTime Created { get; set; }
        public bool Binary { get; set; }
        public int Size { get; private set; }
        public TransferType TransferType { get; private set; }

        /// <summary>
        /// Chains to the size constructor with content.Length, so content must not be null. It then
        /// replaces the empty Content and the Download type that constructor sets.
        /// </summary>
        public File(string destination, string port_Command, string port_Reply, string path, string fileName, byte[] content, bool binary)
            : this(destination, port_Command, port_Reply, path, fileName, content.Length, binary)
        {
            Content = content;
            TransferType = TransferType.Upload;
        }

        public File(string destination, string port_Command, string port_Reply, string path, string fileName, int size, bool binary)
        {
            Destination = destination;
            Port_Command = port_Command;
            Port_Reply = port_Reply;
            Path = path;
            FileName = fileName;
            Size = size;
            Binary = binary;
            Created = DateTime.Now;
            Content = new byte[0];
            TransferType = TransferType.Download;
        }
    }

    /// <summary>
    /// State of the transfer of a file.
    /// </summary>
    public class FileStatus
    {
        public File File { get; private set; }
        public DateTime Created { get; private set; }
        public DateTime Started { get; private set; }
        public DateTime Updated { get; private set; }
        public DateTime Finished { get; private set; }
        public TransferStatus Status_Transfer { get; private set; }
        public int Transferred { get; private set; }
        public int Size { get; private set; }
        /// <summary>Progress in percent.</summary>
        public int Progress { get { return Size > 0 ? (int)(100L * Transferred / Size) : 0; } }

        public FileStatus(File file, DateTime created, DateTime started, DateTime updated, DateTime finished, TransferStatus status, int transferred, int size)
        {
            File = file;
            Created = created;
            Started = started;
            Updated = updated;
            Finished = finished;
            Status_Transfer = status;
            Transferred = transferred;
            Size = size;
        }
    }

    public class FileTransferStatusEventArgs : EventArgs
    {
        public string TransferID { get; private set; }
        public Status Status { get; private set; }
        public Error Error { get; private set; }
        public Status_FileQueue Status_Queue { get; private set; }
        public TransferType TransferType { get; private set; }
        public FileStatus FileStatus { get; private set; }

        public FileTransferStatusEventArgs(string transferID, Status status, Error error, Status_FileQueue status_Queue, TransferType transferType, FileStatus fileStatus)
        {
            TransferID = transferID;
            Status = status;
            Error = error;
            Status_Queue = status_Queue;
            TransferType = transferType;
            FileStatus = fileStatus;
        }
    }

    /// <summary>
    /// Upload of a file: lines "UPL ID PID LENGTH CRC FLAG RESERVED DATA" of at most the package size.
    /// </summary>
    internal class Upload
    {
        private readonly File file;
        private readonly int packageSize;
        private readonly DateTime started = DateTime.Now;
        /// <summary>
        /// Index in file.Content of the next byte to send. Available is measured from it.
        /// </summary>
        private int position;
        /// <summary>
        /// The line last built by GetNextLine, kept so GetResendLine can repeat it exactly. It
        /// stays empty until the first call.
        /// </summary>
        private byte[] lastLine = new byte[0];

        public int ID { get; private set; }
        public int PID { get; private set; }
        public string Package_CRC { get; private set; }
        public int Resent { get; set; }
        public bool Abort { get; set; }
        public TransferStatus Status { get; set; }
        public long Timeout { get; set; }
        public int Available { get { return file.Content.Length - position; } }
        /// <summary>
        /// Updated and Finished are both set to the time of the call. Transferred is the number of
        /// bytes already cut into lines.
        /// </summary>
        public FileStatus Status_Upload { get { return new FileStatus(file, file.Created, started, DateTime.Now, DateTime.Now, Status, position, file.Content.Length); } }

        public Upload(File file, int id, int packageSize)
        {
            this.file = file;
            // A package size of 0 or less falls back to 128 bytes.
            this.packageSize = packageSize > 0 ? packageSize : 128;
            ID = id;
            Status = TransferStatus.Start;
            Package_CRC = "";
        }

        public byte[] GetNextLine()
        {
            // With packageSize 128 and 300 bytes, the calls give 128, 128 and 44 data bytes. Once
            // Available is 0, a further call gives a line with LENGTH 0.
            int length = Math.Min(packageSize, Available);
            byte[] data = new byte[length];
            Array.Copy(file.Content, position, data, 0, length);
            position += length;
            // PID is incremented before the header is built, so the first line carries PID 1.
            // Resent starts again from 0 for each new line.
            PID++;
            Resent = 0;
            Package_CRC = Utils.Utils.ComputeCheckSum(data, 0).ToString("X4");
            // The header text is encoded and the raw data bytes follow it unchanged, so binary
            // content is never re-encoded. The CRC is hex, at least four digits.
            byte[] header = EncodingUtils.GetEncoding().GetBytes(string.Format("UPL {0} {1} {2} {3} 0 0 ", ID, PID, length, Package_CRC));
            lastLine = new byte[header.Length + length];
            header.CopyTo(lastLine, 0);
            data.CopyTo(lastLine, header.Length);
            return lastLine;
        }

        /// <summary>
        /// Returns the same array without rebuilding it, so PID and position stay the same. Only
        /// the resend count grows.
        /// </summary>
        public byte[] GetResendLine()
        {
            Resent++;
            return lastLine;
        }
    }

    /// <summary>
    /// Download of a file: the lines received are joined to its content.
    /// </summary>
    internal class Download
    {
        private readonly File file;
        private readonly DateTime started = DateTime.Now;
        private readonly MemoryStream content = new MemoryStream();

        public int ID { get; private set; }
        public int PID { get; set; }
        public string Package_CRC { get; set; }
        public int Reserved { get; set; }
        public bool Abort { get; set; }
        public TransferStatus Status { get; set; }
        public long Timeout { get; set; }
        /// <summary>
        /// Transferred is the number of bytes appended so far. Size is the size the File was built
        /// with.
        /// </summary>
        public FileStatus Status_Download { get { return new FileStatus(file, file.Created, started, DateTime.Now, DateTime.Now, Status, (int)content.Length, file.Size); } }

        public Download(File file, int id, int size)
        {
            this.file = file;
            ID = id;
            Status = TransferStatus.Start;
            Package_CRC = "";
        }

        public void Add_File_Line(byte[] line)
        {
            // Lines are appended in the order of the calls, so callers must add them in package
            // order.
            content.Write(line, 0, line.Length);
        }

        public byte[] Get_File()
        {
            // Stores the joined bytes on the File as well, so the File carries the downloaded
            // content.
            file.Content = content.ToArray();
            return file.Content;
        }
    }
}
