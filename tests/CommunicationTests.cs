/*
 * Integration tests of the communication layer over loopback sockets. They cover Connection in
 * client and server roles with end-of-transmission framing and header parsing, the TCPIP class in
 * text and byte mode, and FileTransfer against a device played by a callback. They also cover XTP
 * between a controller and a module, UDP discovery through a shell script, and Device_Module
 * parsing. Events arrive on other threads and are gathered in BlockingCollections, which are read
 * with timeouts, so a missing event fails a test instead of hanging it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using Path = System.IO.Path;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Xunit;
using Zenmelor;
using Zenmelor.Communication;
using Zenmelor.Communication.FileTransfer;
using Zenmelor.Devices;
using Zenmelor.Protocols.XTP;
using Zenmelor.Utils;

namespace Tests
{
    public class CommunicationTests
    {
        /// <summary>
        /// Binding port 0 lets the system pick an unused port. The listener is stopped at once so
        /// that the code under test can bind that port.
        /// </summary>
        internal static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Takes the next item within 5 seconds and fails the test if none comes.
        /// </summary>
        static T Next<T>(BlockingCollection<T> received)
        {
            T e;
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
            // Each direction has its own end marker. The client sends CR and the server expects
            // CR, while the server sends LF and the client expects LF. The RawData asserted below
            // shows which marker was sent.
            client.Settings.Send_EOT = EOT_Chars.CR;
            server.Settings.Receive_EOT = EOT_Chars.CR;
            client.Settings.Receive_EOT = server.Settings.Send_EOT = EOT_Chars.LF;

            // server.Connect waits for a client, so it runs on a task while the client retries up
            // to 50 times, 100 ms apart, for about 5 seconds.
            Task<bool> listening = Task.Run(() => server.Connect(info));
            for (int i = 0; i < 50 && !client.Connect(info); i++)
                Thread.Sleep(100);
            Assert.True(listening.Result);
            Assert.True(client.IsConnected);

            // The first word "HOST#01>>PMC#02" is a header of the form
            // source#port>>destination#port. Data is the text after it, and RawData keeps the
            // header and the CR.
            Assert.True(client.WriteData("HOST#01>>PMC#02 hello", true));
            // The CR inside the text is the server's receive marker, so this single write arrives
            // as the two lines "two" and "lines".
            Assert.True(client.WriteData("two\rlines", true));
            DataEventArgs e1 = Next(serverReceived);
            Assert.Equal("hello", e1.Data);
            Assert.Equal("HOST#01>>PMC#02 hello\r", e1.RawData);
            Assert.Equal("HOST", e1.Header.Source);
            Assert.Equal("02", e1.Header.DestinationPort);
            Assert.Equal("two", Next(serverReceived).Data);
            Assert.Equal("lines", Next(serverReceived).Data);
            // DataSend reports the sent line with its header parsed the same way.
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
            // The client reports only Connected and Disconnected. The server, losing its peer,
            // reports LostConnection before Disconnected, in the order checked below.
            Assert.Equal(new[] { ConnectionState.Connected, ConnectionState.Disconnected }, clientStates.ToArray());
            ConnectionState state;
            Assert.True(serverStates.TryTake(out state, 5000));
            Assert.Equal(ConnectionState.Connected, state);
            Assert.True(serverStates.TryTake(out state, 5000));
            Assert.Equal(ConnectionState.LostConnection, state);
            Assert.True(serverStates.TryTake(out state, 5000));
            Assert.Equal(ConnectionState.Disconnected, state);

            // the server keeps its role: it listens again for the next client
            listening = Task.Run(() => server.Connect(info));
            for (int i = 0; i < 50 && !client.Connect(info); i++)
                Thread.Sleep(100);
            Assert.True(listening.Result);
            Assert.True(client.WriteData("again", true));
            Assert.Equal("again", Next(serverReceived).Data);
            Assert.True(client.Disconnect_Async(0, false));   // closed at once
            Assert.False(client.IsConnected);
        }

        [Fact]
        public void TCPIP_hands_on_only_what_arrives_and_frames_on_the_whole_end_marker_in_byte_mode()
        {
            TcpListener peer = new TcpListener(IPAddress.Loopback, 0);
            peer.Start();
            TCPIP_Connection_Info info = new TCPIP_Connection_Info { Port = ((IPEndPoint)peer.LocalEndpoint).Port };
            BlockingCollection<string> received = new BlockingCollection<string>();

            // without an end of transmission: what arrives, and nothing while the line is idle
            TCPIP text = new TCPIP(info, new Connection_Settings { Receive_EOT = EOT_Chars.None }, "text");
            text.DataReceived += (s, e) => received.Add(e.RawData);
            Assert.True(text.Connect());
            using (Socket socket = peer.AcceptSocket())
            {
                Thread.Sleep(300);
                socket.Send(Encoding.ASCII.GetBytes("abc"));
                Assert.Equal("abc", Next(received));
                text.Disconnect(-1);
            }

            // byte mode with CR LF: a marker split over two reads, whole frames without the marker, a full buffer handed on
            TCPIP bytes = new TCPIP(info, new Connection_Settings { ByteMode = true, ReceiveBufferSize = 8 }, "bytes");
            bytes.DataReceived += (s, e) => received.Add(e.RawData);
            Assert.True(bytes.Connect());
            using (Socket socket = peer.AcceptSocket())
            {
                socket.Send(Encoding.ASCII.GetBytes("AB\r"));
                // The pause makes the CR and the LF arrive in separate reads, so the marker has to
                // be found across two reads.
                Thread.Sleep(300);
                socket.Send(Encoding.ASCII.GetBytes("\nCD\r\n"));
                Assert.Equal("AB", Next(received));
                Assert.Equal("CD", Next(received));
                // The 12 bytes are cut at the buffer size: "01234567" is handed on when the 8-byte
                // buffer is full, and "89" comes next, framed by the CR LF without the marker.
                socket.Send(Encoding.ASCII.GetBytes("0123456789\r\n"));
                Assert.Equal("01234567", Next(received));
                Assert.Equal("89", Next(received));
                bytes.Disconnect(-1);
            }
            peer.Stop();
        }
    
        /// <summary>
        /// Reference checksum: the 16-bit sum of the ASCII bytes as four upper-case hex digits. For
        /// example "d!" gives 100 + 33 = 133, which is "0085".
        /// </summary>
        static string CheckSum(string data)
        {
            return (Encoding.ASCII.GetBytes(data).Sum(b => b) & 0xFFFF).ToString("X4");
        }

        [Fact]
        public void File_transfer_uploads_line_by_line_sends_again_on_NACK_and_downloads_the_bytes_sent()
        {
            List<string> commands = new List<string>();
            BlockingCollection<FileTransferStatusEventArgs> events = new BlockingCollection<FileTransferStatusEventArgs>();
            FileTransfer ft = null;
            int nacks = 0;
            ManualResetEventSlim held = new ManualResetEventSlim();
            // Feeds a line to the transfer as if the device sent it, with the header
            // PMC#01>>HOST#02, a CR LF end, and the header parsed from the trimmed line.
            Action<string> reply = text =>
            {
                string line = "PMC#01>>HOST#02 " + text + "\r\n";
                ft.Add_Rx_Data(new DataEventArgs(Encoding.ASCII.GetBytes(line), line, Connection.Match_Receive_Header(line.TrimEnd())));
            };
            // the device, played by the test
            ft = new FileTransfer((command, eot) =>
            {
                // The callback records every command and answers inside the send call itself, so
                // FileTransfer gets replies before the send returns.
                commands.Add(command.Command);
                // Matches an upload data line "UPL id line length checksum 0 0 text". Group 2 is
                // the line number and group 5 the text.
                Match data = Regex.Match(command.Command, @"^UPL (\d+) (\d+) (\d+) (\w{4}) 0 0 (.*)$");
                if (command.Command == "UPLOAD held.txt")
                    reply("UPL START 13 held.txt 5");
                else if (command.Command.StartsWith("UPL 13 1 "))
                    held.Set();   // no reply: the upload waits
                else if (command.Command == "UPLOAD next.txt")
                    reply("UPL START 14 next.txt 5");
                else if (command.Command.StartsWith("UPL 14 "))
                    reply("UPL ACK 14 1 " + CheckSum("next"));
                else if (command.Command == "UPL END 14")
                    reply("UPL COMPLETE 14");
                else if (command.Command == "UPLOAD test.txt")
                    reply("UPL START 12 test.txt 5");
                else if (data.Success && data.Groups[2].Value == "2" && nacks++ == 0)
                    reply("UPL NACK 12 2");
                else if (data.Success)
                    reply(string.Format("UPL ACK 12 {0} {1}", data.Groups[2].Value, CheckSum(data.Groups[5].Value)));
                else if (command.Command == "UPL END 12")
                    reply("UPL COMPLETE 12");
                else if (command.Command == "DOWNLOAD log.txt")
                {
                    reply("DNL START 3 log.txt");
                    // The checksum in this data line is built by CheckSum over the 12 payload
                    // bytes, as for uploads.
                    reply("DNL 30000010012" + CheckSum("Hello World!") + "00Hello World!");
                }
                else if (command.Command.StartsWith("DNL ACK 3 1 "))
                    reply("DNL END 3");
                else if (command.Command == "DIR /F/LOG")
                    foreach (string line in new[] { "Directory /F/LOG", "13.10.2014 15:12:22 -RA--        323 COMPILE.ERR", "10.06.2014 13:15:45 <DIR> SUB", "DONE" })
                        reply(line);
                else if (command.Command == "DIR /F/LOG/SUB")
                    foreach (string line in new[] { "Directory /F/LOG/SUB", "10.06.2014 13:15:45          47140 A.TXT", "DONE" })
                        reply(line);
                else if (command.Command.StartsWith("ERASE "))
                    reply("OK");
                return true;
            });
            // Busy updates are dropped, so events holds only the final states of each transfer.
            ft.FileTransferStatusChanged += (s, e) => { if (e.Status != Status.Busy) events.Add(e); };
            ft.Initialize_FileTransfer("t_");

            string upload = ft.AddFile(new File("PMC", "01", "02", "", "test.txt", Encoding.ASCII.GetBytes("Hello World!"), false));
            FileTransferStatusEventArgs done;
            Assert.True(events.TryTake(out done, 10000));
            Assert.Equal(upload, done.TransferID);
            Assert.Equal(Status.Complete, done.Status);
            Assert.Equal(new[] { "UPLOAD test.txt", "UPL 12 1 5 " + CheckSum("Hello") + " 0 0 Hello", "UPL 12 2 5 " + CheckSum(" Worl") + " 0 0  Worl",
                                 "UPL 12 2 5 " + CheckSum(" Worl") + " 0 0  Worl", "UPL 12 3 2 " + CheckSum("d!") + " 0 0 d!", "UPL END 12" }, commands);

            // A download is added with the expected size of 12 bytes instead of content.
            string download = ft.AddFile(new File("PMC", "01", "02", "", "log.txt", 12, false));
            Assert.True(events.TryTake(out done, 10000));
            Assert.Equal(Status.Complete, done.Status);
            Assert.Equal(TransferType.Download, done.TransferType);
            Assert.Equal("Hello World!", Encoding.ASCII.GetString(ft.GetDownload(download).Content));

            // the queue cleared during an upload: the next file goes after it
            ft.AddFile(new File("PMC", "01", "02", "", "held.txt", Encoding.ASCII.GetBytes("held"), false));
            // Waits until the first line of held.txt has been sent and left unanswered. The first
            // final event after clearing must then be the one for next.txt.
            Assert.True(held.Wait(10000));
            ft.Clear_Transferqueue();
            string next = ft.AddFile(new File("PMC", "01", "02", "", "next.txt", Encoding.ASCII.GetBytes("next"), false));
            Assert.True(events.TryTake(out done, 10000));
            Assert.Equal(next, done.TransferID);
            Assert.Equal(Status.Complete, done.Status);

            // closed and initialized again: a command without reply still ends
            ft.Close_FileTransfer();
            ft.Initialize_FileTransfer("t_");
            // "NONE" gets no reply. The search must still end within 20 seconds and return Busy as
            // its status.
            Task<FileTransfer.DirectoryInfo> unanswered = Task.Run(() => ft.SearchDirectory("PMC", "01", "02", "/F", "NONE"));
            Assert.True(unanswered.Wait(20000));
            Assert.Equal(Status.Busy, unanswered.Result.Status_Message.Status);

            // a listing with an attribute column and a subdirectory, whose content is erased where it is
            FileTransfer.DirectoryInfo listing = ft.SearchDirectory("PMC", "01", "02", "/F", "LOG");
            // The file line carries an attribute column "-RA--", and the "<DIR>" line becomes a
            // subdirectory with the full path /F/LOG/SUB.
            Assert.Equal(new[] { "COMPILE.ERR" }, listing.Files.Select(f => f.FileName));
            Assert.Equal("/F/LOG/SUB", listing.SubDirectories.Single().FullPath);
            commands.Clear();
            ft.RemoveDirectoryContent("PMC", "01", "02", "/F", "LOG", new List<string>());
            // The expected order shows that a subdirectory is emptied and erased before the files
            // of its parent.
            Assert.Equal(new[] { "ERASE /F/LOG/SUB/A.TXT", "ERASE /F/LOG/SUB", "ERASE /F/LOG/COMPILE.ERR" }, commands.Where(c => c.StartsWith("ERASE")));
            ft.Close_FileTransfer();
        }
    
        [Fact]
        public void XTP_telegrams_go_both_ways_acknowledged_and_keep_alive_holds_the_link()
        {
            int port = FreePort();
            Connection controllerConnection = new Connection(ConnectionType.TCPIPServer), moduleConnection = new Connection(ConnectionType.TCPIP);
            // Both sides frame received lines on CR.
            controllerConnection.Settings.Receive_EOT = moduleConnection.Settings.Receive_EOT = EOT_Chars.CR;
            CXTPProtocol controller = new CXTPProtocol(controllerConnection, new Log());
            CXTPProtocol module = new CXTPProtocol(moduleConnection, new Log());
            BlockingCollection<string> atController = new BlockingCollection<string>(), atModule = new BlockingCollection<string>(), sentByModule = new BlockingCollection<string>();
            controller.XTPDataAvailable += (s, e) => atController.Add(e.Data);
            module.XTPDataAvailable += (s, e) => atModule.Add(e.Data);
            moduleConnection.DataReceived += (s, e) => sentByModule.Add(e.Data);
            int restarts = 0;
            controller.XTPRestarted += (s, e) => restarts++;

            // The controller listens as a server on a task. The 1 second pause lets it listen
            // before the module connects, and its start must return within 5 seconds.
            Task listening = Task.Run(() => controller.StartXTPProtocol(IPAddress.Loopback, port, "localhost"));
            Thread.Sleep(1000);
            module.StartXTPProtocol(IPAddress.Loopback, port, "localhost");
            Assert.True(listening.Wait(5000));

            module.Send("HELLO CONTROLLER");
            string data, ack;
            Assert.True(atController.TryTake(out data, 5000));
            Assert.Equal("HELLO CONTROLLER", data);
            // sentByModule sees the raw lines the module's connection receives, here the
            // controller's acknowledgement. Characters 4 to 7 ("0001") hold the packet number.
            Assert.True(sentByModule.TryTake(out ack, 5000));
            Assert.Equal("MCAF00010000000000000000", ack);   // ACK of PID 1 without error

            controller.Send("HELLO MODULE");
            Assert.True(atModule.TryTake(out data, 5000));
            Assert.Equal("HELLO MODULE", data);

            Thread.Sleep(12000);   // longer than the controller waits for a keep alive
            // No restart during 12 quiet seconds shows that keep alives held the link.
            Assert.Equal(0, restarts);
            module.Send("STILL HERE");
            Assert.True(atController.TryTake(out data, 5000));
            Assert.Equal("STILL HERE", data);

            // RESET PID (a command with PID 0) on both sides: the packet numbers start again at 1
            moduleConnection.WriteData("CMDF00000009000000000000RESET PID", true);
            controllerConnection.WriteData("MCDF00000009000000000000RESET PID", true);
            // Gives both sides time to handle the resets before the next sends.
            Thread.Sleep(500);
            module.Send("AFTER RESET");
            Assert.True(atController.TryTake(out data, 5000));
            Assert.Equal("AFTER RESET", data);
            controller.Send("AFTER RESET");
            Assert.True(atModule.TryTake(out data, 5000));
            Assert.Equal("AFTER RESET", data);

            // two telegrams sent before the first is acknowledged carry the next packet numbers
            BlockingCollection<string> pids = new BlockingCollection<string>();
            // Only lines longer than the 24-character header carry data. Their characters 4 to 7
            // are the packet number, as in the acknowledgement above.
            controllerConnection.DataReceived += (s, e) => { if (e.Data.Length > 24) pids.Add(e.Data.Substring(4, 4)); };
            module.Send("ONE");
            module.Send("TWO");
            Assert.True(atController.TryTake(out data, 5000));
            Assert.True(atController.TryTake(out data, 5000));
            Assert.Equal("TWO", data);
            string one, two;
            Assert.True(pids.TryTake(out one, 5000));
            Assert.True(pids.TryTake(out two, 5000));
            Assert.Equal(int.Parse(one) + 1, int.Parse(two));

            // stopped while linked, the controller stays stopped: after its keep alive time nobody listens
            controller.StopXTPProtocol();
            Thread.Sleep(11000);
            Assert.Equal(0, restarts);
            // Connecting must be refused, which shows that nothing listens on the port any more.
            Assert.Throws<SocketException>(() => new TcpClient().Connect(IPAddress.Loopback, port));
            module.StopXTPProtocol();

            // a controller that could not listen stops without having started to send
            TcpListener busy = new TcpListener(IPAddress.Loopback, 0);
            busy.Start();
            CXTPProtocol refused = new CXTPProtocol(new Connection(ConnectionType.TCPIPServer), new Log());
            // The port is already held by busy, so listening fails, and StopXTPProtocol must still
            // return.
            refused.StartXTPProtocol(IPAddress.Loopback, ((IPEndPoint)busy.LocalEndpoint).Port, "localhost");
            refused.StopXTPProtocol();
            busy.Stop();
        }
    
        [Fact]
        public void UDP_broadcast_finds_the_device_that_answers_by_its_MAC()
        {
            string folder = Path.GetDirectoryName(typeof(CommunicationTests).Assembly.Location);
            // run.sh gets the assembly holding UdpBroadcast, the port 30718 and the MAC of the
            // device that answers, and the test reads the script's whole output.
            ProcessStartInfo start = new ProcessStartInfo("sh", string.Format("\"{0}\" \"{1}\" 30718 02-00-5E-10-20-30",
                Path.Combine(folder, "udp", "run.sh"), typeof(UdpBroadcast).Assembly.Location)) { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process run = Process.Start(start))
            {
                string output = run.StandardOutput.ReadToEnd();
                run.WaitForExit();
                if (run.ExitCode == 77)
                    return;   // this machine refuses network namespaces
                Assert.Contains("FOUND 02-00-5E-10-20-30", output);
            }
        }
    
        [Fact]
        public void Device_module_parses_its_type_and_bit_masks_and_builds_action_schemes()
        {
            // The masks are hex with bit i for submodule i: 8001 sets inputs 0 and 15, and 0005
            // sets outputs 0 and 2.
            Device_Module module = Device_Module.Parse("FS1234", "2", "0A", "8001", "0005");
            Assert.Equal(Device_Module.ModuleType.Stacklight_ESL04, module.Type);
            Assert.True(module.SubModules_In[0].Active && module.SubModules_In[15].Active && !module.SubModules_In[1].Active);
            Assert.True(module.SubModules_Out[0].Active && module.SubModules_Out[2].Active && !module.SubModules_Out[1].Active);
            Assert.Null(Device_Module.Parse("FS1234", "2", "FF", "0", "0"));

            // SubID is the hex mask of the chosen submodules: 2^0 + 2^3 + 2^8 = 1 + 8 + 256 = 265
            // = 0x109, and an empty list gives 0. Parameters hold "on", 1.5 and 50, but not the
            // first value, 5.
            Device_Module.ActionScheme flash = module.Create_ActionScheme(new List<int> { 0, 3, 8 }, Device_Module.SubModuleState.Flash, 5m, 1.5m, 50);
            Assert.Equal("109", flash.SubID);
            Assert.Equal("on 1.5 50", flash.Parameters);
            Assert.Equal("0", module.Create_ActionScheme(new List<int>(), Device_Module.SubModuleState.Off, 0, 0, 0).SubID);
        }
    }
}
