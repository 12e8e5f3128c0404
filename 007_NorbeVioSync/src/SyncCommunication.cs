/*
 * Owns the TCP socket to the sync server and runs the client's side of the command loop.
 * TryConnect resolves and tries a preferred address, then a fallback, and accepts the link only
 * after the server sends the byte 1. ProcessServerCommands then raises OnCommand once with
 * SendInitialData and keeps reading command packages, handing each decompressed body to OnCommand,
 * whose handlers reply through the SendToServer overloads. Stop, Pause and Resume may be called
 * from other threads to end or hold that loop. Progress and byte counts go to the
 * ISyncClientController given to the constructor.
 */
using NorbeVio.Sync.BufferObjects;
using NorbeVio.Sync.DataPackage;
using NorbeVio.Sync.Enums;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using NorbeVio.Core.Logging;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Sync
{
    public class SyncCommunication : ISyncComLayer
    {
        public const int SizeofDatawindowHeader = 8;
        public const int SizeofSocketHeader = 12;
        public const int SizeofRapiheader = 8;
        public const int SizeofErrorMessage = 12;

        public event SyncCommunicationCommand OnCommand;

        private readonly object _lock = new object();

        /// <summary>
        /// As an AutoResetEvent it is consumed by one WaitOne per Set, and a Resume with no waiter
        /// leaves it set, so the next pause wait passes at once.
        /// </summary>
        private EventWaitHandle _pausedWaitHandle = new AutoResetEvent(false);

        private bool _stopped;
        private Socket _sok;
        private ISyncClientController _client;
        private bool _paused;

        public SyncCommunication(ISyncClientController client)
        {
            _client = client;
        }

        public bool IsConnected
        {
            get
            {
                if (_sok == null)
                {
                    return false;
                }
                return _sok.Connected;
            }
        }

        public bool IsPaused
        {
            get
            {
                return _paused;
            }
        }

        public bool Stopped
        {
            get
            {
                return _stopped;
            }
        }

        /// <summary>
        /// Sets the flag and closes the socket under the same lock the error handler in
        /// ProcessServerCommands takes, so that handler sees both together. Resume then frees a
        /// loop parked in a pause so it can notice the stop.
        /// </summary>
        public void Stop()
        {
            lock (_lock)
            {
                _stopped = true;
                Disconnect();
            }
            Resume();
        }

        public void Pause()
        {
            _paused = true;
        }

        public void Resume()
        {
            _paused = false;
            _pausedWaitHandle.Set();
        }

        public SyncResult ProcessServerCommands()
        {
            // Byte counters start from zero for each run of the loop.
            _client.ResetSentRecieveStatistics();
            SyncResult result;
            try
            {
                if (!IsConnected)
                {
                    // TryConnect must have succeeded first; without a socket nothing is sent and
                    // LocalError is returned.
                    return new SyncResult(SyncResultEnum.LocalError);
                }

                FireOnCommand(SyncCommands.SendInitialData, null);

                _client.NotificationMessage(SharedStrings.SYS7017_IDS_MSG_CONNECTED);

                while (true)
                {
                    // Checked once per package, so a pause takes effect only after the current
                    // read and command finish.
                    if (IsPaused)
                    {
                        _pausedWaitHandle.WaitOne();
                    }

                    if (!IsConnected)
                    {
                        break;
                    }

                    // A stop that comes between the connection check and this one lands here;
                    // Disconnect does nothing if Stop already set the socket to null.
                    if (Stopped)
                    {
                        Disconnect();
                        break;
                    }

                    // Blocks until a package arrives; if the read throws after Stop closed the
                    // socket, the catch below reports a user interruption.
                    var packageReader = CommandDataPackage.Read(_client, _sok);
                    byte[] commandData;

                    try
                    {
                        commandData = packageReader.UncompressAndGetDataWithoutSocketAndRapiHeaders();
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("Exception while decompressing:{0}{1}", ex);
                        throw;
                    }

                    // The command code comes from the header of the package's first packet.
                    var cmd = packageReader.FirstPacket.RapiHeader.Command;

                    try
                    {
                        FireOnCommand(cmd, commandData);
                    }
                    catch (Exception ex)
                    {
                        Logger.Warning("Exception while executing command:{0}{1}", ex);
                        throw;
                    }
                }

                // The loop ends when the socket is no longer connected or Stop was called, and
                // only the second case gives UserInterrupted.
                if (Stopped)
                {
                    result = new SyncResult(SyncResultEnum.UserInterrupted);
                }
                else
                {
                    result = new SyncResult(SyncResultEnum.Success);
                }
            }
            catch (Exception ex)
            {
                lock (_lock)
                {
                    // A stop closes the socket, so an exception thrown after it is treated as
                    // cancellation rather than failure.
                    if (_stopped && !IsConnected)
                    {
                        Logger.Info("Sync cancelled by user");
                        result = new SyncResult(SyncResultEnum.UserInterrupted);
                    }
                    else
                    {
                        Logger.Warning("Client sync exception :", ex);
                        // sending error to server is only possible when connection succesful
                        if (IsConnected)
                        {
                            SendErrorToServer(ex);

                            if (ex is SyncOldSyncServerException)
                            {
                                result = new SyncResult(SyncResultEnum.OldSyncServer);
                            }
                            else
                            {
                                result = new SyncResult(SyncResultEnum.ServerError);
                            }
                        }
                        else
                        {
                            // With no socket left the error cannot be reported, and the failure is
                            // put down to the connection.
                            result = new SyncResult(SyncResultEnum.ConnectionFailed);
                        }

                        // stop study download if there is any
                        try
                        {
                            FireOnCommand(SyncCommands.CeNothing, null);
                        }
                        catch (Exception) { }
                    }
                }
            }

            return result;
        }

        /*
        * Read response data from socket
        */
        public static void IncommingDataRead(Socket socket, byte[] dataBuffer)
        {
            // Fills the whole buffer, since Receive may return fewer bytes than asked: for a
            // 12-byte buffer whose first Receive yields 5, the loop asks for 7 more at offset 5. A
            // return of 0 means the peer closed the connection and ends in an exception.
            int numBytesRead = socket.Receive(dataBuffer);
            if (numBytesRead < 1)
            {
                throw new Exception(SharedStrings.Sync_ConnectionFailed);
            }
            int totalDataSize = dataBuffer.Length;
            while (numBytesRead < totalDataSize)
            {
                int receivedbytes = socket.Receive(dataBuffer, numBytesRead, totalDataSize - numBytesRead, SocketFlags.None);
                if (receivedbytes < 1)
                {
                    throw new Exception(SharedStrings.Sync_ConnectionFailed);
                }
                numBytesRead += receivedbytes;
            }
        }

        /*
         * Send error to server, this error message will be saved in server system error log
         */
        public void SendErrorToServer(Exception error)
        {
            try
            {
                if (_sok == null)
                {
                    return;
                }

                using (MemoryStream ms = new MemoryStream())
                {
                    using (BinaryWriter bw = new BinaryWriter(ms))
                    {
                        // Builds the packet from the exception message only and sends it in one
                        // Send, without the command package framing that SendToServer uses.
                        BufferObjects.ErrorMessage em = new BufferObjects.ErrorMessage(error.Message);
                        em.PrepareForWritingAndCalculateSize();
                        em.Write(bw);

                        bw.Flush();
                        _sok.Send(ms.ToArray());
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged, so reporting an error never throws into the error
                // handling that called it.
                Logger.Warning("Failed to send error to server: {0}", ex);
            }
        }

        private void FireOnCommand(SyncCommands cmd, byte[] cmmandData)
        {
            OnCommand?.Invoke(this, cmd, cmmandData);
        }

        /*
         * Try to connect IP addresses which contains addr and port
         */
        private bool TryConnect(IPAddress addr, int port)
        {
            try
            {
                _client.NotificationMessage(String.Format(SharedStrings.NPS288_IDS_AND_SYNC_Connecting, addr + ":" + port));

                // Each attempt uses a fresh socket; a failed one is disposed through Disconnect in
                // the catch.
                _sok = new Socket(SocketType.Stream, ProtocolType.Tcp);
                IAsyncResult result = _sok.BeginConnect(addr, port, null, null);

                // Waits up to 5000 ms for the connect; the result of the wait is ignored and
                // Connected decides success.
                result.AsyncWaitHandle.WaitOne(5000, true);

                if (_sok.Connected)
                {
                    _sok.EndConnect(result);
                }
                else
                {
                    _sok.Close();
                    // Thrown into the local catch, which logs it and returns false so the next
                    // address can be tried.
                    throw new ApplicationException("Failed to connect server.");
                }
                return true;
            }
            catch (Exception ex)
            {
                Logger.Warning(String.Format("Unable to connect to {0}:{1} ({2})",
                    addr, port, ex.Message));
                Disconnect();

                return false;
            }
        }
        /*
         * Try to connect all IP addresses which contain address and port.
         */
        private void TryConnect(string address, int port)
        {
            List<IPAddress> addresses = new List<IPAddress>();
            try
            {
                // An empty or blank address adds no addresses, so the loop does nothing and the
                // missing connection is reported below.
                if (!String.IsNullOrWhiteSpace(address))
                    addresses.AddRange(Dns.GetHostAddresses(address));
            }
            catch (Exception)
            {
                Logger.Warning("Invalid connection address " + address);
                // A DNS failure is rethrown so the caller can fall back to the second address.
                throw;
            }
            foreach (var ip in addresses)
            {
                // Returns on the first address that connects or as soon as Stop is called, without
                // trying the rest; in the stopped case no exception is thrown even though nothing
                // connected.
                if (TryConnect(ip, port) || Stopped)
                {
                    return;
                }
            }

            if (!IsConnected)
            {
                // reports bad server configuration to user
                throw new Exception(SharedStrings.Sync_ConnectionFailed);
            }
        }

        /// <summary>
        /// Trying 2 connections one after one another. The connection1 will have the preference.
        /// </summary>
        /// <param name="connectionAddress1"></param>
        /// <param name="connectionPort1"></param>
        /// <param name="connectionAddress2"></param>
        /// <param name="connectionPort2"></param>
        public void TryConnect(string connectionAddress1, int connectionPort1, string connectionAddress2, int connectionPort2)
        {
            try
            {
                TryConnect(connectionAddress1, connectionPort1);
            }
            catch (Exception)
            {
                // If the second attempt throws, that exception leaves this method; if it returns
                // unconnected, the first exception is rethrown.
                if (!IsConnected)
                    TryConnect(connectionAddress2, connectionPort2);
                if (!IsConnected)
                    throw;
            }

            //Read 1 dummy byte from the server. This know, that the connection was successfully accepted by the Sync
            //Server. Not more is needed.
            if (IsConnected)
            {
                byte[] b = new byte[1];
                // Blocks until the server sends its acceptance byte; any value other than 1 closes
                // the socket, leaving IsConnected false for the caller instead of throwing.
                _sok.Receive(b);
                if (b[0] != 1)
                {
                    Disconnect();
                }
            }
        }

        public void Disconnect()
        {
            // Setting the field to null makes IsConnected false and turns the SendToServer
            // overloads into no-ops.
            if (_sok != null)
            {
                _sok.Dispose();
                _sok = null;
            }
        }

        public void SendToServer(byte[] commandData, SyncCommands command)
        {
            // After Disconnect, sends are skipped silently instead of failing.
            if (_sok == null)
            {
                return;
            }

            CommandDataPackage.Write(_client, _sok, command, commandData);
        }

        /// <summary>
        /// Sends a buffered object together with command to server
        /// </summary>
        public void SendToServer(BufferedObjectBase commandBody, SyncCommands command)
        {
            if (_sok == null)
            {
                return;
            }

            byte[] buffer = commandBody.ToBuffer();

            CommandDataPackage.Write(_client, _sok, command, buffer);
        }

        /// <summary>
        /// Sends data written with BinaryWriter and command to server
        /// </summary>
        public void SendToServer(BinaryWriter bwCommandBody, SyncCommands command)
        {
            if (_sok == null)
            {
                return;
            }
            // Only bytes up to the writer's position are sent, so data past it in the stream is
            // left out; the base stream must be a MemoryStream, or the cast throws.
            int messageSize = (int)bwCommandBody.BaseStream.Position;
            byte[] buffer = new byte[messageSize];
            Array.Copy(((MemoryStream)bwCommandBody.BaseStream).ToArray(), 0, buffer, 0, messageSize);

            CommandDataPackage.Write(_client, _sok, command, buffer);
        }
    }
}
