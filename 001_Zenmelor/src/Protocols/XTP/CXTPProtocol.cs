using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using System.Net;
using Zenmelor.Communication;
using Zenmelor.Utils;

using System.Timers;
using System.Threading;
using Timer = System.Timers.Timer;

namespace Zenmelor.Protocols.XTP
{
	/// <summary>
	/// This class is an implementation of the XTP protocol.
	/// </summary>
	class CXTPProtocol
	{
		#region Members

		readonly string s_destination;
		/// <summary>
		/// Sending PID: number of the head telegram, advanced on each positive ACK and cycling
		/// 1..9999; 0 is reserved for commands handled by CommandsWithAnyPID.
		/// </summary>
		int i_pid1 = 1;
		/// <summary>
		/// Receiving PID: the next expected incoming number, advanced after each error-free data
		/// frame, also cycling 1..9999.
		/// </summary>
		int i_pid2 = 1;
		readonly string s_origin;
		/// <summary>
		/// Outgoing queue; only the head is on the wire awaiting its ACK. Also the lock object for
		/// queue changes and i_pid1 updates.
		/// </summary>
		readonly List<CXTPTelegram> lst_telegrams = new List<CXTPTelegram>();
		Thread thread_Send;
		bool b_stopXTP;
		readonly Connection connection_tcp;
		readonly TCPIP_Connection_Info connection_info;
		readonly bool b_isController;
		readonly ConnectionType e_connectionType;
		/// <summary>
		/// Gets or sets a boolean value indicating if logging is on or not.
		/// </summary>
		public bool Logging { get; set; }
		Timer tmr_keepAlive;
		/// <summary>
		/// Set before a keep alive goes out, so the next ACK is not taken as the ACK of the head
		/// telegram and does not pop the queue.
		/// </summary>
		bool b_isLastDataKeepAlive = false;
		private Timer tmr_ackTimeout;
		readonly Log lg_syslog;
		/// <summary>
		/// Fourth header char; incoming frames with another channel get ERROR_CHANNEL.
		/// </summary>
		const string CHANNEL = "F";
		const string RESERVED = "000000";

		#endregion

		#region ErrorCodes
		/// <summary>
		/// Written as-is into the two-char error field of an ACK; "00" means no error.
		/// </summary>
		const string ERROR_SYNTAX = "10";
		const string ERROR_PID = "01";
		const string ERROR_LENGTH = "02";
		const string ERROR_CRC = "03";
		const string ERROR_CHANNEL = "04";
		const string ERROR_LOGIC = "20";
		#endregion

		#region EventSetup
		internal event XTPDataAvailableHandler XTPDataAvailable;
		internal event XTPRestartedHandler XTPRestarted;
		#endregion

		#region Constants
		/// <summary>
		/// Negative ACKs tolerated per telegram; the sixth one restarts the protocol.
		/// </summary>
		const int MAXREPEATS = 5;
		/// <summary>
		/// The send interval (7 s) is below the receive watchdog (10 s), leaving the server a 3 s
		/// margin to see a keep alive.
		/// </summary>
		const int KEEPALIVE_SENDTIME = 7000;
		const int KEEPALIVE_RECEIVETIME = 10000;
		#endregion

		#region Ctor
		/// <summary>
		/// Constructs the XTP protocol on a TCP connection.
		/// </summary>
		/// <param name="_tcpConnection">Connection (TCP) to the station.</param>
		/// <param name="_log">Reference to the log.</param>
		internal CXTPProtocol(Connection _tcpConnection, Log _log)
		{
			//Set connection object.
			connection_tcp = _tcpConnection;

			//Determine operating mode.
			if (_tcpConnection.Type == ConnectionType.TCPIPServer)
				b_isController = true;
			else
				b_isController = false;

			e_connectionType = _tcpConnection.Type;

			connection_info = new TCPIP_Connection_Info();

			b_isLastDataKeepAlive = false;

			//Setting log reference.
			lg_syslog = _log;
			Logging = false;

			//Set comminucation settings.
			if (b_isController)
			{
				// The server side writes "M" then "C" as the first two header chars; the client
				// mirrors this, so each side's destination is the other's origin.
				s_destination = "M";
				s_origin = "C";
			}
			else
			{
				s_destination = "C";
				s_origin = "M";
			}

			#region KeepAlive

			// On the server the timer is a watchdog reset by every received frame; on the client
			// it sends a keep alive after 7 s without received data.
			if (b_isController)
				tmr_keepAlive = new Timer(KEEPALIVE_RECEIVETIME);
			else
				tmr_keepAlive = new Timer(KEEPALIVE_SENDTIME);
			tmr_keepAlive.Elapsed += Tmr_KeepAlive_Elapsed;
			#endregion	

			#region ACKTimer

			// ACK timeout of 5 s, counted from the first write of the head telegram.
			tmr_ackTimeout = new Timer(5000);
			tmr_ackTimeout.Elapsed += Tmr_AckTimeout_Elapsed;
			#endregion
		}
		#endregion

		#region Event handling

		/// <summary>
		/// Handles the elapsed event of the ACK timeout timer.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Tmr_AckTimeout_Elapsed(object sender, ElapsedEventArgs e)
		{
			// Clearing Sent makes the head be written again once the sending thread restarts; the
			// queue is kept.
			lock (lst_telegrams)
			{
				if (lst_telegrams.Count == 0)
					return;
				doLogEntry("ERROR:No ack for telegram " + lst_telegrams[0].PID + " received.", Status.Error, Error.Connection_Lost, Log.LogLevel.Normal);
				lst_telegrams[0].Sent = false;
			}
			// Called outside the lock because the restart waits for the sending thread, which
			// needs the same lock.
			XTPRestart(false);
		}
		/// <summary>
		/// Handles the elapsed event of the keep alive timeout timer.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Tmr_KeepAlive_Elapsed(object sender, ElapsedEventArgs e)
		{
			if (b_isController)
			{
				doLogEntry("ERROR:No keep alive received.", Status.Error, Error.Connection_Lost, Log.LogLevel.Normal);
				XTPRestart(false);
			}
			else
			{
				b_isLastDataKeepAlive = true;
				// Uses the current PID without queuing; the flag keeps its ACK from popping the
				// queue.
				SendViaXTP("", i_pid1, "00", XTPDataType.KEEPALIVE);
			}
		}
		#endregion

		#region XTP settings
		/// <summary>
		/// Starts the XTP protocol.
		/// </summary>
		public void StartXTPProtocol(System.Net.IPAddress _ip, int _port, string _hostname)
		{
			//Set the IP address and hostname in the connection object.
			connection_info.IPAddress = _ip;
			connection_info.Port = _port;
			connection_info.Hostname = _hostname;

			//Add connection event handler for state changed event.
			connection_tcp.StatusChanged += new Connection.ConnectionStatusEventHandler(Handle_StatusChangedEvent);
			// Subscribed on each start and removed on each stop, so repeated restarts do not stack
			// handlers.
			XTPRestarted += Handle_XTPRestart;

			//Start the connection.
			connection_tcp.Settings.Send_EOT = EOT_Chars.CR;
			try
			{
				if (!connection_tcp.IsConnected)
				{
					doLogEntry("DEBUG:Waiting for client...", Status.Complete, Error.None, Log.LogLevel.Debug);
					connection_tcp.Connect(connection_info);
				}
			}
			catch (Exception ex)
			{
				doLogEntry("ERROR:" + ex.Message, Status.Error, Error.Connection, Log.LogLevel.Normal);
				// Returns before the data handlers and sending thread are set up, so after a
				// failed connect nothing is sent.
				return;
			}

			//Add connection event handler for data received and data send event.
			connection_tcp.DataReceived += new Connection.DataEventHandler(Handle_DataReceivedEvent);
			connection_tcp.DataSend += new Connection.DataEventHandler(Handle_DataSendEvent);

			//Set the thread environment.
			try
			{
				b_stopXTP = false;
				thread_Send = new Thread(new ThreadStart(ContinousDataSending));
				thread_Send.Name = "DataSendingThread";
				// Background thread, so it does not keep the process alive.
				thread_Send.IsBackground = true;
				thread_Send.Start();
			}
			catch (Exception ex)
			{
				doLogEntry("ERROR:" + ex.Message, Status.Error, Error.Fatal, Log.LogLevel.Normal);
            }
        }
        /// <summary>
        /// Stops the XTP protocol.
        /// </summary>
        public void StopXTPProtocol()
        {
			//Stop thread.
			b_stopXTP = true;
			// Spins until the sending loop sees the flag. Called on the sending thread, or while
			// holding lst_telegrams, this never returns.
			do { } while (thread_Send != null && thread_Send.IsAlive);
			doLogEntry("INFO:Sending thread stopped.", Status.Complete, Error.None, Log.LogLevel.Normal);
			//Stop the timers, the sending thread starts them again.
			tmr_keepAlive.Stop();
			tmr_ackTimeout.Stop();

			//Stop the connection.
			if (connection_tcp.IsConnected)
				connection_tcp.Disconnect();
			doLogEntry("INFO:Disconnected.", Status.Complete, Error.None, Log.LogLevel.Normal);

			//Remove connection event handler for data received and data send event.
			connection_tcp.DataReceived -= new Connection.DataEventHandler(Handle_DataReceivedEvent);
			connection_tcp.DataSend -= new Connection.DataEventHandler(Handle_DataSendEvent);

			//Remove connection event handler for state changed event.
			connection_tcp.StatusChanged -= new Connection.ConnectionStatusEventHandler(Handle_StatusChangedEvent);
			//Clean up XTPRestart event.
			XTPRestarted -= Handle_XTPRestart;
		}
		#endregion

		#region Connection event handling

		#region

		/// <summary>
		/// Logs the restart of the XTP protocol.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Handle_XTPRestart(object sender, EventArgs e)
		{
			doLogEntry("INFO:XTP protocol restarted.", Status.Complete, Error.Connection_ReConnect, Log.LogLevel.Normal);
		}

		/// <summary>
		/// Handles the connection state event.
		/// </summary>
		/// <param name="sender">Sender of the event.</param>
		/// <param name="e">Event arguments of the event.</param>
		private void Handle_StatusChangedEvent(object sender, ConnectionStatusEventArgs e)
		{
			switch (e.State)
			{
				//Stop interrupt commands on the XTP protocol.
				case ConnectionState.Disconnected:
				// Disconnect stops the protocol; a lost connection restarts it and drops queued
				// telegrams.
				case ConnectionState.Unknown:
					StopXTPProtocol();
					break;
				//Restart XTP protocol.
				case ConnectionState.LostConnection:
					XTPRestart(true);
					break;
				case ConnectionState.Connected:
					//Do nothing!
                    break;
				default:
					break;
			}
            doLogEntry("DEBUG:Connection status changed to " + e.State.ToString(), Status.Complete, Error.None, Log.LogLevel.Debug);
		}
		/// <summary>
		/// Handles the send event. This method only logs the event.
		/// </summary>
		/// <param name="sender">Sender of the event.</param>
		/// <param name="e">Event arguments of the event.</param>
		private void Handle_DataSendEvent(object sender, DataEventArgs e)
		{
			doLogEntry("DEBUG:Send:" + e.Data, Status.Complete, Error.None, Log.LogLevel.Debug);
		}

		/// <summary>
		/// Handles the data received event. This method also controls the data processing.
		/// </summary>
		/// <param name="sender">Sender of the event.</param>
		/// <param name="e">Event arguments of the event.</param>
		private void Handle_DataReceivedEvent(object sender, DataEventArgs e)
		{
			// Stopped while a frame is processed and restarted at the end even after an exception,
			// so any received frame resets the watchdog or the keep-alive countdown.
			tmr_keepAlive.Stop();
			//Log receive data
			doLogEntry("DEBUG:Received:" + e.Data, Status.Complete, Error.None, Log.LogLevel.Debug);

			//Send ACK
			string s_error = "";
			try
			{
				// Header layout by char index: 0 destination, 1 origin, 2 type, 3 channel, 4-7
				// PID, 8-11 length, 12-15 checksum, 16-17 error, 18-23 reserved, data from 24.
				string s_messageType = e.Data.Substring(2, 1);

				//Check message type.
				switch (s_messageType)
				{
					//Received an ACK.
					case "A":
						{
							//ACK with error
							if (e.Data.Substring(16, 2) != "00")
							{
								//This is a keep alive.
								if (b_isLastDataKeepAlive)
								{
									// A negative ACK to our keep alive restarts without clearing
									// the queue.
									XTPRestart(false);
								}
								//This is an ACK.
								else
								{
									// A negative data ACK only marks the head for resending; the
									// ACK timer keeps running from the first send.
									CXTPTelegram telegram;
									lock (lst_telegrams)
										telegram = lst_telegrams[0];
									//Increase number of repeats.
									telegram.Repeats = telegram.Repeats + 1;
									//ACK
									telegram.Ack = true;
									//Reset sent variable to re-transmit the telegram.
									telegram.Sent = false;

									//Check maximum number of error repeats, if yes then close the connection.
									if (telegram.Repeats > MAXREPEATS)
									{
										// The sixth negative ACK resets the counters and restarts
										// with the telegram still queued.
										telegram.Repeats = 0;
										//No ACK.
										telegram.Ack = false;
										//No sent.
										telegram.Sent = false;
										//Restart XTP protocol over TCP/IP again.
										XTPRestart(false);
									}
								}
								break;
							}

							// Positive ACK. i_pid1 advances for keep alives too, so a keep alive
							// uses up a PID; 9999 wraps to 1.
							lock (lst_telegrams)
							{
								//Check for keep alive.
								if (!b_isLastDataKeepAlive)
								{
									//Stop ACK timeout.
									tmr_ackTimeout.Stop();
									//Remove telegram from the list.
									lst_telegrams.RemoveAt(0);

									doLogEntry("DEBUG:Telegram " + i_pid1 + " complete.", Status.Complete, Error.None, Log.LogLevel.Debug);
								}
								b_isLastDataKeepAlive = false;

								//Reset or increase pid?!
								if (i_pid1 == 9999)
									i_pid1 = 1;
								else
									i_pid1 = i_pid1 + 1;
							}
							break;
						}
					//Received data. ==> We are not sending, so we only have to send an ACK to the other side.
					case "D":
						{
							// PID 0 marks a command: it skips all checks and gets no ACK.
							int newPid = Convert.ToInt32(e.Data.Substring(4, 4));
							if (newPid == 0)
							{
								CommandsWithAnyPID(e.Data);
								break;
							}

							//Check the received frame for errors.
							s_error = CheckReceivedDataForErrors(e.Data);
							//Send ACK
							SendViaXTP("", newPid, s_error, XTPDataType.ACK);

							//No error, then check PID and data
							if (s_error != "00")
								break;

							//Increase receiving pid.
							if (i_pid2 == 9999)
								i_pid2 = 1;
							else
								i_pid2 = i_pid2 + 1;

							//Check if telegram without header.
							if (e.Data.Length > 24)
							{
								// Only frames longer than the 24-char header carry payload.
								// Header-only frames, keep alives included, are ACKed and advance
								// i_pid2 but raise no event.
								string s_data = e.Data.Substring(24);
								//Fire XTPDataReceived event.
								if (this.XTPDataAvailable != null)
								{
									this.XTPDataAvailable(this, new DataEventArgs(System.Text.Encoding.ASCII.GetBytes(s_data), s_data));
								}
							}
							break;
						}
					default:
						{
							s_error = ERROR_SYNTAX;
							// Unknown frame types are answered with a syntax-error ACK on the
							// current receive PID.
							SendViaXTP("", i_pid2, s_error, XTPDataType.ACK);
							break;
						}
				}
			}
			catch (Exception ex)
			{
				// Exceptions, such as from a frame too short for the substrings or a non-numeric
				// field, are only logged; if thrown before the ACK, none is sent.
				doLogEntry("ERROR:" + ex.Message, Status.Error, Error.Fatal, Log.LogLevel.Normal);
			}
			tmr_keepAlive.Start();
		}

		/// <summary>
		/// Checks the received frame/telegram for errors after the syntax check.
		/// </summary>
		/// <param name="_data">String of the received frame.</param>
		/// <returns>Error code of detected error. "00" no error else error code.</returns>
		private string CheckReceivedDataForErrors(string _data)
		{
			//Check length
			if (_data.Length < 24)
				return (ERROR_LENGTH);
			else
				//Check channel
				if (_data.Substring(3, 1) != CHANNEL)
					return (ERROR_CHANNEL);
				else
					//Check check sum
					if (Convert.ToInt32(_data.Substring(8, 4)) != 0)
					{
						// Checks run in the order length, channel, checksum, PID, and the first
						// failure's code is returned. A length field of 0000 skips the checksum,
						// which otherwise covers the payload from char 24.
						string s_checkSum = Utils.Utils.ComputeCheckSum(System.Text.Encoding.Default.GetBytes(_data.Substring(24)));
						if (_data.Substring(12, 4) != s_checkSum)
							return (ERROR_CRC);
					}
			int i_receivedPid = Convert.ToInt32(_data.Substring(4, 4));
			//Check PID
			int i_nextPID;
			if (i_pid2 == 1)
				i_nextPID = 9999;
			else
				i_nextPID = i_pid2 - 1;
			// Accepts the expected PID or the one before it, with wrap: with i_pid2 = 5, PIDs 4
			// and 5 pass; with i_pid2 = 1, 9999 and 1 pass.
			if ((i_pid2 == 1 && i_receivedPid != 9999 && i_receivedPid != i_pid2) || (i_pid2 != 1 && (i_receivedPid < i_nextPID || i_receivedPid > i_pid2)))
				return (ERROR_PID);

			return ("00");
		}

		#endregion

		#endregion

		#region Sender
		/// <summary>
		/// Cyclic method for data sending.
		/// </summary>
		private void ContinousDataSending()
		{
			// Started here, so StopXTPProtocol stops the timers only after this thread has ended.
			tmr_keepAlive.Start();
			while (!b_stopXTP)
			{
				lock (lst_telegrams)
				if (lst_telegrams.Count > 0)
				{
					// Only the head is written; the next telegram waits until the head's positive
					// ACK removes it.
					if (lst_telegrams[0] != null && !lst_telegrams[0].Sent)
					{
						//Send message.
						try
						{
							connection_tcp.WriteData(lst_telegrams[0].Content, true);
							//Set send flag.
							lst_telegrams[0].Sent = true;
							//Start ACK timeout.
							if (!tmr_ackTimeout.Enabled)
                            {
								tmr_ackTimeout.Start();
							}
						}
						catch (Exception ex)
						{
                            //Fatal error:
							doLogEntry("ERROR:" + ex.Message, Status.Error, Error.Fatal, Log.LogLevel.Normal);
						}
					}
				}
				// Polls every 50 ms; the lock is released during the sleep.
				System.Threading.Thread.Sleep(50);
			}
        }

        /// <summary>
        /// Method for sending data send via XTP protocol. 
        /// </summary>
        /// <param name="_data">The byte array of send data.</param>
        public void Send(byte[] _data)
        {
			//Data accepted via interface, please send.
			SendViaXTP(_data, i_pid1, "00", XTPDataType.DATA);
		}

		/// <summary>
		/// Method for sending data send via XTP protocol.
		/// </summary>
		/// <param name="_data">The string of send data.</param>
		public void Send(string _data)
		{
			//Data accepted via interface, please send.
			SendViaXTP(_data, i_pid1, "00", XTPDataType.DATA);
		}

		/// <summary>
		/// Method for sending data send via XTP protocol.
		/// </summary>
		/// <param name="_sendData">The byte array of send data.</param>
		/// <param name="_pid">PID of the data.</param>
		/// <param name="_error">Error of the data.</param>
		/// <param name="_dataType">Data type of the frame.</param>
		private void SendViaXTP(byte[] _sendData, int _pid, string _error, XTPDataType _dataType)
		{
			// Decoded with Encoding.Default, the same encoding the checksum re-encodes with.
			string data = Encoding.Default.GetString(_sendData, 0, _sendData.Length);
			SendViaXTP(data, _pid, _error, _dataType);
		}

		/// <summary>
		/// Method for sending data send via XTP protocol.
		/// </summary>
		/// <param name="_sendData">The string of send data.</param>
		/// <param name="_pid">PID of the data.</param>
		/// <param name="_error">Error of the data.</param>
		/// <param name="_dataType">Data type of the frame.</param>
		private void SendViaXTP(string _sendData, int _pid, string _error, XTPDataType _dataType)
		{
			string s_dataType = "";
			string s_dataLength = "";
			string s_checkSum = "";

			switch (_dataType)
			{
				case XTPDataType.ACK:
					{
						s_dataType = "A";
						// The length field is the character count in four digits, e.g. 37 gives
						// "0037"; payloads must stay under 10000 chars to keep the header at 24
						// chars.
						s_dataLength = _sendData.Length.ToString("D4");
						if (_sendData.Length == 0)
							s_checkSum = "0000";
						else
							s_checkSum = string.Format("{0:d4}",Utils.Utils.ComputeCheckSum(Encoding.Default.GetBytes(_sendData)));

						// Example: the server's error-free ACK for PID 12 is
						// "MCAF00120000000000000000".
						string telegram = s_destination + s_origin + s_dataType + CHANNEL + string.Format("{0:d4}", _pid)
							+ s_dataLength + s_checkSum + _error + RESERVED;

						//Send ACK.
						connection_tcp.WriteData(telegram, true);
						break;
					}
				case XTPDataType.KEEPALIVE:
					{
						s_dataType = "D";
						s_dataLength = "0000";
						s_checkSum = "0000";

						// A keep alive is a header-only data frame, written directly and not
						// queued.
						string telegram = s_destination + s_origin + s_dataType + CHANNEL + string.Format("{0:d4}", _pid)
							+ s_dataLength + s_checkSum + _error + RESERVED;

						//Send keep alive.
						connection_tcp.WriteData(telegram, true);
						break;
					}
				case XTPDataType.DATA:
					{
						s_dataType = "D";
						s_dataLength = _sendData.Length.ToString("D4");
						s_checkSum = string.Format("{0:d4}", Utils.Utils.ComputeCheckSum(Encoding.Default.GetBytes(_sendData)));

						lock (lst_telegrams)
						{
							//Telegrams waiting for their ACK take the packet numbers before this one.
							_pid = (i_pid1 + lst_telegrams.Count - 1) % 9999 + 1;
							CXTPTelegram sendTelegram = new CXTPTelegram(s_destination + s_origin + s_dataType + CHANNEL + string.Format("{0:d4}", _pid)
								+ s_dataLength + s_checkSum + _error + RESERVED + _sendData, _pid);
							lst_telegrams.Add(sendTelegram);
						}
						break;
					}
				case XTPDataType.EVENT:
					{
						s_dataType = "D";
						s_dataLength = _sendData.Length.ToString("D4");
						s_checkSum = string.Format("{0:d4}",Utils.Utils.ComputeCheckSum(Encoding.Default.GetBytes(_sendData)));
						break;
					}
				default:
					break;
			}
		}
		#endregion

		#region Misc
		/// <summary>
		/// Restarts the XTP protocol after a reception error.
		/// </summary>
		/// <param name="_clearTelegrams">Clear all saved telegrams or not.</param>
		public void XTPRestart(bool _clearTelegrams)
		{
			// The queue is cleared after the sending thread has stopped and before the new one
			// starts, so no old telegram is sent. Must not be called while holding lst_telegrams.
			doLogEntry("INFO:XTP protocol restart...",Status.Complete, Error.Connection_ReConnect, Log.LogLevel.Normal);
			StopXTPProtocol();
			if (_clearTelegrams)
				lock (lst_telegrams)
					lst_telegrams.Clear();
			StartXTPProtocol(connection_info.IPAddress, connection_info.Port, connection_info.Hostname);
			if (this.XTPRestarted != null)
				this.XTPRestarted(this, new EventArgs());
		}

		/// <summary>
		/// Standard method for adding a log entry.
		/// </summary>
		/// <param name="_message">The message of the log entry.</param>
		/// <param name="_state">The status of the log entry.</param>
		/// <param name="_error">The error of the log entry.</param>
		/// <param name="_level">The level of the log entry.</param>
		public void doLogEntry(string _message, Status _state, Error _error, Log.LogLevel _level)
		{
			if (Logging)
			{
				// Logging defaults to false, so nothing is logged until a caller enables it.
				Message message = new Message(_state, System.Text.Encoding.Default.GetBytes(_message), _error);
				lg_syslog.NewLogEntry(message, _level);
			}
		}
		#endregion

		#region XTP settings
		/// <summary>
		/// Resets the XTPProtocol. This function is part of the features.
		/// </summary>
		/// <param name="_option">Option must be defined from the command.</param>
		private void Reset(string _option)
		{
			// "PROTOCOL" only drops queued telegrams and keeps both PIDs; every other option also
			// resets both PIDs to 1.
			lock (lst_telegrams)
			switch (_option)
			{
				case "PID":
					//Reset PID.
					i_pid1 = 1;
					i_pid2 = 1;
					//Clear telegram list, because of pid refresh.
					lst_telegrams.Clear();
					break;
				case "PROTOCOL":
					//Clear telegram list.
					lst_telegrams.Clear();
					break;
				case "STATION":
					//Reset complete station.
					i_pid1 = 1;
					i_pid2 = 1;
					lst_telegrams.Clear();
					lst_telegrams.Clear();
					break;
				default:
					//Reset complete station.
					i_pid1 = 1;
					i_pid2 = 1;
					lst_telegrams.Clear();
					lst_telegrams.Clear();
					break;
			}
			//Log
			doLogEntry("INFO:Controller reset", Status.Complete, Error.None, Log.LogLevel.Normal);
		}


		#endregion

		#region Special commands with any pid

		/// <summary>
		/// Handles a special command with any pid.
		/// </summary>
		/// <param name="_data">Received frame without header.</param>
		private void CommandsWithAnyPID(string _data)
		{
			//Get command.
			string command = _data.Substring(24).Split(Utils.Strings.WHITESPACE)[0].ToUpper();
			// The command is the first whitespace-separated word after the header, uppercased. If
			// more text follows, the second word is the option, so "RESET" alone resets
			// everything. Other commands are ignored without reply.
			string attribute = "";
			if (_data.Length > 24 + command.Length)
			{
				//Get attribute from command.
				attribute = _data.Substring(24).Split(Utils.Strings.WHITESPACE)[1].ToUpper();
			}
			//Find command.
			if (command == "RESET")
			{
				Reset(attribute);
				return;
			}
		}

        #endregion

        #region Delegates

        /// <summary>
        /// Event delegate of the connection event.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event arguments of the event.</param>
        internal delegate void XTPDataAvailableHandler(object sender, DataEventArgs e);

		/// <summary>
		/// Event delegate of the connection event.
		/// </summary>
		/// <param name="sender">Sender of the event.</param>
		/// <param name="e">Event arguments of the event.</param>
		internal delegate void XTPRestartedHandler(object sender, EventArgs e);
		#endregion
	}
}
