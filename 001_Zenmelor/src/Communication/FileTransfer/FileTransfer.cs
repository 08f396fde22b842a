/*
 * Queues uploads and downloads for a device and runs directory commands over a line-based command
 * and reply protocol. A 10 ms status timer takes the oldest queued File, runs Upload or Download
 * on a background thread, polls the Message that thread returns, raises FileTransferStatusChanged
 * and removes finished entries, keeping finished downloads for GetDownload. Commands leave through
 * the constructor's write delegate. Replies enter through Add_Rx_Data, which files them by
 * destination port for Read to drain. Timeouts count whole seconds of a runtime counter, and
 * Initialize_FileTransfer must run before AddFile because it creates the queue.
 */
using Zenmelor.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Timers;

namespace Zenmelor.Communication.FileTransfer
{
    /// <summary>
    /// Implements the command and reply protocol for file transfers to the device
    /// </summary>
    public class FileTransfer
    {
        #region Class Attributes

        //Collection for Transmission Data
        private Dictionary<string, List<TransmissionData>> communication_Data;

        //Collection for Files send from device
        private Dictionary<string, File> downloads;

        //Low Level Datahandler
        private Upload upload;
        private Download download;
        /// <summary>
        /// Queue state: Inactive until Initialize_FileTransfer, Active while the timer may start
        /// transfers, and Interrupted after a transfer ends in error, until Retry_Transfer,
        /// Skip_Transfer or Clear_Transferqueue sets it back to Active.
        /// </summary>
        private Status_FileQueue queueStatus;
        /// <summary>
        /// Sink for every outgoing command. Write always passes true as the second argument and
        /// ignores the returned bool.
        /// </summary>
        private Func<CommandInfo, bool, bool> WriteData_Delegate;

        /// <summary>
        /// Seconds elapsed since t_Runtime started, advanced once per tick. Each deadline is
        /// runtime plus a timeout, so a 15 second timeout set just before a tick can expire after a
        /// little over 14 real seconds.
        /// </summary>
        private long runtime;
        private System.Timers.Timer t_Runtime;
        /// <summary>
        /// Seconds allowed for a reply to a command, and also the per-packet deadline for the whole
        /// of a download.
        /// </summary>
        private int timeout_Receive = 15;
        /// <summary>
        /// Per-packet deadline in seconds during an upload. Upload switches to it only once the
        /// device has answered with UPL START.
        /// </summary>
        private int timeout_Send = 10;
        /// <summary>
        /// 10 ms timer driving statusTimer_Elapsed. Created by Initialize_FileTransfer and disposed
        /// by Close_FileTransfer.
        /// </summary>
        private System.Timers.Timer statusTimer;
        /// <summary>
        /// Queue of transfer ID to File. OrderedDictionary keeps insertion order, so element 0 is
        /// always the next entry to run, and while a transfer runs it is also the active entry.
        /// </summary>
        private OrderedDictionary _files;
        /// <summary>
        /// Counter used in AddFile to build IDs. It is reset to zero by Initialize_FileTransfer,
        /// which also replaces the queue, so IDs stay unique within one queue.
        /// </summary>
        private long transferIDcnt;
        /// <summary>
        /// Text put in front of every generated transfer ID. Set by Initialize_FileTransfer.
        /// </summary>
        private string id_Prefix = "";
        /// <summary>
        /// Last status passed to FileTransferStatusChanged for the active entry. The timer compares
        /// its Progress with the current one so that a progress event is raised only when the value
        /// changes.
        /// </summary>
        private FileStatus activeFile_LastStatus;
        /// <summary>
        /// Transfer ID of the queue entry being worked on, or "" when none is active. The timer
        /// starts a new transfer only while this is "".
        /// </summary>
        private string activeTransfer;
        /// <summary>
        /// Guard against overlapping timer callbacks. A System.Timers.Timer raises Elapsed on
        /// thread-pool threads, so a 10 ms tick can fire while the previous one is still running.
        /// Every path through statusTimer_Elapsed sets the flag back to false.
        /// </summary>
        private bool updating;
        /// <summary>
        /// Background thread running Upload or Download for the active entry. The timer uses
        /// IsAlive to tell a running transfer from a finished one.
        /// </summary>
        private Thread transferThread;
        /// <summary>
        /// Result of the worker thread. It is set to Busy before the thread starts and replaced by
        /// the Message that Upload or Download returns.
        /// </summary>
        private Message transferMsg;
        /// <summary>
        /// Connection settings. Download uses them to find the end-of-transmission bytes to strip
        /// from each raw packet.
        /// </summary>
        private Connection_Settings conn_settings;

        #endregion Class Attributes

        /// <summary>
        /// Event for Filetransfer
        /// </summary>
        /// <param name="sender">Caller Object</param>
        /// <param name="e">Status to display</param>
        public delegate void FileTransferEventHandler(object sender, FileTransferStatusEventArgs e);

        /// <summary>
        /// Raised from the status timer's thread-pool thread. Exceptions thrown by handlers are
        /// caught and discarded, so a failing subscriber cannot stop the queue.
        /// </summary>
        public event Zenmelor.Devices.FileTransferEventHandler FileTransferStatusChanged;

        #region Class Properties

        /// <summary>
        /// Filequeue
        /// </summary>
        public OrderedDictionary Files
        {
            get { return _files; }
            private set { _files = value; }
        }
        /// <summary>
        /// Request for downloaded file in memory
        /// </summary>
        /// <param name="transferID">Tranfer-ID received in FileTransferStatus Event</param>
        /// <returns>File containing content of device file. Returns null if file not found.</returns>
        public File GetDownload(string transferID)
        {
            // A download is handed out once: the entry is removed on retrieval, so a second call
            // with the same ID returns null.
            if (downloads.ContainsKey(transferID))
            {
                File result = downloads[transferID];
                downloads.Remove(transferID);

                return result;
            }
            return null;
        }

        /// <summary>
        /// Add file to transfer queue
        /// Note:
        /// Add files in desired order.
        /// </summary>
        /// <param name="file">File which should be transfered</param>
        /// <returns>ID for queued file - ID is needed for queue commands like, skip transfer or abort transfer</returns>
        public string AddFile(File file)
        {
            // An empty file name is rejected with "" and the counter is left unchanged.
            if (file.FileName != "")
            {
                transferIDcnt++;
                // The ID combines prefix, counter and file name. With prefix "t1_" and the third
                // accepted file "A.TXT", the counter becomes 3 and the ID is "t1_3_A.TXT", so the
                // same file name can be queued more than once under different IDs.
                string result = id_Prefix + transferIDcnt + "_" + file.FileName;

                // An existing key gives "" instead of an exception from OrderedDictionary.Add. The
                // counter has already advanced in that case.
                if (!Files.Contains(result))
                {
                    Files.Add(result, file);
                    return result;
                }
                else
                {
                    return "";
                }
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Clear transfer queue
        /// Content of queue gets deleted
        /// </summary>
        public void Clear_Transferqueue()
        {
            //Abort current transfer
            Abort_Transfer();
            //Clear queue
            if (_files != null)
            {
                // Abort_Transfer above only raises the abort flag of the running transfer;
                // clearing the queue here does not wait for the worker thread to end.
                _files.Clear();
            }
            // Resetting to Active lets the timer start whatever is queued afterwards, even if the
            // queue had been Interrupted.
            activeTransfer = "";
            queueStatus = Status_FileQueue.Active;
        }

        /// <summary>
        /// Request for current state of specific transfer
        /// </summary>
        /// <param name="ident">Transfer-ID received in FileTransferStatus Event</param>
        /// <returns>Status of Upload or Download</returns>
        public FileStatus Get_Transfer_Status(string ident)
        {
            // Live status is returned only when ident names the active entry. Upload is checked
            // before download.
            if (upload != null && activeTransfer == ident)
                return upload.Status_Upload;
            else if (download != null && activeTransfer == ident)
                return download.Status_Download;
            else
            {
                // dt_zero holds the current time, not DateTime.MinValue. All four date fields of
                // the placeholder status carry that same moment, together with
                // TransferStatus.None.
                DateTime dt_zero = DateTime.Now;
                return new FileStatus(new File("", "", "", "", "", new byte[1], false), dt_zero, dt_zero, dt_zero, dt_zero, TransferStatus.None, 0, 0);
            }
        }

        /// <summary>
        /// Request for current state of current transfer
        /// </summary>
        /// <returns>State of Upload or Download</returns>
        public FileStatus Get_Transfer_Status()
        {
            // Returns the status of whichever low-level transfer object exists, upload first,
            // without regard to which queue entry it belongs to. The placeholder is built the same
            // way as in the overload above.
            if (upload != null)
                return upload.Status_Upload;
            else if (download != null)
                return download.Status_Download;
            else
            {
                DateTime dt_zero = DateTime.Now;
                return new FileStatus(new File("", "", "", "", "", new byte[1], false), dt_zero, dt_zero, dt_zero, dt_zero, TransferStatus.None, 0, 0);
            }
        }

        /// <summary>
        /// FiletransferQueue status
        /// </summary>
        public Status_FileQueue Status_TransferQueue
        {
            // Read-only for callers. It changes through Initialize_FileTransfer,
            // Close_FileTransfer, the retry and skip methods and the status timer.
            get { return queueStatus; }
        }

        /// <summary>
        /// Connection Settings used for sending / receiving data
        /// </summary>
        public Connection_Settings ConnectionSettings
        {
            get
            {
                return conn_settings;
            }
            internal set
            {
                conn_settings = value;
            }
        }

        #endregion Class Properties

        #region Constructor

        /// <summary>
        /// Filetransfer handles all sub commands like, MKDIR, DIR or UPLOAD with a file queue
        /// </summary>
        /// <param name="WriteData">Function for writing data into connection</param>
        public FileTransfer(Func<CommandInfo, bool, bool> WriteData)
        {
            // Only the write delegate, empty settings and an empty receive buffer are set up here.
            // The queue and download collections stay null until Initialize_FileTransfer.
            WriteData_Delegate = WriteData;
            conn_settings = new Connection_Settings();
            communication_Data = new Dictionary<string, List<TransmissionData>>();
            // The runtime clock starts at construction and keeps running, so deadlines work for
            // the directory commands even before the queue is initialized.
            runtime = 0;
            t_Runtime = new System.Timers.Timer(1000);
            t_Runtime.Elapsed += T_Runtime_Elapsed;
            t_Runtime.Start();
            // Inactive makes the status timer do nothing. The timer itself does not exist until
            // Initialize_FileTransfer.
            queueStatus = Status_FileQueue.Inactive;
        }

        private void T_Runtime_Elapsed(object sender, ElapsedEventArgs e)
        {
            // One increment per second from the one-second timer. Every timeout in the class
            // compares against this counter.
            runtime++;
        }

        #endregion Constructor

        #region Class Access

        /// <summary>
        /// Initialize file transfer
        /// </summary>
        /// <param name="id_Prefix">Prefix for file IDs. e.g. "t1_" --> generates IDs t1_1, t1_2, usw.</param>
        public void Initialize_FileTransfer(string id_Prefix)
        {
            // Re-initializing discards the queue, any downloads not yet fetched and all buffered
            // replies, and restarts IDs at 1 with the new prefix.
            transferIDcnt = 0;
            this.id_Prefix = id_Prefix;

            // Replaces the queue rather than clearing it, so a caller still holding the old
            // OrderedDictionary from Files no longer sees the queue.
            Files = new OrderedDictionary();
            downloads = new Dictionary<string, File>();
            communication_Data = new Dictionary<string, List<TransmissionData>>();
            activeTransfer = "";
            updating = false;

            // The timer is created once and only restarted afterwards, so statusTimer_Elapsed is
            // never attached twice and is never run twice per tick.
            if (statusTimer == null)
            {
                statusTimer = new System.Timers.Timer(10);
                statusTimer.Elapsed += statusTimer_Elapsed;
            }
            else
            {
                statusTimer.Stop();
            }
            statusTimer.Start();
            // The runtime timer is recreated only when Close_FileTransfer has disposed and cleared
            // it. Otherwise the running one keeps counting from its current value.
            if (t_Runtime == null)
            {
                t_Runtime = new System.Timers.Timer(1000);
                t_Runtime.Elapsed += T_Runtime_Elapsed;
                t_Runtime.Start();
            }
            // From here on the status timer may pick up queued files.
            queueStatus = Status_FileQueue.Active;
        }

        /// <summary>
        /// Close file transfer
        /// </summary>
        public void Close_FileTransfer()
        {
            // Clear_Transferqueue sets the queue Active and the end of this method sets it
            // Inactive, so a closed queue ignores the timer until Initialize_FileTransfer runs
            // again.
            Clear_Transferqueue();
            Abort_Transfer();

            // Timers are stopped, disposed and nulled so that the next Initialize_FileTransfer
            // creates fresh ones.
            if (statusTimer != null)
            {
                statusTimer.Stop();
                statusTimer.Close();
                statusTimer = null;
            }

            // With the runtime timer gone, runtime stops advancing, and a deadline wait running at
            // this point cannot expire until Initialize_FileTransfer starts the counter again.
            if (t_Runtime != null)
            {
                t_Runtime.Stop();
                t_Runtime.Close();
                t_Runtime = null;
            }
            // Inactive makes any later timer tick fall into the default branch and do nothing.
            queueStatus = Status_FileQueue.Inactive;
        }

        /// <summary>
        /// Periodically update filetransfer queue
        /// </summary>
        private void statusTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // A tick that arrives while the previous one is still running is dropped.
            if (!updating)
            {
                updating = true;

                try
                {
                    // An empty queue always counts as Active, so an Interrupted state ends once
                    // the last entry has been removed.
                    if (Files.Count == 0)
                    {
                        queueStatus = Status_FileQueue.Active;
                    }

                    // Active starts or monitors transfers, Interrupted waits for the caller, and
                    // anything else is treated as inactive.
                    switch (queueStatus)
                    {
                        case Status_FileQueue.Active: //Filetransferqueue is active
                            // A transfer starts only when no ID is active and no worker thread is
                            // still alive, so transfers never overlap.
                            if (activeTransfer == "" && (transferThread == null || !transferThread.IsAlive))
                            {
                                if (Files.Count > 0)
                                {
                                    // Element 0 of the ordered queue is the oldest entry that
                                    // remains.
                                    activeTransfer = Files.Cast<System.Collections.DictionaryEntry>().ElementAt(0).Key as string;
                                    // Baseline for the progress comparison done on later ticks. It
                                    // is taken before the worker thread has created its own Upload
                                    // or Download object.
                                    activeFile_LastStatus = Get_Transfer_Status(activeTransfer);
                                    if (Files.Contains(activeTransfer))
                                    {
                                        // Busy before the thread starts keeps the monitoring
                                        // branch from treating the entry as finished.
                                        transferMsg = new Message(Status.Busy, new byte[1], Error.None);
                                        // The TransferType of the queued File picks the worker.
                                        // Any other value starts no thread, and the entry then
                                        // stays active.
                                        switch (((File)Files[activeTransfer]).TransferType)
                                        {
                                            case TransferType.Upload:
                                                // The lambda writes the Message returned by Upload
                                                // into the shared field, and later ticks poll that
                                                // field.
                                                transferThread = new Thread(() =>
                                                {
                                                    transferMsg = Upload(((File)Files[activeTransfer]));
                                                });
                                                // Background threads do not keep the process alive
                                                // when it exits.
                                                transferThread.IsBackground = true;
                                                transferThread.Name = "Upload";
                                                transferThread.Start();
                                                break;
                                            case TransferType.Download:
                                                transferThread = new Thread(() =>
                                                {
                                                    transferMsg = Download(((File)Files[activeTransfer]));
                                                });
                                                transferThread.IsBackground = true;
                                                transferThread.Name = "Download";
                                                transferThread.Start();
                                                break;
                                        }
                                        // The flag is cleared on every path so that later ticks
                                        // are not dropped.
                                        updating = false;
                                    }
                                    else
                                    {
                                        // The entry vanished between picking and checking, so
                                        // nothing starts and the next tick picks again.
                                        activeTransfer = "";
                                        updating = false;
                                    }
                                }
                                else
                                {
                                    updating = false;
                                }
                            }
                            else
                            {
                                try
                                {
                                    // The worker has ended, so its final Message decides between
                                    // completion and interruption.
                                    if (transferThread != null && !transferThread.IsAlive)
                                    {
                                        // The active entry's type chooses which event type is
                                        // reported and whether the result is stored as a download.
                                        switch (((File)Files[activeTransfer]).TransferType)
                                        {
                                            case TransferType.Upload:
                                                // On success the event is raised first, then the
                                                // entry is removed and activeTransfer cleared, so
                                                // the next tick starts the next queued file.
                                                if (transferMsg.Status == Status.Complete)
                                                {
                                                    //TransferComplete
                                                    try
                                                    {
                                                        if (FileTransferStatusChanged != null)
                                                        {
                                                            try
                                                            {
                                                                // Get_Transfer_Status still finds the finished
                                                                // upload, because upload stays set until the next
                                                                // transfer begins, so handlers get the final status.
                                                                FileTransferStatusChanged(this, new FileTransferStatusEventArgs(activeTransfer, transferMsg.Status, transferMsg.Error, queueStatus, TransferType.Upload, Get_Transfer_Status(activeTransfer)));
                                                            }
                                                            catch { }
                                                        }
                                                    }
                                                    catch { }
                                                    // Removing the entry is what advances the queue.
                                                    // After an error the entry is left in place instead.
                                                    Files.Remove(activeTransfer);
                                                    activeTransfer = "";
                                                    transferThread = null;
                                                }
                                                else if (transferMsg.Status == Status.Error)
                                                {
                                                    //Interrupt
                                                    queueStatus = Status_FileQueue.Interrupted;
                                                    // The queue was just set to Interrupted. The entry
                                                    // stays at the head of the queue, so Retry_Transfer
                                                    // runs it again and Skip_Transfer removes it. Upload
                                                    // reports an abort as Status.Error, so aborting an
                                                    // upload also interrupts the queue.
                                                    try
                                                    {
                                                        if (FileTransferStatusChanged != null)
                                                        {
                                                            try
                                                            {
                                                                FileTransferStatusChanged(this, new FileTransferStatusEventArgs(activeTransfer, transferMsg.Status, transferMsg.Error, queueStatus, TransferType.Upload, Get_Transfer_Status(activeTransfer)));
                                                            }
                                                            catch { }
                                                        }
                                                    }
                                                    catch { }
                                                    // The thread reference is dropped so the next start
                                                    // is not held up by the ended thread.
                                                    activeTransfer = "";
                                                    transferThread = null;
                                                }
                                                break;
                                            case TransferType.Download:
                                                // On success the received bytes replace the File's
                                                // content, and the File is stored under its transfer
                                                // ID before it leaves the queue.
                                                if (transferMsg.Status == Status.Complete)
                                                {
                                                    //TransferComplete
                                                    ((File)Files[activeTransfer]).Content = transferMsg.Text_Byte;
                                                    // A second completion under the same ID replaces the
                                                    // earlier stored file rather than throwing from Add.
                                                    if (!downloads.ContainsKey(activeTransfer))
                                                    {
                                                        downloads.Add(activeTransfer, (File)Files[activeTransfer]);
                                                    }
                                                    else
                                                    {
                                                        downloads[activeTransfer] = (File)Files[activeTransfer];
                                                    }
                                                    try
                                                    {
                                                        // Handlers see the event after the file is already
                                                        // in downloads, so they can call GetDownload from
                                                        // inside it.
                                                        if (FileTransferStatusChanged != null)
                                                        {
                                                            try
                                                            {
                                                                FileTransferStatusChanged(this, new FileTransferStatusEventArgs(activeTransfer, transferMsg.Status, transferMsg.Error, queueStatus, TransferType.Download, Get_Transfer_Status(activeTransfer)));
                                                            }
                                                            catch { }
                                                        }
                                                    }
                                                    catch { }
                                                    // Removal after storing: the File object lives on
                                                    // only in downloads.
                                                    Files.Remove(activeTransfer);
                                                    activeTransfer = "";
                                                    transferThread = null;
                                                }
                                                else if (transferMsg.Status == Status.Error)
                                                {
                                                    //Interrupt
                                                    queueStatus = Status_FileQueue.Interrupted;
                                                    // Same interruption handling as for uploads. The
                                                    // entry stays queued for a retry or skip.
                                                    try { 
                                                        if(FileTransferStatusChanged != null)
                                                        {
                                                            try
                                                            {
                                                                FileTransferStatusChanged(this, new FileTransferStatusEventArgs(activeTransfer, transferMsg.Status, transferMsg.Error, queueStatus, TransferType.Download, Get_Transfer_Status(activeTransfer)));
                                                            }
                                                            catch { }
                                                        }
                                                    }catch
                                                    {

                                                    }
                                                    activeTransfer = "";
                                                    transferThread = null;
                                                }
                                                break;
                                        }
                                    }
                                    // While the worker thread still runs, this branch only reports
                                    // progress and never changes the queue.
                                    if (transferThread != null && transferThread.IsAlive)
                                    {
                                        switch (((File)Files[activeTransfer]).TransferType)
                                        {
                                            case TransferType.Upload:
                                                // A non-Busy result while the thread is alive means
                                                // it is about to end, and the next tick handles it.
                                                if (transferMsg.Status == Status.Busy)
                                                {
                                                    try
                                                    {
                                                        //Transfer Running
                                                        FileStatus fs = Get_Transfer_Status(activeTransfer);
                                                        // Progress is reported only after the low-level
                                                        // transfer has left the None state and while it is
                                                        // below 100, so the completion event is the one that
                                                        // reports the end.
                                                        if (fs.Status_Transfer != TransferStatus.None && fs.Progress < 100)
                                                        {
                                                            // The event fires only when Progress differs from
                                                            // the last reported value, so a 10 ms tick does not
                                                            // repeat the same progress.
                                                            if (activeFile_LastStatus.Progress != Get_Transfer_Status(activeTransfer).Progress)
                                                            {
                                                                // The reported snapshot becomes the new baseline for
                                                                // the next comparison.
                                                                activeFile_LastStatus = Get_Transfer_Status(activeTransfer);
                                                                if (FileTransferStatusChanged != null)
                                                                {
                                                                    try
                                                                    {
                                                                        FileTransferStatusChanged(this, new FileTransferStatusEventArgs(activeTransfer, transferMsg.Status, transferMsg.Error, queueStatus, TransferType.Upload, activeFile_LastStatus));
                                                                    }
                                                                    catch { }
                                                                }
                                                            }
                                                        }
                                                    }
                                                    catch { }
                                                }
                                                break;
                                            case TransferType.Download:
                                                if (transferMsg.Status == Status.Busy)
                                                {
                                                    try
                                                    {
                                                        //Transfer Running
                                                        FileStatus fs = Get_Transfer_Status(activeTransfer);
                                                        if (fs.Status_Transfer != TransferStatus.None && fs.Progress < 100)
                                                        {
                                                            if (activeFile_LastStatus.Progress != Get_Transfer_Status(activeTransfer).Progress)
                                                            {
                                                                activeFile_LastStatus = Get_Transfer_Status(activeTransfer);
                                                                if (FileTransferStatusChanged != null)
                                                                {
                                                                    try
                                                                    {
                                                                        FileTransferStatusChanged(this, new FileTransferStatusEventArgs(activeTransfer, transferMsg.Status, transferMsg.Error, queueStatus, TransferType.Download, activeFile_LastStatus));
                                                                    }
                                                                    catch { }
                                                                }
                                                            }
                                                        }
                                                    }
                                                    catch { }
                                                }
                                                break;
                                        }
                                    }
                                    // Reached after either branch above, so the guard is released
                                    // even when the thread is alive but the result is not Busy.
                                    updating = false;
                                }
                                catch (Exception ex)
                                {
                                    // Any exception while inspecting the queue, for example a
                                    // missing entry, only releases the guard, and the next tick
                                    // tries again.
                                    updating = false;
                                }
                            }
                            break;
                        // Nothing runs until Retry_Transfer, Skip_Transfer or Clear_Transferqueue
                        // sets the queue Active again, or the queue is emptied.
                        case Status_FileQueue.Interrupted:
                            //Wait for user response
                            updating = false;
                            break;
                        // Inactive: before Initialize_FileTransfer or after Close_FileTransfer.
                        default: //Inactive file transfer queue
                            updating = false;
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // Covers failures outside the Active branch, such as Files being null before
                    // initialization.
                    updating = false;
                }
            }
        }

        /// <summary>
        /// Structure, for handling device directory content
        /// </summary>
        public struct DirectoryInfo
        {
            /// <summary>
            /// Outcome of the command that produced this listing. Busy means no final reply arrived
            /// before the deadline.
            /// </summary>
            private Message msg;
            /// <summary>
            /// Filled with bare entries by a plain SearchDirectory. Each entry carries its own
            /// listing only when includeSubdirectoryInfo was true.
            /// </summary>
            private List<DirectoryInfo> subDirectories;
            private List<File> files;
            private string root;
            private string directory;
            private string fullpath;

            /// <summary>
            /// Status Message containing information about transfer status
            /// </summary>
            public Message Status_Message
            {
                get
                {
                    return msg;
                }
            }

            /// <summary>
            /// Subdirectory collection
            /// </summary>
            public List<DirectoryInfo> SubDirectories
            {
                get
                {
                    return subDirectories;
                }
            }

            /// <summary>
            /// File collection
            /// </summary>
            public List<File> Files
            {
                get
                {
                    return files;
                }
            }

            /// <summary>
            /// Directory root path
            /// </summary>
            public string Root
            {
                get
                {
                    return root;
                }
            }

            /// <summary>
            /// Directory name
            /// </summary>
            public string Directory
            {
                get
                {
                    return directory;
                }
            }

            /// <summary>
            /// Full directory path
            /// </summary>
            public string FullPath
            {
                get
                {
                    return fullpath;
                }
            }

            /// <summary>
            /// Public constructor for DirectoryInfo structure
            /// </summary>
            /// <param name="root">Root path</param>
            /// <param name="directory">Directory</param>
            /// <param name="statusMessage">Status Message of requested action</param>
            /// <param name="subDirectories">Collection of subdirectories</param>
            /// <param name="files">Collection of files</param>
            public DirectoryInfo(string root, string directory, Message statusMessage, List<DirectoryInfo> subDirectories, List<File> files)
            {
                // Slashes are trimmed so path pieces can be joined with exactly one "/". With root
                // "DATA/" and directory "/LOG/", root becomes "DATA", directory stays "/LOG", and
                // the full path becomes "DATA/LOG".
                this.root = root.TrimEnd(new char[] { '/' });
                this.directory = directory.TrimEnd(new char[] { '/' });
                // The test uses the untrimmed root. A root of "/" trims to "" but still takes this
                // branch and gives "/LOG", the same full path that the else branch produces.
                if (root != "")
                {
                    // A leading slash is removed from the directory only for the full path. The
                    // stored directory keeps it.
                    this.fullpath = this.root + "/" + this.directory.TrimStart(new char[] { '/' });
                }
                else
                {
                    this.fullpath = "/" + this.directory.TrimStart(new char[] { '/' });
                }
                // The lists are kept by reference, not copied, so the caller's later additions
                // appear in this structure.
                this.msg = statusMessage;
                this.subDirectories = subDirectories;
                this.files = files;
            }
        }

        /// <summary>
        /// Received data of the connection
        /// </summary>
        public class TransmissionData
        {
            /// <summary>
            /// One received line kept three ways: the raw bytes, the raw text and the processed
            /// text. Directory and command replies are matched on Text, while Download also uses
            /// RawText and RawBytes to recover packet data exactly.
            /// </summary>
            private byte[] _bytes;
            private string _text;
            private string _rawText;

            /// <summary>
            /// Public constructor for TransmissionData
            /// </summary>
            /// <param name="bytes">Received bytes</param>
            /// <param name="rawText">Received raw text</param>
            /// <param name="text">Received text</param>
            public TransmissionData(byte[] bytes, string rawText, string text)
            {
                _bytes = bytes;
                _text = text;
                _rawText = rawText;
            }

            /// <summary>
            /// Empty transmission data
            /// </summary>
            public static TransmissionData Empty
            {
                get
                {
                    return new TransmissionData(new byte[1], string.Empty, string.Empty);
                }
            }

            /// <summary>
            /// Received bytes
            /// </summary>
            public byte[] RawBytes
            {
                get
                {
                    return _bytes;
                }
            }

            /// <summary>
            /// Received text
            /// </summary>
            public string Text
            {
                get
                {
                    return _text;
                }
            }

            /// <summary>
            /// Received raw text
            /// </summary>
            public string RawText
            {
                get
                {
                    return _rawText;
                }
            }
        }

        /// <summary>
        /// Moves directory from source to target
        /// </summary>
        /// <param name="serialNumber">Serial Number</param>
        /// <param name="port_dest">Port for command messages (usually 00)</param>
        /// <param name="port_reply">Port for reply messages (random or specific reserved FileTransfer)</param>
        /// <param name="root">Root of directory</param>
        /// <param name="directory">Directory name</param>
        /// <param name="targetDirectory">Target directory name</param>
        /// <returns>DirectoryInfo structure with complete information of device content</returns>
        public DirectoryInfo MoveDirectory(string serialNumber, string port_dest, string port_reply, string root, string directory, string targetDirectory)
        {
            // The target is created before the source is listed. Results of MakeDirectory and of
            // each MoveFile do not affect the return value.
            MakeDirectory(serialNumber, port_dest, port_reply, root, targetDirectory);
            DirectoryInfo result = SearchDirectory(serialNumber, port_dest, port_reply, root, directory);
            // A failed or timed-out listing is returned as is, and nothing is moved or removed.
            if (result.Status_Message.Status == Status.Complete)
            {
                foreach (var dir_Content in result.SubDirectories)
                {
                    // Subdirectory paths are built relative to the same root. For directory "SRC",
                    // target "DST" and subdirectory "LOG", the recursion moves "SRC/LOG" to
                    // "DST/LOG".
                    this.MoveDirectory(serialNumber, port_dest, port_reply, root, directory + "/" + dir_Content.Directory, targetDirectory + "/" + dir_Content.Directory);
                }

                foreach (var file in result.Files)
                {
                    // The destination is root, trimmed target and file name. With root "DATA",
                    // target "DST/" and file "A.TXT" it becomes "DATA/DST/A.TXT", and the File's
                    // FullName is the source.
                    MoveFile(serialNumber, port_dest, port_reply, file.FullName, root + "/" + targetDirectory.Trim(new char[] { '/' }) + "/" + file.FileName);
                }
                // The source tree is erased last, and the caller gets the result of erasing the
                // source directory itself.
                return RemoveDirectory(serialNumber, port_dest, port_reply, root, directory);
            }
            // Reached only when the listing did not complete. Its Status_Message carries the error
            // or the Busy of a timeout.
            return result;
        }

        /// <summary>
        /// Copies Directory from source to target
        /// </summary>
        /// <param name="serialNumber">Serial Number</param>
        /// <param name="port_dest">Port for command messages (usually 00)</param>
        /// <param name="port_reply">Port for reply messages (random or specific reserved FileTransfer)</param>
        /// <param name="root">Root of directory</param>
        /// <param name="directory">Directory name</param>
        /// <param name="targetDirectory">Target directory name</param>
        /// <param name="excludedDirectories">List of excluded directories (needed for PHYS2VIRT directory rename)</param>
        /// <returns>DirectoryInfo structure with complete information of device content</returns>
        public DirectoryInfo CopyDirectory(string serialNumber, string port_dest, string port_reply, string root, string directory, string targetDirectory, List<string> excludedDirectories)
        {
            // Same walk as MoveDirectory, but files are copied and the source stays. The result of
            // creating the target is not checked.
            MakeDirectory(serialNumber, port_dest, port_reply, root, targetDirectory);
            DirectoryInfo result = SearchDirectory(serialNumber, port_dest, port_reply, root, directory);
            if (result.Status_Message.Status == Status.Complete)
            {
                foreach (var dir_Content in result.SubDirectories)
                {
                    // Names are compared in upper case, so excludedDirectories has to hold
                    // upper-case names. A null list throws as soon as a subdirectory is found, and
                    // SearchDirectory does not catch it.
                    if (!excludedDirectories.Contains(dir_Content.Directory.ToUpper()))
                    {
                        CopyDirectory(serialNumber, port_dest, port_reply, root, directory + "/" + dir_Content.Directory, targetDirectory + "/" + dir_Content.Directory, excludedDirectories);
                    }
                }

                foreach (var file in result.Files)
                {
                    // Same destination path construction as in MoveDirectory, with COPY instead of
                    // RENAME.
                    CopyFile(serialNumber, port_dest, port_reply, file.FullName, root + "/" + targetDirectory.Trim(new char[] { '/' }) + "/" + file.FileName);
                }
                // Returns a fresh recursive listing of the target rather than the copy results, so
                // the caller sees what the device now holds.
                return SearchDirectory(serialNumber, port_dest, port_reply, root, targetDirectory, true);
            }
            return result;
        }

        /// <summary>
        /// Removes content of directory
        /// </summary>
        /// <param name="serialNumber">Serial Number</param>
        /// <param name="port_dest">Port for command messages (usually 00)</param>
        /// <param name="port_reply">Port for reply messages (random or specific reserved FileTransfer)</param>
        /// <param name="root">Root of directory</param>
        /// <param name="directory">Directory name</param>
        /// <param name="excludedDirectories">List of excluded directories (needed for PHYS2VIRT directory rename)</param>
        /// <returns>DirectoryInfo structure with complete information of device content</returns>
        public DirectoryInfo RemoveDirectoryContent(string serialNumber, string port_dest, string port_reply, string root, string directory, List<string> excludedDirectories)
        {
            // Empties the directory but keeps the directory itself and any excluded
            // subdirectories.
            DirectoryInfo result = SearchDirectory(serialNumber, port_dest, port_reply, root, directory);
            if (result.Status_Message.Status == Status.Complete)
            {
                foreach (var dir_Content in result.SubDirectories)
                {
                    if (!excludedDirectories.Contains(dir_Content.Directory.ToUpper()))
                    {
                        // A subdirectory's Root is the parent's full path, as set in
                        // SearchDirectory, so the recursion addresses the correct nested path.
                        RemoveDirectory(serialNumber, port_dest, port_reply, dir_Content.Root, dir_Content.Directory);
                    }
                }

                foreach (var dir_Content in result.Files)
                {
                    // Files are erased by parent full path plus file name.
                    EraseDirectoryOrFile(serialNumber, port_dest, port_reply, result.FullPath, dir_Content.FileName);
                }
                // The directory is listed again so the result shows what remains, including
                // excluded subdirectories.
                return SearchDirectory(serialNumber, port_dest, port_reply, root, directory);
            }
            return result;
        }

        /// <summary>
        /// Removes directory including content
        /// </summary>
        /// <param name="serialNumber">Serial Number</param>
        /// <param name="port_dest">Port for command messages (usually 00)</param>
        /// <param name="port_reply">Port for reply messages (random or specific reserved FileTransfer)</param>
        /// <param name="root">Root of directory</param>
        /// <param name="directory">Directory name</param>
        /// <returns>DirectoryInfo structure with complete information of device content</returns>
        public DirectoryInfo RemoveDirectory(string serialNumber, string port_dest, string port_reply, string root, string directory)
        {
            // Depth-first: subdirectories are removed first, then the files, and ERASE is sent for
            // the directory itself only after its contents have been erased.
            DirectoryInfo result = SearchDirectory(serialNumber, port_dest, port_reply, root, directory);
            if (result.Status_Message.Status == Status.Complete)
            {
                foreach (var dir_Content in result.SubDirectories)
                {
                    // Each subdirectory runs its own listing and erase cycle, so a deep tree costs
                    // several round trips per level.
                    RemoveDirectory(serialNumber, port_dest, port_reply, dir_Content.Root, dir_Content.Directory);
                }

                foreach (var file in result.Files)
                {
                    EraseDirectoryOrFile(serialNumber, port_dest, port_reply, result.FullPath, file.FileName);
                }
                // The returned structure is the ERASE reply for the directory itself. Failures on
                // its contents are not reported.
                return EraseDirectoryOrFile(serialNumber, port_dest, port_reply, root, directory);
            }
            return result;
        }

        /// <summary>
        /// Request of desired directory content
        /// Non recursive
        /// </summary>
        /// <param name="serialNumber">Serial Number</param>
        /// <param name="port_dest">Port for command messages (usually 00)</param>
        /// <param name="port_reply">Port for reply messages (random or specific reserved FileTransfer)</param>
        /// <param name="root">Root of directory</param>
        /// <param name="directory">Directory name</param>
        /// <returns>DirectoryInformation structure containing String paths, Message state and postponed subdirectory information</returns>
        public DirectoryInfo SearchDirectory(string serialNumber, string port_dest, string port_reply, string root, string directory)
        {
            // Non-recursive by default: subdirectories come back with empty lists.
            return SearchDirectory(serialNumber, port_dest, port_reply, root, directory, false);
        }

        /// <summary>
        /// Request of desired directory content
        /// Non recursive
        /// </summary>
        /// <param name="serialNumber">Serial Number</param>
        /// <param name="port_dest">Port for command messages (usually 00)</param>
        /// <param name="port_reply">Port for reply messages (random or specific reserved FileTransfer)</param>
        /// <param name="root">Root of directory</param>
        /// <param name="directory">Directory name</param>
        /// <param name="includeSubdirectoryInfo">
        /// True: Includes subdirectory content to subdirectories
        /// False: Subdirectories can get resolved with another SearchDirectory request
        /// </param>
        /// <returns>DirectoryInformation structure containing String paths, Message state and subdirectory information</returns>
        public DirectoryInfo SearchDirectory(string serialNumber, string port_dest, string port_reply, string root, string directory, bool includeSubdirectoryInfo)
        {
            // These lists are shared by every DirectoryInfo built in this method, so entries added
            // while parsing appear in whichever result is finally returned.
            List<DirectoryInfo> subdirectories = new List<DirectoryInfo>();
            List<File> files = new List<File>();

            // Busy is the initial state, and the wait loop runs only while the result stays Busy.
            DirectoryInfo result = new DirectoryInfo(root, directory, new Message(Status.Busy, Encoding.UTF8.GetBytes(""), Error.None), subdirectories, files);

            try
            {
                // Stale replies on this port are discarded so they cannot be read as part of this
                // listing.
                if (communication_Data.ContainsKey(port_reply))
                {
                    communication_Data[port_reply].Clear();
                }

                // The device gets "DIR " plus the full path, and the returned key is port_reply,
                // under which Add_Rx_Data files the answers.
                string replyKey = Write(new CommandInfo(serialNumber, port_dest, serialNumber, port_reply, "DIR " + result.FullPath, "", ""));



                // Filled per poll by Read, which returns only lines that arrived since the
                // previous poll.
                TransmissionData[] response = new TransmissionData[0];
                bool responseStarted = false;

                // The deadline is pushed back by each accepted line, so it limits the silence
                // between lines, not the whole listing. If it passes, the result stays Busy
                // instead of becoming an error, and callers that test for Complete treat it as
                // failed.
                long response_Timeout = Convert.ToInt64(timeout_Receive);
                long endTimestamp = runtime + response_Timeout;
                // Ends on the deadline or as soon as a DONE or ERROR line replaces the Busy
                // result.
                while (((runtime - endTimestamp) < 0) && result.Status_Message.Status == Status.Busy)
                {
                    response = Read(replyKey);
                    if (response.Length > 0)
                    {
                        foreach (TransmissionData data in response)
                        {
                            // Lines left in a batch are ignored once the deadline has passed.
                            if ((runtime - endTimestamp) >= 0)
                            {
                                break;
                            }

                            if (!responseStarted)
                            {
                                // The listing starts with a line containing "Directory " and the
                                // full path. Until it appears, only ERROR lines count, and the
                                // header resets the deadline.
                                if (Regex.IsMatch(data.Text, "Directory " + result.FullPath, RegexOptions.IgnoreCase | RegexOptions.Compiled))
                                {
                                    responseStarted = true;
                                    endTimestamp = runtime + response_Timeout;
                                }
                                else if (Regex.IsMatch(data.Text, "ERROR", RegexOptions.IgnoreCase | RegexOptions.Compiled))
                                {
                                    // An error reply such as "ERROR 12" yields the message "Code:
                                    // 12". Without a number, the whole line is kept as the
                                    // message.
                                    var matches = Regex.Match(data.Text, "ERROR\\s+(\\d+)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                                    if (matches.Success)
                                    {
                                        try
                                        {
                                            var errorCode = Convert.ToInt32(matches.Groups[1].Value);
                                            // Replacing result ends the while loop, and break
                                            // skips the rest of the batch.
                                            result = new DirectoryInfo(root, directory, new Message(Status.Error, EncodingUtils.GetEncoding().GetBytes("Code: " + errorCode.ToString()), Error.Request), subdirectories, files);
                                            break;
                                        }
                                        catch (Exception ex)
                                        {
                                            result = new DirectoryInfo(root, directory, new Message(Status.Error, EncodingUtils.GetEncoding().GetBytes(data.Text), Error.Request), subdirectories, files);
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        result = new DirectoryInfo(root, directory, new Message(Status.Error, EncodingUtils.GetEncoding().GetBytes(data.Text), Error.Request), subdirectories, files);
                                        break;
                                    }
                                }
                                else if (data.Text == string.Empty)
                                {
                                    Thread.Sleep(10);
                                }
                            }

                            // The header line itself reaches this block as well. It splits into
                            // fewer than four tokens, so it is neither stored as an entry nor
                            // taken as DONE or ERROR unless its text contains those words.
                            if (responseStarted)
                            {
                                //Reply started
                                //10.06.2014 13:15:45          47140 *.*
                                //13.10.2014 15:12:22 -RA--        323 COMPILE.ERR

                                string[] temp = data.Text.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                // An entry line has date, time, size and name, with an optional
                                // attribute column, so four or five space-separated tokens. The
                                // sample with "-RA--" splits into five tokens, with 323 as size
                                // and COMPILE.ERR as name. A name that contains spaces gives more
                                // tokens, and the line is skipped.
                                if (temp.Length == 4 || temp.Length == 5)
                                {
                                    try
                                    {
                                        int _size = 0;
                                        // A numeric next-to-last token marks a file. Any other
                                        // value there makes the entry a subdirectory.
                                        if (int.TryParse(temp[temp.Length - 2], out _size))
                                        {
                                            /* File */
                                            File file = new File(serialNumber, port_dest, port_reply, result.FullPath, temp[temp.Length - 1], _size, false);
                                            try
                                            {
                                                // The date and time tokens must match dd.MM.yyyy
                                                // HH:mm:ss exactly, otherwise Created becomes
                                                // DateTime.MinValue instead of failing the listing.
                                                file.Created = DateTime.ParseExact(temp[0] + " " + temp[1], "dd.MM.yyyy HH:mm:ss", null);
                                            }
                                            catch
                                            {
                                                file.Created = DateTime.MinValue;
                                            }
                                            string extension = file.Extension;
                                            // Files with the extension "LUC" are flagged binary.
                                            // The comparison is exact and case-sensitive.
                                            if (extension == "LUC")
                                            {
                                                file.Binary = true;
                                            }
                                            files.Add(file);
                                        }
                                        else
                                        {
                                            /* Directory */
                                            DirectoryInfo subDirectory = new DirectoryInfo(result.FullPath, temp[temp.Length - 1], new Message(Status.Complete, "", Error.None), new List<DirectoryInfo>(), new List<File>());
                                            subdirectories.Add(subDirectory);
                                        }
                                        // Each entry restarts the deadline, so a long listing
                                        // succeeds as long as lines keep arriving within the
                                        // timeout.
                                        endTimestamp = runtime + response_Timeout;
                                    }
                                    catch (Exception ex)
                                    {
                                        result = new DirectoryInfo(root, directory, new Message(Status.Error, EncodingUtils.GetEncoding().GetBytes(""), Error.Fatal), subdirectories, files);
                                        break;
                                    }
                                }
                                else if (Regex.IsMatch(data.Text, "DONE", RegexOptions.IgnoreCase | RegexOptions.Compiled))
                                {
                                    //Reply complete
                                    result = new DirectoryInfo(root, directory, new Message(Status.Complete, EncodingUtils.GetEncoding().GetBytes("Complete"), Error.None), subdirectories, files);
                                    break;
                                }
                                else if (Regex.IsMatch(data.Text, "ERROR", RegexOptions.IgnoreCase | RegexOptions.Compiled))
                                {
                                    // Error handling once the listing has started is the same as
                                    // before the header.
                                    var matches = Regex.Match(data.Text, "ERROR\\s+(\\d+)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                                    if (matches.Success)
                                    {
                                        try
                                        {
                                            var errorCode = Convert.ToInt32(matches.Groups[1].Value);
                                            result = new DirectoryInfo(root, directory, new Message(Status.Error, EncodingUtils.GetEncoding().GetBytes("Code: " + errorCode.ToString()), Error.Request), subdirectories, files);
                                            break;
                                        }
                                        catch (Exception ex)
                                        {
                                            result = new DirectoryInfo(root, directory, new Message(Status.Error, EncodingUtils.GetEncoding().GetBytes(data.Text), Error.Request), subdirectories, files);
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        result = new DirectoryInfo(root, directory, new Message(Status.Error, EncodingUtils.GetEncoding().GetBytes(data.Text), Error.Request), subdirectories, files);
                                        break;
                                    }
                                }
                                else if (data.Text == string.Empty)
                                {
                                    Thread.Sleep(10);
                                }
                            }
                        }
                    }
                    else
                    {
                        Thread.Sleep(10);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any unexpected exception ends the listing with a Fatal error, keeping whatever
                // entries were parsed before it.
                result = new DirectoryInfo(root, directory, new Message(Status.Error, EncodingUtils.GetEncoding().GetBytes(""), Error.Fatal), subdirectories, files);
            }

            // With recursion, each bare subdirectory entry is replaced by its own full listing,
            // one DIR round trip per subdirectory, even when the parent listing failed partway.
            if (includeSubdirectoryInfo)
            {
                for (int i = 0; i < subdirectories.Count; i++)
                {
                    // Passing result.FullPath as root keeps nested paths correct at every depth.
                    subdirectories[i] = SearchDirectory(serialNumber, port_dest, port_reply, result.FullPath, subdirectories[i].Directory, true);
                }
            }

            return result;
        }

        /// <summary>
        /// Get all files from Directory recursively
        /// </summary>
        /// <param name="directory">Directory structure with complete sub-directory structure</param>
        /// <returns>All file information of directory</returns>
        public List<File> Get_AllFiles(DirectoryInfo directory)
        {
            // Empty patterns disable both filters, so every file in the tree is returned.
            return Get_AllFiles(directory, "", "");
        }

        /// <summary>
        /// Get all files from Directory recursively
        /// </summary>
        /// <param name="directory">Directory structure with complete sub-directory structure</param>
        /// <param name="pattern">Regex pattern for search requirements</param>
        /// <param name="ignorePattern">Regex pattern for search exception requirements</param>
        /// <returns>All file information of directory</returns>
        public List<File> Get_AllFiles(DirectoryInfo directory, string pattern, string ignorePattern)
        {
            // Only subdirectories already filled in are walked. A listing made without
            // includeSubdirectoryInfo yields just the top-level files.
            List<File> allFiles = new List<File>();
            foreach (var item in directory.Files)
            {
                // The pattern is a case-insensitive regex tested against the file name only, not
                // the path. For example "\.TXT$" keeps "a.txt".
                if (pattern == "" || (pattern != "" && Regex.IsMatch(item.FileName, pattern, RegexOptions.IgnoreCase | RegexOptions.Compiled)))
                {
                    // The ignore pattern is applied after the include pattern, so a name that
                    // matches both is left out.
                    if (ignorePattern == "" || (ignorePattern != "" && !Regex.IsMatch(item.FileName, ignorePattern, RegexOptions.IgnoreCase | RegexOptions.Compiled)))
                    {
                        allFiles.Add(item);
                    }
                }
            }
            // Depth-first order: a directory's own files come before those of its subdirectories.
            foreach (var item in directory.SubDirectories)
            {
                allFiles.AddRange(Get_AllFiles(item, pattern, ignorePattern));
            }

            return allFiles;
        }

        /// <summary>
        /// Moves or renames file on device
        /// </summary>
        /// <param name="serialNumber">Serial Number</param>
        /// <param name="port_dest">Port for command messages (usually 00)</param>
        /// <param name="port_reply">Port for reply messages (random or specific reserved FileTransfer)</param>
        /// <param name="source">Source file path</param>
        /// <param name="destination">Target file path</param>
        /// <returns>Empty DirectoryInfo structure containing only the Message, because RENAME command doesn't reply with additional information</returns>
        public DirectoryInfo MoveFile(string serialNumber, string port_dest, string port_reply, string source, string destination)
        {
            // With an empty root the destination gains a leading slash. Source "DATA/A.TXT" and
            // destination "DATA/B.TXT" send "RENAME DATA/A.TXT /DATA/B.TXT".
            return CommandToDirectory(serialNumber, port_dest, port_reply, "", destination, "RENAME " + source);
        }

        /// <summary>
        /// Copies File from source to destination
        /// </summary>
        /// <param name="serialNumber">Serial Number</param>
        /// <param name="port_dest">Port for command messages (usually 00)</param>
        /// <param name="port_reply">Port for reply messages (random or specific reserved FileTransfer)</param>
        /// <param name="source">Source file path</param>
        /// <param name="destination">Target file path</param>
        /// <returns>Empty DirectoryInfo structure containing only the Message, because COPY command doesn't reply with additional information</returns>
        public DirectoryInfo CopyFile(string serialNumber, string port_dest, string port_reply, string source, string destination)
        {
            // Built like MoveFile, with COPY as the command word.
            return CommandToDirectory(serialNumber, port_dest, port_reply, "", destination, "COPY " + source);
        }

        /// <summary>
        /// Creates new directory on device
        /// </summary>
        /// <param name="serialNumber">Serial Number</param>
        /// <param name="port_dest">Port for command messages (usually 00)</param>
        /// <param name="port_reply">Port for reply messages (random or specific reserved FileTransfer)</param>
        /// <param name="root">Root directory</param>
        /// <param name="directory">New subdirectory name</param>
        /// <returns>Empty DirectoryInfo structure containing only the Message, because MKDIR command doesn't reply with additional information</returns>
        public DirectoryInfo MakeDirectory(string serialNumber, string port_dest, string port_reply, string root, string directory)
        {
            // Sends "MKDIR" and the joined path. With root "DATA" and directory "NEW" the device
            // gets "MKDIR DATA/NEW".
            return CommandToDirectory(serialNumber, port_dest, port_reply, root, directory, "MKDIR");
        }

        /// <summary>
        /// Erases directory or file on device
        /// </summary>
        /// <param name="serialNumber">Serial Number</param>
        /// <param name="port_dest">Port for command messages (usually 00)</param>
        /// <param name="port_reply">Port for reply messages (random or specific reserved FileTransfer)</param>
        /// <param name="root">Root path</param>
        /// <param name="directory">Directory or file name</param>
        /// <returns>Empty DirectoryInfo structure containing only the Message, because ERASE command doesn't reply with additional information</returns>
        public DirectoryInfo EraseDirectoryOrFile(string serialNumber, string port_dest, string port_reply, string root, string directory)
        {
            // The same command serves files and directories. Only the path decides which is
            // erased.
            return CommandToDirectory(serialNumber, port_dest, port_reply, root, directory, "ERASE");
        }

        /// <summary>
        /// Sends command ending with directory path to device
        /// </summary>
        /// <param name="serialNumber">Serial Number</param>
        /// <param name="port_dest">Port for command messages (usually 00)</param>
        /// <param name="port_reply">Port for reply messages (random or specific reserved FileTransfer)</param>
        /// <param name="root">Root path</param>
        /// <param name="directory">direcotry or file name which is used for command</param>
        /// <param name="command">Command used for transfer</param>
        /// <returns>Empty DirectoryInfo structure containing only the Message, because data gets transfered without additional information</returns>
        private DirectoryInfo CommandToDirectory(string serialNumber, string port_dest, string port_reply, string root, string directory, string command)
        {
            // Shared by the commands whose reply is just OK or ERROR. The returned DirectoryInfo
            // has empty lists and only the Message matters.
            List<DirectoryInfo> subdirectories = new List<DirectoryInfo>();
            List<File> files = new List<File>();

            // Busy drives the wait loop. The result ends Complete, Error, or Error with Timeout.
            DirectoryInfo result = new DirectoryInfo(root, directory, new Message(Status.Busy, "", Error.None), subdirectories, files);

            try
            {
                // Clears the reply port so an OK from an earlier command is not taken as this
                // command's answer.
                if (communication_Data.ContainsKey(port_reply))
                {
                    communication_Data[port_reply].Clear();
                }

                // The full path loses any trailing slash before it is appended to the command.
                string key = Write(new CommandInfo(serialNumber, port_dest, serialNumber, port_reply, command + " " + result.FullPath.TrimEnd(new char[] { '/' }), "", ""));

                TransmissionData[] data = new TransmissionData[0];

                long response_Timeout = Convert.ToInt64(timeout_Receive);
                // Unlike SearchDirectory, no reply restarts this deadline. It limits the whole
                // wait.
                long endTimestamp = runtime + response_Timeout;
                while (((runtime - endTimestamp) < 0) && result.Status_Message.Status == Status.Busy)
                {
                    data = Read(key);
                    if (data.Length > 0)
                    {
                        foreach (TransmissionData tData in data)
                        {
                            if ((runtime - endTimestamp) >= 0)
                            {
                                break;
                            }
                            if (tData.Text != "")
                            {
                                // Any line containing "OK", in any case, counts as success, and an
                                // ERROR line only counts when no OK is in it.
                                if (Regex.IsMatch(tData.Text, "OK", RegexOptions.IgnoreCase | RegexOptions.Compiled))
                                {
                                    // The success text says "created" for every command that uses
                                    // this method, including RENAME, COPY and ERASE.
                                    result = new DirectoryInfo(root, directory, new Message(Status.Complete, EncodingUtils.GetEncoding().GetBytes(directory + " created"), Error.None), subdirectories, files);
                                    break;
                                }
                                else if (Regex.IsMatch(tData.Text, "ERROR", RegexOptions.IgnoreCase | RegexOptions.Compiled))
                                {
                                    // "ERROR 3" yields "Code: 3". An ERROR line without a number
                                    // keeps its whole text as the message.
                                    var matches = Regex.Match(tData.Text, "ERROR\\s+(\\d+)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                                    if (matches.Success)
                                    {
                                        try
                                        {
                                            var errorCode = Convert.ToInt32(matches.Groups[1].Value);
                                            result = new DirectoryInfo(root, directory, new Message(Status.Error, EncodingUtils.GetEncoding().GetBytes("Code: " + errorCode.ToString()), Error.Request), subdirectories, files);
                                            break;
                                        }
                                        catch (Exception ex)
                                        {
                                            result = new DirectoryInfo(root, directory, new Message(Status.Error, EncodingUtils.GetEncoding().GetBytes(tData.Text), Error.Request), subdirectories, files);
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        result = new DirectoryInfo(root, directory, new Message(Status.Error, EncodingUtils.GetEncoding().GetBytes(tData.Text), Error.Request), subdirectories, files);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        Thread.Sleep(10);
                    }
                }
                // A wait that ran out while still Busy is turned into an explicit Timeout error,
                // so callers never get a Busy result from here.
                if (result.Status_Message.Status == Status.Busy && (runtime - endTimestamp) >= 0)
                {
                    result = new DirectoryInfo(root, directory, new Message(Status.Error, "", Error.Timeout), subdirectories, files);
                }
            }
            catch (Exception ex)
            {
                // Exceptions, for example from the write delegate, give a Fatal error.
                result = new DirectoryInfo(root, directory, new Message(Status.Error, EncodingUtils.GetEncoding().GetBytes(""), Error.Fatal), subdirectories, files);
            }
            return result;
        }

        /// <summary>
        /// Aborts File transfer
        /// </summary>
        /// <returns>Always true</returns>
        public bool Abort_Transfer()
        {
            // Only a flag is raised. The worker thread notices it on its next pass through its
            // state machine. Upload is preferred, and after a transfer starts at most one of the
            // two objects is non-null.
            if (upload != null)
            {
                upload.Abort = true;
            }
            else if (download != null)
            {
                download.Abort = true;
            }
            // The result does not show whether anything was running, which makes the retry and
            // skip methods below always proceed.
            return true;
        }

        /// <summary>
        /// Aborts filetransfer with given ID
        /// </summary>
        /// <param name="transferID">ID of file which should be aborted</param>
        /// <returns>true:  File transfer found and aborted
        /// false: file in transfer queue and skipped</returns>
        public bool Abort_Transfer(string transferID)
        {
            // Only the active entry can be aborted in flight. Any other ID is removed from the
            // queue instead.
            if (activeTransfer == transferID)
            {
                if (upload != null)
                {
                    upload.Abort = true;
                }
                else if (download != null)
                {
                    download.Abort = true;
                }
                return true;
            }
            else
            {
                // Skip_Transfer returns true whether or not the ID was queued.
                return Skip_Transfer(transferID);
            }
        }

        /// <summary>
        /// Retry to send file
        /// Warning: File works with last file in transfer queue.
        /// </summary>
        public bool Retry_Transfer()
        {
            // Abort_Transfer always returns true, so the reset always happens. The entry stays at
            // index 0 of the queue, and the timer starts it again once the old worker thread has
            // ended.
            if (Abort_Transfer())
            {
                //Retry uploading file
                activeTransfer = "";
                // Leaving Interrupted lets the next tick pick the head of the queue again.
                queueStatus = Status_FileQueue.Active;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Aborts file transfer and set queue to active state. 
        /// Erases first queue entry
        /// </summary>
        /// <returns></returns>
        public bool Skip_Transfer()
        {
            // Drops the entry at the head of the queue, which is the active one when a transfer is
            // running, and re-enables the queue.
            if (Abort_Transfer())
            {
                //Skip file
                if (Files.Count > 0)
                {
                    // Removal by position, not by ID. With an empty queue nothing is removed.
                    Files.RemoveAt(0);
                }
                activeTransfer = "";
                queueStatus = Status_FileQueue.Active;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Aborts file transfer and set queue to active state
        /// Removes desired file from list depending on transferID
        /// </summary>
        /// <param name="transferID">ID of file which should be aborted</param>
        /// <returns></returns>
        public bool Skip_Transfer(string transferID)
        {
            // Removing the active entry also aborts its transfer. Unlike Skip_Transfer(), this
            // does not change the queue state.
            if (activeTransfer == transferID)
            {
                if (Abort_Transfer())
                {
                    //Skip file
                    Files.Remove(activeTransfer);
                    // With activeTransfer cleared, the next tick can start the next entry once the
                    // aborted thread has finished.
                    activeTransfer = "";
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                //File in queue
                if (Files.Contains(transferID))
                {
                    // Entries that are only waiting are removed without touching the running
                    // transfer.
                    Files.Remove(transferID);
                }
                // True even when the ID was not in the queue.
                return true;
            }
        }

        #endregion Class Access

        #region Communication Methods

        /// <summary>
        /// Deletes all entries in Receive Buffer
        /// Used after file transfer is interrupted
        /// </summary>
        private void Clear_Connection_Buffer()
        {
            // Drops every port's bucket at once, not just one reply port.
            communication_Data.Clear();
        }

        /// <summary>
        /// Writes data into connection and returns reply port key depending on the used port
        /// </summary>
        /// <param name="command">Command to write</param>
        /// <returns>Reply port key: Defines which subscriber is responsible to handle the reply data</returns>
        private string Write(CommandInfo command)
        {
            // Sending is fire-and-forget: the delegate's bool result is not looked at.
            WriteData_Delegate(command, true);
            
            // The reply port doubles as the key Read uses, since Add_Rx_Data files replies under
            // their destination port.
            return command.Reply_Port; //Return unique id for filetransfercommand
        }

        /// <summary>
        /// Storing received data in buffer
        /// </summary>
        /// <param name="data"></param>
        internal void Add_Rx_Data(DataEventArgs data)
        {
            //Save data in queue
            if (data.Header.DestinationPort != null)
            {
                // A bucket is created the first time a port sees data.
                if (!communication_Data.ContainsKey(data.Header.DestinationPort))
                {
                    communication_Data.Add(data.Header.DestinationPort, new List<TransmissionData>());
                }

                // The lock is taken on the port's list, the same object Read locks, so appending
                // and draining do not interleave.
                lock (communication_Data[data.Header.DestinationPort])
                {
                    try
                    {
                        communication_Data[data.Header.DestinationPort].Add(new TransmissionData(data.RawBytes, data.RawData, data.Data));
                    }
                    catch (System.OutOfMemoryException ex)
                    {
                        // If the bucket cannot grow, its contents are dropped so later lines can
                        // still be stored.
                        communication_Data[data.Header.DestinationPort].Clear();
                    }
                }
            }
            else
            {
                // Unaddressed data goes to "FF", the same key Read uses for a null or empty port.
                var destinationPort = "FF";
                if (!communication_Data.ContainsKey(destinationPort))
                {
                    communication_Data.Add(destinationPort, new List<TransmissionData>());
                }

                lock (communication_Data[destinationPort])
                {
                    try
                    {
                        communication_Data[destinationPort].Add(new TransmissionData(data.RawBytes, data.RawData, data.Data));
                    }
                    catch (System.OutOfMemoryException ex)
                    {
                        communication_Data[destinationPort].Clear();
                    }
                }
            }

        }

        /// <summary>
        /// Reads received data from buffer
        /// </summary>
        /// <param name="port">Device defined port key for received data</param>
        /// <returns>Received data</returns>
        private TransmissionData[] Read(string port)
        {
            // A null or empty key reads the "FF" bucket, where unaddressed data is stored.
            if (port == null || port == "")
            {
                port = "FF";
            }

            TransmissionData[] result = new TransmissionData[0];

            if (communication_Data.ContainsKey(port))
            {
                // An empty or missing bucket returns a zero-length array, which callers treat as
                // "nothing yet" and sleep for 10 ms.
                if (communication_Data[port].Count > 0)
                {
                    // Copy and clear happen under one lock, so each line is delivered to exactly
                    // one Read.
                    lock (communication_Data[port])
                    {
                        try
                        {
                            result = communication_Data[port].ToArray();
                            communication_Data[port].Clear();
                        }
                        catch
                        {
                            ;
                        }
                    }
                }
            }

            return result;
        }

        #endregion Communication Methods

        #region File Upload FIFO

        /// <summary>
        /// Uploads selected file to device
        /// </summary>
        /// <param name="file">File which should be uploaded</param>
        /// <returns>Transfer status message</returns>
        private Message Upload(File file)
        {
            // Both low-level objects are reset so that status and abort requests do not reach a
            // previous transfer while this one waits for its start reply.
            upload = null;
            download = null;
            // Busy keeps the outer wait loop running. The method returns Complete or Error.
            Message result = new Message(Status.Busy, Encoding.UTF8.GetBytes(""), Error.None);

            try
            {
                //Clear reserved ReplyBuffer
                if (communication_Data.ContainsKey(file.Port_Reply))
                {
                    // Stale replies on the file's reply port are cleared so they cannot be
                    // mistaken for the start reply.
                    communication_Data[file.Port_Reply].Clear();
                }

                //Send Commmand
                //Send Upload to device
                string replyKey = Write(new CommandInfo(file.Destination, file.Port_Command, file.Destination, file.Port_Reply, "UPLOAD " + file.FullName, "", ""));

                // response holds new lines inside the send loop, and buffer_Response holds the
                // batch read while waiting for UPL START.
                TransmissionData[] response = new TransmissionData[0];
                TransmissionData[] buffer_Response = new TransmissionData[0];

                //Wait for response
                long response_Timeout = Convert.ToInt64(timeout_Receive);
                // The start reply must arrive within timeout_Receive seconds.
                long endTimestamp = runtime + response_Timeout;
                // The outer loop waits for UPL START or an error. Once the send loop ends, result
                // is no longer Busy in most cases and the loop exits.
                while (((runtime - endTimestamp) < 0) && result.Status == Status.Busy)
                {
                    buffer_Response = Read(replyKey);
                    if (buffer_Response.Length > 0)
                    {
                        foreach (TransmissionData data in buffer_Response)
                        {
                            if ((runtime - endTimestamp) >= 0)
                            {
                                break;
                            }

                            // The device accepts an upload by sending a start line with a transfer
                            // ID, the file name and a trailing number.
                            if (Regex.IsMatch(data.Text, "UPL START", RegexOptions.IgnoreCase | RegexOptions.Compiled))
                            {
                                /*
                                * Start: UPL START 2051 F:\TC2000 BINARY
                                */

                                var match = Regex.Match(data.Text, "UPL START\\s+(\\d+)\\s+([\\w\\W]+)\\s+(\\d+)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                                // Group 2 is greedy and gives back only the last whitespace and
                                // number. "UPL START 7 DATA/A.TXT 512" yields ID 7, name
                                // "DATA/A.TXT" and trailing number 512, which goes to the Upload
                                // constructor.
                                if (match.Success)
                                {
                                    try
                                    {
                                        var fileName = match.Groups[2].Value;
                                        // The echoed name must contain the requested FullName,
                                        // compared case-insensitively, with Regex.Escape so that
                                        // backslashes and dots in the path match literally. Only
                                        // then is the Upload object created.
                                        if(Regex.IsMatch(fileName, Regex.Escape(file.FullName), RegexOptions.IgnoreCase | RegexOptions.Compiled))
                                        {
                                            //Init Upload
                                            upload = new Upload(file, Convert.ToInt32(match.Groups[1].Value), Convert.ToInt32(match.Groups[3].Value));
                                            // From here on each packet gets timeout_Send seconds
                                            // instead of timeout_Receive.
                                            response_Timeout = Convert.ToInt64(timeout_Send);

                                            bool sending = true;
                                            // Send loop: it ends only when a state below sets
                                            // sending to false, which happens on abort, error or
                                            // completion.
                                            while (sending)
                                            {
                                                // New lines are read on every pass of the send loop.
                                                response = Read(replyKey);
                                                // The batch that held the start line, including that
                                                // line, is placed ahead of the first new lines and
                                                // then emptied, so it is replayed exactly once.
                                                if (buffer_Response.Length > 0)
                                                {
                                                    var list = response.ToList();
                                                    list.InsertRange(0, buffer_Response);
                                                    response = list.ToArray();
                                                    list.Clear();
                                                    buffer_Response = list.ToArray();
                                                }
                                                // When nothing has arrived, one empty placeholder is
                                                // processed, so the abort flag and the packet
                                                // deadline are still checked every 10 ms.
                                                if (response.Length == 0)
                                                {
                                                    Thread.Sleep(10);
                                                    // TransmissionData.Empty has empty text, so it
                                                    // matches none of the replies below.
                                                    response = new TransmissionData[] { TransmissionData.Empty };
                                                }

                                                foreach (TransmissionData singleResponse in response)
                                                {
                                                    // The sending states run until the state becomes
                                                    // Read, so each line sent is followed by a wait for
                                                    // its answer. For example Start sends the first line
                                                    // and moves to Read.
                                                    do
                                                    {
                                                        // An abort request overrides whatever state the
                                                        // transfer is in.
                                                        if (upload.Abort)
                                                        {
                                                            upload.Status = TransferStatus.Abort;
                                                        }

                                                        // Start, Next and Resend send a packet line, End
                                                        // sends the closing command, and Abort, Error and
                                                        // Complete stop the loop.
                                                        switch (upload.Status)
                                                        {
                                                            case TransferStatus.Start:
                                                                //Send data
                                                                upload.Timeout = runtime + response_Timeout;
                                                                // Each packet line is produced by the Upload object
                                                                // and decoded with the working encoding before it is
                                                                // written. The deadline is set just before the
                                                                // write.
                                                                Write(new CommandInfo(file.Destination, file.Port_Command, file.Destination, file.Port_Reply, EncodingUtils.GetEncoding().GetString(upload.GetNextLine()), "", ""));
                                                                upload.Status = TransferStatus.Read;
                                                                break;
                                                            // After the last acknowledged packet, "UPL END" with
                                                            // the transfer ID asks the device to finish. Its
                                                            // reply, UPL COMPLETE, arrives in Read state.
                                                            case TransferStatus.End:
                                                                upload.Timeout = runtime + response_Timeout;
                                                                Write(new CommandInfo(file.Destination, file.Port_Command, file.Destination, file.Port_Reply, "UPL END " + upload.ID, "", ""));
                                                                upload.Status = TransferStatus.Read;
                                                                break;
                                                            // An abort ends the upload with Status.Error but
                                                            // Error.None. The queue timer treats that as an
                                                            // interruption.
                                                            case TransferStatus.Abort:
                                                                result = new Message(Status.Error, EncodingUtils.GetEncoding().GetBytes("Successfully aborted!"), Error.None);
                                                                //Abort loop
                                                                sending = false;
                                                                break;
                                                            // The result was already set by whoever set the
                                                            // Error state, so the loop just stops.
                                                            case TransferStatus.Error:
                                                                sending = false;
                                                                break;
                                                            // The result becomes Complete only here, after UPL
                                                            // COMPLETE has been received.
                                                            case TransferStatus.Complete:
                                                                result = new Message(Status.Complete, EncodingUtils.GetEncoding().GetBytes("Complete"), Error.None);
                                                                //Abort loop
                                                                sending = false;
                                                                break;
                                                            // Next sends the following packet once the previous
                                                            // one has been acknowledged.
                                                            case TransferStatus.Next:
                                                                upload.Timeout = runtime + response_Timeout;
                                                                Write(new CommandInfo(file.Destination, file.Port_Command, file.Destination, file.Port_Reply, EncodingUtils.GetEncoding().GetString(upload.GetNextLine()), "", ""));
                                                                upload.Status = TransferStatus.Read;
                                                                break;
                                                            // Resend repeats the last packet line from
                                                            // GetResendLine, after a NACK or a timeout.
                                                            case TransferStatus.Resend:
                                                                // Only timeouts increase Resent, so at most three
                                                                // resends follow timeouts. At a count of 3, 3 minus
                                                                // 3 is not above zero, and the upload fails instead.
                                                                // A NACK leads to a resend without counting.
                                                                if ((3 - upload.Resent) > 0)
                                                                {
                                                                    upload.Timeout = runtime + response_Timeout;
                                                                    Write(new CommandInfo(file.Destination, file.Port_Command, file.Destination, file.Port_Reply, EncodingUtils.GetEncoding().GetString(upload.GetResendLine()), "", ""));
                                                                    upload.Status = TransferStatus.Read;
                                                                }
                                                                else
                                                                {
                                                                    // The error state stops the loop on its next check,
                                                                    // after the device has been told about the failure
                                                                    // below.
                                                                    upload.Status = TransferStatus.Error;
                                                                    result = new Message(Status.Error, "Resend timeout", Error.Timeout);
                                                                    // The device is told with "UPL ERROR", the transfer
                                                                    // ID and code 6.
                                                                    Write(new CommandInfo(file.Destination, file.Port_Command, file.Destination, file.Port_Reply, "UPL ERROR " + upload.ID + " 6", "", ""));
                                                                }
                                                                break;
                                                        }
                                                    }
                                                    while (!(upload.Status == TransferStatus.Read) && sending);

                                                    // Only in Read state is the received line matched
                                                    // against the expected replies.
                                                    if (upload.Status == TransferStatus.Read)
                                                    {
                                                        //Check received Data
                                                        if (runtime - upload.Timeout < 0)
                                                        {
                                                            // A line counts only while the packet's deadline has
                                                            // not passed. After that the timeout branch applies.
                                                            if (Regex.IsMatch(singleResponse.Text, "UPL ACK", RegexOptions.IgnoreCase | RegexOptions.Compiled))
                                                            {
                                                                //ACK
                                                                var matches = Regex.Match(singleResponse.Text, "UPL\\s+ACK\\s+(\\d+)\\s+(\\d+)\\s+(\\w\\w\\w\\w)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                                                                // An ACK is accepted only when its transfer ID,
                                                                // packet ID and four-character checksum all match
                                                                // the current packet. Anything else leaves the state
                                                                // at Read, waiting for the next line or the
                                                                // deadline.
                                                                if (matches.Success)
                                                                {
                                                                    if (Convert.ToInt32(matches.Groups[1].Value) == upload.ID)
                                                                    {
                                                                        if (Convert.ToInt32(matches.Groups[2].Value) == upload.PID)
                                                                        {
                                                                            // The checksum is compared case-insensitively, so
                                                                            // "a1b2" matches "A1B2".
                                                                            if (matches.Groups[3].Value.ToUpper() == upload.Package_CRC.ToUpper())
                                                                            {
                                                                                // Available above zero means more data remains, so
                                                                                // Next sends the next packet. Otherwise End closes
                                                                                // the transfer.
                                                                                if (upload.Available > 0)
                                                                                {
                                                                                    upload.Status = TransferStatus.Next;
                                                                                }
                                                                                else
                                                                                {
                                                                                    upload.Status = TransferStatus.End;
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                            else if (Regex.IsMatch(singleResponse.Text, "UPL NACK", RegexOptions.IgnoreCase | RegexOptions.Compiled))
                                                            {
                                                                //NACK
                                                                var matches = Regex.Match(singleResponse.Text, "UPL\\s+NACK\\s+(\\d+)\\s+(\\d+)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                                                                // A NACK with matching transfer and packet IDs asks
                                                                // for the same packet again.
                                                                if (matches.Success)
                                                                {
                                                                    if (Convert.ToInt32(matches.Groups[1].Value) == upload.ID)
                                                                    {
                                                                        if (Convert.ToInt32(matches.Groups[2].Value) == upload.PID)
                                                                        {
                                                                            // The NACK does not count toward the resend limit.
                                                                            upload.Status = TransferStatus.Resend;
                                                                        }
                                                                    }
                                                                }
                                                            } //55,50,4C,20,43,4F,4D,50,4C,45,54,45
                                                            else if (Regex.IsMatch(singleResponse.Text, "UPL COMPLETE", RegexOptions.IgnoreCase | RegexOptions.Compiled))
                                                            {
                                                                //Complete
                                                                upload.Status = TransferStatus.Complete;
                                                            } //55,50,4C,20,45,52,52,4F,52
                                                            else if (Regex.IsMatch(singleResponse.Text, "UPL ERROR", RegexOptions.IgnoreCase | RegexOptions.Compiled))
                                                            {
                                                                //Error
                                                                var matches = Regex.Match(singleResponse.Text, "UPL\\s+ERROR\\s+(\\d+)\\s+(\\d*)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                                                                // An error needs only a matching transfer ID. "UPL
                                                                // ERROR 7 3" yields "Code: 3", while an empty code
                                                                // group makes the conversion throw and ends the
                                                                // upload with a Fatal error from the surrounding
                                                                // catch.
                                                                if (matches.Success)
                                                                {
                                                                    if (Convert.ToInt32(matches.Groups[1].Value) == upload.ID)
                                                                    {
                                                                        var errorCode = Convert.ToInt32(matches.Groups[2].Value);
                                                                        result = new Message(Status.Error, EncodingUtils.GetEncoding().GetBytes("Code: " + errorCode.ToString()), Error.Transfer);
                                                                        upload.Status = TransferStatus.Error;
                                                                    }
                                                                }
                                                            }
                                                            else if (singleResponse.Text == string.Empty)
                                                            {
                                                                Thread.Sleep(10);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            //Timeout
                                                            upload.Status = TransferStatus.Resend;
                                                            // The counter that limits repeats after timeouts.
                                                            upload.Resent++;
                                                            // A timeout result is kept only if nothing better
                                                            // follows. A later completion or error overwrites
                                                            // it.
                                                            result = new Message(Status.Error, EncodingUtils.GetEncoding().GetBytes(""), Error.Timeout);
                                                        }
                                                    }

                                                    // An abort skips the rest of the batch. Since
                                                    // sending is already false, the send loop ends.
                                                    if (upload.Status == TransferStatus.Abort)
                                                    {
                                                        //Force exit upload
                                                        break;
                                                    }
                                                }
                                            }
                                            // The file has been handled, so the rest of the start
                                            // batch is skipped. The outer loop ends unless result
                                            // is still Busy.
                                            break;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        result = new Message(Status.Error, EncodingUtils.GetEncoding().GetBytes(""), Error.Fatal);
                                        break;
                                    }
                                }
                            } //45,52,52,4F,52
                            else if (Regex.IsMatch(data.Text, "ERROR", RegexOptions.IgnoreCase | RegexOptions.Compiled))
                            {
                                // An error that arrives before the upload started.
                                try
                                {
                                    // The "UPL ERROR" form is tried first. "UPL ERROR 7 3" yields
                                    // "Code: 3".
                                    var matches = Regex.Match(data.Text, "UPL\\s+ERROR\\s+(\\d+)\\s+(\\d*)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                                    if (matches.Success)
                                    {
                                        // On this path the loop does not break, but the outer loop
                                        // still ends because result is no longer Busy.
                                        var errorCode = Convert.ToInt32(matches.Groups[2].Value);
                                        result = new Message(Status.Error, EncodingUtils.GetEncoding().GetBytes("Code: " + errorCode.ToString()), Error.Transfer);
                                    }
                                    else
                                    {
                                        // Any other line containing ERROR is kept in full as the
                                        // error message.
                                        result = new Message(Status.Error, EncodingUtils.GetEncoding().GetBytes(data.Text), Error.Transfer);
                                        break;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    result = new Message(Status.Error, EncodingUtils.GetEncoding().GetBytes(data.Text), Error.Transfer);
                                    break;
                                }
                            }
                            else if (data.Text == string.Empty)
                            {
                                Thread.Sleep(10);
                            }
                        }
                    }
                    else
                    {
                        Thread.Sleep(10);
                    }
                }
                // A start reply that never came is turned into a Timeout error instead of being
                // returned as Busy.
                if (result.Status == Status.Busy && (runtime - endTimestamp) >= 0)
                {
                    result = new Message(Status.Error, "", Error.Timeout);
                }
            }
            catch (Exception ex)
            {
                result = new Message(Status.Error, EncodingUtils.GetEncoding().GetBytes(""), Error.Fatal);
            }
            return result;
        }

        #endregion File Upload FIFO

        #region File Download FIFO

        /// <summary>
        /// Downloads file from device
        /// </summary>
        /// <param name="file">File which should be downloaded</param>
        /// <returns>Transfer status message</returns>
        private Message Download(File file)
        {
            // Both objects are reset for the same reason as in Upload.
            upload = null;
            download = null;
            Message result = new Message(Status.Busy, Encoding.UTF8.GetBytes(""), Error.None);

            try
            {
                //Clear reserved ReplyBuffer
                if (communication_Data.ContainsKey(file.Port_Reply))
                {
                    // Stale lines on the reply port are dropped before the DOWNLOAD command is
                    // sent.
                    this.communication_Data[file.Port_Reply].Clear();
                }

                //Send Commmand
                //Send Download to device
                var replyKey = Write(new CommandInfo(file.Destination, file.Port_Command, file.Destination, file.Port_Reply, "DOWNLOAD " + file.FullName, "", ""));

                // Same split as in Upload: new lines in response, and the start batch in
                // buffer_Response.
                TransmissionData[] response = new TransmissionData[0];
                TransmissionData[] buffer_Response = new TransmissionData[0];

                //Read data
                long response_Timeout = Convert.ToInt64(timeout_Receive);
                // Unlike Upload, the download keeps timeout_Receive for every packet.
                long endTimestamp = runtime + response_Timeout;
                while (((runtime - endTimestamp) < 0) && result.Status == Status.Busy)
                {
                    buffer_Response = Read(replyKey);
                    if (buffer_Response.Length > 0)
                    {
                        foreach (TransmissionData data in buffer_Response)
                        {
                            if ((runtime - endTimestamp) >= 0)
                            {
                                break;
                            }

                            // The device answers a download request with a start line that carries
                            // the transfer ID and the file name.
                            if (Regex.IsMatch(data.Text, "DNL START", RegexOptions.IgnoreCase | RegexOptions.Compiled))
                            {
                                /*
                                 * Start:   DNL START 2051 F:\TC2000 BINARY
                                 */

                                var match = Regex.Match(data.Text, "DNL START\\s+(\\d+)\\s+([\\w\\W]+)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                                // "DNL START 4 DATA/A.TXT" yields ID 4 and everything after it as
                                // the name text.
                                if (match.Success)
                                {
                                    try
                                    {
                                        var fileName = match.Groups[2].Value;
                                        // As in Upload, the echoed name must contain the requested
                                        // FullName. The Download object then takes the File's Size
                                        // as its expected length.
                                        if(Regex.IsMatch(fileName, Regex.Escape(file.FullName), RegexOptions.IgnoreCase | RegexOptions.Compiled))
                                        {
                                            //Init Download
                                            download = new Download(file, Convert.ToInt32(match.Groups[1].Value), file.Size);

                                            // State loop: Start, Ack and Nack set a deadline and
                                            // move to Read, while End, Abort, Error and Complete
                                            // stop it.
                                            bool downloading = true;
                                            do
                                            {
                                                // An abort request overrides the current state on
                                                // the next pass.
                                                if (download.Abort)
                                                {
                                                    download.Status = TransferStatus.Abort;
                                                }

                                                // Outgoing replies are sent only from the Ack and
                                                // Nack states. The data packets come from the
                                                // device.
                                                switch (download.Status)
                                                {
                                                    // Start sends nothing. It only arms the deadline for
                                                    // the first data packet.
                                                    case TransferStatus.Start:
                                                        download.Timeout = runtime + response_Timeout;
                                                        download.Status = TransferStatus.Read;
                                                        break;
                                                    // DNL END leads here. The state becomes Complete and
                                                    // the collected file bytes become the message
                                                    // payload.
                                                    case TransferStatus.End:
                                                        download.Status = TransferStatus.Complete;
                                                        // Get_File supplies the bytes that the queue timer
                                                        // later stores as the File's Content.
                                                        result = new Message(Status.Complete, download.Get_File(), Error.None);
                                                        //Abort loop
                                                        downloading = false;
                                                        break;
                                                    // As with uploads, an abort returns Status.Error
                                                    // with Error.None, which interrupts the queue.
                                                    case TransferStatus.Abort:
                                                        result = new Message(Status.Error, EncodingUtils.GetEncoding().GetBytes("Successfully aborted!"), Error.None);
                                                        //Abort loop
                                                        downloading = false;
                                                        break;
                                                    case TransferStatus.Error:
                                                        downloading = false;
                                                        break;
                                                    // Complete gives the same result as End.
                                                    case TransferStatus.Complete:
                                                        result = new Message(Status.Complete, download.Get_File(), Error.None);
                                                        //Abort loop
                                                        downloading = false;
                                                        break;
                                                    // The acknowledgement echoes the transfer ID, the
                                                    // accepted packet ID and its checksum, so the device
                                                    // can move on to the next packet.
                                                    case TransferStatus.Ack:
                                                        download.Timeout = runtime + response_Timeout;
                                                        // PID and Package_CRC were set from the packet just
                                                        // checked.
                                                        Write(new CommandInfo(file.Destination, file.Port_Command, file.Destination, file.Port_Reply, "DNL ACK " + download.ID + " " + download.PID + " " + download.Package_CRC, "", ""));
                                                        download.Status = TransferStatus.Read;
                                                        break;
                                                    // A NACK names the transfer ID and the last accepted
                                                    // packet ID. PID is not advanced after a rejected
                                                    // packet.
                                                    case TransferStatus.Nack:
                                                        download.Timeout = runtime + response_Timeout;
                                                        Write(new CommandInfo(file.Destination, file.Port_Command, file.Destination, file.Port_Reply, "DNL NACK " + download.ID + " " + download.PID, "", ""));
                                                        download.Status = TransferStatus.Read;
                                                        break;
                                                }
                                                // Checked on every pass: once the deadline is
                                                // passed, the download fails with a Timeout error.
                                                if (runtime - download.Timeout > 0)
                                                {
                                                    download.Status = TransferStatus.Error;
                                                    result = new Message(Status.Error, System.Text.Encoding.Default.GetBytes(""), Error.Timeout);
                                                }
                                                
                                                // Repeats the switch until the state is Read or the
                                                // loop is stopped. continue jumps straight to the
                                                // loop condition.
                                                if (!(download.Status == TransferStatus.Read) && downloading) continue;
                                                // In Read state the loop reads and checks the
                                                // device's next lines.
                                                if (download.Status == TransferStatus.Read)
                                                {
                                                    // New lines are taken from the reply bucket on every
                                                    // pass.
                                                    response = Read(replyKey);
                                                    // The start batch is replayed once ahead of the
                                                    // first new lines, then emptied.
                                                    if (buffer_Response.Length > 0)
                                                    {
                                                        var list = response.ToList();
                                                        list.InsertRange(0, buffer_Response);
                                                        response = list.ToArray();
                                                        list.Clear();
                                                        buffer_Response = list.ToArray();
                                                    }
                                                    // Nothing arrived: a short pause, then the loop runs
                                                    // again and checks the deadline.
                                                    if (response.Length == 0)
                                                    {
                                                        Thread.Sleep(10);
                                                    }

                                                    foreach (var singleResponse in response)
                                                    {
                                                        // Only lines that arrive before the deadline are
                                                        // checked. The replayed start line is skipped by its
                                                        // "DNL START" text, so it is never read as data.
                                                        if ((runtime - download.Timeout) < 0)
                                                        {
                                                            //Check received Data
                                                            if (!Regex.IsMatch(singleResponse.Text, "DNL START", RegexOptions.IgnoreCase | RegexOptions.Compiled))
                                                            {
                                                                //Data
                                                                if (Regex.IsMatch(singleResponse.Text, "DNL END", RegexOptions.IgnoreCase | RegexOptions.Compiled))
                                                                {
                                                                    //End Of transmission
                                                                    download.Status = TransferStatus.End;
                                                                }
                                                                else if (Regex.IsMatch(singleResponse.Text, "DNL ERROR", RegexOptions.IgnoreCase | RegexOptions.Compiled))
                                                                {
                                                                    //Error
                                                                    var matches = Regex.Match(singleResponse.Text, "DNL\\s+ERROR\\s+(\\d+)\\s+(\\d*)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                                                                    // An error counts only when its transfer ID matches.
                                                                    // An empty code makes the conversion throw, which
                                                                    // the outer catch turns into a Fatal error.
                                                                    if (matches.Success)
                                                                    {
                                                                        // The transfer IDs must match before the error code
                                                                        // is read.
                                                                        if (Convert.ToInt32(matches.Groups[1].Value) == download.ID)
                                                                        {
                                                                            // "DNL ERROR 4 2" yields "Code: 2".
                                                                            var errorCode = Convert.ToInt32(matches.Groups[2].Value);
                                                                            result = new Message(Status.Error, EncodingUtils.GetEncoding().GetBytes("Code: " + errorCode.ToString()), Error.Transfer);
                                                                            download.Status = TransferStatus.Error;
                                                                        }
                                                                    }

                                                                }
                                                                else if (Regex.IsMatch(singleResponse.Text, "DNL ", RegexOptions.IgnoreCase | RegexOptions.Compiled))
                                                                {
                                                                    //Data packet
                                                                    //DNL (ID)(PID)(Length)(CRC)(Flag)(Reserved)(Data)
                                                                    var matches = Regex.Match(singleResponse.Text, "DNL\\s+(\\d)(\\d\\d\\d\\d\\d\\d)(\\d\\d\\d\\d)(\\w\\w\\w\\w)(\\d)(\\d)([\\w\\W]*)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                                                                    // The text pattern reads a one-digit ID, six-digit
                                                                    // packet ID, four-digit length, four-character
                                                                    // checksum, two single digits and the data. "DNL
                                                                    // 10000020005A1B201hello" gives ID 1, packet 2,
                                                                    // length 5, checksum A1B2, reserved 1 and data
                                                                    // "hello". The raw pattern captures everything up to
                                                                    // the reserved digit, so its byte length locates the
                                                                    // data in RawBytes.
                                                                    var rawMatches = Regex.Match(singleResponse.RawText, "([\\w\\W]*DNL\\s+\\d\\d\\d\\d\\d\\d\\d\\d\\d\\d\\d\\w\\w\\w\\w\\d\\d)([\\w\\W]*)", RegexOptions.IgnoreCase | RegexOptions.Compiled);

                                                                    // A line that starts with "DNL " but does not fit
                                                                    // the packet layout is rejected with a NACK.
                                                                    if (matches.Success)
                                                                    {
                                                                        try
                                                                        {
                                                                            // The ID field is one digit wide, so only a start ID
                                                                            // from 0 to 9 can match.
                                                                            var id = Convert.ToInt32(matches.Groups[1].Value);
                                                                            // A packet for another transfer ID is rejected.
                                                                            if (id == download.ID)
                                                                            {
                                                                                //PID
                                                                                var pid = Convert.ToInt32(matches.Groups[2].Value);
                                                                                // A packet ID equal to the current one is a repeat
                                                                                // of the last accepted packet. It is checked and
                                                                                // acknowledged again but not appended. A lower ID is
                                                                                // rejected.
                                                                                if (pid >= download.PID)
                                                                                {
                                                                                    try
                                                                                    {
                                                                                        // Reserved decides below whether control characters
                                                                                        // in the data are translated.
                                                                                        download.Reserved = Convert.ToInt32(matches.Groups[6].Value);
                                                                                        // The data as text after the header. Its length and
                                                                                        // checksum are one of the two ways a packet can be
                                                                                        // accepted.
                                                                                        string line = matches.Groups[7].Value;
                                                                                        // The declared data length from the four-digit
                                                                                        // field.
                                                                                        int lineLength = Convert.ToInt32(matches.Groups[3].Value);
                                                                                        download.Package_CRC = matches.Groups[4].Value;

                                                                                        // End-of-transmission bytes for the current
                                                                                        // connection settings are stripped, so only header
                                                                                        // and data remain in the raw bytes.
                                                                                        byte[] data_crc = Utils.Utils.SkipBytesFromEnd(singleResponse.RawBytes, Utils.Utils.GetEotBytes(ConnectionSettings));   //Remove EOT bytes
                                                                                        byte[] lineBytes = null;
                                                                                        // When the raw header is found, the data bytes are
                                                                                        // cut from the raw line so that characters the text
                                                                                        // decoding may have altered stay intact.
                                                                                        if (rawMatches.Success)
                                                                                        {
                                                                                            //Remove header
                                                                                            int headerLength = EncodingUtils.GetEncoding().GetBytes(rawMatches.Groups[1].Value).Length;
                                                                                            // With the 21-byte header "DNL 10000020005A1B201", a
                                                                                            // raw line of 26 bytes leaves 5 data bytes.
                                                                                            int dataLength = data_crc.Length - headerLength;
                                                                                            lineBytes = new byte[dataLength];
                                                                                            // The data part of the raw line is copied into its
                                                                                            // own array.
                                                                                            Array.Copy(data_crc, headerLength, lineBytes, 0, dataLength);
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            // Without a raw match the data is taken from the
                                                                                            // decoded text as UTF-8 bytes.
                                                                                            lineBytes = Encoding.UTF8.GetBytes(line);
                                                                                        }

                                                                                        string checkSum = string.Empty;
                                                                                        // Without raw bytes the byte checksum is "0000", so
                                                                                        // only the text checksum can match.
                                                                                        if (singleResponse.RawBytes != null)
                                                                                        {
                                                                                            // The checksum over the data bytes is formatted as
                                                                                            // four uppercase hex digits. A sum of 0x1A2 gives
                                                                                            // "01A2".
                                                                                            checkSum = Utils.Utils.ComputeCheckSum(lineBytes, 0).ToString("X4");
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            checkSum = "0000";
                                                                                        }

                                                                                        // A packet passes if its checksum matches either the
                                                                                        // checksum of the decoded text or that of the raw
                                                                                        // bytes. Case is ignored.
                                                                                        if (download.Package_CRC.ToUpper() == Utils.Utils.ComputeCheckSum(line).ToUpper() || download.Package_CRC.ToUpper() == checkSum.ToUpper())
                                                                                        {
                                                                                            // The declared length may equal either the text
                                                                                            // length or the byte length, which differ when
                                                                                            // multi-byte characters occur.
                                                                                            if (lineLength == line.Length || lineBytes.Length == lineLength)
                                                                                            {
                                                                                                // Data is added only for a packet ID above the last
                                                                                                // accepted one, so a repeated packet is acknowledged
                                                                                                // without being stored twice.
                                                                                                if (pid > download.PID)
                                                                                                {
                                                                                                    byte[] textBytes = EncodingUtils.GetEncoding().GetBytes(line);
                                                                                                    // If re-encoding the text does not give back the raw
                                                                                                    // bytes, the data was sent in another encoding, and
                                                                                                    // it is rebuilt from the raw bytes.
                                                                                                    if (lineBytes.Length != textBytes.Length || !lineBytes.SequenceEqual(textBytes))
                                                                                                    {
                                                                                                        //Input data has other encoding
                                                                                                        byte[] convertedBytes = EncodingUtils.Get().ConvertFrom(EncodingUtils.WesternEurope, lineBytes);
                                                                                                        // The raw bytes are converted from the WesternEurope
                                                                                                        // encoding into the working encoding and decoded
                                                                                                        // again.
                                                                                                        line = EncodingUtils.GetEncoding().GetString(convertedBytes);
                                                                                                    }

                                                                                                    // When Reserved is not 1, the characters U+0011,
                                                                                                    // U+0012 and U+0013 become CRLF, CR and LF before
                                                                                                    // the line is stored. With Reserved 1 the data is
                                                                                                    // stored unchanged.
                                                                                                    if (download.Reserved != 1)
                                                                                                    {
                                                                                                        // The text is encoded with the working encoding
                                                                                                        // before it is appended to the file.
                                                                                                        download.Add_File_Line(EncodingUtils.GetEncoding().GetBytes(line.Replace("\u0011", "\r\n").Replace("\u0012", "\r").Replace("\u0013", "\n")));
                                                                                                    }
                                                                                                    else
                                                                                                    {
                                                                                                        download.Add_File_Line(EncodingUtils.GetEncoding().GetBytes(line));
                                                                                                    }
                                                                                                }
                                                                                                // The accepted packet is acknowledged, and the Ack
                                                                                                // state sends the reply on the next pass.
                                                                                                download.Status = TransferStatus.Ack;
                                                                                                // PID takes the packet's ID, which the next packet
                                                                                                // must reach or exceed.
                                                                                                download.PID = Convert.ToInt32(matches.Groups[2].Value);
                                                                                            }
                                                                                            else
                                                                                            {
                                                                                                // Neither the text length nor the byte length
                                                                                                // matches the declared length.
                                                                                                download.Status = TransferStatus.Nack;
                                                                                            }
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            download.Status = TransferStatus.Nack;
                                                                                        }
                                                                                    }
                                                                                    catch
                                                                                    {
                                                                                        // Any conversion or copy failure in the packet is
                                                                                        // answered with a NACK instead of ending the
                                                                                        // download.
                                                                                        download.Status = TransferStatus.Nack;
                                                                                    }
                                                                                }
                                                                                else
                                                                                {
                                                                                    // A packet older than the last accepted one is
                                                                                    // rejected.
                                                                                    download.Status = TransferStatus.Nack;
                                                                                }
                                                                            }
                                                                            else
                                                                            {
                                                                                // Packet for another transfer ID.
                                                                                download.Status = TransferStatus.Nack;
                                                                            }
                                                                        }
                                                                        catch (Exception ex)
                                                                        {
                                                                            // An exception while reading the ID sets a Fatal
                                                                            // error and skips the rest of this batch.
                                                                            result = new Message(Status.Error, EncodingUtils.GetEncoding().GetBytes(""), Error.Fatal);
                                                                            break;
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        // The line begins like a packet but does not fit the
                                                                        // layout, so the device is asked to resend.
                                                                        download.Status = TransferStatus.Nack;
                                                                    }
                                                                }
                                                                else if (singleResponse.Text == string.Empty)
                                                                {
                                                                    Thread.Sleep(10);
                                                                }
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // A line that arrives after the deadline ends the
                                                            // download with a Timeout error.
                                                            download.Status = TransferStatus.Error;
                                                            result = new Message(Status.Error, EncodingUtils.GetEncoding().GetBytes(""), Error.Timeout);
                                                        }
                                                        // An abort skips the rest of the batch. The next
                                                        // pass of the state loop sets the result.
                                                        if (download.Status == TransferStatus.Abort)
                                                        {
                                                            //Forece exit upload
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                            while (downloading);
                                            // The requested file has been handled, so the rest of
                                            // the start batch is skipped.
                                            break;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        result = new Message(Status.Error, EncodingUtils.GetEncoding().GetBytes(""), Error.Fatal);
                                        break;
                                    }
                                }
                            }
                            else if (Regex.IsMatch(data.Text, "ERROR", RegexOptions.IgnoreCase | RegexOptions.Compiled))
                            {
                                //Request Error
                                var matches = Regex.Match(data.Text, "ERROR\\s+(\\d+)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                                // A request error such as "ERROR 5" yields "Code: 5".
                                if (matches.Success)
                                {
                                    try
                                    {
                                        var errorCode = Convert.ToInt32(matches.Groups[1].Value);
                                        // The loop does not break here, but the outer loop ends
                                        // because result is no longer Busy.
                                        result = new Message(Status.Error, EncodingUtils.GetEncoding().GetBytes("Code: " + errorCode.ToString()), Error.Transfer);
                                    }
                                    catch (Exception ex)
                                    {
                                        result = new Message(Status.Error, EncodingUtils.GetEncoding().GetBytes(data.Text), Error.Transfer);
                                        break;
                                    }
                                }
                                else
                                {
                                    // Without a numeric code the whole reply line becomes the
                                    // error message.
                                    result = new Message(Status.Error, EncodingUtils.GetEncoding().GetBytes(data.Text), Error.Transfer);
                                    break;
                                }
                            }
                            else if (data.Text == string.Empty)
                            {
                                Thread.Sleep(10);
                            }
                        }
                    }
                    else
                    {
                        Thread.Sleep(10);
                    }
                }
                // A missing start reply ends as a Timeout error instead of Busy.
                if (result.Status == Status.Busy && (runtime - endTimestamp) >= 0)
                {
                    result = new Message(Status.Error, "", Error.Timeout);
                }
            }
            catch (Exception ex)
            {
                // Any unexpected exception ends the download with a Fatal error.
                result = new Message(Status.Error, EncodingUtils.GetEncoding().GetBytes(""), Error.Fatal);
            }
            // The timer thread copies this result into transferMsg, and the next tick reacts to
            // it.
            return result;
        }

        #endregion File Download FIFO
    }
}
