/*
 * Status notice carrying a new ConnectionState and a Message; Connection.ComStatusChanged reads
 * State to set IsConnected and forwards the instance unchanged.
 */
using System;

namespace Zenmelor.Communication
{
    public class ConnectionStatusEventArgs : EventArgs
    {
        private Message msg;
        public Message Message
        {
            get { return msg; }
        }

        private ConnectionState state;
        public ConnectionState State
        {
            get { return state; }
        }

        public ConnectionStatusEventArgs(ConnectionState state, Message msg)
        {
            this.msg = msg;
            this.state = state;
        }
    }
}
