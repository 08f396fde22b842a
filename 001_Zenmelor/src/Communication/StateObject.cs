/*
 * Holds a socket and its receive buffer, sized from BufferSize once at construction; changing
 * BufferSize later does not resize it.
 */
using System.Net.Sockets;

namespace Zenmelor.Communication
{
    internal class StateObject
    {
        public Socket workSocket = null;

        public byte[] buffer;

        public int BufferSize = 128;

        public StateObject()
        {
            //Stream of bytes
            buffer = new byte[BufferSize];
        }
    }
}
