using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Xunit;
using Zenmelor.Communication;

namespace Tests
{
    public class CommunicationTests
    {
        internal static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        static DataEventArgs Next(BlockingCollection<DataEventArgs> received)
        {
            DataEventArgs e;
            Assert.True(received.TryTake(out e, 5000));
            return e;
        }

        [Fact]
        public void Connection_over_TCPIP_exchanges_lines_with_EOT_framing_headers_and_states()
        {
            TCPIP_Connection_Info info = new TCPIP_Connection_Info { IPAddress = IPAddress.Loopback, Port = FreePort() };
            Connection server = new Connection(ConnectionType.TCPIPServer);
            Connection client = new Connection(ConnectionType.TCPIP);
            BlockingCollection<DataEventArgs> serverReceived = new BlockingCollection<DataEventArgs>(), clientReceived = new BlockingCollection<DataEventArgs>();
            BlockingCollection<DataEventArgs> clientSent = new BlockingCollection<DataEventArgs>();
            BlockingCollection<ConnectionState> clientStates = new BlockingCollection<ConnectionState>(), serverStates = new BlockingCollection<ConnectionState>();
            server.DataReceived += (s, e) => serverReceived.Add(e);
            client.DataReceived += (s, e) => clientReceived.Add(e);
            client.DataSend += (s, e) => clientSent.Add(e);
            client.StatusChanged += (s, e) => clientStates.Add(e.State);
            server.StatusChanged += (s, e) => serverStates.Add(e.State);
            client.Settings.Send_EOT = EOT_Chars.CR;
            server.Settings.Receive_EOT = EOT_Chars.CR;
            client.Settings.Receive_EOT = server.Settings.Send_EOT = EOT_Chars.LF;

            Task<bool> listening = Task.Run(() => server.Connect(info));
            for (int i = 0; i < 50 && !client.Connect(info); i++)
                Thread.Sleep(100);
            Assert.True(listening.Result);
            Assert.True(client.IsConnected);

            Assert.True(client.WriteData("HOST#01>>PMC#02 hello", true));
            Assert.True(client.WriteData("two\rlines", true));
            DataEventArgs e1 = Next(serverReceived);
            Assert.Equal("hello", e1.Data);
            Assert.Equal("HOST#01>>PMC#02 hello\r", e1.RawData);
            Assert.Equal("HOST", e1.Header.Source);
            Assert.Equal("02", e1.Header.DestinationPort);
            Assert.Equal("two", Next(serverReceived).Data);
            Assert.Equal("lines", Next(serverReceived).Data);
            DataEventArgs sent = Next(clientSent);
            Assert.Equal("PMC", sent.Header.Destination);
            Assert.Equal("hello", sent.Data);

            Assert.True(server.WriteData("PMC#02>>HOST#01 world", true));
            DataEventArgs e2 = Next(clientReceived);
            Assert.Equal("world", e2.Data);
            Assert.Equal("HOST", e2.Header.Destination);
            Assert.Equal("PMC#02>>HOST#01 world\n", e2.RawData);

            Assert.True(client.Disconnect());
            Assert.False(client.IsConnected);
            Assert.Equal(new[] { ConnectionState.Connected, ConnectionState.Disconnected }, clientStates.ToArray());
            ConnectionState state;
            Assert.True(serverStates.TryTake(out state, 5000));
            Assert.Equal(ConnectionState.Connected, state);
            Assert.True(serverStates.TryTake(out state, 5000));
            Assert.Equal(ConnectionState.LostConnection, state);
            Assert.True(serverStates.TryTake(out state, 5000));
            Assert.Equal(ConnectionState.Disconnected, state);
        }
    }
}
