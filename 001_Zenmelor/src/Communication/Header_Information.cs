/*
 * Two value types for message routing. CommandInfo bundles a command with its destination, source,
 * reply port and reply and EOT patterns, and Header_Information holds the payload and address
 * parts that Connection parses from a message header. Both are set only through their constructors
 * and expose read-only properties, so a change means building a new value.
 */
using Zenmelor.Utils;

namespace Zenmelor.Communication
{
    public struct CommandInfo
    {
        string command;
        public string Command
        {
            get { return command; }
        }

        string reply_Pattern;
        public string Reply_Pattern
        {
            get { return reply_Pattern; }
        }

        string eot_Pattern;
        public string EOT_Pattern
        {
            get { return eot_Pattern; }
        }

        string destination;
        public string Destination
        {
            get { return destination; }
        }

        string destination_Port;
        public string Destination_Port
        {
            get { return destination_Port; }
        }

        string source;
        public string Source
        {
            get { return source; }
        }

        string reply_Port;
        public string Reply_Port
        {
            get { return reply_Port; }
        }

        /// <summary>
        /// The parameter order differs from the property order: destination and its port come
        /// first, then source and reply port, then the command and both patterns.
        /// </summary>
        public CommandInfo(string dest, string destport, string src, string reply_Port, string command, string replypattern, string eotpattern)
        {
            this.destination = dest;
            this.destination_Port = destport;
            this.source = src;
            this.reply_Port = reply_Port;
            this.command = command;
            this.reply_Pattern = replypattern;
            this.eot_Pattern = eotpattern;
        }
    }

    internal struct Header_Information
    {
        private string data;
        public string Data
        {
            get { return data; }
        }

        private string source;
        public string Source
        {
            get { return source; }
        }

        private string sourcePort;
        public string SourcePort
        {
            get { return sourcePort; }
        }

        private string destination;
        public string Destination
        {
            get { return destination; }
        }

        private string destinationPort;
        public string DestinationPort
        {
            get { return destinationPort; }
        }

        /// <summary>
        /// Connection passes null address parts when no header matched and empty strings for parts
        /// a matched header left out, so callers can tell the two cases apart.
        /// </summary>
        public Header_Information(string data, string source, string sourcePort, string destination, string destinationPort)
        {
            this.data = data;
            this.source = source;
            this.sourcePort = sourcePort;
            this.destination = destination;
            this.destinationPort = destinationPort;
        }
    }
}
