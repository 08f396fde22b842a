namespace Zenmelor.Utils {
    #region Using directives
    
    using System;
    using System.Collections.Generic;
    using System.Linq;
    
    #endregion
    
    /// <summary>
    /// Class to log all events within the experiment
    /// </summary>
    public class Log {
        /// <summary>
        /// Defines the log levels
        /// </summary>
        public enum LogLevel {
            /// <summary>
            /// Logs all normal information
            /// </summary>
            Normal,
            /// <summary>
            /// Logs all normal and high information
            /// </summary>
            High,
            /// <summary>
            /// Logs all messages for debugging
            /// </summary>
            Debug,
            /// <summary>
            /// Names of the normal information used by the programs
            /// </summary>
            INFO = Normal,
            /// <summary>
            /// These aliases share the value of Normal, so messages logged with them pass whenever
            /// Normal ones do.
            /// </summary>
            Info = Normal,
            Support = Normal
        , }
        
        /// <summary>
        /// Denotes an EventArgs for a log event containing the new log message and the event creation time.
        /// </summary>
        public class LogEventArgs : EventArgs {
            Message msg;
            
            DateTime created;
            
            /// <summary>
            /// Gets the message that was logged.
            /// </summary>
            public Message Message {
                get {
                    return this.msg;
                }
            }
            
            /// <summary>
            /// Gets the creation date and time of the event.
            /// </summary>
            public DateTime Creation_DateTime {
                get {
                    return this.created;
                }
            }
            
            /// <summary>
            /// Creates an instance of a new LogEventArgs object, which is passed on the LogEvent to inform about a log.
            /// The creation time is the current time with this call.
            /// </summary>
            /// <param name="msg">
            /// The message that got logged.
            /// </param>
            public LogEventArgs(Message msg) {
                this.msg = msg;
                // The time is taken when the event args are built, right after the message is
                // stored, not from the message itself.
                this.created = DateTime.Now;
            }
        }
        
        /// <summary>
        /// Defines the prototype of the log entry event handler. Parameter sender is the log instance that raised the event, while parameter e defines information about the event.
        /// </summary>
        /// <param name="sender">The sender is the log instance that created the event.</param>
        /// <param name="e">The LogEventArgs parameter e contains the logged message and the time the event was created.</param>
        public delegate void LogEventHandler(Object sender, LogEventArgs e);
        
        /// <summary>
        /// Defines the message added event, which is raised each time a new entry was added to the log.
        /// </summary>
        public event LogEventHandler LogEntry_Appended;
        
        /// <summary>
        /// This list is also the lock object. Clear swaps in a new list, so a list returned earlier
        /// by All keeps the old messages.
        /// </summary>
        List<Message> logMsgs;
        
        /// <summary>
        /// Gets or sets the log Level of how many messages are logged to the list.
        /// </summary>
        public LogLevel Level { get; set; }
        
        /// <summary>
        /// Creates a new instance of the Log class.
        /// Creates the log message list and set the log level to normal.
        /// </summary>
        public Log() {
            // Clear must run first, because it creates the list that Add locks on.
            this.Clear();
            this.Level = LogLevel.Normal;
        }
        
        /// <summary>
        /// Clears all loaded data from the log. Removes all messages from the internal list.
        /// </summary>
        public void Clear() {
            this.logMsgs = new List<Message>();
        }
        
        /// <summary>
        /// Adds a new message of normal log level to the log.
        /// </summary>
        /// <param name="msg">The message to be added.</param>
        public void NewLogEntry(Message msg) {
            NewLogEntry(msg, LogLevel.Normal);
        }
        
        /// <summary>
        /// Adds a new message to the log, but only if the log level is sufficient for the message.
        /// </summary>
        /// <param name="msg">The message to be added.</param>
        /// <param name="level">The log level of the message.</param>
        public void NewLogEntry(Message msg, LogLevel level) {
            // Given the enum order, a message passes when its level is at or below the log Level.
            // Normal logs only Normal, High adds High, and Debug takes everything.
            switch (this.Level) {
            case LogLevel.Normal:
                if ( (level == LogLevel.Normal) ) {
                    Add(msg);
                }
                break;
            case LogLevel.High:
                if ( ( (level == LogLevel.Normal) | (level == LogLevel.High) ) ) {
                    Add(msg);
                }
                break;
            case LogLevel.Debug:
                if ( ( ( (level == LogLevel.Normal) | (level == LogLevel.High) ) 
                            | (level == LogLevel.Debug) ) ) {
                    Add(msg);
                }
                break;
            }
        }
        
        void Add(Message msg) {
            // Only the list insert is locked; the event is raised outside the lock.
            lock (logMsgs)
                this.logMsgs.Add(msg);
            // A throwing handler is swallowed, so the message stays stored and the caller is not
            // interrupted. Handlers later in the chain are skipped.
            try {
                if ( (LogEntry_Appended != null) ) {
                    // Ejects an event that a new log entry was added
                    LogEntry_Appended(this, new LogEventArgs(msg));
                }
            } catch {
            }
        }
        
        /// <summary>
        /// Gets the Last message of the log.
        /// </summary>
        /// <returns>The message.</returns>
        public Message Last() {
            // Throws InvalidOperationException on an empty log, and so does First.
            return this.logMsgs.Last();
        }
        
        /// <summary>
        /// Gets the First message of the log.
        /// </summary>
        /// <returns>The message.</returns>
        public Message First() {
            return this.logMsgs.First();
        }
        
        /// <summary>
        /// Gets the complete list of messages within the log.
        /// </summary>
        /// <returns>The list with all messages.</returns>
        public List<Message> All() {
            // Returns the live list, not a copy, and reads it without the lock.
            return this.logMsgs;
        }
        
        /// <summary>
        /// Converts the list to a string to be stored or displayed.
        /// The list is returned with a header and the following entries: Date, Time, Status, Error, Message.
        /// </summary>
        /// <returns>A string that represents the log.</returns>
        public override string ToString() {
            string list = "Date\tTime\tStatus\tError\t\"Message\"\r\n";
            
            Message[] myMessages = new Message[0];
            
            lock (logMsgs) {
                // The copy is made under the lock so that adds during formatting do not disturb
                // the loop.
                myMessages = this.logMsgs.ToArray();
            }
            
            for (long u = 0; (u < myMessages.Length); u++) {
                try {
                    // Writes one tab-separated line per message. The time looks like 14:03:07:042,
                    // with a colon before the milliseconds.
                    list = (list + string.Format("{0:}\t{1:}\t{2:}\t{3:}\t\"{4:}\"\r\n", myMessages[u].Creation_DateTime.ToLongDateString(), myMessages[u].Creation_DateTime.ToString("HH:mm:ss:fff"), Utils.GetDescription(myMessages[u].Status), Utils.GetDescription(myMessages[u].Error), Utils.Replace_Control_Chars_ByHexValue(myMessages[u].Text)));
                } catch {
                    // A message that fails to format is replaced by a marker line, so one bad
                    // entry does not lose the rest.
                    list = (list + "ERROR: FAILED TO CONVERT TO STRING!!!\r\n");
                }
            }
            return list;
        }
    }
}
