/*
 * Event payload for one block of sent or received data, stamped with the local time of
 * construction. RawBytes and RawData keep the transport's form, while Data holds either that same
 * text or a parsed payload.
 */
using System;

namespace Zenmelor.Communication
{
    internal class DataEventArgs : EventArgs
    {
        private byte[] rawbytes;
        public byte[] RawBytes
        {
            get
            {
                return rawbytes;
            }
        }

        private string rawdata;
        public string RawData
        {
            get
            {
                return rawdata;
            }
        }

        private string data;
        public string Data
        {
            get
            {
                return data;
            }
        }

        private DateTime created;
        public DateTime Created
        {
            get
            {
                return created;
            }
        }

        private Header_Information header;
        public Header_Information Header
        {
            internal set { header = value; }
            get { return header; }
        }

        /// <summary>
        /// Without a header, Data equals rawdata and Header stays the struct default, with every
        /// field null.
        /// </summary>
        public DataEventArgs(byte[] rawbytes, string rawdata)
        {
            this.rawbytes = rawbytes;
            this.rawdata = rawdata;
            this.data = rawdata;
            this.created = DateTime.Now;
        }

        public DataEventArgs(byte[] rawbytes, string rawdata, Header_Information header)
        {
            this.rawbytes = rawbytes;
            this.rawdata = rawdata;
            this.header = header;
            // Data comes from header.Data, so in Connection's events it is the payload after EOT
            // trimming and header removal, while RawData keeps the full text.
            this.data = header.Data;
            this.created = DateTime.Now;
        }
    }
}
